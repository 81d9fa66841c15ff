/*
 * A projectile that steps along its forward axis each physics tick for one second, dealing Atk to
 * each Master-layer collider it passes through.
 */
using UnityEngine;

public class DuanYuSkill : Skill
{
    private float speed = 0.02f;
    private float time;

    protected void Start()
    {
        if(GameManger.Instance.IsPack)
        {
            // With IsPack set, the step becomes 0.02 × 15 = 0.3 units per tick.
            speed *= 15;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer==LayerMask.NameToLayer("Master"))
        {
            other.gameObject.GetComponent<MasterHealth>().SetHP(Role, Atk);
        }
    }

    private void FixedUpdate()
    {
        time += Time.deltaTime;
        transform.position += transform.forward.normalized * speed;
        if (time>1f)
        {
            Destroy(gameObject);
        }
    }

}
