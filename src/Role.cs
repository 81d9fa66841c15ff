/*
 * Abstract base for every hero. It holds stats, finds a target, drives the attack animation and
 * applies hits, and exposes virtual hooks that subclasses extend. Each frame Update searches for
 * the nearest enemy in range when Target is null. While isAttack is set it also advances the
 * attack timer, calls Attack once the interval has elapsed, and calls AutoOfSkill. Attack lands
 * the hit and then calls ATKOfSkill. Hit damage comes from AllATK, which combines ATK, AddATK,
 * ExtraATK and the rate fields. Level-up and equipment methods change those fields and refresh the
 * shared info text. Equipment effects mark every role in GM.Role through its States list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 人物的父类
/// </summary>
public abstract class Role : MonoBehaviour
{
    //攻击力
    public int ATK = 100;

    //攻速
    public int ATKspeed = 1;

    //当前攻击力
    [HideInInspector] public int startATK = 100;

    //攻击距离
    public float AttackDistance = 3;

    //额外的攻击力倍率
    public float atkRate = 1;
    /// <summary>
    /// Multiplier AllATK uses for skill damage (index 1); atkRate plays the same part for basic
    /// hits.
    /// </summary>
    public float skillRate = 1;

    //额外倍率
    public float damageRate = 1;

    //攻击力加多少倍
    public float AddATK = 0;

    //额外攻击力
    public int ExtraATK = 0;

    //攻速提升倍数 
    public float AddATKspeed = 0;

    //等级
    public int Level = 1;
    /// <summary>
    /// Uncapped level counter used only by SetLevelGoOn; Level holds the wrapped value shown by the
    /// stars, and SetLevel does not touch this counter.
    /// </summary>
    private int TempLevel = 1;

    //是否攻击
    public bool isAttack;

    //人物星数
    [Range(1, 3)] public int Rare = 1;

    //人物等级星星
    public GameObject[] LevelImage;

    //人物状态
    public List<string> States = new List<string>();

    /// <summary>
    /// 输出伤害 
    /// </summary>
    public int DPS;

    /// <summary>
    /// 击杀后返回GameManger的方法
    /// </summary>
    [HideInInspector] public Action KillAction; //击杀后回调GameManger

    //装备
    [HideInInspector] public BoxInfo Equip = new BoxInfo("", "", 0, 0);

    //攻击时间
    protected float AttackInterval;
    /// <summary>
    /// Shared panel text taken from GameManger.Instance and rewritten by whichever role is
    /// selected.
    /// </summary>
    protected Text info;

    /// <summary>
    /// 计时器
    /// </summary>
    protected float timer = 0f;

    /// <summary>
    /// 自己
    /// </summary>
    protected Transform self;

    /// <summary>
    /// 目标
    /// </summary>
    protected GameObject Target;

    /// <summary>
    /// GameManger
    /// </summary>
    protected GameManger GM;

    /// <summary>
    /// 真实伤害还是放大后的伤害，一般用于殉葬
    /// </summary>
    protected bool isReal;

    /// <summary>
    /// 额外技能加的攻击力
    /// </summary>
    private int addATK;

    /// <summary>
    /// 对自己进行操作的动画器
    /// </summary>
    private Animator ani;

    /// <summary>
    /// 距离
    /// </summary>
    private float lastDis, currentDis;

    /// <summary>
    /// 是否在播放攻击动画
    /// </summary>
    private bool isATK;

    /// <summary>
    /// 武穆遗书的状态计时器
    /// </summary>
    private float timerState = 1f;

    /// <summary>
    /// Every hero must implement this. Nothing calls it.
    /// </summary>
    public abstract void Test();

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void Start()
    {
        // Set first, because every later step here and in Update goes through GM.
        GM = GameManger.Instance;

        GM.SetCurrentRole(transform);

        isAttack = false;

        // Example: AddATKspeed 0.25 gives 0.8 s between attacks, shown as 1.25 attacks per second.
        AttackInterval = 1 / (1 + AddATKspeed);

        // Child 0 is the model: it carries the Animator, it is the transform turned toward
        // targets, and it starts hidden.
        transform.GetChild(0).gameObject.SetActive(false);

        ani = transform.GetChild(0).GetComponent<Animator>();

        info = GameManger.Instance._RoleInfo;

        // SetLevel and SetLevelGoOn recompute ATK from this value, replacing whatever ATK held
        // before.
        startATK = ATK;

        self = transform.GetChild(0);
    }

    protected virtual void OnMouseDown()
    {
        GM.SetCurrentRole(transform);
        GM.CurrentEquip = "";
        GM.SetableRoleInfo(true);
    }

    /// <summary>
    /// 购买卡升级
    /// </summary>
    public void SetLevel()
    {
        // Level keeps rising past 5, but from then on stats, stars and text are left unchanged.
        Level++;

        if (Level > 5)
        {
            return;
        }

        // Each level adds half the starting attack: startATK 100 at Level 3 gives 100 + 2 × 50 =
        // 200.
        ATK = startATK + (int)((Level - 1) * startATK * 0.5f);

        //升星动画
        for (int i = 0; i < Level; i++)
        {
            // LevelImage needs as many entries as the highest level reached, which is 5; each
            // active star pops to double size and back over 0.6 s.
            LevelImage[i].SetActive(true);
            Sequence s = DOTween.Sequence();
            s.Append(LevelImage[i].transform.DOScale(Vector3.one * 2, 0.3f));
            s.Append(LevelImage[i].transform.DOScale(Vector3.one, 0.3f));
        }

        // Runs before ShowRoleInfo so that a one-time bonus from a subclass is already included in
        // the displayed attack.
        ShowOnceSkill();

        ShowRoleInfo();
    }

    /// <summary>
    /// 延续之前的等级
    /// </summary>
    public void SetLevelGoOn()
    {
        TempLevel += 1;
        Level = TempLevel;
        if (Level > 5)
        {
            // Wraps the displayed stars: TempLevel 6 shows 1, 7 shows 2 and 10 shows 5.
            Level = (Level - 1) % 5 + 1;
        }

        // Uses the uncapped TempLevel, so attack keeps growing after the stars wrap: TempLevel 7
        // gives 100 + 6 × 50 = 400 while two stars show.
        ATK = startATK + (int)((TempLevel - 1) * startATK * 0.5f);

        //升星动画
        for (int i = 0; i < 5; i++)
        {
            // Stars above the wrapped Level are hidden, since the star count drops after a wrap.
            if (i >= Level)
            {
                LevelImage[i].SetActive(false);
            }
            else
            {
                LevelImage[i].SetActive(true);
                Sequence s = DOTween.Sequence();
                s.Append(LevelImage[i].transform.DOScale(Vector3.one * 2, 0.3f));
                s.Append(LevelImage[i].transform.DOScale(Vector3.one, 0.3f));
            }
        }

        ShowOnceSkill();

        ShowRoleInfo();
    }

    /// <summary>
    /// 显示人物信息
    /// </summary>
    protected virtual void ShowRoleInfo()
    {
        // Recomputed because equipment or skills may have changed AddATKspeed; the attack figure
        // uses AllATK(-1), which leaves out the rate multipliers.
        AttackInterval = 1 / (1 + AddATKspeed);
        info.text = "姓名：" + transform.name.Replace("(Clone)", "")
                    + "\n攻击："
                    + AllATK(-1).ToString()
                    + "\n攻速："
                    + (1 / AttackInterval).ToString()
                    + "下/每秒";
    }

    /// <summary>
    /// 计算人物攻击力
    /// </summary>
    /// <returns></returns>
    protected int AllATK(int index)
    {
        switch (index)
        {
            //普通攻击
            case 0:
                // Example: ATK 200, AddATK 0.5 and ExtraATK 20 give 320; with atkRate 1.5 and
                // damageRate 1 the hit is 480. The cast truncates toward zero.
                return
                    (int)((ATK * (1 + AddATK)
                            + ExtraATK) * atkRate
                        * damageRate);
            //技能
            case 1:
                return (int)((ATK * (1 + AddATK)
                                              + ExtraATK) * skillRate
                    * damageRate);
            //不影响技能效果
            default:
                // Any index other than 0 or 1 returns the raw attack without rates, which the info
                // panel uses.
                return (int)(ATK * (1 + AddATK)
                             + ExtraATK);
        }
    }

    /// <summary>
    /// 寻敌，射程内离自己最近的位置
    /// </summary>
    protected void SetAttackTarget()
    {
        // An empty list clears the target.
        if (GM.Masters.Count <= 0)
        {
            Target = null;
            return;
        }

        // Seeding with the first enemy's distance is enough. If that enemy is out of range, its
        // distance exceeds AttackDistance and any in-range enemy beats it. If it is in range, it
        // is picked at i = 0 and only an enemy at equal or smaller distance replaces it, so ties
        // go to the later index. With nobody in range, Target stays as it was, which is null when
        // Update calls here.
        lastDis = Vector3.Distance(transform.position, GM.Masters[0].transform.position);

        for (int i = 0; i < GM.Masters.Count; i++)
        {
            currentDis = Vector3.Distance(transform.position, GM.Masters[i].transform.position);
            if (currentDis <= AttackDistance)
            {
                if (lastDis >= currentDis)
                {
                    lastDis = currentDis;
                    Target = GM.Masters[i];
                }
            }
        }

        // Reset so that no stale distance carries into the next search.
        lastDis = 0;
        currentDis = 0;
    }


    /// <summary>
    /// 人物控制
    /// </summary>
    protected virtual void Update()
    {
        //射程内没有目标
        //　　1.如果Target丢失则重新找寻目标
        if (Target == null)
        {
            // Clearing isATK lets the next target start a fresh attack animation.
            SetAttackTarget();
            isATK = false;
        }
        else
        {
            //射程内有目标
            //　　1.频率为Rate的时候攻击目标
            if (isAttack)
            {
                timer += Time.deltaTime;
                // Refreshed every frame so that speed changes take effect before the next check.
                AttackInterval = 1 / (1 + AddATKspeed);
                DOLookAtTarget();
                if (timer >= AttackInterval)
                {
                    Attack();
                }
            }
        }

        if (isAttack)
        {
            // Auto skills run on every frame with isAttack set, even when there is no target, so
            // subclasses check Target themselves.
            AutoOfSkill();
        }

        //显示人物信息
        if (transform == GM.CurrentRole && GM.CurrentEquip == "")
        {
            // The panel is rebuilt every frame, only for the selected role and only while
            // CurrentEquip is empty.
            ShowRoleInfo();
        }
    }

    /// <summary>
    /// 攻击
    /// </summary>
    protected void Attack()
    {
        // A missing or out-of-range target is dropped, so the next Update searches again.
        if (Target != null && Vector3.Distance(transform.position, Target.transform.position) <= AttackDistance)
        {
            var anim = ani.GetCurrentAnimatorStateInfo(0);

            // The animation speeds up as the interval shrinks: an interval of 0.5 s plays it at
            // double speed.
            ani.speed = 1 / AttackInterval;

            if (!isATK)
            {
                isATK = true;
                ani.SetBool("Attack", true);
            }

            // Attack is called every frame once timer reaches AttackInterval, but the hit only
            // lands when the Attack state passes 40% of its normalized time; timer is reset only
            // at that point.
            if (anim.normalizedTime >= 0.4f && anim.IsName("Attack"))
            {
                timer = 0f;
                isATK = false;
                ani.SetBool("Attack", false);
                if (Target != null)
                {
                    // Only this basic hit passes isReal and KillAction; the skill damage in the
                    // heroes calls SetHP with two arguments.
                    Target.GetComponent<MasterHealth>().SetHP(this, AllATK(0), isReal, KillAction);
                    // Runs after the basic hit, so subclass procs act on a target that has already
                    // taken it.
                    ATKOfSkill();
                }
            }
        }
        else
        {
            Target = null;
        }
    }

    public bool IsHaveState(string state)
    {
        for (int i = 0; i < States.Count; i++)
        {
            if (state == States[i])
            {
                return true;
            }
        }

        return false;
    }

    public void RemoveState(string state)
    {
        for (int i = 0; i < States.Count; i++)
        {
            if (state == States[i])
            {
                States.Remove(state);
            }
        }
    }

    /// <summary>
    /// 旋转朝向敌人
    /// </summary>
    protected void DOLookAtTarget()
    {
        if (Target == null) return;

        // Keeps the hero's own height so the model turns only around the vertical axis; the 0.4 s
        // tween is restarted each frame while attacking.
        var endPos = new Vector3(Target.transform.position.x, self.position.y, Target.transform.position.z);

        self.DOLookAt(endPos, 0.4f);
    }

    protected void LookAtTarget()
    {
        if (Target == null) return;
        self.LookAt(Target.transform);
        // The turn is instant, and pitch and roll are zeroed after LookAt so that a target at a
        // different height does not tilt the model.
        self.localEulerAngles = new Vector3(0, self.localEulerAngles.y, 0);
    }

    /// <summary>
    /// 添加装备
    /// </summary>
    /// <param name="boxInfo"></param>
    public void GetEquipment(BoxInfo boxInfo)
    {
        // The values are copied into the role's own Equip object instead of keeping a reference to
        // boxInfo.
        Equip.Name = boxInfo.Name;
        Equip.Info = boxInfo.Info;
        Equip.ATK = boxInfo.ATK;
        Equip.ATKspeed = boxInfo.ATKspeed;

        // The bonuses are added to the current values, and PutDownEquip subtracts the same
        // amounts.
        ExtraATK += Equip.ATK;
        AddATKspeed += Equip.ATKspeed;
        AttackInterval = 1 / (1 + AddATKspeed);
        ShowRoleInfo();
    }

    /// <summary>
    /// 放下装备
    /// </summary>
    public void PutDownEquip()
    {
        ExtraATK -= Equip.ATK;
        AddATKspeed -= Equip.ATKspeed;
        AttackInterval = 1 / (1 + AddATKspeed);
        // Must run before the name is cleared below, because RemoveEquipSkill switches on
        // Equip.Name.
        RemoveEquipSkill();
        ShowRoleInfo();
        Equip.Name = "";
        Equip.Info = "";
        Equip.ATK = 0;
        Equip.ATKspeed = 0f;
    }

    /// <summary>
    /// 攻击时的技能，一定是被动技能
    /// </summary>
    protected void ATKEquipSkill()
    {
        if (Equip.Name == "")
        {
            return;
        }

        var health = Target.GetComponent<MasterHealth>();

        var mm = Target.GetComponent<MasterMove>();


        switch (Equip.Name)
        {
            //打狗棒：20%概率打晕敌人0.5秒
            case "打狗棒":
            {
                // Range(0, 5) < 1 is a 1-in-5 chance of a 0.5 s stop.
                if (UnityEngine.Random.Range(0, 5) < 1 && Target != null)
                {
                    mm.SetStopTime(0.5f);
                }
                break;
            }

            //真武剑：15%概率造成敌人最大生命5%的伤害
            case "真武剑":
            {
                if (UnityEngine.Random.Range(0, 100) < 15 && Target != null)
                {
                    // Five percent of maximum health, truncated: MaxHP 2000 gives 100.
                    health.SetHP(this, (int)(health.MaxHP * 0.05f));
                }


                break;
            }
        }
    }

    /// <summary>
    /// 自动技能，一直存在的技能
    /// </summary>
    protected void AutoATKEquipSkill()
    {
        if (Equip.Name == "")
        {
            return;
        }

        switch (Equip.Name)
        {
            //武穆遗书：每次开波持续加攻击
            case "武穆遗书":
            {
                // timerState starts at 1, so the first pass runs on the first frame and later
                // passes run once per second.
                timerState += Time.deltaTime;
                if (timerState >= 1)
                {
                    timerState = 0;
                    for (int i = 0; i < GM.Role.Count; i++)
                    {
                        var role = GM.Role[i].GetComponent<Role>();

                        // The state string stops stacking: each role in GM.Role gets +0.15 AddATK
                        // once, however many roles run this.
                        if (!role.IsHaveState("武穆遗书"))
                        {
                            role.States.Add("武穆遗书");
                            role.AddATK += 0.15f;
                        }
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// 自动技能，一直存在的技能
    /// </summary>
    protected void AutoATKRoleSkill()
    {
        if (States.Count <= 0)
        {
            return;
        }

        switch (Equip.Name)
        {
            //指点：每次开波持续加攻击
            case "指点":
            {
                timerState += Time.deltaTime;
                if (timerState >= 1)
                {
                    timerState = 0;
                    for (int i = 0; i < GM.Role.Count; i++)
                    {
                        var role = GM.Role[i].GetComponent<Role>();

                        if (!role.IsHaveState("武穆遗书"))
                        {
                            role.States.Add("武穆遗书");
                            role.AddATK += 0.15f;
                        }
                    }
                }

                break;
            }
        }
    }

    public void RemoveEquipSkill()
    {
        switch (Equip.Name)
        {
            //武穆遗书：每次开波持续加攻击
            case "武穆遗书":
            {
                for (int i = 0; i < GM.Role.Count; i++)
                {
                    var role = GM.Role[i].GetComponent<Role>();

                    // Removes the bonus from every role that has the state, including roles that
                    // received it from another holder.
                    if (role.IsHaveState("武穆遗书"))
                    {
                        print("丢武穆遗书");
                        role.RemoveState("武穆遗书");
                        role.AddATK -= 0.15f;
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// 只执行一次的技能
    /// </summary>
    protected virtual void ShowOnceSkill()
    {
    }

    /// <summary>
    /// 攻击时触发的技能
    /// </summary>
    protected virtual void ATKOfSkill()
    {
        // Subclasses call base first, so equipment procs run before their own on-hit skills.
        ATKEquipSkill();
    }

    /// <summary>
    /// 自动技能。每帧调用一次，由Role里的Update开始调用
    /// </summary>
    protected virtual void AutoOfSkill()
    {
        // Subclasses call base first, so the equipment aura ticks before their own timed skills.
        AutoATKEquipSkill();
    }
}
