/*
 * Tests the card flow. A tier button fills three card slots, read through
 * GridBackPack.Instance.RoleICon. One click on a card shows it and a second click buys it into
 * Grid1 of the backpack. A backpack card is placed by clicking the grid, tapping the field and
 * confirming, or it can be sold. The tests check gem and gold costs, refusals and their tips, draw
 * odds, population, star levels and the save written on the first placement.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardTests : GameTest
{
    /// <summary>
    /// Slot indexes 0 to 2 match the buttons Card1 to Card3.
    /// </summary>
    static CardInfo Card(int i) => GridBackPack.Instance.RoleICon[i].GetComponent<CardInfo>();

    [Fact]
    public void DrawFillsTheThreeCardSlotsForGems()
    {
        Battle();
        // One ordinary draw leaves 18 gems. Each slot shows the name and price under its icon, a
        // cyan frame at level 1 and magenta otherwise, and the icon sprite at Icon/ plus the name.
        Play("click 普通");
        Assert.Equal(18, GM.Masonry);
        for (int i = 0; i < 3; i++)
        {
            var card = Card(i);
            Assert.True(card.gameObject.activeSelf);
            var icon = card.transform.GetChild(0);
            Assert.Equal(card.rolename, icon.GetChild(0).GetComponent<Text>().text);
            Assert.Equal(card.price.ToString(), icon.GetChild(1).GetComponent<Text>().text);
            Assert.Equal(card.level == 1 ? Color.cyan : new Color(1, 0, 1, 1), card.GetComponent<Image>().color);
            Assert.Equal("Icon/" + card.rolename, icon.GetComponent<Image>().sprite.texture.name);
        }
    }

    [Fact]
    public void TiersDrawAtTheirOddsAndTooFewGemsRefuse()
    {
        Battle();
        GM.Masonry = 100000;
        var prices = new Dictionary<string, List<int>>();
        // Each tier gives 300 cards. The ordinary tier never yields price 800, and the bands are
        // wide enough for random draws to stay inside them.
        foreach (var tier in new[] { "普通", "史诗" })
        {
            prices[tier] = new List<int>();
            for (int i = 0; i < 100; i++)
            {
                Play("click " + tier);
                prices[tier].AddRange(Enumerable.Range(0, 3).Select(k => Card(k).price));
            }
        }
        Assert.DoesNotContain(800, prices["普通"]);
        Assert.InRange(prices["普通"].Count(p => p == 500), 75, 135);
        Assert.InRange(prices["史诗"].Count(p => p == 800), 25, 70);
        Assert.InRange(prices["史诗"].Count(p => p == 200), 60, 120);

        // With 9 gems, the epic draw is refused, spends nothing and leaves the slots unchanged.
        GM.Masonry = 9;
        string name = Card(0).rolename;
        Play("click 史诗");
        Assert.Equal("砖石不足！", Tip);
        Assert.Equal(9, GM.Masonry);
        Assert.Equal(name, Card(0).rolename);
    }

    [Fact]
    public void FirstClickShowsTheHeroAndSecondBuysItIntoTheBackpack()
    {
        Battle();
        // The first click on Card2 shows that hero's info and lights the card.
        Play("click 普通", "click Card2");
        var card = Card(1);
        Assert.Equal(AllRoleInfo.allRoleInfo.Single(r => r.Name == card.rolename).Info, Find<Text>("RoleInfo").text);
        Assert.True(card.Light.activeSelf);
        // Clicking Card1 moves the light off Card2, so the next Card2 click only selects it again
        // and the one after buys it.
        Play("click Card1");
        Assert.False(card.Light.activeSelf);
        Play("click Card2", "click Card2");
        // Buying costs gold rather than gems. The hero goes to Grid1, the count becomes 1 and all
        // three slots hide.
        Assert.Equal(1000 - card.price, GM.Money);
        Assert.Equal(card.rolename, Find("Grid1").GetComponentInChildren<Text>().text);
        Assert.Equal(1, GridBackPack.Instance.number);
        Assert.All(GridBackPack.Instance.RoleICon, c => Assert.False(c.activeSelf));
    }

    [Fact]
    public void AFullBackpackOrTooLittleGoldRefusesTheCard()
    {
        Battle();
        Play("click 普通", "click Card1");
        // A count of 6 counts as a full backpack.
        GridBackPack.Instance.number = 6;
        Play("click Card1");
        Assert.Equal("背包已满！", Tip);
        GridBackPack.Instance.number = 0;
        // With 100 gold the purchase is refused without charge, and the card stays in its slot.
        GM.Money = 100;
        Play("click Card1");
        Assert.Equal("金币不足！", Tip);
        Assert.Equal(100, GM.Money);
        Assert.False(Find("Grid1").activeSelf);
        Assert.True(Card(0).gameObject.activeSelf);
    }

    [Fact]
    public void PlacingAHeroTakesPopulationAdvancesTheHelpAndSavesFirstGame()
    {
        Battle();
        // The clicks buy a card, pick it from Grid1 and tap (-6, 0). A hero appears there with its
        // first child hidden until √ confirms.
        Play("click 普通", "click Card1", "click Card1", "click Grid1", "tap -6 0", "click Grid1");
        var hero = Engine.objects.Single(g => g.tag == "role");
        Assert.Equal(new Vector3(-6, 0, 0), hero.transform.position);
        Assert.False(hero.transform.GetChild(0).gameObject.activeSelf);
        // Confirming adds the hero to GM.Role and charges population equal to the card level. It
        // also shows the child, starts the attack, hides √, empties the backpack and saves
        // FirstGame as true as the last line of the save file.
        Play("click √");
        Assert.Equal(hero, GM.Role.Single());
        Assert.Equal(Card(0).level, GM.Populace);
        Assert.True(hero.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(hero.GetComponent<Role>().isAttack);
        Assert.DoesNotContain("button √", Player.Show());
        Assert.Equal(0, GridBackPack.Instance.number);
        Assert.Equal("true", GameData.Dic["FirstGame"]);
        Assert.StartsWith("[FirstGame,true]", File.ReadAllLines(SaveFile).Last());
        Play("wait 4");
        Assert.StartsWith("第三步", Find<Text>("Help3").text);
    }

    [Fact]
    public void CancelOrTooLittlePopulationKeepsTheCard()
    {
        Battle();
        // × cancels the placement. With MaxPopulace 0, confirming shows a tip, and the card stays
        // in Grid1.
        Play("click 普通", "click Card1", "click Card1", "click Grid1", "tap -6 0", "click ×");
        Assert.DoesNotContain(Engine.objects, g => g.tag == "role");
        GM.MaxPopulace = 0;
        Play("click Grid1", "tap -4 0", "click √", "wait 0.02");
        Assert.Equal("人口不足！", Tip);
        Assert.DoesNotContain(Engine.objects, g => g.tag == "role");
        Assert.Empty(GM.Role);
        Assert.True(Find("Grid1").activeSelf);
    }

    [Fact]
    public void AMatchingCardRaisesAFieldedHerosStars()
    {
        Battle();
        var role = Field("郭靖", -6, 0);
        GM.Masonry = 1000;
        int index = -1;
        // Draws up to 50 times until a slot offers the fielded hero. Each slot's tip marker is lit
        // only when its card matches.
        for (int i = 0; i < 50 && index < 0; i++)
        {
            Play("click 普通");
            index = Enumerable.Range(0, 3).FirstOrDefault(k => Card(k).rolename == "郭靖", -1);
        }
        for (int k = 0; k < 3; k++) Assert.Equal(Card(k).rolename == "郭靖", GM._CardTips[k].activeSelf);
        // Buying that card and dropping it on the fielded hero raises it to level 2, attack 150
        // and two stars, and uses up the card.
        Play($"click Card{index + 1}", $"click Card{index + 1}", "click Grid1", "tap -6 0");
        Assert.Equal(2, role.Level);
        Assert.Equal(150, role.ATK);
        Assert.True(role.LevelImage[1].activeSelf);
        Assert.False(Find("Grid1").activeSelf);
        Assert.Equal(0, GridBackPack.Instance.number);
    }

    [Fact]
    public void StarsStopAtFiveExceptTianShanTongLaoWhoseStarsWrap()
    {
        Battle();
        GM.MaxPopulace = 10;
        var role = Field("郭靖", -6, 0);
        // Five raises reach level 6 with attack 300 and all five stars. A further card dropped on
        // that hero is refused and stays in Grid1.
        for (int i = 0; i < 5; i++) role.SetLevel();
        Assert.Equal(6, role.Level);
        Assert.Equal(300, role.ATK);
        Assert.All(role.LevelImage, s => Assert.True(s.activeSelf));

        var card = GridBackPack.Instance.RoleICon[0].GetComponent<CardInfo>();
        GridBackPack.Instance.ShowCard(card);
        Play("wait 0.02", "click Grid1", "tap -6 0");
        Assert.True(Find("Grid1").activeSelf);

        var lao = Field("天山童姥", -4, 0);
        // For this hero the raise wraps: five raises land on level 1 with attack 1050 and one
        // star, and four more reach level 5 with every star lit.
        for (int i = 0; i < 5; i++) lao.SetLevelGoOn();
        Assert.Equal(1, lao.Level);
        Assert.Equal(1050, lao.ATK);
        Assert.Equal(new[] { true, false, false, false, false }, lao.LevelImage.Select(s => s.activeSelf));
        for (int i = 0; i < 4; i++) lao.SetLevelGoOn();
        Assert.Equal(5, lao.Level);
        Assert.All(lao.LevelImage, s => Assert.True(s.activeSelf));
    }

    [Fact]
    public void SellingABackpackCardPaysByItsLevel()
    {
        Battle();
        // Selling the card picked from Grid1 removes its preview hero and hides the sell button
        // and the grid. It pays 200 plus 300 per level above 1, for example 500 at level 2.
        Play("click 史诗", "click Card1", "click Card1", "click Grid1", "tap -6 0", "click Grid1");
        int money = GM.Money;
        Assert.True(Find("Sell").activeSelf);
        Assert.Contains(Engine.objects, g => g.tag == "role");
        Play("click Sell");
        Assert.DoesNotContain(Engine.objects, g => g.tag == "role");
        Assert.Equal(money + 200 + 300 * (Card(0).level - 1), GM.Money);
        Assert.False(Find("Grid1").activeSelf);
        Assert.False(Find("Sell").activeSelf);
        Assert.Equal(0, GridBackPack.Instance.number);
    }
}
