using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Walks the enemy along the waypoints in _Pos. At the end it costs the player Number lives and
/// removes itself.
/// </summary>
public class MasterMove : MonoBehaviour
{
    public float speed = 0.01f;
    public float AddSpeed=1;
    public float CurrentSpeed=1;
    private Transform[] _Pos;
    private int posIndex=0;
    public int Number = 1;
    private int anispeed = 500;
    private Animator ani;
    // Start is called before the first frame update
    void Start()
    {
        if (GameManger.Instance.IsPack)
        {
            // Movement is 13x faster in this mode. Animation speed is scaled down by the same
            // factor so ani.speed stays the same.
            speed *= 13;
            anispeed /= 13;
        }
        ani = transform.GetChild(0).GetComponent<Animator>();
    }

    /// <summary>
    /// Multiplies move speed by times and divides the animation factor by it, so the animation rate
    /// is unchanged. A times of 0 would divide by zero.
    /// </summary>
    public void SetStartSpeed(float times)
    {
        speed *= times;
        anispeed = (int)(anispeed / times);
    }

    /// <summary>
    /// Must be called before the first FixedUpdate, because FixedUpdate reads _Pos.Length.
    /// </summary>
    public void SetPos(Transform[] pos)
    {
        _Pos = pos;
        transform.LookAt(_Pos[posIndex]);
    }

    float stoptimer;
    float StopTime;
    public void SetStopTime(float time)
    {
        CurrentSpeed = 0;
        StopTime = time;
        stoptimer = 0;
    }

    float cuttimer;
    float CutTime;
    /// <summary>
    /// Keeps the strongest slow, meaning the lowest multiplier. Every call resets the timer, even
    /// when the multiplier is not lowered.
    /// </summary>
    public void SetSpeedCut(float speed, float time)
    {
        if (AddSpeed >= speed)
        {
            AddSpeed = speed;
        }
        CutTime = time;
        cuttimer = 0;
    }

    private void Update()
    {

    }
    private void FixedUpdate()
    {

        if (posIndex < _Pos.Length)
        {
            // A waypoint counts as reached within 0.025 units, or within one step when a step is
            // longer, so a fast enemy can't step past the point.
            if (Vector3.Distance(transform.position, _Pos[posIndex].position) >= Mathf.Max(0.025f, speed * CurrentSpeed * AddSpeed))
            {
                // Animation speed follows the effective movement speed, so a stopped or slowed
                // enemy animates accordingly.
                ani.speed = CurrentSpeed * AddSpeed * speed * anispeed;
                transform.position += transform.forward * speed * CurrentSpeed * AddSpeed;
            }
            else
            {
                posIndex++;
            }
            if (posIndex < _Pos.Length)
            {
                transform.LookAt(_Pos[posIndex]);
            }
        }
        else
        {
            // Past the last waypoint the enemy leaks. It costs Number lives, leaves the Masters
            // list and is destroyed; disabled, it takes no more steps before the Destroy.
            GameManger.Instance.ChangeGameHP(Number);
            GameManger.Instance.Masters.Remove(gameObject);
            Destroy(gameObject);
            enabled = false;
        }

        // Both timers add Time.deltaTime inside FixedUpdate, which Unity reports as the fixed
        // timestep here.
        if (stoptimer <= StopTime)
        {
            stoptimer += Time.deltaTime;
            if (stoptimer >= StopTime)
            {
                CurrentSpeed = 1;
            }
        }

        if (cuttimer <= CutTime)
        {
            cuttimer+= Time.deltaTime;
            if (cuttimer >= CutTime)
            {
                AddSpeed = 1;
            } 
        }
    }
}
