/*
 * Draws three character cards when its button is clicked, after spending Price through
 * ChangeMasonry. PriceLevel picks the odds for the three rarity tiers, and ShowRoleIcon rolls each
 * slot and fills its icon, name, price and colour, storing the name, price and level on the slot's
 * CardInfo. During a first game each draw also moves the help panel to its next step.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawCard : MonoBehaviour
{
    public int Price;
    public CardLevel PriceLevel;
    public GameObject[] _RoleIConLevel1;
    private GameManger GM;

    private Button _button;
    //保存图片对象
    private Texture2D t2d;
    private Sprite sp;

    private void Start()
    {
        GM = GameManger.Instance;
        _button = GetComponent<Button>();
        //监听抽取人物
        _button.onClick.AddListener(DrawACard);
    }

    /// <summary>
    /// Adds two ints with bit operations: XOR gives the sum without carries, AND shifted left gives
    /// the carries, and it repeats until no carry is left, printing each step; for 5 and 3 the
    /// pairs go (6,2), (4,4), (0,8), (8,0) and it returns 8.
    /// </summary>
    private int Add(int num1, int num2)
    {
        do
        {
            int sum = num1 ^ num2;
            print("sum " + sum);
            int carry = (num1 & num2) << 1;
            print("carry " + carry);
            num1 = sum;
            num2 = carry;
        }
        while (num2 != 0);
        return num1;
    }
    void Update()
    {

    }

    /// <summary>
    /// Hides every card slot.
    /// </summary>
    public void SelectCard()
    {
        for (int i = 0; i < _RoleIConLevel1.Length; i++)
        {
            _RoleIConLevel1[i].SetActive(false);
        }
    }

    private string[] NRoleName = new string[]
        { "小龙女", "王语嫣", "黄蓉", "阿秀","令狐冲","张无忌","段誉","郭靖" };
    private string[] SRRoleName = new string[]
        { "周芷若", "任盈盈", "虚竹", "杨过","乔峰","石破天" };
    private string[] SSRRoleName = new string[]
        { "天山童姥", "黄裳", "张三丰", "独孤求败" };
    public void DrawACard()
    {
        // When ChangeMasonry refuses Price, nothing is drawn.
        if (!GameManger.Instance.ChangeMasonry(Price))
            return;

        // While the first-game flag holds, each draw advances the guided help by one line.
        if(GameData.Dic["FirstGame"] == "false")
        {
            FIrstHelp.Instance.ShowHelpInfo();
        }
        switch (PriceLevel)
        {
            // Odds per tier, as top/middle/bottom percentages: 普通 0/35/65, 稀有 5/45/50, 史诗
            // 15/55/30.
            case CardLevel.普通:
                // Each draw fills exactly three slots, so _RoleIConLevel1 needs at least three
                // entries.
                for (int i = 0; i < 3; i++)
                {
                    ShowRoleIcon(i, 0, 35, 65);
                }
                break;
            case CardLevel.稀有:
                for (int i = 0; i < 3; i++)
                {
                    ShowRoleIcon(i, 5, 45, 50);
                }
                break;
            case CardLevel.史诗:
                for (int i = 0; i < 3; i++)
                {
                    ShowRoleIcon(i, 15, 55, 30);
                }
                break;
        }
    }

    /// <summary>
    /// ssrPercent, srPercent and nPercent must sum to 100. Otherwise a high roll changes no branch
    /// and name stays empty.
    /// </summary>
    private void ShowRoleIcon(int Cardindex,int ssrPercent,int srPercent,int nPercent)
    {
        GameObject obj = _RoleIConLevel1[Cardindex];
        CardInfo info = obj.GetComponent<CardInfo>();

        // The roll is 1 to 100 inclusive; with the 稀有 odds, 1–5 picks the top list, 6–50 the
        // middle and 51–100 the bottom.
        int ran = Random.Range(1, 101);
        string name = "";
        info.DisableLight();
        // With ssrPercent = 0 this branch never runs, so the 普通 draw never yields this list.
        if (ran <= ssrPercent)
        {
            int ranname = Random.Range(0,SSRRoleName.Length);

            t2d = Resources.Load<Texture2D>("Icon/"+ SSRRoleName[ranname]);
            sp = Sprite.Create(t2d,new Rect(0,0,t2d.width,t2d.height),new Vector2(0.5f,0.5f));

            info.rolename = SSRRoleName[ranname];
            // Tier sets the purchase price stored on the card: 800, 500 or 200, with level 3, 2 or
            // 1.
            info.price = 800;
            info.level = 3;
            obj.GetComponent<Image>().color = Color.yellow;
            //需要给文字赋值
            obj.transform.GetChild(0).GetComponent<Image>().sprite = sp;
            obj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = SSRRoleName[ranname];
            obj.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "800";
            obj.SetActive(true);
            name = SSRRoleName[ranname];
        }
        else if (ran <= ssrPercent + srPercent)
        {
            int ranname = Random.Range(0, SRRoleName.Length);
            t2d = Resources.Load<Texture2D>("Icon/" + SRRoleName[ranname]);
            sp = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
            info.rolename = SRRoleName[ranname];
            info.price = 500;
            info.level = 2;
            obj.GetComponent<Image>().color = new Color(1,0,1,1);
            //需要给文字赋值
            obj.transform.GetChild(0).GetComponent<Image>().sprite = sp; 
            obj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = SRRoleName[ranname];
            obj.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "500";
            obj.SetActive(true);
            name = SRRoleName[ranname];
        }
        else if(ran <= ssrPercent +srPercent + nPercent)
        {
            int ranname = Random.Range(0, NRoleName.Length);
            t2d = Resources.Load<Texture2D>("Icon/"+ NRoleName[ranname]);
            sp = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
            info.rolename = NRoleName[ranname];
            info.price = 200;
            info.level = 1;
            obj.GetComponent<Image>().color = Color.cyan;
            //需要给文字赋值
            obj.transform.GetChild(0).GetComponent<Image>().sprite = sp; 
            obj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = NRoleName[ranname];
            obj.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "200";
            obj.SetActive(true);
            name = NRoleName[ranname];
        }
        // Runs for every slot, even when no branch matched and name is still empty.
        GM.ShowCardTips(Cardindex, name);
    }
}
