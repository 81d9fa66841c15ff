// Stand-in for the Unity editor's scenes and prefabs, which are not here: each is built in code with
// what the scripts look up and what a player must see and click. Prefabs are registered under their
// Resources paths.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    static bool registered;

    static readonly (string name, Type type, int level)[] Heroes =
    {
        ("小龙女", typeof(XiaoLongNv), 1), ("王语嫣", typeof(WangYuYan), 1), ("黄蓉", typeof(HuangRong), 1),
        ("阿秀", typeof(AXiu), 1), ("令狐冲", typeof(LingHuChong), 1), ("张无忌", typeof(ZhangWuJi), 1),
        ("段誉", typeof(DuanYu), 1), ("郭靖", typeof(GuoJing), 1), ("周芷若", typeof(ZhouZhiRuo), 2),
        ("任盈盈", typeof(RenYingYing), 2), ("虚竹", typeof(XuZhu), 2), ("杨过", typeof(YangGuo), 2),
        ("乔峰", typeof(QiaoFeng), 2), ("石破天", typeof(ShiPoTian), 2), ("天山童姥", typeof(TianShanTongLao), 3),
        ("黄裳", typeof(HuangShang), 3), ("张三丰", typeof(ZhangSanFeng), 3), ("独孤求败", typeof(DuGuQiuBai), 3)
    };

    /// <summary>
    /// Each skill prefab with the class that does its work (null: an effect only), the side of its
    /// trigger box and the children that its class moves or shows.
    /// </summary>
    static readonly (string name, Type type, float size, int children)[] Skills =
    {
        ("落英神剑掌", typeof(DuanYuSkill), 1.5f, 0), ("段誉", typeof(DuanYuSkill), 1.5f, 0), ("金乌刀法", typeof(DuanYuSkill), 1.5f, 0),
        ("打狗棒法", typeof(DaGouBangFaSkill), 5, 2), ("降龙十八掌", typeof(XiangLongShiBaZhangSkill), 1, 0),
        ("玉女剑法", typeof(YuNvJianFaSkill), 2, 0), ("幻陇天魔手", typeof(YuNvJianFaSkill), 3, 0), ("千山折梅手", typeof(YuNvJianFaSkill), 3, 0),
        ("太玄经", typeof(TaiXuanJingSkill), 5, 0), ("华山剑法", typeof(DuGuQiuBaiSkill), 2, 1), ("独孤求败", typeof(DuGuQiuBaiSkill), 2, 1),
        ("峨眉剑法", typeof(DuGuQiuBaiSkill), 2, 1), ("杨过", typeof(YangGuoSkill), 3, 1), ("九阴神爪", typeof(JiuYinShenZhuaSkill), 5, 1),
        ("天山六阳掌", typeof(XuZhuSkill), 3, 0), ("太极剑", typeof(TaiJiJianSkill), 3, 0), ("真武七截阵", typeof(ZhenWuQiJieZhenSkill), 6, 7),
        ("指点", typeof(ZhiDianSkill), 1, 0), ("乾坤大挪移", null, 0, 0), ("太极拳", null, 0, 0)
    };

    public static void Register()
    {
        if (registered) return;
        registered = true;
        // Unity's SceneManager and Resources have no Register method. Here each scene is a method
        // that builds its objects in code, and each prefab is an object kept under its Resources
        // path, where Unity would load both from assets.
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("wuxia", Battle);
        SceneManager.Register("TestData", TestScreen);
        foreach (var (name, type, level) in Heroes)
        {
            var go = Go(name);
            go.tag = "role";
            Box(go, 0.8f, 2, 0.8f, 1);
            var role = (Role)go.AddComponent(type);
            role.ATK = 100 * level;
            role.Rare = level;
            Go("Model", go.transform).AddComponent<Animator>();
            Go("Preview", go.transform);
            var ui = Go("UI", go.transform, 0, 2.5f);
            Btn("√", ui.transform);
            Btn("×", ui.transform);
            var stars = Go("Stars", go.transform, 0, 3);
            role.LevelImage = Enumerable.Range(0, 5).Select(i => Go("Star" + (i + 1), stars.transform, active: i == 0)).ToArray();
            Resources.Register("Role/" + name, go);
        }
        foreach (var (name, type, size, children) in Skills)
        {
            var go = Go(name + "Skill");
            if (type != null)
            {
                go.AddComponent(type);
                Box(go, size, 1, size, 0.5f, true).enabled = type != typeof(JiuYinShenZhuaSkill);
            }
            if (type == typeof(XiangLongShiBaZhangSkill) || type == typeof(JiuYinShenZhuaSkill)) go.AddComponent<HighlightableObject>();
            for (int i = 0; i < children; i++) Go("Effect" + (i + 1), go.transform, active: type != typeof(DaGouBangFaSkill) || i == 0);
            Resources.Register("Skill/" + name + "Skill", go);
        }
        foreach (var name in new[] { "Master", "GoldMonster", "MasonryMonster", "EquipMonster" })
        {
            var go = Go(name);
            go.layer = LayerMask.NameToLayer("Master");
            Box(go, 0.6f, 1.5f, 0.6f, 0.75f);
            go.AddComponent<MasterHealth>();
            go.AddComponent<MasterMove>();
            Go("Model", go.transform).AddComponent<Animator>();
            var slider = Go("HP", go.transform, 0, 2).AddComponent<Slider>();
            var fill = Img("Fill", slider.transform);
            fill.color = Color.green;
            slider.fillRect = fill.gameObject.AddComponent<RectTransform>();
            Resources.Register("Master/" + name, go);
        }
        var box = Go("宝箱");
        Box(box, 0.6f, 0.6f, 0.6f, 0.3f);
        box.AddComponent<Box>();
        Resources.Register("宝箱", box);
        foreach (var name in new[] { "Info", "EquipInfo" })
        {
            var info = Go(name);
            Img("Icon", info.transform);
            Txt("Text", info.transform);
            Resources.Register(name, info);
        }
        var dps = Go("DPSInfo");
        Txt("Name", dps.transform);
        Txt("DPS", dps.transform);
        Img("Fill", dps.transform);
        Resources.Register("DPSInfo", dps);
    }

    static void Menu()
    {
        var start = Go("StartGame").AddComponent<StartGame>();
        start._level1 = Btn("Level1", null);
        start._level2 = Btn("Level2", null);
        start._level3 = Btn("Level3", null);
        start._level4 = Btn("Level4", null);
        start._level5 = Btn("Level5", null);

        var panel = Go("AchievementPanel", active: false);
        var achievement = panel.AddComponent<AchievementSystem>();
        achievement._AchievementBtn = new Button[12];
        for (int i = 0; i < 12; i++)
        {
            int index = i;
            var button = Btn("Achievement" + (i + 1), panel.transform, () => achievement.OnClick(index));
            button.GetComponent<Image>().color = Color.grey;
            Txt("Label", button.transform, i < 4 ? $"难度{i + 1}通关" : i < 8 ? $"难度{i - 3}无伤通关" : $"难度{i - 7}通关十次").color = Color.grey;
            achievement._AchievementBtn[i] = button;
        }
        var tip = Go("Tip", panel.transform);
        tip.transform.localScale = Vector3.zero;
        Txt("TipText", tip.transform);
        achievement._Tip = tip.transform;
        Btn("CloseTip", panel.transform, achievement.CloseTip);
        Btn("AchievementBtn", null, () => panel.SetActive(!panel.activeSelf));

        var book = Go("HandbookPanel", active: false);
        var data = book.AddComponent<ShowData>();
        data._Content = Go("Content", book.transform).transform;
        data._Content2 = Go("Content2", book.transform).transform;
        Btn("HandbookBtn", null, () => book.SetActive(!book.activeSelf));
    }

    static void TestScreen()
    {
        var data = Go("TestData").AddComponent<TestData>();
        data.text = Txt("Data", data.transform);
    }

    static void Battle()
    {
        var camera = Go("Main Camera", null, 0, 10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var cameraMove = camera.AddComponent<CameraMove>();
        cameraMove.xSensitivity = 1;
        cameraMove.ySensitivity = 1;
        var background = Go("Background", null, 0, -0.5f);
        background.layer = 17;
        Box(background, 40, 0.1f, 40);
        for (int z = -4; z <= 4; z += 4)
        {
            for (int x = -6; x <= 4; x += 2)
            {
                var earth = Go("Earth", null, x, 0, z);
                earth.tag = "earth";
                Box(earth, 1.8f, 0.2f, 1.8f);
            }
        }

        var gm = Go("GameManger").AddComponent<GameManger>();
        var t = gm.transform;
        gm._Pos = new[] { Go("Pos1", t, -8, 0, 2), Go("Pos2", t, 6, 0, 2), Go("Pos3", t, 6, 0, -2), Go("Pos4", t, -8, 0, -2) }.Select(p => p.transform).ToArray();
        gm._EquipPos = Go("EquipPos", t, 6, 0, 4).transform;
        gm._Money = Txt("Money", t);
        gm._Masonry = Txt("Masonry", t);
        gm._GameHP = Txt("GameHP", t);
        gm._Level = Txt("Wave", t);
        gm._Populace = Txt("Populace", t);
        gm._Tips = Txt("Tips", t);
        gm._RoleInfo = Txt("RoleInfo", t);
        gm._RoleInfo.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
        gm._SellBtn = Btn("Sell", t, active: false);
        gm._EquipBtn = Btn("EquipSlot", t, active: false);
        Txt("Equip", gm._EquipBtn.transform);
        gm._PutDownBtn = Btn("PutDown", gm._EquipBtn.transform);
        gm._Result = Go("Result", t, active: false);
        gm._ResultText = Txt("ResultText", gm._Result.transform);
        gm._BackBtn = Btn("Back", gm._Result.transform);

        var pack = Go("GridBackPack").AddComponent<GridBackPack>();
        pack.Grids = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            var grid = Go("Grid" + (i + 1), pack.transform, active: false);
            grid.AddComponent<Image>();
            var create = grid.AddComponent<CreateRole>();
            grid.AddComponent<Button>().onClick.AddListener(create.ClickCreateRole);
            Txt("Name", grid.transform);
            create.Lights = Enumerable.Range(1, 4).Select(k => Img("Light" + k, grid.transform, false).gameObject).ToArray();
            pack.Grids[i] = grid;
        }
        pack.RoleICon = new GameObject[3];
        gm._CardTips = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var card = Go("Card" + (i + 1), pack.transform, active: false);
            card.AddComponent<Image>();
            card.AddComponent<Button>();
            var icon = Img("Icon", card.transform);
            Txt("Name", icon.transform);
            Txt("Price", icon.transform);
            card.AddComponent<CardInfo>().Light = Img("Light", card.transform, false).gameObject;
            gm._CardTips[i] = Txt("CardTip" + (i + 1), card.transform, "可升星", false).gameObject;
            pack.RoleICon[i] = card;
        }
        int[] prices = { 2, 5, 10 };
        for (int i = 0; i < 3; i++)
        {
            var draw = Btn(((CardLevel)i).ToString(), null).gameObject.AddComponent<DrawCard>();
            draw.Price = prices[i];
            draw.PriceLevel = (CardLevel)i;
            draw._RoleIConLevel1 = pack.RoleICon;
        }

        var challenge = Go("Challenge", null, -1100).AddComponent<Challenge>();
        challenge._JianTou = Btn("ChallengeArrow", challenge.transform);
        challenge._Gold = Btn("SummonGold", challenge.transform);
        challenge._Masonry = Btn("SummonMasonry", challenge.transform);
        challenge._Equip = Btn("SummonEquip", challenge.transform);
        challenge.GoldImage = Img("GoldCD", challenge.transform);
        challenge.MasonryImage = Img("MasonryCD", challenge.transform);
        challenge.EquipImage = Img("EquipCD", challenge.transform);
        challenge.GoldImage.fillAmount = challenge.MasonryImage.fillAmount = challenge.EquipImage.fillAmount = 0;

        var cultivate = Go("Cultivate", null, -1100, -300).AddComponent<Cultivate>();
        cultivate._JianTou = Btn("CultivateArrow", cultivate.transform);
        cultivate._Gold = Btn("BuyKillGold", cultivate.transform);
        cultivate._Masonry = Btn("BuyMasonry", cultivate.transform);
        cultivate._Populace = Btn("BuyPopulace", cultivate.transform);

        var ranking = Go("DPSRanking", null, 1100).AddComponent<DPSRanking>();
        ranking._JianTou = Btn("DPSArrow", ranking.transform);
        ranking._Content = Go("Content", ranking.transform).transform;

        var help = Go("FIrstHelp", null, 1100, 300).AddComponent<FIrstHelp>();
        help._JianTou = Btn("HelpArrow", help.transform);
        help._Help = Enumerable.Range(1, 4).Select(k => Txt("Help" + k, help.transform)).ToArray();

        Go("JianTou", null, -800, -400).AddComponent<JianTou>();
        Go("Rotate").AddComponent<Rotate>().activate = true;
        var steam = Go("SteamLight");
        steam.AddComponent<Image>().material = new Material();
        steam.AddComponent<SteamLight>();
        var sky = Go("Sky", null, 0, 0, 30);
        var mesh = new Mesh { vertices = new[] { new Vector3(1, 1, 1), new Vector3(1, -1, -1), new Vector3(-1, 1, -1), new Vector3(-1, -1, 1) } };
        mesh.normals = mesh.vertices;
        mesh.SetTriangles(new[] { 0, 1, 2, 0, 3, 1, 0, 2, 3, 1, 3, 2 }, 0);
        sky.AddComponent<MeshFilter>().mesh = mesh;
        sky.AddComponent<MeshCollider>();
        sky.AddComponent<ReverseNormals>();
    }

    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Go(name, parent, active: active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, bool active = true) => Go(name, parent, active: active).AddComponent<Image>();

    static Button Btn(string name, Transform parent, UnityAction click = null, bool active = true)
    {
        var go = Go(name, parent, active: active);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    static BoxCollider Box(GameObject go, float x, float y, float z, float centerY = 0, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.center = new Vector3(0, centerY, 0);
        box.isTrigger = trigger;
        return box;
    }
}
