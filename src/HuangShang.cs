/*
 * Adds a wave-scaled attack bonus, a one-time speed and attack boost, and a timed claw strike to a
 * Role subclass. The bonus lives in SkillATK1 and stays inside ExtraATK by removing the old amount
 * before adding the new one. That refresh runs when Level changes, in ShowOnceSkill, and when
 * GM.Level changes, in AutoOfSkill. ShowRoleInfo lists the skills, and ShowOnceSkill calls it
 * again after the boost so the text refreshes.
 */
using UnityEngine;
using CW.Common;

public class HuangShang : Role
{
    private float timer1 = 10f;
    private float timer5 = 15f;
    /// <summary>
    /// Amount currently added to ExtraATK; it is kept so it can be taken back out before a new
    /// value goes in.
    /// </summary>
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
            info.text += "\n<color=blue>万寿道藏：</color>中国道教史上重要道藏之一。增加当前游戏波数X10的攻击力。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>九阴真经：</color>道家武功最高境界的著作，包罗万象威力无穷。提升25%的攻击速度和攻击力。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>九阴真经：道家武功最高境界的著作，包罗万象威力无穷。提升25%的攻击速度和攻击力。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>九阴神爪：</color>五指发劲，无坚不破，摧敌首脑，如穿腐土。每8秒对前方范围造成攻击力X3的伤害，若敌人生命低于15%则秒杀。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>九阴神爪：五指发劲，无坚不破，摧敌首脑，如穿腐土。每8秒对前方范围造成攻击力X3的伤害，若敌人生命低于15%则秒杀。</color>(5星解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, ((info.text.Length / 18) + 4) *30);
    }
    protected override void ShowOnceSkill()
    {
        if (LastLevel != Level)
        {
            if (Level >= 1)
            {
                // Subtracting and then adding keeps a single copy of the bonus: at GM.Level 4 it
                // is 40, and moving to 5 removes 40 and adds 50, so ExtraATK carries 50, not 90.
                ExtraATK -= SkillATK1;
                SkillATK1 = GM.Level * 10;
                ExtraATK += SkillATK1;
            }
            // Matches only a change to exactly 3, so the boost is applied once; AttackInterval is
            // rebuilt from the total, so an AddATKspeed of 0.25 gives 1 / 1.25 = 0.8.
            if (Level == 3)
            {
                AddATKspeed += 0.25f;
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
        // LastGMLevel starts at 0, so the first call with Level at least 1 refreshes the bonus for
        // the current GM.Level.
        if (Level>=1 && LastGMLevel!=GM.Level)
        {
            ExtraATK -= SkillATK1;
            SkillATK1 = GM.Level * 10;
            ExtraATK += SkillATK1;
            LastGMLevel = GM.Level;
        }
        if (Level >= 5)
        {
            timer5 += Time.deltaTime;
            // timer5 starts at 15, past the 8-second period, so the first strike fires as soon as
            // a target exists.
            if (timer5 >= 8f && Target != null)
            {
                timer5 = 0;
                LookAtTarget();
                // Spawned at this role's own position and aligned with self.forward instead of
                // being placed on the target; the Skill receives a KillValue of 0.15.
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/九阴神爪Skill"), transform.position, Quaternion.identity);
                skill.transform.forward = self.forward;
                skill.GetComponent<Skill>().Atk = AllATK(1) * 3;
                skill.GetComponent<Skill>().KillValue = 0.15f;
                skill.GetComponent<Skill>().Role = this;
                skill.GetComponent<HighlightableObject>().ConstantOn(Color.yellow);

            }
        }
    }
    public override void Test()
    {
    }
}
