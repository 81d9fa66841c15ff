/*
 * Checks the save record behind the menu and what the menu shows: what a first launch writes, how
 * records are read and appended, and what the level, achievement and handbook buttons do. Progress
 * is a hand-written record that tests write as the save file before launching.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    const string Progress = "[FirstGame,true][Level1,1][Level2,0][Level3,10][Level4,0][Level1Full,false][Level2Full,true][Level3Full,false][Level4Full,false]";

    [Fact]
    public void FirstLaunchCreatesTheSaveAndEachLevelButtonStartsTheBattleAtItsDifficulty()
    {
        Player.Start("Menu");
        // With no save file, a first launch writes a record with every known key at its default,
        // and FirstGame is already false.
        Assert.Equal("[FirstGame,false][Level1,0][Level2,0][Level3,0][Level4,0][Level1Full,false][Level2Full,false][Level3Full,false][Level4Full,false]", File.ReadAllLines(SaveFile)[0]);
        Assert.Equal("false", GameData.Dic["FirstGame"]);
        // Level 5 is clicked too, and each button must open the wuxia scene with that GameLevel
        // and 1000 gold.
        for (int level = 1; level <= 5; level++)
        {
            Player.Start("Menu");
            Play("click Level" + level);
            Assert.Equal(level, GameData.GameLevel);
            Assert.Equal("wuxia", SceneManager.GetActiveScene().name);
            Assert.Equal("金币：1000", Find<Text>("Money").text);
        }
    }

    [Fact]
    public void EveryLaunchReadsTheNewestRecordAndSavesAppendOnlyKnownKeys()
    {
        // An older record and an empty line come before Progress, and the launch must read
        // Progress, the newest.
        File.WriteAllText(SaveFile, "[FirstGame,false][Level1,0]\n\n" + Progress + "\n");
        Player.Start("Menu");
        Assert.Equal("10", GameData.Dic["Level3"]);
        GameData.SetGameData("Level2", "3");
        // Level9 is not a known key, so Dic skips it. The last saved line is Progress with only
        // Level2 changed.
        GameData.SetGameData("Level9", "1");
        Assert.False(GameData.Dic.ContainsKey("Level9"));
        Assert.Equal(Progress.Replace("[Level2,0]", "[Level2,3]"), File.ReadAllLines(SaveFile).Last());
        GameData.Dic["Level2"] = "0";
        // GetGameData reloads from the file, which undoes the in-memory change.
        GameData.GetGameData();
        Assert.Equal("3", GameData.Dic["Level2"]);
    }

    [Fact]
    public void AchievementsLightUpFromTheSaveAndShowTheirReward()
    {
        File.WriteAllText(SaveFile, Progress + "\n");
        Player.Start("Menu");
        Play("click AchievementBtn");
        var lit = Enumerable.Range(1, 12).Where(i => Find<Image>("Achievement" + i).color.Equals(Color.white));
        // With Progress saved, exactly these four of the twelve images are white.
        Assert.Equal(new[] { 1, 3, 6, 11 }, lit);
        Assert.Equal(Color.white, Find("Achievement6").GetComponentInChildren<Text>().color);
        Play("click Achievement11", "wait 0.5");
        // Player.Show's output must contain the tip's text after the click, and no TipText after
        // CloseTip.
        Assert.Contains("TipText: 开局获得一个装备宝箱", Player.Show());
        Play("click CloseTip", "wait 0.5");
        Assert.DoesNotContain("TipText", Player.Show());
    }

    [Fact]
    public void HandbookListsEveryHeroAndEquipmentWithIconAndInfo()
    {
        Player.Start("Menu");
        Play("click HandbookBtn");
        var heroes = Find("Content").transform;
        var equipment = Find("Content2").transform;
        Assert.Equal(18, heroes.childCount);
        Assert.Equal(3, equipment.childCount);
        for (int i = 0; i < 18; i++)
        {
            Assert.Equal(AllRoleInfo.allRoleInfo[i].Info, heroes.GetChild(i).GetComponentInChildren<Text>().text);
            Assert.Equal("Icon/" + AllRoleInfo.allRoleInfo[i].Name, heroes.GetChild(i).GetComponentInChildren<Image>().sprite.texture.name);
        }
        Assert.Equal("Icon/Equip/武穆遗书", equipment.GetChild(2).GetComponentInChildren<Image>().sprite.texture.name);
    }

    [Fact]
    public void TestScreenShowsWhatWasSavedAtStartAndEachClickAppendsARecord()
    {
        Player.Start("TestData");
        Assert.Equal("", Find<Text>("Data").text);
        // Taps don't change the text shown in this launch. The next launch shows two records, one
        // for each tap.
        Play("tap 0 0", "tap 0 0");
        Assert.Equal("", Find<Text>("Data").text);
        Player.Start("TestData");
        Assert.Equal("[happy,yes][level1,1][happy,yes][level1,1]", Find<Text>("Data").text);
    }
}
