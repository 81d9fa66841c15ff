/*
 * Defines a role whose skills fire on normal attacks and on timers, plus a team-wide attack buff
 * tied to a partner bond. Update runs the base logic and then ShowOnceSkill, which grants attack
 * speed and attack once when Level changes to 5. AutoOfSkill re-applies the team buff every second
 * and, from Level 3, swings a staff strike every 10 seconds. OnDestroy takes the buff back off.
 * The buff is tracked through a state name on each role, so adding and removing it must both go
 * through that state check to keep AddATK balanced.
 */
using UnityEngine;

public class HuangRong : Role
{
    #region 技能参数
    /// <summary>
    /// Starts at the 10-second threshold, so the first strike fires as soon as Level 3 and a target
    /// are both present.
    /// </summary>
    float timer1 = 10;
    float timer3 = 15;
    float distance5 = 1;
    /// <summary>
    /// Starts at 1, so the team buff is applied on the first frame the bond is active.
    /// </summary>
    float timerState = 1;
    int LastLevel;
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
            info.text += "\n<color=blue>落英神剑掌：</color>出掌凌厉如剑，招数繁复奇幻。攻击时20%概率向前方发射剑形掌风造成伤害攻击力X1.5。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>打狗棒法：</color>丐帮帮主代代相传的武功，棒影飞舞，神龙夭矫，如流星赶月。每10秒对前方挥出棒击，造成攻击力X3的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>打狗棒法：丐帮帮主代代相传的武功，棒影飞舞，神龙夭矫，如流星赶月。每10秒对前方挥出棒击，造成攻击力X3的伤害。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>九阴真经：</color>道家武功最高境界的著作，包罗万象威力无穷。提升25%的攻击速度和攻击力。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>九阴真经：道家武功最高境界的著作，包罗万象威力无穷。提升25%的攻击速度和攻击力。</color>(5星解锁)";
        }
        if (GM.SelectFetter("郭靖"))
        {
            info.text += "\n<color=blue>英雄夫妇：</color>鼓舞在场所有队友提升15%攻击力。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>英雄夫妇：鼓舞在场所有队友提升15%攻击力。</color>(和郭靖同时出场解锁)";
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
        // Random.Range(0, 5) returns 0 to 4, so values below 1 give a 20% chance.
        if (Level >= 1 && Random.Range(0, 5) < 1)
        {
            // Spawns one unit above the role, rotated to match the first child's world angles.
            GameObject bullet = Instantiate(Resources.Load<GameObject>("Skill/落英神剑掌Skill"), transform.position + new Vector3(0, 1, 0), Quaternion.Euler(transform.GetChild(0).eulerAngles));
            // 1.5 times AllATK(0), truncated to an int.
            bullet.GetComponent<Skill>().Atk = (int)(AllATK(0) * 1.5f);
            bullet.GetComponent<Skill>().Role = this;

        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if(GM.SelectFetter("郭靖"))
        {
            timerState += Time.deltaTime;
            if (timerState >= 1)
            {
                timerState = 0;
                // Covers every entry in GM.Role, this role included.
                for (int i = 0; i < GM.Role.Count; i++)
                {

                    Role role = GM.Role[i].GetComponent<Role>();
                    // The state check means the +0.15 is added only once per role, however many
                    // times this loop runs.
                    if (!role.IsHaveState("黄蓉鼓舞"))
                    {
                        role.States.Add("黄蓉鼓舞");
                        role.AddATK += 0.15f;
                    }
                }
            }
        }
        if (Level >= 3)
        {
            timer1 += Time.deltaTime;
            // Without a target the timer keeps growing, so the strike fires as soon as a target
            // appears.
            if (timer1 >= 10)
            {
                if (Target != null)
                {
                    timer1 = 0;
                    LookAtTarget();
                    GameObject bullet = Instantiate(Resources.Load<GameObject>("Skill/打狗棒法Skill"), transform.position, Quaternion.identity);
                    bullet.transform.forward = self.forward;
                    // Three times AllATK(1).
                    bullet.GetComponent<Skill>().Atk = AllATK(1)* 3;
                    bullet.GetComponent<Skill>().Role = this;
                }
            }
        }

    }
    #endregion

    public override void Test()
    {
    }


    /// <summary>
    /// Removes the buff from every role that still carries its state, taking the same 0.15 back
    /// off.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < GM.Role.Count; i++)
        {
            // Entries whose game object is gone are skipped.
            if (GM.Role[i].gameObject != null)
            {

                Role role = GM.Role[i].GetComponent<Role>();
                if (role.IsHaveState("黄蓉鼓舞"))
                {
                    role.RemoveState("黄蓉鼓舞");
                    role.AddATK -= 0.15f;
                }
            }
        }
    }
}
