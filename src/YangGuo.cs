/*
 * Runs a 10-second buff cycle, a timed sword and a timed palm for a Role subclass, plus true
 * damage that depends on partners. AutoOfSkill drives the cycle with timer1: at 10 seconds with a
 * target, it resets the timer and adds attack speed, plus attack when GM.SelectFetter accepts the
 * partner. At 5 seconds it takes those back, so the buff covers the first half of each cycle.
 * ATKOfSkill reads the same timer1 to add a half-attack hit while it is 5 or less, and it sets
 * isReal from the two-name check on every call.
 */
using UnityEngine;

public class YangGuo : Role
{
    private float timer1 = 10f;
    private float timer3 = 5f;
    private float timer5 = 8f;
    
    private int LastLevel;
    /// <summary>
    /// True while the cycle's speed buff is applied; it lets the removal branch run only once per
    /// cycle, even though its time window spans many frames.
    /// </summary>
    bool ison = true;
    /// <summary>
    /// Records whether the partner bonus was added at the start of the cycle, so the removal
    /// subtracts it exactly when it was added, even if the partner state has changed since.
    /// </summary>
    bool isFetter;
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
            info.text += "\n<color=blue>玉女心经：</color>古墓派内功，以轻灵见长。每10秒提升自己50%攻速，并且攻击额外造成攻击一半的伤害，持续5秒。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>玄铁剑：</color>使用玄铁重剑每5秒对指定范围造成攻击X2的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>玄铁剑：使用玄铁重剑每5秒对指定范围造成攻击X2的伤害。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text +="\n<color=blue>黯然销魂掌：</color>黯然销魂者，唯别而已矣。每隔8秒对范围内敌人造成攻击力X3的伤害并降低移速30%持续2秒。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>黯然销魂掌：黯然销魂者，唯别而已矣。每隔8秒对范围内敌人造成攻击力X3的伤害并降低移速30%持续2秒。</color>(5星解锁)";
        }
        if (GM.SelectFetter("小龙女"))
        {
            info.text += "\n<color=blue>神雕侠侣：</color>施展玉女心经时额外提供50%攻击力。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>神雕侠侣：施展玉女心经时额外提供50%攻击力。</color>(和小龙女同时出场解锁)";
        }
        string[] names = new string[] { "令狐冲", "独孤求败" };
        if (GM.SelectFetter(names))
        {
            info.text += "\n<color=blue>剑魔传承：</color>使用普攻和玄铁重剑时无视敌方护甲造成真实伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>剑魔传承：使用普攻和玄铁重剑时无视敌方护甲造成真实伤害。</color>(和令狐冲、独孤求败同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, ((info.text.Length / 18) + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        if (LastLevel != Level)
        {
            LastLevel = Level;

        }
    }
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();
        MasterHealth health = Target.GetComponent<MasterHealth>();
        string[] names = new string[] {"令狐冲","独孤求败" };
        // isReal holds while both partners are deployed.
        isReal = GM.SelectFetter(names);
        // A timer1 of 5 or below marks the buffed half of the cycle; timer1 starts at 10, so no
        // extra hit lands before the first cycle begins.
        if (Level >= 1 &&timer1<=5f)
        {
            if (Target != null)
            {
                // The extra hit is half of AllATK(0), truncated, so 301 gives 150.
                health.SetHP(this, (int)(AllATK(0) * 0.5f), false);
            }
        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (Level >= 1)
        {
            timer1 += Time.deltaTime;
            // The upper bound stops this branch from firing while timer1 sits at or past 10
            // waiting for a target, a time when no buff is applied.
            if (timer1 >= 5f && timer1 < 10f && ison)
            {

                AddATKspeed -= 0.5f;
                // Rebuilt from the running total: with no other speed bonus, adding 0.5 gives 1 /
                // 1.5, about 0.67, and the removal returns it to 1 / 1 = 1.
                AttackInterval = 1 / (1 + AddATKspeed);
                if (isFetter)
                {
                    // Mirrors the partner-gated +0.5 attack added at the cycle start, so the
                    // removal and the addition stay paired.
                    AddATK -= 0.5f;
                }
                ison = false;
            }
            // Without a target, the timer keeps running past 10 and the next cycle waits, then
            // starts on the first frame that has a target.
            if (timer1 >= 10f && Target != null)
            {
                timer1 = 0;
                ison = true;
                AddATKspeed += 0.5f;
                AttackInterval = 1 / (1 + AddATKspeed);
                isFetter = GM.SelectFetter("小龙女");
                if (isFetter)
                {
                    AddATK += 0.5f;
                }
            }
        }
        if (Level >= 3)
        {
            timer3 += Time.deltaTime;
            // timer3 starts at 5, so the first sword fires as soon as Level reaches 3 and a target
            // exists.
            if (timer3 >= 5f && Target != null)
            {
                timer3 = 0;
                LookAtTarget();
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/独孤求败Skill"), Target.transform.position, Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1) * 2;
                skill.GetComponent<Skill>().Role = this;
                string[] names = new string[] { "令狐冲", "独孤求败" };
                if (GM.SelectFetter(names))
                {
                    skill.GetComponent<Skill>().IsReal = true;
                }
            }
        }
        if (Level >= 5)
        {
            timer5 += Time.deltaTime;
            // timer5 starts at 8, so the first palm fires immediately once Level reaches 5 and a
            // target exists.
            if (timer5 >= 8f && Target != null)
            {
                timer5 = 0;
                LookAtTarget();
                // Loads its prefab from this object's name minus Unity's (Clone) suffix, while the
                // Level 3 sword uses a fixed path; it also takes the first child's rotation.
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/" + transform.name.Replace("(Clone)", "") + "Skill"), Target.transform.position, Quaternion.Euler(transform.GetChild(0).eulerAngles));
                skill.GetComponent<Skill>().Atk = AllATK(1) * 3;
                skill.GetComponent<Skill>().Role = this;
            }
        }
    }
    public override void Test()
    {
    }
}
