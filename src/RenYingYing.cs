/*
 * Defines a Role hero whose skills mostly add lasting stats. AutoOfSkill runs each frame while
 * attacking: it adds attack and speed once each time GM.Level changes, and it casts an area skill
 * on the target every 10 seconds. ATKOfSkill adds follow-up damage after landed basic hits.
 * ShowOnceSkill is called from Update and from Role's level-up methods and rolls a stacking attack
 * bonus whenever Level changes. ShowRoleInfo lists the skills on the shared panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenYingYing : Role
{
    /// <summary>
    /// 记录技能五
    /// </summary>
    private float timer5 = 0;

    private float timer1 = 10;

    /// <summary>
    /// Starts at 7 of 10 seconds, so the first area cast comes 3 seconds after attacking begins.
    /// </summary>
    private float timer3 = 7;

    /// <summary>
    /// 每个state的计时器
    /// </summary>
    private float timerState1 = 5;

    private float timerState3 = 1;
    private float timerState5 = 1;

    /// <summary>
    /// 记录上次的阶数
    /// </summary>
    private int LastLevel = 0;

    /// <summary>
    /// 记录等级技能和
    /// </summary>
    private int skillATK = 0;

    /// <summary>
    /// 记录GM的等级变化
    /// </summary>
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

        //日月光华功：每波开始时增加10点攻击力和0.1%的攻速。
        if (Level >= 1)
        {
            info.text += "\n<color=blue>日月光华功：</color>吸收日月之光华提升自己修为。每波开始时增加10点攻击力和0.1%的攻速。";
        }

        //幻陇天魔手：每10秒施展如幻似梦的招式对范围内敌人造成攻击力X4的伤害。
        if (Level >= 3)
        {
            info.text += "\n<color=blue>幻陇天魔手：</color>每10秒施展如幻似梦的招式对范围内敌人造成攻击力X4的伤害。";
        }
        else
        {
            info.text +=
                "\n<color=#C6C6C6>幻陇天魔手：每10秒施展如幻似梦的招式对范围内敌人造成攻击力X4的伤害。</color>(3星解锁)";
        }

        //吸星大法：攻击时25%概率吸取2点攻击。
        if (Level >= 5)
        {
            info.text += "\n<color=blue>吸星大法：</color>攻击时25%概率吸取2点攻击。(上限400)";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>吸星大法：攻击时25%概率吸取2点攻击。(上限400)</color>(5星解锁)";
        }

        //和令狐冲同时出场解锁：笑傲江湖：每10秒可控制全场敌人2秒
        if (GM.SelectFetter("令狐冲"))
        {
            info.text += "\n<color=blue>笑傲江湖：</color>与令狐冲合奏笑傲江湖，每10秒可控制全场敌人2秒。";
        }
        else
        {
            info.text +=
                "\n<color=#C6C6C6>笑傲江湖：与令狐冲合奏笑傲江湖，每10秒可控制全场敌人2秒。</color>(和令狐冲同时出场解锁)";
        }

        var rect = info.GetComponent<RectTransform>();
        // Same panel sizing rule as the other heroes: about 18 characters per 30-pixel row plus 4
        // rows.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }


    /// <summary>
    /// 只执行一次的技能
    /// </summary>
    protected override void ShowOnceSkill()
    {
        // Runs once for each observed Level change, including changes made by SetLevel and
        // SetLevelGoOn, so the roll happens per change rather than per attack.
        if (LastLevel != Level)
        {
            //吸星大法：25%概率吸取2点攻击。
            if (Level >= 5 && skillATK < 400)
            {
                // The accumulated bonus is taken out of ExtraATK and put back after the roll, so
                // ExtraATK changes only by the points just gained and other ExtraATK sources such
                // as equipment are untouched.
                ExtraATK -= skillATK;

                // Range(0, 4) yields 0 to 3, so roll < 1 is a 1-in-4 chance of +2.
                int roll = Random.Range(0, 4);
                // The cap is checked before adding, so skillATK stops at exactly 400, reached from
                // 398.
                skillATK += roll < 1 ? 2 : 0;
                ExtraATK += skillATK;
            }

            LastLevel = Level;
        }
    }

    /// <summary>
    /// 攻击时触发的技能
    /// </summary>
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();

        var ms = Target.GetComponent<MasterHealth>();

        //日月光华功：额外造成攻击力一半的伤害
        if (Level >= 1 && timer1 <= 5)
        {
            if (Target != null)
            {
                ms.SetHP(this, (int)(AllATK(0) * 0.5f));
            }
        }

        //吸星大法：攻击时50%概率额外造成一次攻击力的伤害
        if (Level >= 5)
        {
            // Values 0 and 1 out of 0 to 3 give a 50% chance of one extra AllATK(0) hit.
            if (Random.Range(0, 4) < 2)
            {
                ms.SetHP(this, AllATK(0));
            }
        }
    }

    /// <summary>
    /// 自动技能。每帧调用一次，由Role里的Update开始调用
    /// </summary>
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();


        //日月光华功：每波开始时增加10点攻击力和0.1%的攻速。
        if (Level >= 1 && GM.Level >= 1 && LastGMLevel != GM.Level)
        {
            // LastGMLevel starts at 0 and GM.Level must be at least 1, so the first bonus lands on
            // the first attacking frame with GM.Level 1 or above, then once per further change.
            ExtraATK += 10;
            // Each step shortens the attack interval slightly: from 0 to 0.001 it goes from 1 s to
            // 1/1.001 s.
            AddATKspeed += 0.001f;
            LastGMLevel = GM.Level;
        }

        //幻陇天魔手：每10秒施展如幻似梦的招式对范围内敌人造成攻击力X4的伤害。
        if (Level >= 3)
        {
            timer3 += Time.deltaTime;
            if (timer3 >= 10 && Target != null)
            {
                timer3 = 0;

                //转一下头
                LookAtTarget();

                // Spawned on the target rather than on the hero; its Skill gets AllATK(1) × 4, so
                // 200 becomes 800.
                var skill = Instantiate(Resources.Load<GameObject>("Skill/幻陇天魔手Skill"),
                    Target.transform.position, Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1) * 4;
                skill.GetComponent<Skill>().Role = this;
            }
        }
    }

    public override void Test()
    {
    }
}
