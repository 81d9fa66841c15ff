/*
 * Runs the battle scene as a singleton set in Awake. It spawns waves of enemies along the _Pos
 * waypoints and keeps the gold, 砖石, life and population counts that other scripts spend through
 * the Change methods. Update redraws those counts every frame, pays 砖石 every five seconds, clears
 * tips after two seconds and declares victory once the last wave has spawned and Masters is empty,
 * while ChangeGameHP declares defeat. GameOver saves clear records to GameData and freezes time.
 * It also holds the selection, CurrentRole, that the sell, equipment and put-down buttons act on,
 * and turns saved achievements into starting bonuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 战斗场景的管理：金币、砖石、生命、人口和波数，生成敌人，当前选中的对象和信息面板
/// </summary>
public class GameManger : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can read it from their Start; if two exist, the last to
    /// wake is kept.
    /// </summary>
    public static GameManger Instance;

    //信息面板
    public Text _RoleInfo;
    public Button _SellBtn;
    //宝箱掉落的位置
    public Transform _EquipPos;
    //敌人行走的路点
    public Transform[] _Pos;
    public Text _Money;
    public Text _Masonry;
    public Text _GameHP;
    public Text _Level;
    public Text _Populace;
    public Text _Tips;
    //抽到的卡片上的升星提示
    public GameObject[] _CardTips;
    //信息面板上的装备栏和放下装备按钮
    public Button _EquipBtn;
    public Button _PutDownBtn;
    //结算面板
    public GameObject _Result;
    public Text _ResultText;
    public Button _BackBtn;

    //场上的敌人
    public List<GameObject> Masters = new List<GameObject>();
    //场上的人物
    public List<GameObject> Role = new List<GameObject>();
    //当前波数
    public int Level = 0;
    public bool IsPack;
    /// <summary>
    /// Added to the reward of each enemy when CreateMaster spawns it, so enemies already on the
    /// field keep their old reward.
    /// </summary>
    public int KillMonsterAddMoney;
    /// <summary>
    /// Extra 砖石 paid every five seconds in Update, on top of achievementMasonry.
    /// </summary>
    public int AddMasonry;
    /// <summary>
    /// The sell, equipment and put-down handlers use it directly, so it must be set, with the
    /// component each needs, whenever those buttons can be clicked.
    /// </summary>
    [HideInInspector] public Transform CurrentRole;
    /// <summary>
    /// Name of the equipment whose text the panel shows, or empty; ShowEquipInfo sets it and
    /// PutDownEquip clears it.
    /// </summary>
    [HideInInspector] public string CurrentEquip = "";

    /// <summary>
    /// Starting amounts before Achievement adds its bonuses in Start.
    /// </summary>
    public int Money = 1000;
    public int Masonry = 20;
    public int GameHP = 10;
    public int Populace = 0;
    public int MaxPopulace = 6;
    //波数，每波敌人数，开局等待、出怪间隔和波间隔的秒数
    public int MaxLevel = 10;
    public int MasterNumber = 10;
    public float StartTime = 10;
    public float CreateTime = 1;
    /// <summary>
    /// With these values and 10 enemies, wave 1 starts at 10 s, its last enemy spawns at 19 s and
    /// wave 2 starts at 10 + 10 + 20 = 40 s of scaled time.
    /// </summary>
    public float WaveTime = 20;
    //第一波敌人的血量、护甲、金币，每波增加的血量
    public int MasterHP = 300;
    /// <summary>
    /// Wave n gets MasterHP + AddHP * (n - 1) before the difficulty factor: wave 3 is 300 + 400 =
    /// 700.
    /// </summary>
    public int AddHP = 200;
    public int MasterArmor = 5;
    public int MasterMoney = 20;

    //成就奖励，和Cultivate设置的KillMonsterAddMoney、AddMasonry分开存放
    private int achievementKillMoney;
    private int achievementMasonry;
    private float masonryTimer;
    private float tipsTimer;
    /// <summary>
    /// Set only after the last wave has spawned, so an empty field between waves is not a victory.
    /// </summary>
    private bool isCreateOver;
    /// <summary>
    /// Set by any positive loss of life; it stops the no-damage record from being saved.
    /// </summary>
    private bool isLoseHP;
    /// <summary>
    /// Blocks a second GameOver and further life changes once the result is shown.
    /// </summary>
    private bool isOver;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Adds saved achievement bonuses to the starting values and bonus rates before the first
        // wave is started below.
        Achievement();
        // CurrentRole is read when the button is clicked, so it sells whatever is selected at that
        // moment.
        _SellBtn.onClick.AddListener(delegate { CurrentRole.GetComponent<CreateRole>().SellCard(); });
        _EquipBtn.onClick.AddListener(ShowEquipInfo);
        _PutDownBtn.onClick.AddListener(PutDownEquip);
        _BackBtn.onClick.AddListener(delegate { SceneManager.LoadScene("Menu"); });
        StartCoroutine(CreateMasters());
    }

    void Update()
    {
        // The texts are rebuilt every frame, so other scripts only change the numbers.
        _Money.text = "金币：" + Money;
        _Masonry.text = "砖石：" + Masonry;
        _GameHP.text = "生命：" + GameHP;
        _Level.text = "波数：" + Level + "/" + MaxLevel;
        _Populace.text = "人口：" + Populace + "/" + MaxPopulace;

        //每5秒增加砖石
        masonryTimer += Time.deltaTime;
        if (masonryTimer >= 5)
        {
            masonryTimer = 0;
            // A negative cost adds: ChangeMasonry(-n) gives n and cannot fail for n of 0 or more.
            // The timer restarts at 0, so time past 5 s is dropped.
            ChangeMasonry(-(AddMasonry + achievementMasonry));
        }

        // ShowTipsInfo sets this to 2; the tip clears on the frame it reaches zero, and a new tip
        // restarts the two seconds.
        if (tipsTimer > 0)
        {
            tipsTimer -= Time.deltaTime;
            if (tipsTimer <= 0)
            {
                _Tips.text = "";
            }
        }

        //当前选中的不是背包卡片时隐藏出售按钮
        if (CurrentRole == null || !CurrentRole.gameObject.activeInHierarchy || CurrentRole.GetComponent<CreateRole>() == null)
        {
            _SellBtn.gameObject.SetActive(false);
        }

        //装备栏显示当前人物的装备
        if (_EquipBtn.gameObject.activeSelf && CurrentRole != null && CurrentRole.GetComponent<Role>() != null)
        {
            // Refreshed each frame while the slot is visible, so a change of equipment shows at
            // once.
            _EquipBtn.GetComponentInChildren<Text>().text = CurrentRole.GetComponent<Role>().Equip.Name;
        }

        // isOver keeps victory from being declared again on every later frame.
        if (!isOver && isCreateOver && Masters.Count == 0)
        {
            GameOver(true);
        }
    }

    /// <summary>
    /// 一波一波地生成敌人，难度越高敌人越强越快
    /// </summary>
    IEnumerator CreateMasters()
    {
        yield return new WaitForSeconds(StartTime);
        // Difficulty factor: level 1 gives 1 and level 3 gives 2, scaling enemy life and armor.
        float times = 1 + 0.5f * (GameData.GameLevel - 1);
        while (true)
        {
            Level++;
            for (int i = 0; i < MasterNumber; i++)
            {
                // E.g. difficulty 3, wave 2: (300 + 200) * 2 = 1000 life and 5 * 2 = 10 armor; the
                // reward and the life cost of 1 are not scaled.
                GameObject master = CreateMaster("Master", (int)((MasterHP + AddHP * (Level - 1)) * times), (int)(MasterArmor * times), MasterMoney, 1, null);
                // Speed is 1 at difficulty 1 and rises 0.1 per level: 1.2 at difficulty 3.
                master.GetComponent<MasterMove>().SetStartSpeed(1 + 0.1f * (GameData.GameLevel - 1));
                yield return new WaitForSeconds(CreateTime);
            }
            // Checked after the spawns, so the last wave spawns in full and no wave wait follows
            // it.
            if (Level >= MaxLevel)
            {
                break;
            }
            yield return new WaitForSeconds(WaveTime);
        }
        isCreateOver = true;
    }

    /// <summary>
    /// 在路线起点生成敌人。number是敌人走到终点时扣的生命，action是敌人死亡时的回调
    /// </summary>
    public GameObject CreateMaster(string name, int hp, int armor, int money, int number, Action action)
    {
        // _Pos[0] is the spawn point, and the whole array is handed to MasterMove as the route.
        GameObject master = Instantiate(Resources.Load<GameObject>("Master/" + name), _Pos[0].position, Quaternion.identity);
        MasterHealth health = master.GetComponent<MasterHealth>();
        health.MaxHP = hp;
        health.CurrentHP = hp;
        health.armor = armor;
        // The reward includes both bonus sources as they stand at spawn time.
        health.Money = money + KillMonsterAddMoney + achievementKillMoney;
        health.Action = action;
        MasterMove move = master.GetComponent<MasterMove>();
        move.Number = number;
        move.SetPos(_Pos);
        // Victory waits for this list to empty, so each enemy must be removed from it when it dies
        // or escapes.
        Masters.Add(master);
        return master;
    }

    /// <summary>
    /// 花费金币，n为负数时是获得金币
    /// </summary>
    public bool ChangeMoney(int n)
    {
        // Nothing is spent on failure. A negative n passes while Money is not below it: with Money
        // 50, ChangeMoney(80) fails and ChangeMoney(-20) makes 70.
        if (Money < n)
        {
            ShowTipsInfo("金币不足！");
            return false;
        }
        Money -= n;
        return true;
    }

    /// <summary>
    /// 花费砖石，n为负数时是获得砖石
    /// </summary>
    public bool ChangeMasonry(int n)
    {
        if (Masonry < n)
        {
            ShowTipsInfo("砖石不足！");
            return false;
        }
        Masonry -= n;
        return true;
    }

    public bool ChangePopulace(int n)
    {
        // Only the cap is checked, so a negative n, which frees places, always succeeds.
        if (Populace + n > MaxPopulace)
        {
            ShowTipsInfo("人口不足！");
            return false;
        }
        Populace += n;
        return true;
    }

    /// <summary>
    /// Raises the cap only; Populace is unchanged.
    /// </summary>
    public void AddPopulace(int n)
    {
        MaxPopulace += n;
    }

    /// <summary>
    /// 敌人走到终点扣除生命，生命为0时游戏失败
    /// </summary>
    public void ChangeGameHP(int n)
    {
        if (isOver)
        {
            return;
        }
        GameHP -= n;
        // A zero or negative n does not count as damage for the no-damage record.
        if (n > 0)
        {
            isLoseHP = true;
        }
        // Clamped so the display never shows a negative life.
        if (GameHP <= 0)
        {
            GameHP = 0;
            GameOver(false);
        }
    }

    /// <summary>
    /// 胜利时记录通关次数，没有损失生命时记录无伤通关
    /// </summary>
    void GameOver(bool win)
    {
        isOver = true;
        // Records are kept per difficulty under Level<n> and Level<n>Full; if the key is absent, a
        // win saves nothing.
        string key = "Level" + GameData.GameLevel;
        if (win && GameData.Dic.ContainsKey(key))
        {
            // The count is stored as a string, so it is parsed, raised by one and written back.
            GameData.SetGameData(key, (int.Parse(GameData.Dic[key]) + 1).ToString());
            if (!isLoseHP)
            {
                GameData.SetGameData(key + "Full", "true");
            }
        }
        _ResultText.text = win ? "胜利！" : "失败！";
        _Result.SetActive(true);
        // Freezing scaled time stops the wave coroutine and the 砖石 timer.
        Time.timeScale = 0;
    }

    /// <summary>
    /// 场上是否有该人物
    /// </summary>
    public bool SelectFetter(string name)
    {
        // Compares with the name Unity gives an instantiated prefab, so a role renamed after
        // spawning is not found.
        for (int i = 0; i < Role.Count; i++)
        {
            if (Role[i].name == name + "(Clone)")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 场上是否同时有这些人物
    /// </summary>
    public bool SelectFetter(string[] names)
    {
        // An empty array gives true.
        for (int i = 0; i < names.Length; i++)
        {
            if (!SelectFetter(names[i]))
            {
                return false;
            }
        }
        return true;
    }

    public void SetCurrentRole(Transform t)
    {
        CurrentRole = t;
    }

    /// <summary>
    /// 选中人物时显示装备栏，否则隐藏
    /// </summary>
    public void SetableRoleInfo(bool able)
    {
        _EquipBtn.gameObject.SetActive(able);
    }

    public void ShowTipsInfo(string s)
    {
        _Tips.text = s;
        tipsTimer = 2;
    }

    /// <summary>
    /// 抽到的人物已经在场上时显示可升星的提示
    /// </summary>
    public void ShowCardTips(int index, string name)
    {
        // index must lie within _CardTips; the tip shows only when that role is already on the
        // field.
        _CardTips[index].SetActive(SelectFetter(name));
    }

    public void NoShowCardTips()
    {
        for (int i = 0; i < _CardTips.Length; i++)
        {
            _CardTips[i].SetActive(false);
        }
    }

    /// <summary>
    /// 点击装备栏显示装备信息，直到再次点击人物
    /// </summary>
    void ShowEquipInfo()
    {
        // CurrentRole must be a placed Role here; an empty equipment name means nothing is
        // equipped.
        Role role = CurrentRole.GetComponent<Role>();
        if (role.Equip.Name == "")
        {
            return;
        }
        _RoleInfo.text = role.Equip.Info;
        CurrentEquip = role.Equip.Name;
    }

    /// <summary>
    /// 放下装备，装备回到背包
    /// </summary>
    void PutDownEquip()
    {
        Role role = CurrentRole.GetComponent<Role>();
        if (role.Equip.Name == "")
        {
            return;
        }
        // The backpack holds six items; when it is full, the equipment stays on the role.
        if (GridBackPack.Instance.number >= 6)
        {
            ShowTipsInfo("背包已满！");
            return;
        }
        // The icon is loaded by the equipment's name from Resources/Icon/Equip and left in t2d for
        // GridBackPack.
        GridBackPack.Instance.t2d = Resources.Load<Texture2D>("Icon/Equip/" + role.Equip.Name);
        GridBackPack.Instance.ShowEquip(role.Equip);
        // The role gives up the item only after the backpack has taken it.
        role.PutDownEquip();
        CurrentEquip = "";
    }

    /// <summary>
    /// 成就奖励，条件和AchievementSystem点亮成就的条件相同
    /// </summary>
    void Achievement()
    {
        // Covers difficulties 1 to 4 only; GameData.Dic must hold Level1 to Level4 and their Full
        // keys, with numeric counts. E.g. difficulty 1 cleared ten times without damage gives +100
        // gold, +2 kill gold and +1 max population.
        for (int i = 1; i <= 4; i++)
        {
            int number = int.Parse(GameData.Dic["Level" + i]);
            //通关：初始金币+100、初始金币+100、初始砖石+5、初始砖石+5
            if (number >= 1)
            {
                if (i <= 2)
                {
                    Money += 100;
                }
                else
                {
                    Masonry += 5;
                }
            }
            //无伤通关：杀怪金币+2、每5秒砖石+1、杀怪金币+2、每5秒砖石+1
            if (GameData.Dic["Level" + i + "Full"] == "true")
            {
                if (i % 2 == 1)
                {
                    achievementKillMoney += 2;
                }
                else
                {
                    achievementMasonry += 1;
                }
            }
            //通关十次：最大人口+1、初始砖石+10、开局获得一个装备宝箱、最大人口+1
            if (number >= 10)
            {
                // Cases 1 and 4 both fall to default.
                switch (i)
                {
                    case 2:
                        Masonry += 10;
                        break;
                    case 3:
                        BoxInfo info = AllEquipInfo.allBoxInfo[UnityEngine.Random.Range(0, AllEquipInfo.allBoxInfo.Length)];
                        // The bonus box drops at _EquipPos with one of the three equipment;
                        // Random.Range with ints never returns Length.
                        Instantiate(Resources.Load<GameObject>("宝箱"), _EquipPos.position, Quaternion.identity).GetComponent<Box>().SetBoxInfo(info);
                        break;
                    default:
                        MaxPopulace += 1;
                        break;
                }
            }
        }
    }
}
