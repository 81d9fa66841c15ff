/*
 * Defines one playable role that adds level-gated skills on top of the shared Role behaviour. Each
 * frame, Update runs the base logic and then ShowOnceSkill, which grants attack speed and attack
 * once when Level changes to 1 and then refreshes the info panel. From Level 5, normal attacks
 * (ATKOfSkill) may hit the target a second time. The timed routine (AutoOfSkill) fires an
 * eighteen-projectile coroutine every 20 seconds from Level 3, and hooks a per-kill attack gain
 * when the partner bond is present. KillATK and ExtraATK are changed together by the kill handler
 * and must stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuoJing : Role
{
    #region 技能参数
    float timer1 = 10;
    /// <summary>
    /// Starts at 18, so the first volley comes about 2 seconds after Level 3 is reached, because
    /// the trigger is at 20.
    /// </summary>
    float timer3 = 18;
    /// <summary>
    /// Level seen on the previous frame; ShowOnceSkill acts only when Level differs from it, so
    /// each one-time bonus is applied once per change.
    /// </summary>
    int LastLevel;
    /// <summary>
    /// The three spawn lanes, rebuilt at the start of every volley.
    /// </summary>
    List<Vector3> pos = new List<Vector3>();
    /// <summary>
    /// Facing captured when a volley starts, so every projectile in it keeps the same heading even
    /// if the role turns while the coroutine runs.
    /// </summary>
    Vector3 forward;
    /// <summary>
    /// Attack currently granted by the kill bonus; it grows by 5 per kill and stops growing once it
    /// reaches 300.
    /// </summary>
    int KillATK;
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
            info.text += "\n<color=blue>九阴真经：</color>道家武功最高境界的著作，包罗万象威力无穷。提升25%的攻击速度和基础攻击力。";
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
            info.text += "\n<color=blue>双手互搏：</color>丐周伯通的独门绝学，一套千古未有之奇的怪功夫。攻击和释放技能50%概率连续释放两次。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>双手互搏：周伯通的独门绝学，一套千古未有之奇的怪功夫。攻击和释放技能50%概率连续释放两次。</color>(5星解锁)";
        }
        if (GM.SelectFetter("黄蓉"))
        {
            info.text += "\n<color=blue>英雄夫妇：</color>越战越勇，杀敌增加5点攻击力(上限300)。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>英雄夫妇：越战越勇，杀敌增加5点攻击力(上限300)。</color>(和黄蓉同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        // Height grows with text length; with integer division, 180 characters give (180/18+4)*30
        // = 420.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        if (LastLevel != Level)
        {
            // Runs only on the frame Level changes to exactly 1.
            if (Level == 1)
            {
                AddATKspeed += 0.25f;
                // The interval is the reciprocal of the total speed multiplier; if AddATKspeed was
                // 0 it becomes 0.25, giving 1/1.25 = 0.8.
                AttackInterval = 1 / (1 + AddATKspeed);
                AddATK += 0.25f;
                ShowRoleInfo();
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
        // Random.Range(0, 4) returns 0 to 3, so values below 2 give a 50% chance of a second full
        // hit.
        if (Level >= 5 && Random.Range(0, 4) < 2)
        {
            master.SetHP(this, AllATK(0));
        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (GM.SelectFetter("黄蓉"))
        {
            // Reassigned every frame, so the kill handler follows whether the bond is present
            // right now.
            KillAction = KillMonster;
        }
        else
        {
            KillAction = null;
        }
        if (Level >= 3)
        {
            timer3 += Time.deltaTime;
            // The timer keeps growing while there is no target, so the volley fires on the first
            // frame a target appears.
            if (timer3 >= 20)
            {
                if (Target != null)
                {
                    timer3 = 0;
                    StartCoroutine(XiangLongShiBaZhang());
                }
            }
        }
    }

    /// <summary>
    /// ison is true for a normal cast; the repeat passes false, so a repeat cannot start another
    /// one.
    /// </summary>
    private IEnumerator XiangLongShiBaZhang(bool ison = true)
    {
        if (Target != null)
        {
            LookAtTarget();
        }
        pos.Clear();
        // The lanes sit 3 units behind the role, at 1.5 units left, centre and 1.5 units right.
        pos.Add(self.position - self.forward.normalized * 3 - (self.right.normalized * 1.5f));
        pos.Add(self.position - self.forward.normalized * 3 - (self.right.normalized * 0));
        pos.Add(self.position - self.forward.normalized * 3 + (self.right.normalized * 1.5f));
        forward = self.forward;
        // Six rounds of three lanes make 18 projectiles; with 0.25 s after each projectile and
        // another 0.25 s after each round, a volley takes 6*(3*0.25+0.25) = 6 seconds.
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Random sideways offset of up to 1.5 units either way within the lane.
                float f = Random.Range(-1.5f, 1.5f);
                GameObject bullet = Instantiate(Resources.Load<GameObject>("Skill/降龙十八掌Skill"), pos[j] + self.right.normalized * f, Quaternion.Euler(self.forward));
                bullet.transform.forward = forward;
                // Each projectile deals half of AllATK(1), truncated to an int.
                bullet.GetComponent<Skill>().Atk = (int)(AllATK(1) * 0.5f);
                bullet.GetComponent<Skill>().Role = this;
                bullet.GetComponent<HighlightableObject>().ConstantOn(Color.yellow);
                yield return new WaitForSeconds(0.25f);
            }
            yield return new WaitForSeconds(0.25f);
        }
        if(Level >= 5 && ison && Random.Range(0, 4) < 2)
        {
            StartCoroutine(XiangLongShiBaZhang(false));
        }
    }

    void KillMonster()
    {
        // The cap is checked before the raise, so the bonus stops at exactly 300, after 60 kills.
        if(KillATK<300)
        {
            // The old bonus is subtracted and the new total added back, so ExtraATK always holds
            // one copy of KillATK.
            ExtraATK -= KillATK;
            KillATK += 5;
            ExtraATK += KillATK;
        }
    }

    public override void Test()
    {
        // Applies one kill bonus directly, only when the bond is present.
        if (GM.SelectFetter("黄蓉"))
        {
            KillMonster();
        }
    }
    #endregion

}
