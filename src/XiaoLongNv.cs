/*
 * Defines a role with a repeating 10-second burst cycle, a timed area skill, and chances to repeat
 * attacks and casts. AutoOfSkill drives the cycle: when timer1 reaches 10 with a target, it resets
 * to 0 and adds attack speed, plus attack if the partner bond holds; once timer1 passes 5 it takes
 * them back off. ATKOfSkill reads the same timer1 to add bonus damage during the first 5 seconds,
 * so the burst window and that bonus share one clock. From Level 3 an area skill lands on the
 * target every 8 seconds, and at Level 5 a delayed coroutine repeats it half the time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class XiaoLongNv : Role
{
    #region 技能参数
    /// <summary>
    /// Starts at 10, so the first burst begins as soon as a target exists.
    /// </summary>
    float timer1 = 10;
    /// <summary>
    /// Starts at 7 against an 8-second trigger, so the first area cast comes about 1 second after
    /// Level 3.
    /// </summary>
    float timer3 = 7;
    float timer5;
    int LastLevel;
    bool ison = true;
    bool isFetter;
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
            info.text += "\n<color=blue>玉女心经：</color>古墓派内功，以轻灵见长。每10秒提升自己50%攻速，并且攻击额外造成攻击一半的伤害，持续5秒。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>玉女素心剑：</color>《玉女心经》中记载的剑法和全真剑法相对。每8秒对指定范围造成攻击X3的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>玉女素心剑：《玉女心经》中记载的剑法和全真剑法相对。每8秒对指定范围造成攻击X3的伤害。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>双手互搏：</color>丐周伯通的独门绝学，一套千古未有之奇的怪功夫。攻击和释放技能50%概率连续释放两次。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>双手互搏：周伯通的独门绝学，一套千古未有之奇的怪功夫。攻击和释放技能50%概率连续释放两次。</color>(5星解锁)";
        }
        if (GM.SelectFetter("杨过"))
        {
            info.text += "\n<color=blue>神雕侠侣：</color>施展玉女心经时额外提供50%攻击力。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>神雕侠侣：施展玉女心经时额外提供50%攻击力。</color>(和杨过同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        if (LastLevel != Level)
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
        MasterHealth master = Target.GetComponent<MasterHealth>();
        // timer1 at or below 5 means the burst window is open; each attack then adds half of
        // AllATK(0), truncated.
        if (Level >= 1 && timer1 <= 5)
        {
            if (Target != null)
            {
                master.SetHP(this, (int)(AllATK(0) * 0.5f));
            }
        }
        // Random.Range(0, 4) below 2 gives a 50% chance of an extra full hit.
        if (Level >= 5 && Random.Range(0, 4) < 2)
        {
            master.SetHP(this, AllATK(0));
        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (Level >= 1)
        {
            timer1 += Time.deltaTime;
            // ison makes the burst removal run only once per cycle; isFetter, kept when adding,
            // takes off only the attack that was added.
            if (timer1 >= 5 && timer1<10 && ison)
            {
                AddATKspeed -= 0.5f;
                // Taking the 0.5 back restores the old interval, for example from 1/1.5 ≈ 0.67
                // back to 1 when AddATKspeed was 0 before the burst.
                AttackInterval = 1 / (1 + AddATKspeed);
                if (isFetter)
                {
                    AddATK -= 0.5f;
                }
                ison = false;
            }
            // Without a target the cycle waits at 10 or more, so the next burst starts as soon as
            // one appears.
            if (timer1 >= 10)
            {
                if (Target != null)
                {
                    timer1 = 0;
                    ison = true;
                    AddATKspeed += 0.5f;
                    // Going from 0 to 0.5 makes the interval 1/1.5 ≈ 0.67.
                    AttackInterval = 1 / (1 + AddATKspeed);
                    isFetter = GM.SelectFetter("杨过");
                    if (isFetter)
                    {
                        AddATK += 0.5f;
                    }
                }
            }
        }
        if (Level >= 3)
        {
            timer3 += Time.deltaTime;
            if (timer3 >= 8)
            {
                if (Target != null)
                {
                    timer3 = 0;
                    LookAtTarget();
                    // Lands on the target's position for three times AllATK(1).
                    GameObject bullet = Instantiate(Resources.Load<GameObject>("Skill/玉女剑法Skill"), Target.transform.position, Quaternion.identity);
                    bullet.GetComponent<Skill>().Atk = AllATK(1)*3;
                    bullet.GetComponent<Skill>().Role = this;
                    // 50% chance to queue a second cast.
                    if(Level >= 5 && Random.Range(0, 4) < 2)
                    {
                        StartCoroutine(YuNvJianFa());
                    }
                }
            }
        }
        
    }
    /// <summary>
    /// Waits 1 second, then casts again only if a target still exists; the target may have changed
    /// during that second, so the repeat lands on the current one.
    /// </summary>
    private IEnumerator YuNvJianFa()
    {
        yield return new WaitForSeconds(1);
        if (Target == null)
        {
            yield break;
        }
        LookAtTarget();
        GameObject bullet = Instantiate(Resources.Load<GameObject>("Skill/玉女剑法Skill"), Target.transform.position, Quaternion.identity);
        bullet.GetComponent<Skill>().Atk = AllATK(1) * 3;
        bullet.GetComponent<Skill>().Role = this;
    }
    #endregion

    public override void Test()
    {
        
    }


    
}
