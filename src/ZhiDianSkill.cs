/*
 * A 15-second buff zone. Each entering role-tagged collider without the 指点 state gains it along
 * with +0.5 AddATK. When GM.SelectFetter reports the pairing, it also gets +0.5 AddATKspeed. At
 * expiry Update walks targets and undoes, on each still-existing role that holds the state,
 * exactly what was added, then destroys the zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZhiDianSkill : Skill
{
    /// <summary>
    /// Each role that took the buff, with whether it took the speed bonus too; expiry undoes the
    /// buff on each of them.
    /// </summary>
    private Dictionary<Role, bool> targets = new Dictionary<Role, bool>();
    private Role target;
    private GameManger GM;
    private bool isFetter;
    private float timer;
    private int second;
    void Start()
    {
        GM = GameManger.Instance;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag=="role")
        {
            target = other.GetComponent<Role>();
            // The state check keeps repeated entries or overlapping zones from stacking the buff.
            if (!target.IsHaveState("指点"))
            {
                target.States.Add("指点");
                target.AddATK += 0.5f;
                // The pairing is checked at each entry, so different roles can differ in whether
                // they got speed.
                isFetter = GM.SelectFetter("段誉");
                if (isFetter)
                {
                    print("jiban");
                    target.AddATKspeed += 0.5f;
                }
                targets[target] = isFetter;
            }
        }
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer>=15)
        {
            // The target and isFetter fields are reused as loop variables here.
            foreach (var pair in targets)
            {
                target = pair.Key;
                isFetter = pair.Value;
                if (target!=null)
                {
                    // A role whose state was already cleared elsewhere is left unchanged.
                    if (target.IsHaveState("指点"))
                    {
                        target.States.Remove("指点");
                        target.AddATK -= 0.5f;
                        if (isFetter)
                        {
                            target.AddATKspeed -= 0.5f;
                        }
                    }
                }
            }
            Destroy(gameObject);
        }
    }

}
