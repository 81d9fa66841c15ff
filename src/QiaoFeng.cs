/*
 * Defines one hero built on Role, adding three level-gated skills and a pair bonus on top of the
 * shared attack loop. Role.Update drives it: AutoOfSkill ticks two cooldowns each frame while
 * attacking, and ATKOfSkill runs after each basic hit that Role.Attack lands. The 20-second skill
 * runs as a coroutine that spawns eighteen projectiles over six seconds. That coroutine fills the
 * fields pos and forward when it starts and reads them for the rest of the volley. ShowRoleInfo
 * appends skill text to the shared info panel and resizes the panel to fit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QiaoFeng : Role
{
    /// <summary>
    /// Starts at the full 10-second cooldown, so the first stick strike fires on the first frame
    /// that has a target.
    /// </summary>
    private float timer1 = 10;
    /// <summary>
    /// Starts at 15 of 20 seconds, so the first palm volley comes 5 seconds after attacking begins.
    /// </summary>
    private float timer3 = 15;

    /// <summary>
    /// Radius around the current target inside which the 15% proc stuns and damages enemies;
    /// ATKOfSkill may raise it to 1.5.
    /// </summary>
    private float distance5 = 1;

    /// <summary>
    /// 记录上次的阶数
    /// </summary>
    private int LastLevel = 0;

    /// <summary>
    /// Direction captured when a volley starts, so all eighteen projectiles share it even if the
    /// hero turns mid-volley.
    /// </summary>
    private Vector3 forward;

    /// <summary>
    /// Three lane origins behind the hero, rebuilt at the start of each volley.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>();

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

        //打狗棒：每10秒对前方范围发挥打狗棒法，打狗棒法:攻击力X3
        if (Level >= 1)
        {
            info.text += "\n<color=blue>打狗棒法：</color>丐帮帮主代代相传的武功，棒影飞舞，神龙夭矫，如流星赶月。每10秒对前方挥出棒击，造成攻击力X3的伤害。";
        }

        if (Level >= 3)
        {
            info.text += "\n<color=blue>降龙十八掌：</color>丐帮镇帮神功，外门武学中的巅峰绝诣。每20秒掌力挥出十八条飞龙每条造成攻击力一半的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>降龙十八掌：丐帮镇帮神功，外门武学中的巅峰绝诣。每20秒掌力挥出十八条飞龙每条造成攻击力一半的伤害。</color>(3星解锁)";
        }

        if (Level >= 5)
        {
            info.text +=
                "\n<color=blue>擒龙功：</color>丐帮失传百年的神功，仅乔峰练成。攻击15%概率对前方范围敌人造成攻击力X2的伤害并控制1秒。";
        }
        else
        {
            info.text +=
                "\n<color=#C6C6C6>擒龙功：丐帮失传百年的神功，仅乔峰练成。攻击15%概率对攻击目标及其周围敌人造成攻击力X2的伤害并控制1秒。</color>(5星解锁)";
        }

        string[] fetter = {"虚竹", "段誉"};
        if (GM.SelectFetter(fetter))
        {
            info.text += "\n<color=blue>兄弟情深：</color>擒龙功的影响范围提升50%。";
        }
        else
        {
            //和段誉、虚竹同时出场解锁：兄弟情深：擒龙功的影响范围提升50%。
            info.text +=
                "\n<color=#C6C6C6>兄弟情深：擒龙功的影响范围提升50%。</color>(和段誉、虚竹同时出场解锁)";
        }

        var rect = info.GetComponent<RectTransform>();
        // Grows the panel with the text length, at about 18 characters per 30-pixel row plus 4
        // rows of slack: 180 characters give (10 + 4) × 30 = 420.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }

    /// <summary>
    /// 只执行一次的技能
    /// </summary>
    protected override void ShowOnceSkill()
    {
        // Only the level is recorded here; this hero has no one-time bonus to apply on a level
        // change.
        if (LastLevel != Level)
        {
            LastLevel = Level;
        }
    }

    /// <summary>
    /// 攻击时触发的技能
    /// </summary>
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();

        string[] fetter = {"虚竹", "段誉"};

        if (GM.SelectFetter(fetter))
        {
            // Raised to 1.5 while both partners are fielded. Nothing lowers it again.
            distance5 = 1.5f;
        }

        //擒龙功：攻击15%概率对前方范围敌人造成攻击力X2的伤害并控制1秒。
        if (Level >= 5 && UnityEngine.Random.Range(0, 100) < 15)
        {
            // Backwards, since a kill takes the enemy out of the list.
            for (int i = GM.Masters.Count - 1; i >= 0; i--)
            {
                // The Target itself passes this test at distance 0, so it is stunned and damaged
                // as well.
                if (GM.Masters[i] != null &&
                    Vector3.Distance(Target.transform.position, GM.Masters[i].transform.position) <= distance5)
                {
                    // Every enemy in range is stopped for 1 second before its damage is dealt.
                    GM.Masters[i].GetComponent<MasterMove>().SetStopTime(1);
                    if (GM.Masters[i] == Target)
                    {
                        // The target has already taken AllATK(0) from the basic hit in
                        // Role.Attack, so one more AllATK(0) brings it to double, while the other
                        // enemies take the full double here.
                        GM.Masters[i].GetComponent<MasterHealth>().SetHP(this, AllATK(0));
                    }
                    else
                    {
                        GM.Masters[i].GetComponent<MasterHealth>().SetHP(this, AllATK(0) * 2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 自动技能。每帧调用一次，由Role里的Update开始调用
    /// </summary>
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();

        //打狗棒：每10秒对前方范围发挥打狗棒法，打狗棒法:攻击力X3
        if (Level >= 1)
        {
            timer1 += Time.deltaTime;
            // The timer keeps growing while there is no target, so the strike fires as soon as one
            // appears.
            if (timer1 >= 10 && Target != null)
            {
                timer1 = 0;
                //转一下头
                LookAtTarget();

                // Spawned at the hero and aimed along the model's facing after LookAtTarget, so it
                // travels toward the target.
                var skill = Instantiate(Resources.Load<GameObject>("Skill/打狗棒法Skill"),
                    transform.position, Quaternion.identity);

                skill.transform.forward = self.forward;

                // Uses the skill multiplier (index 1), so skillRate rather than atkRate scales it:
                // AllATK(1) of 200 gives the skill 600.
                skill.GetComponent<Skill>().Atk = AllATK(1) * 3;
                skill.GetComponent<Skill>().Role = this;
            }
        }

        //降龙十八掌：每20秒掌力挥出十八条飞龙每条造成攻击力一半的伤害
        if (Level >= 3)
        {
            timer3 += Time.deltaTime;
            if (timer3 >= 20 && Target != null)
            {
                timer3 = 0;

                // timer3 resets when the coroutine starts and a volley lasts 6 seconds, so volleys
                // cannot overlap under a 20-second cooldown.
                StartCoroutine(XiangLongShiBaZhang());
                
            }
        }
    }

    private IEnumerator XiangLongShiBaZhang()
    {
        LookAtTarget();
        pos.Clear();
        // The lanes sit 3 units behind the hero, 1.5 units to the left, in the centre and 1.5
        // units to the right.
        pos.Add(self.position - self.forward.normalized * 3 - self.right.normalized * 1.5f);
        pos.Add(self.position - self.forward.normalized * 3 - self.right.normalized * 0f);
        pos.Add(self.position - self.forward.normalized * 3 + self.right.normalized * 1.5f);
        forward = self.forward;
        // Six rounds of three lanes make the eighteen projectiles. Each spawn waits 0.25 s and
        // each round waits another 0.25 s, so a round takes 1 s and the volley takes 6 s.
        for (int r = 0; r < 6; r++)
        {
            for (var i = 0; i < 3; i++)
            {
                //设置偏移量方向
                float x = UnityEngine.Random.Range(-1.5f, 1.5f);
                var skill = Instantiate(Resources.Load<GameObject>("Skill/降龙十八掌Skill"),
                    pos[i] + self.right.normalized * x, Quaternion.Euler(self.forward));
                skill.transform.forward = forward;
                // Half the skill attack, truncated: AllATK(1) of 301 gives 150 per projectile.
                skill.GetComponent<Skill>().Atk = (int)(AllATK(1) * 0.5f);
                skill.GetComponent<Skill>().Role = this;
                skill.GetComponent<HighlightableObject>().ConstantOn(Color.yellow);
                
                yield return new WaitForSeconds(0.25f);
            }

            yield return new WaitForSeconds(0.25f);
        }
    }

    public override void Test()
    {
    }
}
