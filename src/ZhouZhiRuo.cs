/*
 * Adds passive attack bonuses at Level 1 and 5, a timed sword area from Level 3, and a claw strike
 * that needs a partner to a Role subclass. ShowOnceSkill applies each passive once, when Level
 * changes to exactly 1 or exactly 5, and refreshes the info text after the Level 5 boost.
 * AutoOfSkill keeps a separate Time.deltaTime timer for each timed skill, reset only when it fires
 * at a target. ShowRoleInfo lists the skills and greys out the locked ones, including the partner
 * skill when GM.SelectFetter rejects the name.
 */
using UnityEngine;
using CW.Common;

public class ZhouZhiRuo : Role
{
    private float timer1 = 10f;
    private float timer3 = 7f;
    private float timer5 = 15f;
    private int SkillATK1;
    private int LastLevel;
    private int LastGMLevel;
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
            info.text += "\n<color=blue>峨眉九阳功：</color>郭襄于武学一道所学的博，与残缺版《九阳真经》相融合。基础攻击力增幅50%。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>峨眉剑法：</color>飘然轻灵，虽柔亦刚。每5秒对指定范围造成攻击X2的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>峨眉剑法：飘然轻灵，虽柔亦刚。每5秒对指定范围造成攻击X2的伤害。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>九阴真经：</color>道家武功最高境界的著作，包罗万象威力无穷。提升25%的攻击速度和攻击力。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>九阴真经：道家武功最高境界的著作，包罗万象威力无穷。提升25%的攻击速度和攻击力。</color>(5星解锁)";
        }
        if (GM.SelectFetter("张无忌"))
        {
            info.text += "\n<color=blue>相忘江湖：</color>学会速成版九阴白骨抓。每8秒对前方范围造成攻击力X3的伤害，若敌人生命低于10%则秒杀。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>相忘江湖：学会速成版九阴白骨抓。每8秒对前方范围造成攻击力X3的伤害，若敌人生命低于10%则秒杀。</color>(和张无忌同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, ((info.text.Length / 18) + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        if (LastLevel != Level)
        {
            // Equality rather than a threshold keeps AddATK from gaining another 0.5 on every
            // later level change.
            if (Level == 1)
            {
                AddATK += 0.5f;
            }
            if (Level == 5)
            {
                AddATKspeed += 0.25f;
                // AttackInterval is rebuilt from the total bonus; with no other speed bonus, this
                // gives 1 / 1.25 = 0.8.
                AttackInterval = 1 / (1 + AddATKspeed);
                AddATK += 0.25f;
                ShowRoleInfo();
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
        
        if (Level >= 3)
        {
            timer3 += Time.deltaTime;
            // timer3 starts at 7, past the 5-second period, so the first sword fires immediately
            // once Level is 3 and a target exists.
            if (timer3 >= 5f && Target != null)
            {
                timer3 = 0;
                LookAtTarget();
                // Placed on the target but rotated like this role's first child, not left
                // unrotated.
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/峨眉剑法Skill"), Target.transform.position, Quaternion.Euler(transform.GetChild(0).eulerAngles));
                skill.GetComponent<Skill>().Atk = AllATK(1) * 2;
                skill.GetComponent<Skill>().Role = this;
            }
        }
        if (GM.SelectFetter("张无忌"))
        {
            timer5 += Time.deltaTime;
            // timer5 starts at 15, past the 8-second period, so the first claw comes at once; the
            // timer advances only while the partner check passes.
            if (timer5 >= 8f && Target != null)
            {
                timer5 = 0;
                LookAtTarget();
                // Uses the same claw prefab path as HuangShang, but with a 0.1 KillValue and a red
                // highlight; it spawns at this role and aligns with self.forward.
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/九阴神爪Skill"), transform.position, Quaternion.identity);
                skill.transform.forward = self.forward;
                skill.GetComponent<Skill>().Atk = AllATK(1) * 3;
                skill.GetComponent<Skill>().KillValue = 0.1f;
                skill.GetComponent<Skill>().Role = this;
                skill.GetComponent<HighlightableObject>().ConstantOn(Color.red);

            }
        }
        
    }
    public override void Test()
    {
    }
}
