/*
 * Defines a support role whose skills are all timed auras and buffs run from AutoOfSkill, with
 * nothing added to normal attacks. From Level 1 it spawns a buff effect on a random other role
 * every 5 seconds. From Level 3 it lowers armour, and from Level 5 it caps movement speed, for
 * enemies within AttackDistance + 1, checking twice a second. Each enemy effect is marked with a
 * state name on that enemy, so it is applied once on entering range and reversed on leaving.
 * OnDestroy reverses whatever is still marked.
 */
using UnityEngine;
using DG.Tweening;

public class WangYuYan : Role
{
    #region 技能参数
    float timer1 = 10;
    float timer3 = 7;
    float timer5;
    /// <summary>
    /// These three timers start at or above their thresholds (5, 0.5, 0.5), so each effect runs on
    /// its first eligible frame.
    /// </summary>
    float timerState1=5;
    float timerState3=1;
    float timerState5=1;
    int LastLevel;
    #endregion

    #region 基础方法
    protected override void Start()
    {
        base.Start();

    }
    protected override void Update()
    {
        base.Update();
        ShowOnceSkill();
    }
    protected override void ShowRoleInfo()
    {
        base.ShowRoleInfo();
        if(Level>=1)
        {
            info.text += "\n<color=blue>指点：</color>王语嫣博览天下武学，每5秒可指点一人提升50%攻击力，持续15秒。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>看破：</color>王语嫣博览天下武学，可看破敌人招式减少攻击范围内的所有敌人20点护甲。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>看破：王语嫣博览天下武学，可看破敌人招式减少攻击范围内的所有敌人20点护甲。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>神仙姐姐：</color>美艳动人，令人望而却步。减少攻击范围内的所有敌人15%移速。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>神仙姐姐：美艳动人，令人望而却步。减少攻击范围内的所有敌人15%移速。</color>(5星解锁)";
        }
        if (GM.SelectFetter("段誉"))
        {
            info.text += "\n<color=blue>神仙眷侣：</color>指点额外提升50%攻速。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>神仙眷侣：指点额外提升50%攻速。</color>(和段誉同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        if(LastLevel !=Level)
        {
            if (Level == 1)
            {

            }
            if (Level == 3)
            {

            }
            if (Level == 5)
            {
            }
            LastLevel = Level;
        }
    }
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (Level >= 1)
        {
            timerState1 += Time.deltaTime;
            if (timerState1 >= 5)
            {
                timerState1 = 0;
                // The integer Random.Range excludes the upper bound, so index is always a valid
                // position in GM.Role.
                int index = Random.Range(0, GM.Role.Count);
                Role role = GM.Role[index].GetComponent<Role>();
                // If the pick already has the buff state, or is this role itself, the timer is put
                // back to 5, so a new pick is tried next frame instead of after another 5 seconds.
                if(!role.IsHaveState("指点") && GM.Role[index].name !=transform.name)
                {
                    // Only the effect object is spawned at the chosen role's position; this method
                    // does not add the state itself.
                    Instantiate(Resources.Load<GameObject>("Skill/指点Skill"), role.transform.position, Quaternion.identity);
                }
                else
                {
                    timerState1 = 5;
                }
            }
        }
        if (Level >= 3)
        {
            timerState3 += Time.deltaTime;
            if (timerState3 >= 0.5f)
            {
                timerState3 = 0;
                for (int i = 0; i < GM.Masters.Count; i++)
                {
                    MasterHealth master = GM.Masters[i].GetComponent<MasterHealth>();

                    // The range is AttackDistance plus 1; with AttackDistance 3, an enemy 3.8
                    // units away is inside and one 4.2 away is outside.
                    if (Vector3.Distance(master.transform.position, transform.position) <= (AttackDistance + 1))
                    {
                        // The state guard cuts armour by 20 only once per stay in range, not every
                        // half second.
                        if (!master.IsHaveState("看破"))
                        {
                            master.States.Add("看破");
                            master.AddArmor -= 20;
                        }
                    }
                    else
                    {
                        // Leaving range gives back the same 20, and only to enemies that were
                        // marked.
                        if (master.IsHaveState("看破"))
                        {
                            master.RemoveState("看破");
                            master.AddArmor += 20;
                        }

                    }
                }
            }
        }
        if (Level >= 5)
        {
            timerState5 += Time.deltaTime;
            if (timerState5 >= 0.5f)
            {
                timerState5 = 0;
                for (int i = 0; i < GM.Masters.Count; i++)
                {
                    MasterMove masterMove = GM.Masters[i].GetComponent<MasterMove>();
                    MasterHealth masterHealth = GM.Masters[i].GetComponent<MasterHealth>();
                    if (Vector3.Distance(GM.Masters[i].transform.position, transform.position) <= (AttackDistance + 1))
                    {
                        if (!masterHealth.IsHaveState("神仙姐姐"))
                        {
                            masterHealth.States.Add("神仙姐姐");
                            // Speed is clamped down to 0.85 rather than multiplied, so an enemy
                            // already slower than that keeps its own value.
                            if (masterMove.AddSpeed > 0.85f)
                            {
                                masterMove.AddSpeed = 0.85f;
                            }
                        }
                    }
                    else
                    {
                        if (masterHealth.IsHaveState("神仙姐姐"))
                        {
                            masterHealth.RemoveState("神仙姐姐");
                            // Restores 1 only if the value is still exactly 0.85; any other value
                            // set in the meantime is left alone.
                            if (masterMove.AddSpeed == 0.85f)
                            {
                                masterMove.AddSpeed = 1;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    private void OnDestroy()
    {
        // Reverses both marked effects on every remaining enemy, in the same way as leaving range.
        for (int i = 0; i < GM.Masters.Count; i++)
        {
            if (GM.Masters[i] != null)
            {
                MasterMove masterMove = GM.Masters[i].GetComponent<MasterMove>();
                MasterHealth master = GM.Masters[i].GetComponent<MasterHealth>();
                if (master.IsHaveState("看破"))
                {
                    master.RemoveState("看破");
                    master.AddArmor +=20;
                }
                if(master.IsHaveState("神仙姐姐"))

                {
                    master.RemoveState("神仙姐姐");
                    if (masterMove.AddSpeed == 0.85f)
                    {
                        masterMove.AddSpeed = 1;
                    }
                }
            }
        }
    }

    public override void Test()
    {
        
    }


}
