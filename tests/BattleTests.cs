/*
 * Each test starts a battle with Battle, which can take a level number and a save string, then
 * sets GM limits such as MaxLevel, MasterNumber and GameHP so the level plays out with a known
 * number of waves and monsters. Field and Enemy place heroes and monsters, and Play feeds clicks,
 * taps, drags and waits. The asserts then read UI texts, GM counters, the GameData dictionary and
 * the save file to check winning, losing, damage, summons, shop purchases, panels, camera and
 * scene effects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// One wave of two one-HP monsters and a hero at (-6, 0) clears the level within fourteen
    /// seconds. The win sets timeScale to 0 and stores Level1 as 1 and Level1Full as true. Going
    /// back to the menu restores timeScale to 1, lights achievements 1 and 5 white and leaves
    /// achievement 2 grey.
    /// </summary>
    [Fact]
    public void ClearingTheLastWaveWinsSavesTheLevelAndLightsItsAchievements()
    {
        Battle();
        GM.MaxLevel = 1;
        GM.MasterNumber = 2;
        GM.MasterHP = 1;
        Field("郭靖", -6, 0);
        Play("wait 14");
        Assert.Equal("波数：1/1", Find<Text>("Wave").text);
        // Player.Show returns the screen as lines, and Single throws unless exactly one of them
        // starts with ResultText.
        Assert.Equal("ResultText: 胜利！", Player.Show().Split('\n').Single(l => l.StartsWith("ResultText")));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("1", GameData.Dic["Level1"]);
        Assert.Equal("true", GameData.Dic["Level1Full"]);
        Play("click Back", "click AchievementBtn");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Color.white, Find<Image>("Achievement1").color);
        Assert.Equal(Color.white, Find<Image>("Achievement5").color);
        Assert.Equal(Color.grey, Find<Image>("Achievement2").color);
    }

    [Fact]
    public void ALeakCostsItsNumberOfLivesAndNoLivesLosesTheGame()
    {
        Battle();
        // With MasterNumber 0, only the monsters that the test summons or creates can reach the
        // end.
        GM.MasterNumber = 0;
        GM.MaxLevel = 100;
        GM.GameHP = 6;
        Play("click SummonGold", "wait 70");
        // The summoned gold monster has Number 5, as the challenge test checks, so its leak takes
        // GameHP from 6 to 1 and removes it from Masters.
        Assert.Equal(1, GM.GameHP);
        Assert.Empty(GM.Masters);
        // A monster created with 1 as its fifth argument takes the last life. At zero the loss
        // text shows, time stops and Level1 is saved as 0.
        GM.CreateMaster("Master", 100, 0, 20, 1, null);
        Play("wait 70");
        Assert.Equal(0, GM.GameHP);
        Assert.Equal("失败！", Find<Text>("ResultText").text);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("0", GameData.Dic["Level1"]);
    }

    [Fact]
    public void AWinAfterALeakCountsButIsNotFullAndLevelFiveHasNoSaveKey()
    {
        // No hero is fielded, so the one monster leaks, yet the level is won with Level2 saved as
        // 1 and Level2Full as false.
        Battle(2);
        GM.MaxLevel = 1;
        GM.MasterNumber = 1;
        Play("wait 90");
        Assert.Equal("胜利！", Find<Text>("ResultText").text);
        Assert.Equal("1", GameData.Dic["Level2"]);
        Assert.Equal("false", GameData.Dic["Level2Full"]);

        // Winning level 5 must leave the save file's line count unchanged and log no exception.
        Battle(5);
        int lines = File.ReadAllLines(SaveFile).Length;
        GM.MaxLevel = 1;
        GM.MasterNumber = 0;
        Play("wait 11");
        Assert.Equal("胜利！", Find<Text>("ResultText").text);
        Assert.Equal(lines, File.ReadAllLines(SaveFile).Length);
        Assert.DoesNotContain(Log.ToString().Split('\n'), l => l.Contains("Exception"));
    }

    [Fact]
    public void HeroesStrikeTheNearestEnemyInRangeThroughArmourAndKillsPayGold()
    {
        // The near enemy is 2 units from the hero and the far one about 2.83, so the first strike
        // picks the near one. With armour 25, a 100-attack hit deals 80, exactly the near enemy's
        // HP.
        Battle();
        var role = Field("阿秀", -6, 0);
        var far = Enemy(-8, 2, 1000, 25);
        var near = Enemy(-6, 2, 80, 25);
        int money = GM.Money;
        // No strike has landed at 1.3 s and one has at 1.5 s, so the first attack falls between
        // those times.
        Play("wait 1.3");
        Assert.Equal(0, role.DPS);
        Play("wait 0.2");
        Assert.True(near == null);
        Assert.Equal(80, role.DPS);
        Assert.InRange(GM.Money - money, 15, 25);
        Assert.Equal(1000, far.CurrentHP);
        // A second strike 1.5 s later hits the far enemy, taking 80 of its 1000 HP and raising DPS
        // to 160.
        Play("wait 1.5");
        Assert.Equal(920, far.CurrentHP);
        Assert.Equal(160, role.DPS);
    }

    [Fact]
    public void SetHPAppliesArmourOrTrueDamageClampsAtMaxAndPaysOnceOnTheKill()
    {
        Battle();
        var role = Field("阿秀", -6, 0);
        int actions = 0, kills = 0;
        // The lambda counts how often the enemy's own death action runs.
        var enemy = Enemy(6, -4, 1000, 25, () => actions++);
        Play("wait 0.02");
        // Normal damage of 100 against armour 25 takes 80, so HP goes from 1000 to 920. True
        // damage ignores armour and takes the full 100, and DPS adds both hits to 180.
        enemy.SetHP(role, 100);
        Assert.Equal(920, enemy.CurrentHP);
        enemy.SetHP(role, 100, true);
        Assert.Equal(820, enemy.CurrentHP);
        Assert.Equal(180, role.DPS);
        // Negative damage heals, but HP stops at the 1000 maximum.
        enemy.SetHP(role, -1000);
        Assert.Equal(1000, enemy.CurrentHP);
        // At 400 of 1000 HP the bar's fill turns red.
        enemy.SetHP(role, 600, true);
        Assert.Equal(Color.red, enemy.GetComponentInChildren<Slider>().fillRect.GetComponent<Image>().color);
        int money = GM.Money;
        // The lethal 400 runs the death action and the kill callback once each, leaves HP at 0,
        // pays the reward and removes the enemy from Masters.
        enemy.SetHP(role, 400, true, () => kills++);
        Assert.Equal((1, 1, 0), (actions, kills, enemy.CurrentHP));
        Assert.InRange(GM.Money - money, 15, 25);
        Assert.Empty(GM.Masters);
        money = GM.Money;
        // Hitting an enemy that is already dead pays nothing and runs neither callback again.
        enemy.SetHP(role, 400, true, () => kills++);
        Assert.Equal((1, 1, money), (actions, kills, GM.Money));

        // Applying the same 50-point reduction again a second later does not stack, so AddArmor
        // stays at -50. It is back at 0 within 5.1 s of the second call.
        var armoured = Enemy(6, 4, 1000, 20);
        armoured.SetArmor(50, 5);
        Play("wait 1");
        armoured.SetArmor(50, 5);
        Assert.Equal(-50, armoured.AddArmor);
        Play("wait 5.1");
        Assert.Equal(0, armoured.AddArmor);
    }

    [Fact]
    public void InfoPanelShowsTheClickedHeroEnemyOrEquipment()
    {
        Battle();
        var role = Field("黄蓉", -6, 0);
        Enemy(-8, 2, 1000, 5);
        // Tapping the enemy shows its name, HP and armour 5 without the equipment slot. Tapping
        // the hero shows attack 100 and the slot.
        Play("tap -8 2");
        Assert.StartsWith("姓名：Master\n血量：1000/1000\n护甲：5", Find<Text>("RoleInfo").text);
        Assert.False(Find("EquipSlot").activeSelf);
        Play("tap -6 0");
        Assert.StartsWith("姓名：黄蓉\n攻击：100", Find<Text>("RoleInfo").text);
        Assert.True(Find("EquipSlot").activeSelf);

        // Once the hero holds allBoxInfo[1], clicking the slot shows that item's text and stores
        // its name in CurrentEquip. The hero's attack then reads 150.
        role.GetEquipment(AllEquipInfo.allBoxInfo[1]);
        Play("click EquipSlot", "wait 0.1");
        Assert.Equal(AllEquipInfo.allBoxInfo[1].Info, Find<Text>("RoleInfo").text);
        Assert.Equal("真武剑", GM.CurrentEquip);
        Play("tap -6 0");
        Assert.StartsWith("姓名：黄蓉\n攻击：150", Find<Text>("RoleInfo").text);
    }

    [Fact]
    public void ChallengeSummonsMonstersForGoldWithCooldownsAndTheirKillsPay()
    {
        Battle();
        var role = Field("阿秀", -6, 0);
        GM.Money = 5000;
        // The second click falls inside the cooldown and only shows a tip. The first click costs
        // 200 gold and spawns a monster with 3000 HP, armour 20, a 500 gold reward and Number 5.
        Play("click SummonGold", "click SummonGold");
        Assert.Equal("冷却还没好！", Tip);
        var gold = GM.Masters.Single().GetComponent<MasterHealth>();
        Assert.Equal(("GoldMonster(Clone)", 3000, 20f, 500, 5), (gold.name, gold.MaxHP, gold.armor, gold.Money, gold.GetComponent<MasterMove>().Number));
        Assert.Equal(4800, GM.Money);
        // After the 60 s cooldown, the next gold monster has 7000 HP, 4000 more than the first.
        Play("wait 60.1", "click SummonGold");
        Assert.Equal(7000, GM.Masters.Last().GetComponent<MasterHealth>().MaxHP);

        Play("click SummonMasonry", "click SummonEquip", "wait 0.02");
        int masonry = GM.Masonry;
        // Killing the gem monster adds 45 gems. Killing the equipment monster drops a chest within
        // half a unit of (6, 0, 4) after a short wait.
        GM.Masters.Single(m => m.name == "MasonryMonster(Clone)").GetComponent<MasterHealth>().SetHP(role, 99999, true);
        Assert.Equal(masonry + 45, GM.Masonry);
        GM.Masters.Single(m => m.name == "EquipMonster(Clone)").GetComponent<MasterHealth>().SetHP(role, 99999, true);
        Play("wait 0.02");
        var chest = Engine.objects.Single(g => g.name == "宝箱(Clone)");
        Assert.InRange(Vector3.Distance(chest.transform.position, new Vector3(6, 0, 4)), 0, 0.5f);
    }

    [Fact]
    public void CultivateBuysKillGoldGemIncomeAndPopulationUpToTheDifficultysCaps()
    {
        Battle(3);
        GM.Money = 1000000;
        // The asserted spend matches 16 kill-gold buys starting at 200 and rising by 50, plus 8
        // buys each of gem income (from 500, rising by 100) and population (from 800, rising by
        // 500). That totals 36400, so the remaining clicks are refused at the level 3 caps.
        for (int i = 0; i < 17; i++) Play("click BuyKillGold", "click BuyMasonry", "click BuyPopulace");
        Assert.Equal(80, GM.KillMonsterAddMoney);
        Assert.Equal(8, GM.AddMasonry);
        Assert.Equal(22, GM.MaxPopulace);
        Assert.Equal(1000000 - (16 * 200 + 50 * 120) - (8 * 500 + 100 * 28) - (8 * 800 + 500 * 28), GM.Money);
        // One more kill-gold click shows the cap tip, and a monster worth 25 now pays 105, its own
        // 25 plus the 80 bought.
        Play("click BuyKillGold");
        Assert.Equal("购买杀怪金币提升已到本难度上限", Tip);
        Assert.Equal(105, GM.CreateMaster("Master", 10, 0, 25, 1, null).GetComponent<MasterHealth>().Money);
        int masonry = GM.Masonry;
        // Five seconds of play add exactly the 8 gems of bought income.
        Play("wait 5");
        Assert.Equal(masonry + 8, GM.Masonry);
    }

    [Fact]
    public void DPSRankingSlidesOutAndRanksTheFieldedHeroes()
    {
        // The DPS 300 row ranks first and the 100 row second, with its bar filled to 100/300 of
        // the top. The panel slides to x 800 when opened and back to 1100 when closed.
        Battle();
        var a = Field("阿秀", -6, 0);
        var b = Field("段誉", -4, 0);
        a.DPS = 100;
        b.DPS = 300;
        var panel = Find("DPSRanking").transform;
        Play("click DPSArrow", "wait 1");
        Assert.Equal(800, panel.localPosition.x);
        var rows = Find("Content").transform;
        Assert.Equal(2, rows.childCount);
        Assert.Equal(new[] { "段誉", "300" }, rows.GetChild(0).GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Equal(new[] { "阿秀", "100" }, rows.GetChild(1).GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.Equal(1f / 3, rows.GetChild(1).GetComponentInChildren<Image>().fillAmount, 3);
        Play("click DPSArrow", "wait 0.5");
        Assert.Equal(1100, panel.localPosition.x);
    }

    [Fact]
    public void HelpTypesOutStepByStepOnAFirstGameAndTheArrowSlidesIt()
    {
        // With no save string, the help types itself out. After 2 s only part of the first step
        // shows, and after 4.1 s all of it shows. The panel sits at x 800, and the second step
        // stays empty until a draw.
        Battle();
        var panel = Find("FIrstHelp").transform;
        Play("wait 2");
        Assert.InRange(Find<Text>("Help1").text.Length, 10, 23);
        Play("wait 2.1");
        Assert.Equal("第一步：点击左下角“普通”按钮，进行普通抽卡。", Find<Text>("Help1").text);
        Assert.Equal("", Find<Text>("Help2").text);
        Assert.Equal(800, panel.localPosition.x);
        // A draw unlocks the second step, and the arrow moves the panel between x 1100 and 800.
        Play("click 普通", "wait 4.1");
        Assert.StartsWith("第二步", Find<Text>("Help2").text);
        Play("click HelpArrow", "wait 0.5");
        Assert.Equal(1100, panel.localPosition.x);
        Play("click HelpArrow", "wait 0.5");
        Assert.Equal(800, panel.localPosition.x);

        // When the save already has FirstGame true, the fourth help text shows instead, and a draw
        // slides the panel out to 1100.
        Battle(1, "[FirstGame,true][Level1,0][Level2,0][Level3,0][Level4,0][Level1Full,false][Level2Full,false][Level3Full,false][Level4Full,false]");
        Assert.StartsWith("提示", Find<Text>("Help4").text);
        Play("click 普通", "wait 1");
        Assert.Equal(1100, Find("FIrstHelp").transform.localPosition.x);
    }

    [Fact]
    public void DraggingFromTheBackgroundPansTheCameraWithinItsBounds()
    {
        Battle();
        var camera = Find("Main Camera").transform;
        // The first drag leaves the camera at (-1, 10, -0.5). A drag from 0 0 leaves x unchanged.
        // At 2 per drag, five drags would reach 9, but x stops at the bound 5.
        Play("drag 8 8 1 0.5");
        Assert.Equal(new Vector3(-1, 10, -0.5f), camera.position);
        Play("drag 0 0 1 0");
        Assert.Equal(-1, camera.position.x);
        for (int i = 0; i < 5; i++) Play("drag 8 8 -2 0");
        Assert.Equal(5, camera.position.x);
    }

    [Fact]
    public void SceneEffectsBobRotateScrollAndTurnTheMeshInsideOut()
    {
        Battle();
        var arrow = Find("JianTou").transform;
        // Half a second apart, the arrow's y moves from about -448 to about -402. By then the
        // Rotate object has turned and the SteamLight offset has scrolled past -0.9 in x while y
        // stays at -0.28. The Sky mesh has normal (-1, -1, -1) and the listed triangle order, and
        // its MeshCollider uses the same mesh.
        Play("wait 0.5");
        Assert.InRange(arrow.localPosition.y, -451, -445);
        Play("wait 0.5");
        Assert.InRange(arrow.localPosition.y, -405, -399);
        Assert.NotEqual(Quaternion.identity, Find("Rotate").transform.localRotation);
        var offset = Find<Image>("SteamLight").material.GetTextureOffset("_MainTex");
        Assert.True(offset.x < -0.9f && offset.y == -0.28f);
        var mesh = Find<MeshFilter>("Sky").mesh;
        Assert.Equal(new Vector3(-1, -1, -1), mesh.normals[0]);
        Assert.Equal(new[] { 1, 0, 2, 3, 0, 1, 2, 0, 3, 3, 1, 2 }, mesh.GetTriangles(0));
        Assert.Same(mesh, Find<MeshCollider>("Sky").sharedMesh);
    }

    [Fact]
    public void WonAchievementsApplyTheirRewardsWhenABattleStarts()
    {
        // A save with all four levels won in full applies the rewards at start: 1200 gold, 40
        // gems, population 8 and one chest. A monster worth 20 then pays 24, and five seconds add
        // 2 gems.
        Battle(1, "[FirstGame,true][Level1,10][Level2,10][Level3,10][Level4,10][Level1Full,true][Level2Full,true][Level3Full,true][Level4Full,true]");
        Assert.Equal((1200, 40, 8), (GM.Money, GM.Masonry, GM.MaxPopulace));
        Assert.Single(Engine.objects, g => g.name == "宝箱(Clone)");
        Assert.Equal(24, GM.CreateMaster("Master", 10, 0, 20, 1, null).GetComponent<MasterHealth>().Money);
        Play("wait 5");
        Assert.Equal(42, GM.Masonry);
    }
}
