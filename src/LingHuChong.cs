/*
 * Defines a role whose damage can switch to armour-ignoring true damage when both partners in
 * names are on the field. ATKOfSkill recomputes isReal on each attack, from Level 3 slowly steals
 * attack up to a cap, and from Level 5 rolls one of four area effects around the target.
 * AutoOfSkill casts a sword area skill at the target on a timer and, with another partner present,
 * periodically stops every enemy. isReal is set in ATKOfSkill but also read by the timed skill and
 * by ShowRoleInfo, so those see the value from the most recent attack.
 */
using UnityEngine;

public class LingHuChong : Role
{
    #region 技能参数
    /// <summary>
    /// Starts above the 5.5-second threshold, so the first cast happens as soon as a target exists.
    /// </summary>
    float timer1 = 10;
    /// <summary>
    /// Starts at the 12-second threshold, so the first stop happens as soon as the bond and a
    /// target are both present.
    /// </summary>
    float timerfetter = 12;
    int LastLevel;
    /// <summary>
    /// Attack gained from the steal skill, capped at 400.
    /// </summary>
    int skillATK;
    /// <summary>
    /// Both names are passed to SelectFetter together for the true-damage bond.
    /// </summary>
    string[] names = new string[2] { "独孤求败","杨过"};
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
        if (Level >= 1)
        {
            if (isReal)
            {
                info.text += "\n<color=blue>华山剑法：</color>使用华山剑法每5秒对指定范围造成无视护甲攻击X2的真实伤害。";
            }
            else
            {
                info.text += "\n<color=blue>华山剑法：</color>使用华山剑法每5秒对指定范围造成攻击X2的伤害。";
            }
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>吸星大法：</color>攻击时25%概率吸取2点攻击。(上限400)";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>吸星大法：攻击时25%概率吸取2点攻击。(上限400)</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>五岳剑法：</color>思过崖石壁上所记载的武功。攻击时25%概率对目标及范围随机造成3倍暴击、减甲20持续5秒、减速2秒、眩晕1秒等效果。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>五岳剑法：思过崖石壁上所记载的武功。攻击时25%概率对目标及范围随机造成3倍暴击、减甲50持续5秒、减速2秒、眩晕1秒等效果。</color>(5星解锁)";
        }
        if (GM.SelectFetter("任盈盈"))
        {
            info.text += "\n<color=blue>笑傲江湖：</color>与任盈盈合奏笑傲江湖，每10秒可控制全场敌人2秒。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>笑傲江湖：与任盈盈合奏笑傲江湖，每10秒可控制全场敌人2秒。</color>(和任盈盈同时出场解锁)";
        }
        if (GM.SelectFetter(names))
        {
            info.text += "\n<color=blue>剑魔传承：</color>领悟独孤九剑，所有伤害造成无视护甲的真实伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>剑魔传承：领悟独孤九剑，所有伤害造成无视护甲的真实伤害。</color>(和独孤求败、杨过同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        // Same sizing rule as the text length: (characters/18 + 4) * 30.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        if (LastLevel != Level)
        {
            if (Level == 1)
            {
            }
            // True damage comes from the partner bond alone, set in ATKOfSkill.
            if (Level >= 3)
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
        // True damage holds while both partners are on the field.
        isReal = GM.SelectFetter(names);
        // The old steal total is subtracted from ExtraATK and the new total added back, so only
        // one copy is ever held.
        if (Level>=3 && skillATK < 400)
        {
            ExtraATK -= skillATK;
            int roll =  UnityEngine.Random.Range(0, 4);
            // A roll of 0 out of 0 to 3 is a 25% chance of +2; since the cap is checked before the
            // raise, the total stops at exactly 400, after 200 successes.
            skillATK += roll < 1 ? 2:0;
            ExtraATK += skillATK;
        }
        if(Level >= 5 && UnityEngine.Random.Range(0, 4)<1)
        {
            // Random.Range(0, 4) picks each of the four cases with equal odds, so the default
            // branch is not reached.
            int effect = UnityEngine.Random.Range(0, 4);
            switch (effect)
            {
                case 0:
                    // Every enemy within 1 unit of the target is hit; the target itself takes 2x
                    // attack and the others take 3x. Backwards, since a kill leaves the list.
                    for (int i = GM.Masters.Count - 1; i >= 0; i--)
                    {
                        if (GM.Masters[i] != null && Vector3.Distance(Target.transform.position, GM.Masters[i].transform.position) <= 1)
                        {
                            if (GM.Masters[i] == Target)
                            {
                                GM.Masters[i].GetComponent<MasterHealth>().SetHP(this, AllATK(0) * 2, isReal);
                            }
                            else
                            {
                                GM.Masters[i].GetComponent<MasterHealth>().SetHP(this, AllATK(0) * 3, isReal);
                            }
                        }
                    }
                    break;
                case 1:
                    for (int i = 0; i < GM.Masters.Count; i++)
                    {
                        if (GM.Masters[i] != null && Vector3.Distance(Target.transform.position, GM.Masters[i].transform.position) <= 1)
                        {
                            // Applies SetSpeedCut with 0.7 for 2 seconds to every live enemy
                            // within 1 unit of the target.
                            GM.Masters[i].GetComponent<MasterMove>().SetSpeedCut(0.7f,2f);
                        }
                    }
                    break;
                case 2:
                    for (int i = 0; i < GM.Masters.Count; i++)
                    {
                        if (GM.Masters[i] != null && Vector3.Distance(Target.transform.position, GM.Masters[i].transform.position) <= 1)
                        {
                            // Stops every live enemy within 1 unit of the target for 1 second.
                            GM.Masters[i].GetComponent<MasterMove>().SetStopTime(1);
                        }
                    }
                    break;
                case 3:
                    for (int i = 0; i < GM.Masters.Count; i++)
                    {
                        if (GM.Masters[i] != null && Vector3.Distance(Target.transform.position, GM.Masters[i].transform.position) <= 1)
                        {
                            // Applies SetArmor with 50 and 5 to every live enemy within the same
                            // 1-unit radius.
                            GM.Masters[i].GetComponent<MasterHealth>().SetArmor(50, 5);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (Level >= 1)
        {
            timer1 += Time.deltaTime;
            // Fires once 5.5 seconds have built up and a target exists; without a target the timer
            // keeps growing, so the cast comes as soon as one appears.
            if (timer1 >= 5.5f)
            {
                if (Target != null)
                {
                    timer1 = 0;
                    LookAtTarget();
                    // Placed at the target's position with the first child's rotation.
                    GameObject bullet = Instantiate(Resources.Load<GameObject>("Skill/华山剑法Skill"), Target.transform.position, Quaternion.Euler(transform.GetChild(0).eulerAngles));
                    bullet.GetComponent<Skill>().Atk = AllATK(1) * 2;
                    // Copies the current isReal, so the area hits as true damage if the bond held
                    // at the last attack.
                    bullet.GetComponent<Skill>().IsReal = isReal;
                    bullet.GetComponent<Skill>().Role = this;
                    
                }

            }
        }
        if (GM.SelectFetter("任盈盈"))
        {
            timerfetter += Time.deltaTime;
            // Every 12 seconds, while a target exists, each live enemy in GM.Masters is stopped
            // for 2 seconds.
            if (timerfetter >= 12)
            {
                if (Target != null)
                {
                    timerfetter = 0;
                    for (int i = 0; i < GM.Masters.Count; i++)
                    {
                        if (GM.Masters[i] != null)
                        {
                            GM.Masters[i].GetComponent<MasterMove>().SetStopTime(2);
                        }

                    }
                }

            }
        }
    }
    #endregion

    public override void Test()
    {
        
    }
}
