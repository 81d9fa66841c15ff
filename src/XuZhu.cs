/*
 * Gives a Role subclass an attack bonus that grows on hits up to a cap, a slowing extra hit from
 * Level 3, a timed palm from Level 5 and a timed strike that needs a partner. The growing bonus
 * lives in skillATK and is folded into ExtraATK by removing the old amount and adding the new one.
 * The cap is 600 while GM.SelectFetter accepts the names array and 400 otherwise, and it is read
 * again on each growth attempt. ShowRoleInfo lists the skills and greys out the locked ones.
 */
using UnityEngine;

public class XuZhu : Role
{
    private float timer5 = 10f;
    private float timerFetter = 10f;
    /// <summary>
    /// Partner names checked for the higher cap, both in the info text and in ATKOfSkill.
    /// </summary>
    string[] names = new string[] { "段誉","乔峰" };
    private int LastLevel;
    /// <summary>
    /// Amount currently included in ExtraATK, kept so it can be removed before the updated value is
    /// added back.
    /// </summary>
    private int skillATK;
    private int skillMax = 400;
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
            info.text += "\n<color=blue>北冥神功：</color>攻击时25%概率吸取2点攻击。(上限400)";
        }
        if (Level >= 3)
        {
            info.text += "\n<color=blue>生死符：</color>攻击使目标的移速降低30%持续5秒并额外造成15%攻击的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>生死符：攻击使目标的移速降低30%持续5秒并额外造成15%攻击的伤害。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>天山六阳掌：</color>每10秒朝目标范围发出掌力造成每秒攻击X1的伤害持续4秒。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>天山六阳掌：每10秒朝目标范围发出掌力造成每秒攻击X1的伤害持续4秒。</color>(5星解锁)";
        }
        if (GM.SelectFetter("天山童姥"))
        {
            info.text += "\n<color=blue>传授武技：</color>施展千山折梅手每隔8秒对范围造成攻击力X3的伤害。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>传授武技：施展千山折梅手每隔8秒对范围造成攻击力X3的伤害。</color>(和天山童姥同时出场解锁)";
        }
        if (GM.SelectFetter(names))
        {
            info.text += "\n<color=blue>兄弟情深：</color>北冥神功吸取攻击力上限变为600。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>兄弟情深：北冥神功吸取攻击力上限变为600。</color>(和段誉、乔峰同时出场解锁)";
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
        MasterHealth health = Target.GetComponent<MasterHealth>();
        // The cap is checked before the roll, and since skillATK moves in steps of 5 from 0, it
        // lands exactly on 400 or 600 and then stops growing.
        if (Level >= 1 && skillATK< skillMax)
        {
            ExtraATK -= skillATK;
            int roll = UnityEngine.Random.Range(0, 4);
            // Range(0, 4) yields 0 to 3, so 1 hit in 4 adds 5; from 395, a successful roll gives
            // 400 and the next attack fails the cap check.
            skillATK += (roll < 1 ? 5 : 0);
            // If the partners leave after the bonus has passed 400, the cap falls back to 400 and
            // growth stops, but the amount already gained stays in ExtraATK.
            if (GM.SelectFetter(names))
            {
                skillMax = 600;
            }
            else
            {
                skillMax = 400;
            }
            ExtraATK += skillATK;
        }
        if (Level >= 3)
        {
            Target.GetComponent<MasterMove>().SetSpeedCut(0.7f, 5f);
            // Extra damage is 15% of AllATK(0), truncated, so 250 gives 37.
            health.SetHP(this, (int)(AllATK(0) * 0.15f), false);
        }

          
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if (Level >= 5)
        {
            timer5 += Time.deltaTime;
            // timer5 starts at 10, so the first palm fires at once when Level reaches 5 and a
            // target exists.
            if (timer5 >= 10f && Target != null)
            {
                timer5 = 0;
                LookAtTarget();
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/天山六阳掌Skill"), Target.transform.position, Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1);
                skill.GetComponent<Skill>().Role = this;
            }
        }
        if (GM.SelectFetter("天山童姥"))
        {
            timerFetter += Time.deltaTime;
            // timerFetter starts at 10, past the 8-second period, so the first strike fires
            // immediately once the partner and a target are present.
            if (timerFetter >= 8f && Target != null)
            {
                timerFetter = 0;
                LookAtTarget();
                GameObject skill = Instantiate(Resources.Load<GameObject>("Skill/千山折梅手Skill"), Target.transform.position, Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1) * 3;
                skill.GetComponent<Skill>().Role = this;
            }
        }
        
    }
    public override void Test()
    {
        
    }
}
