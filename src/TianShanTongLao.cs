/*
 * Adds a slowing extra hit to every ATKOfSkill call from Level 1, a timed palm area from Level 3,
 * and a timed strike that needs a partner. AutoOfSkill keeps one timer per timed skill; each
 * advances by Time.deltaTime and resets only when it fires at a target. ShowOnceSkill only records
 * the level. ShowRoleInfo lists the skills and greys out the locked ones, including the partner
 * skill when GM.SelectFetter rejects the name.
 */
using UnityEngine;

public class TianShanTongLao : Role
{
    private float timer3 = 10f;
    private float timerFetter = 10f;
    int skillMax = 400;
    private int LastLevel;
    private int skillATK;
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
            info.text += "\n<color=blue>生死符：</color>攻击使目标的移速降低30%持续5秒并额外造成15%攻击的伤害。";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>天山六阳掌：</color>每10秒朝目标范围发出掌力造成每秒攻击X1的伤害持续4秒。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>天山六阳掌：每10秒朝目标范围发出掌力造成每秒攻击X1的伤害持续4秒。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>八荒六合唯我独尊：</color>每次升到五星可以继续升星，五星升星跌落回一星但是攻击不减。(所有人每次升星可增加一星时的50%攻击)";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>八荒六合唯我独尊：每次升到五星可以继续升星，五星升星跌落回一星但是攻击不减。(所有人每次升星可增加一星时的50%攻击)</color>(5星解锁)";
        }
        if (GM.SelectFetter("虚竹"))
        {
            info.text += "\n<color=blue>传授武技：</color>施展千山折梅手每隔8秒对范围造成攻击力X3的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>传授武技：施展千山折梅手每隔8秒对范围造成攻击力X3的伤害。</color>(和虚竹同时出场解锁)";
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
        // Reads Target directly, so it expects a target to be set whenever ATKOfSkill runs.
        MasterHealth health = Target.GetComponent<MasterHealth>();
        if (Level >= 1)
        {
            Target.GetComponent<MasterMove>().SetSpeedCut(0.6f, 5f);
            // The extra hit is 15% of AllATK(0), truncated to an int: 250 gives 37.5, stored as
            // 37.
            health.SetHP(this, (int)(AllATK(0) * 0.15f), false);
        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (Level >= 3)
        {
            timer3 += Time.deltaTime;
            // timer3 starts at 10, so the first palm fires on the first call at Level 3 or above
            // that has a target, then every 10 seconds after.
            if (timer3 >= 10f && Target != null)
            {
                timer3 = 0;
                LookAtTarget();
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/天山六阳掌Skill"), Target.transform.position, Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1);
                skill.GetComponent<Skill>().Role = this;
            }
        }
        if (GM.SelectFetter("虚竹"))
        {
            timerFetter += Time.deltaTime;
            // timerFetter starts at 10, past the 8-second period, so the first strike comes at
            // once when both the partner and a target are present.
            if (timerFetter >= 8f && Target != null)
            {
                // The position is captured before LookAtTarget turns the role, and the strike
                // spawns at that captured point.
                Vector3 tar = Target.transform.position;
                timerFetter = 0;
                LookAtTarget();
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/千山折梅手Skill"), tar, Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1) * 3;
                skill.GetComponent<Skill>().Role = this;
            }
        }
    }
    public override void Test()
    {
    }
}
