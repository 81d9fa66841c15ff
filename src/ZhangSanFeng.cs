/*
 * A Role whose extras depend on Level: +0.5 AddATK on reaching level 1, a formation every 20 s
 * from level 3, and from level 5 a 1-in-5 chance per attack of a heavy strike. Update calls
 * ShowOnceSkill every frame, but it acts only when Level differs from the last one seen, then
 * rebuilds the info text. The formation prefab's Skill receives AllATK(1), this role, and IsFetter
 * when GM.SelectFetter reports the pairing.
 */
using UnityEngine;

public class ZhangSanFeng : Role
{
    private int LastLevel;
    private Color[] _colors = new Color[]
    {
        Color.red,
        new Color(1, 0.4f, 0),
        Color.yellow,
        Color.green,
        Color.cyan,
        new Color(1, 0,1 )
    };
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
            info.text += "\n<color=blue>纯阳无极功：</color>张三丰糅合佛道典籍之长，与残缺版《九阳真经》相融合。基础攻击力增幅50%。";
        }
        if(Level>=3)
        {
            info.text += "\n<color=blue>真武七截阵：</color>从大气磅礴的龟、蛇二山山势演化而来，森然万有包罗极广。每20秒施展阵法对范围内造成每秒攻击力X1的伤害持续8秒，阵中每多一名队友伤害增幅10%(最多70%)。";
        }else
        {
             info.text += "\n<color=#C6C6C6>真武七截阵：从大气磅礴的龟、蛇二山山势演化而来，森然万有包罗极广。每20秒施展阵法对范围内造成每秒攻击力X1的伤害持续8秒，阵中每多一名队友伤害增幅10%(最多70%)。</color>(3星解锁)";
        }
        if (Level >= 5)
        {
            info.text += "\n<color=blue>太极拳：</color>以柔克刚遇强则强，攻击20%概率造成攻击X2+敌人最大生命值10%的伤害。";
        }
        else
        {

            info.text += "\n<color=#C6C6C6>太极拳：以柔克刚遇强则强，攻击20%概率造成攻击X2+敌人最大生命值10%的伤害。</color>(5星解锁)";
        }
        if (GM.SelectFetter("张无忌"))
        {
            info.text += "\n<color=blue>倚天二张：</color>真武七截阵内每个参与的英雄增加50%攻速。";
        }
        else
        {
            info.text += "\n<color=#C6C6C6>倚天二张：真武七截阵内每个参与的英雄增加50%攻速。</color>(和张无忌同时出场解锁)";
        }
        RectTransform rect = info.GetComponent<RectTransform>();
        // Height grows with text length using integer division; 180 characters give (10 + 4) × 30
        // = 420.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, (info.text.Length / 18 + 4) * 30);
    }
    protected override void ShowOnceSkill()
    {
        // LastLevel starts at 0, so the first Update with a nonzero Level refreshes the text.
        if (LastLevel != Level)
        {
            // The bonus is added each time Level changes to exactly 1; other changes only refresh
            // the info.
            if(Level==1)
            AddATK+=0.5f;
            LastLevel = Level;
           
            ShowRoleInfo();
        }
    }
    protected override void ATKOfSkill()
    {
        base.ATKOfSkill();
        MasterHealth masterHealth = Target.GetComponent<MasterHealth>();
        // Random.Range with ints returns 0 to 4, so only 0 passes: a 20% chance.
        if (Level>=5&&Random.Range(0,5)<1)
        {
            // The strike deals AllATK(0) plus a tenth of the target's MaxHP; MaxHP 2000 adds 200.
            masterHealth.SetHP(this, AllATK(0)+(int)(masterHealth.MaxHP*0.1f),false,null);
            LookAtTarget();
            Instantiate(Resources.Load<GameObject>("Skill/太极拳Skill"), Target.transform.position, Quaternion.identity);
        }
    }
    protected override void AutoOfSkill()
    {
        base.AutoOfSkill();
        if(Level>=3)
        {
            // The timer runs only from level 3 and keeps counting without a Target, so a cast
            // fires as soon as a Target exists after 20 s.
            timer3 += Time.deltaTime;
            if (timer3>=20&&Target!=null)
            {
                timer3 = 0;
                LookAtTarget();
               GameObject skill= Instantiate(Resources.Load<GameObject>("Skill/真武七截阵Skill"), this.transform.position,Quaternion.identity);
                skill.GetComponent<Skill>().Atk = AllATK(1);
                skill.GetComponent<Skill>().Role = this;
                if (GM.SelectFetter("张无忌"))
                {
                    skill.GetComponent<Skill>().IsFetter = true;
                }
            }
        }
    }
    /// <summary>
    /// Starting at 18 makes the first formation come about 2 s after counting begins.
    /// </summary>
    private float timer3 = 18;
    public override void Test()
    {
    }
}
