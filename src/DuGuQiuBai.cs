/*
 * Gives a Role subclass its sword skills, unlocked at Level 1, 3 and 5 and by a partner check
 * through GM.SelectFetter. Update calls ShowOnceSkill every frame, and that method switches isReal
 * on once Level reaches 3. Every sword spawn in ATKOfSkill and AutoOfSkill copies isReal, so that
 * one flag decides whether they deal true damage. AutoOfSkill adds up Time.deltaTime to fire the
 * sword on a timer, while ATKOfSkill adds the area hit and the random sword cast. ShowRoleInfo
 * appends one line per skill to the info text and greys out the locked ones.
 */
using UnityEngine;

public class DuGuQiuBai : Role
{
    /// <summary>
    /// Starts at 10 rather than 0, so the first timed sword fires on the first AutoOfSkill call
    /// that has a target, not after 5 seconds.
    /// </summary>
    private float timer1 = 10f;
    /// <summary>
    /// Holds the last Level seen by ShowOnceSkill; because it starts at 0, the first Update with
    /// any Level above 0 runs the level logic once.
    /// </summary>
    private int LastLevel;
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
        if (Level>=1)
        {
            // isReal picks the wording, so the text mentions true damage only after ShowOnceSkill
            // has set the flag.
            if (isReal)
            {
                info.text += "\n<color=blue>玄铁剑：</color>使用玄铁重剑每5秒对指定范围造成无视护甲攻击X2的真实伤害。";
            }
            else
            {
                info.text += "\n<color=blue>玄铁剑：</color>使用玄铁重剑每5秒对指定范围造成攻击X2的伤害。";
            }
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>独孤九剑：</color>破尽天下招式，所有伤害造成无视护甲的真实伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>独孤九剑：破尽天下招式，所有伤害造成无视护甲的真实伤害。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text +="\n<color=blue>无剑无招之境：</color>无招胜有招，无剑胜有剑。每次攻击额外对攻击范围内所有敌人造成无视护甲攻击力一半的真实伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>无剑无招之境：无招胜有招，无剑胜有剑。每次攻击额外对攻击范围内所有敌人造成无视护甲攻击力一半的真实伤害。</color>(5星解锁)";
        }
        string[] names = new string[] {"令狐冲","杨过" };
        if (GM.SelectFetter(names))
        {
            info.text += "\n<color=blue>剑魔传承：</color>攻击时15%概率施展玄铁剑。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>剑魔传承：攻击时15%概率施展玄铁剑。</color>(和令狐冲、杨过同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        // Height grows with text length: the character count is divided by 18 (integer division)
        // for rows, 4 rows are added as padding, and each row is 30 units; for example, 200
        // characters give (11 + 4) * 30 = 450.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, ((info.text.Length / 18) + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        // Runs only when Level differs from the last value seen, so the level effects apply once
        // per change instead of every frame; isReal is not cleared here if Level drops.
        if (LastLevel != Level)
        {
            if (Level>=3)
            {
                isReal = true;

            }
            LastLevel = Level;

        }
    }
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();
        if (Level >= 5)
        {
            // At 5 stars every master within AttackDistance takes half the attack as true damage.
            // The loop runs backwards, since a kill takes the master out of the list.
            for (int i = GM.Masters.Count - 1; i >= 0; i--)
            {
                if (Vector3.Distance(transform.position, GM.Masters[i].transform.position) <= AttackDistance)
                {
                    GM.Masters[i].GetComponent<MasterHealth>().SetHP(this, (int)(AllATK(0) * 0.5f), true);
                }
            }
        }
        // With both partners deployed each attack rolls 15% to cast the sword at the current
        // target for 2x attack.
        if (UnityEngine.Random.Range(0, 100) < 15)
        {
            if (Target != null)
            {
                string[] names = new string[] { "令狐冲", "杨过" };
                if (GM.SelectFetter(names))
                {
                    LookAtTarget();
                    // The prefab path comes from this object's name with Unity's (Clone) suffix
                    // removed, so an instance named X(Clone) loads Skill/XSkill.
                    GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/" + transform.name.Replace("(Clone)", "") + "Skill"), Target.transform.position, Quaternion.identity);
                    skill.GetComponent<Skill>().Atk = AllATK(0) * 2;
                    skill.GetComponent<Skill>().IsReal = isReal;
                    skill.GetComponent<Skill>().Role = this;
                }
            }
        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (Level >= 1)
        {
            timer1 += Time.deltaTime;
            // The timer resets only when a target exists, so with no target it keeps counting and
            // the sword fires on the first frame a target appears.
            if (timer1 >= 5f && Target != null)
            {
                timer1 = 0;
                LookAtTarget();
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/" + transform.name.Replace("(Clone)","") + "Skill"), Target.transform.position, Quaternion.identity);
                // Uses AllATK(1), where the attack-time cast in ATKOfSkill uses AllATK(0).
                skill.GetComponent<Skill>().Atk = AllATK(1)*2;
                skill.GetComponent<Skill>().IsReal = isReal;
                skill.GetComponent<Skill>().Role = this;
            }
        }
    }
    public override void Test()
    {
    }
}
