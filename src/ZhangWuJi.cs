/*
 * Defines a Role hero whose skills are a one-time attack boost, two chance-based procs on landed
 * hits and a timed area skill. ShowOnceSkill is called every frame from Update and applies the
 * boost when Level changes to 1, then refreshes the panel. ATKOfSkill runs after each basic hit
 * from Role.Attack, and AutoOfSkill runs each frame while attacking. Two branches depend on
 * GM.SelectFetter: one turns the pushback proc from a single-target hit into an area hit, and the
 * other enables the timed sword skill.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZhangWuJi : Role
{
    private Color[] _colors = new[]
    {
        Color.red,
        new Color(1, 0.4f, 0),
        Color.yellow,
        Color.green,
        Color.cyan,
        new Color(1, 0, 1)
    };

    /// <summary>
    /// 记录技能五
    /// </summary>
    private float timer5 = 10;
    /// <summary>
    /// Starts above the 8-second cooldown, so the first sword fires on the first frame with a
    /// target once its condition holds.
    /// </summary>
    private float timerFetter = 10;

    /// <summary>
    /// 记录上次的阶数
    /// </summary>
    private int LastLevel = 0;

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

        //九阳神功：增加50%的基础攻击力
        if (Level >= 1)
        {
            info.text += "\n<color=blue>九阳神功：</color>易筋洗髓，生出氤氲紫气，内力自生速度奇快，无穷无尽。增加50%的基础攻击力。";
        }

        //乾坤大挪移：攻击时15%概率击退敌人并且造成攻击X4的伤害
        if (Level >= 3)
        {
            info.text += "\n<color=blue>乾坤大挪移：</color>激发潜力，牵引挪移，其中变化神奇，匪夷所思。攻击时15%概率击退敌人并且造成攻击X4的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>乾坤大挪移：激发潜力，牵引挪移，其中变化神奇，匪夷所思。攻击时15%概率击退敌人并且造成攻击X4的伤害。</color>(3星解锁)";
        }

        //太极拳：攻击20%概率造成攻击X2+敌人最大生命值10%的伤害
        if (Level >= 5)
        {
            info.text += "\n<color=blue>太极拳：</color>以柔克刚遇强则强，攻击20%概率造成攻击X2+敌人最大生命值10%的伤害。";
        }
        else
        {
            info.text +=
                "\n<color=#C6C6C6>太极拳：以柔克刚遇强则强，攻击20%概率造成攻击X2+敌人最大生命值10%的伤害。</color>(5星解锁)";
        }

        //和张三丰同时出场解锁：领悟太极剑，每8秒对范围敌人造成攻击X2+敌人最大生命值10%的伤害
        if (GM.SelectFetter("张三丰"))
        {
            info.text +=
                "\n<color=blue>倚天二张：</color>领悟太极剑，每10秒对范围敌人造成攻击X2+敌人最大生命值10%的伤害。";
        }
        else
        {
            info.text +=
                "\n<color=#C6C6C6>倚天二张：领悟太极剑，每10秒对范围敌人造成攻击X2+敌人最大生命值10%的伤害。</color>(和张三丰同时出场解锁)";
        }

        //和周芷若同时出场解锁：乾坤大挪移变成小范围效果
        if (GM.SelectFetter("周芷若"))
        {
            info.text += "\n<color=blue>相忘江湖：</color>乾坤大挪移变成小范围效果。";
        }
        else
        {
            info.text +=
                "\n<color=#C6C6C6>相忘江湖：乾坤大挪移变成小范围效果。</color>(和周芷若同时出场解锁)";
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
        // LastLevel starts at 0, so the first frame at Level 1 counts as a change.
        if (LastLevel != Level)
        {
            //九阳神功：增加50%的基础攻击力
            if (Level == 1)
            {
                // Raises the ATK share in AllATK by half: ATK 100 with no other AddATK counts as
                // 150.
                AddATK += 0.5f;
            }

            LastLevel = Level;

            // Refreshes the panel so the boosted attack shows at once.
            ShowRoleInfo();
        }
    }

    /// <summary>
    /// 攻击时触发的技能
    /// </summary>
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();

        // Fetched before any roll, so both procs damage the same target.
        var ms = Target.GetComponent<MasterHealth>();

        //乾坤大挪移：攻击时15%概率击退敌人并且造成攻击X4的伤害
        if (Level >= 3 && Random.Range(0, 100) < 15)
        {
            //与周芷若同时出场解锁：乾坤大挪移变成小范围效果
            if (GM.SelectFetter("周芷若"))
            {
                //转一下头
                LookAtTarget();

                // No Skill values are set on this object; damage and pushback come from the loop
                // below.
                Instantiate(Resources.Load<GameObject>("Skill/乾坤大挪移Skill"),
                    Target.transform.position, Quaternion.identity);
                // Hits every enemy within 1 unit of the target and pushes each 1 unit back along
                // the target's forward. The target itself takes 3x and the others take 4x.
                // Backwards, since a kill takes the enemy out of the list.
                for (int i = GM.Masters.Count - 1; i >= 0; i--)
                {
                    if (GM.Masters[i] != null &&
                        Vector3.Distance(Target.transform.position, GM.Masters[i].transform.position) <= 1)
                    {
                        // Each enemy is moved directly 1 unit opposite the target's facing before
                        // it takes damage.
                        GM.Masters[i].transform.position -= Target.transform.forward.normalized * 1;
                        if (GM.Masters[i] == Target)
                        {
                            GM.Masters[i].GetComponent<MasterHealth>().SetHP(this, AllATK(0) * 3);
                        }
                        else
                        {
                            GM.Masters[i].GetComponent<MasterHealth>().SetHP(this, AllATK(0) * 4);
                        }
                    }
                }
            }
            else
            {
                // Without the area branch only the target is hit, for 3 × AllATK(0) on top of the
                // basic hit, and it is moved 1 unit back.
                ms.SetHP(this, AllATK(0) * 3);
                Target.transform.position -= Target.transform.forward.normalized * 1;
            }
        }

        //太极拳：攻击20%概率造成攻击X2+敌人最大生命值10%的伤害
        if (Level >= 5 && Random.Range(0, 5) < 1)
        {
            // Example: AllATK(0) of 300 and MaxHP of 5000 give 300 + 500 = 800.
            ms.SetHP(this, AllATK(0) + (int)(ms.MaxHP * 0.1f));

            //转一下头
            LookAtTarget();

            Instantiate(Resources.Load<GameObject>("Skill/太极拳Skill"),
                Target.transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// 自动技能。每帧调用一次，由Role里的Update开始调用
    /// </summary>
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();

        //与张三丰同时出场解锁：领悟太极剑，每8秒对范围敌人造成攻击X2+敌人最大生命值10%的伤害
        if (GM.SelectFetter("张三丰"))
        {
            timerFetter += Time.deltaTime;
            // The timer only advances while the SelectFetter check holds, so the cooldown pauses
            // otherwise.
            if (timerFetter >= 8 && Target != null)
            {
                timerFetter = 0;

                var ms = Target.GetComponent<MasterHealth>();

                //转一下头
                LookAtTarget();

                var skill = Instantiate(Resources.Load<GameObject>("Skill/太极剑Skill"),
                    Target.transform.position, Quaternion.identity);

                // Atk is fixed at cast time from the current target's MaxHP: AllATK(1) of 200 and
                // MaxHP of 4000 give 400 + 400 = 800.
                skill.GetComponent<Skill>().Atk = AllATK(1) * 2 + (int)(ms.MaxHP * 0.1f);
                skill.GetComponent<Skill>().Role = this;
            }
        }
    }

    public override void Test()
    {
    }
}
