/*
 * Gives a Role subclass a damage-rate bonus, a random blade wave, a random splash around the
 * target and a timed blast that needs a partner. ShowOnceSkill adds the passive bonuses to
 * damageRate and AddATKspeed when Level changes to exactly 1 or exactly 5. ATKOfSkill rolls for
 * the blade wave from Level 3 and for the splash at Level 5. AutoOfSkill runs a 10-second timer
 * only while GM.SelectFetter accepts the partner name. ShowRoleInfo lists the skills and greys out
 * the locked ones.
 */
using UnityEngine;

public class ShiPoTian : Role
{
    private float timer1 = 10f;
    private float timer3 = 7f;
    private float timer5;
    bool ison = true;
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
            info.text += "\n<color=blue>罗汉伏魔神功：</color>集佛家内功之大成，深奥精微之极，并兼阴阳刚柔之用。所有伤害增幅30%。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>金乌刀法：</color>阿秀婆婆为破解雪山剑法创造的刀法。攻击20%概率朝前方砍出迅狠的刀气造成攻击X2的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>金乌刀法：阿秀婆婆为破解雪山剑法创造的刀法。攻击20%概率朝前方砍出迅狠的刀气造成攻击X2的伤害。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>太玄经：</color>包罗万象全身数百处穴道串成一条内息，剑法、掌法、内功、轻功，尽皆合而为一。所有伤害增幅15%攻速增加15%，且每次攻击造成范围伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>太玄经：包罗万象全身数百处穴道串成一条内息，剑法、掌法、内功、轻功，尽皆合而为一。所有伤害增幅15%攻速增加15%，且每次攻击造成范围伤害。</color>(5星解锁)";
        }
        if (GM.SelectFetter("阿秀"))
        {
            info.text += "\n<color=blue>侠客行：</color>谁能书阁下，白首太玄经。每隔10秒用太玄劲力对大范围内敌人造成攻击力X4的伤害";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>侠客行：谁能书阁下，白首太玄经。每隔10秒用太玄劲力对大范围内敌人造成攻击力X4的伤害</color>(和阿秀同时出场解锁)";
        }
        RectTransform rt = info.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, ((info.text.Length / 18) + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {

        if (LastLevel != Level)
        {
            // Tests equality rather than a threshold, so the bonus is not added again when Level
            // later moves to 2, 3 or 4.
            if (Level == 1)
            {
                damageRate += 0.3f;
            }
            if (Level == 5)
            {
                damageRate += 0.15f;
                AddATKspeed += 0.15f;
            }
            LastLevel = Level;

        }

    }
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();
        MasterHealth health;
        if (Level >= 3)
        {

            // Random.Range with int arguments excludes the upper bound, so this draws 0 to 4 and
            // passes only on 0: a 1 in 5 chance.
            if (UnityEngine.Random.Range(0, 5) < 1)
            {
                // The wave starts one unit above this role and takes the rotation of its first
                // child, not a rotation toward the target.
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/金乌刀法Skill"), transform.position + new Vector3(0, 1f, 0), Quaternion.Euler(transform.GetChild(0).eulerAngles));
                skill.GetComponent<Skill>().Atk = AllATK(0) * 2;
                skill.GetComponent<Skill>().Role = this;
            }
        }
        if (Level >= 5)
        {
            // There is a 15% chance per attack to hit every master within 2 units of the target,
            // except the target itself, for 1x attack. Backwards, since a kill leaves the list.
            if (UnityEngine.Random.Range(0, 100) < 15)
            {
                for (int i = GM.Masters.Count - 1; i >= 0; i--)
                {
                    // The null check skips entries in the list that are already destroyed, and the
                    // Target comparison leaves the enemy being attacked out of the splash.
                    if (GM.Masters[i] != null && Vector3.Distance(Target.transform.position, GM.Masters[i].transform.position) <= 2f && GM.Masters[i] != Target)
                    {
                        health = GM.Masters[i].GetComponent<MasterHealth>();
                        health.SetHP(this, AllATK(0), false);
                    }
                }
            }
        }

    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        // The timer advances only while the partner check passes, so time spent without the
        // partner does not count toward the next blast.
        if (GM.SelectFetter("阿秀"))
        {
            timer1 += Time.deltaTime;
            // timer1 starts at 10, so the first blast fires on the first call that has both the
            // partner and a target.
            if (timer1 >= 10f && Target != null)
            {
                timer1 = 0;
                LookAtTarget();
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/太玄经Skill"), Target.transform.position, Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1) * 4;
                skill.GetComponent<Skill>().Role = this;
            }
        }
    }
    public override void Test()
    {
    }
}
