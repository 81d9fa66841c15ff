/*
 * Drives heroes, skills and equipment through real battles started by GameTest, and checks damage,
 * states and UI text. Tests field heroes with Field, place motionless enemies with Enemy and
 * advance time with Play. Private members are reached by reflection: the Target field and the
 * AllATK, ATKOfSkill and ATKEquipSkill methods. Random procs are checked against wide ranges over
 * 200 calls.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HeroTests : GameTest
{
    static readonly string[] Names = AllRoleInfo.allRoleInfo.Select(r => r.Name).ToArray();

    [Fact]
    public void AllEighteenHeroesAtFiveStarsWithTheirPartnersFightThroughTheirSkills()
    {
        Battle();
        GM.MaxPopulace = 100;
        var tiles = Engine.objects.Where(g => g.tag == "earth").ToArray();
        // The i-th hero goes on the i-th earth-tagged tile, so there must be at least as many
        // tiles as names.
        var heroes = Names.Select((name, i) => Field(name, (int)tiles[i].transform.position.x, (int)tiles[i].transform.position.z)).ToArray();
        foreach (var hero in heroes)
        {
            // Field starts each card at level 1, so four SetLevel calls bring it to five stars.
            for (int i = 0; i < 4; i++) hero.SetLevel();
        }
        // Seven steps of x, from -7 to 5, give fourteen ten-million-HP enemies in two rows, at z =
        // 2 and z = -2.
        for (int x = -7; x <= 5; x += 2)
        {
            Enemy(x, 2, 10000000, 20);
            Enemy(x + 1, -2, 10000000, 20);
        }
        Play("wait 25");
        Assert.DoesNotContain(Log.ToString().Split('\n'), l => l.Contains("Exception"));
        Assert.All(heroes, h => Assert.True(h.DPS > 0, h.name));
        Assert.All(heroes, h => Assert.True(h.IsHaveState("黄蓉鼓舞"), h.name));
        Assert.Contains(heroes, h => h.IsHaveState("指点"));
        Assert.Contains(GM.Masters, m => m.GetComponent<MasterHealth>().IsHaveState("看破"));
        Assert.Contains(GM.Masters, m => m.GetComponent<MasterHealth>().IsHaveState("神仙姐姐"));
    }

    [Fact]
    public void SelectFetterNeedsEveryNamedHeroOnTheField()
    {
        Battle();
        Field("段誉", -6, 0);
        // SelectFetter is true only when every named hero is fielded, so the pair fails until its
        // second hero is placed.
        Assert.True(GM.SelectFetter("段誉"));
        Assert.False(GM.SelectFetter("虚竹"));
        Assert.False(GM.SelectFetter(new[] { "段誉", "乔峰" }));
        Field("乔峰", -4, 0);
        Assert.True(GM.SelectFetter(new[] { "段誉", "乔峰" }));
    }

    [Fact]
    public void FiveStarAreaHitsReachEveryEnemyInRangeEvenWhenOneDies()
    {
        Battle();
        var du = Field("独孤求败", -6, 0);
        for (int i = 0; i < 4; i++) du.SetLevel();
        // The second enemy stands 2.5 from the hero and checks that the area hit reaches beyond
        // one target. Its damage must come in whole hits of 450.
        Enemy(-5.5f, 0, 10000000, 50);
        var other = Enemy(-6, 2.5f, 10000000, 50);
        Play("wait 1.5");
        Assert.True(other.CurrentHP < 10000000);
        Assert.Equal(0, (10000000 - other.CurrentHP) % 450);

        var qiao = Field("乔峰", 2, 0);
        for (int i = 0; i < 4; i++) qiao.SetLevel();
        var target = Enemy(4, 4, 10000000);
        var weak = Enumerable.Range(0, 4).Select(i => Enemy(4 + 0.2f * i, 4.2f, 1)).ToArray();
        Play("wait 0.02");
        typeof(Role).GetField("Target", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(qiao, target.gameObject);
        var skill = typeof(QiaoFeng).GetMethod("ATKOfSkill", BindingFlags.Instance | BindingFlags.NonPublic);
        while (weak.All(w => w.CurrentHP > 0)) skill.Invoke(qiao, null);
        Assert.All(weak, w => Assert.Equal(0, w.CurrentHP));
    }

    [Fact]
    public void BondsNeedTheirPartnersAndABurstTakesOffOnlyWhatItAdded()
    {
        Battle();
        var ling = Field("令狐冲", -6, 0);
        ling.SetLevel();
        ling.SetLevel();
        Play("wait 0.02");
        Assert.Contains("华山剑法：</color>使用华山剑法每5秒对指定范围造成攻击X2的伤害", Find<Text>("RoleInfo").text);

        // In each order the first hero fights alone for a second and then its partner joins. Five
        // seconds later the bond's burst must have taken AddATK back to 0.
        foreach (var (first, partner) in new[] { ("小龙女", "杨过"), ("杨过", "小龙女") })
        {
            Battle();
            var hero = Field(first, -6, 0);
            Enemy(-5, 0, 10000000);
            Play("wait 1");
            Field(partner, -4, 0);
            Play("wait 5");
            Assert.Equal(0f, hero.AddATK, 3);
        }
    }

    [Fact]
    public void ThePointerAndTheFormationTakeEveryHeroThatEnters()
    {
        Battle();
        GM.MaxPopulace = 100;
        var heroes = Enumerable.Range(0, 8).Select(i => Field("阿秀", -6 + 2 * (i % 6), i < 6 ? 0 : 4)).ToArray();
        // The eight are packed into a 4 by 2 block, with x from -2 to 1 and z at -1 and 1. The
        // pointer lands between the first two, and exactly two heroes must take its state.
        for (int i = 0; i < 8; i++) heroes[i].transform.position = new Vector3(-2 + i % 4, 0, i < 4 ? -1 : 1);
        Object.Instantiate(Resources.Load<GameObject>("Skill/真武七截阵Skill"), new Vector3(-0.5f, 0, 0), Quaternion.identity);
        Object.Instantiate(Resources.Load<GameObject>("Skill/指点Skill"), new Vector3(-1.5f, 0, -1), Quaternion.identity);
        Play("wait 0.1");
        Assert.DoesNotContain("Exception", Log.ToString());
        Assert.Equal(2, heroes.Count(h => h.IsHaveState("指点")));
        Play("wait 15");
        Assert.All(heroes, h => Assert.Equal((0f, false), (h.AddATK, h.IsHaveState("指点"))));
    }

    [Fact]
    public void AttackSumsItsBonusesWithTheRateOfEachIndex()
    {
        Battle();
        var role = Field("阿秀", -6, 0);
        role.AddATK = 0.5f;
        role.ExtraATK = 20;
        role.atkRate = 1.25f;
        role.skillRate = 3;
        role.damageRate = 2;
        var allATK = typeof(Role).GetMethod("AllATK", BindingFlags.Instance | BindingFlags.NonPublic);
        // Against index -1 (170), indexes 0 and 1 give 2.5 and 6 times as much, which is atkRate ×
        // damageRate and skillRate × damageRate.
        Assert.Equal(new[] { 425, 1020, 170 }, new[] { 0, 1, -1 }.Select(i => (int)allATK.Invoke(role, new object[] { i })));
    }

    [Fact]
    public void TheClawExecutesWeakEnemiesOnceItsColliderIsEnabled()
    {
        Battle();
        var role = Field("阿秀", -6, 4);
        var strong = Enemy(4, -4, 1000);
        var weak = Enemy(5, -4, 1000);
        Play("wait 0.02");
        // After the claw's 100, weak is at 100 of 1000, under the 0.15 KillValue, while strong
        // stays at 90 %.
        weak.CurrentHP = 200;
        var claw = Object.Instantiate(Resources.Load<GameObject>("Skill/九阴神爪Skill"), new Vector3(4.5f, 0, -4), Quaternion.identity).GetComponent<Skill>();
        claw.Atk = 100;
        claw.KillValue = 0.15f;
        claw.Role = role;
        // Nothing is hit by 0.25 s. By 0.55 s strong has lost exactly Atk, and Unity's == null
        // shows weak and the claw destroyed.
        Play("wait 0.25");
        Assert.Equal(1000, strong.CurrentHP);
        Play("wait 0.3");
        Assert.Equal(900, strong.CurrentHP);
        Assert.True(weak == null);
        Assert.True(claw == null);
    }

    [Fact]
    public void TheSixYangPalmHitsItsAttackEachSecondForFourSeconds()
    {
        Battle();
        var role = Field("阿秀", -6, 4);
        var enemy = Enemy(4, -4, 1000);
        var palm = Object.Instantiate(Resources.Load<GameObject>("Skill/天山六阳掌Skill"), new Vector3(4, 0, -4), Quaternion.identity).GetComponent<Skill>();
        palm.Atk = 130;
        palm.Role = role;
        Play("wait 4.1");
        // Four one-second hits of 130 make 520, the top of the accepted range.
        Assert.InRange(1000 - enemy.CurrentHP, 510, 520);
        Assert.True(palm == null);
    }

    [Fact]
    public void EquipmentFromAChestEquipsAHeroAndReturnsToTheBackpack()
    {
        Battle();
        Play("key E");
        var chest = Engine.objects.Single(g => g.name == "宝箱(Clone)").transform.position;
        // Setting number to 6 makes the backpack count as full, so the tap only shows the tip. At
        // 0 the item lands in Grid1.
        GridBackPack.Instance.number = 6;
        Play($"tap {chest.x} {chest.z}");
        Assert.Equal("背包已满！", Tip);
        GridBackPack.Instance.number = 0;
        Play($"tap {chest.x} {chest.z}");
        Assert.DoesNotContain("Exception", Log.ToString());
        Assert.Equal("武穆遗书", Find("Grid1").GetComponentInChildren<Text>().text);
        Assert.Equal(1, GridBackPack.Instance.number);
        var a = Field("阿秀", -6, 0);
        var b = Field("段誉", -4, 0);
        Play("click Grid1");
        Assert.Equal(AllEquipInfo.allBoxInfo[2].Info, Find<Text>("RoleInfo").text);
        Play("tap -6 0", "wait 1.1");
        Assert.Equal(("武穆遗书", 0.2f), (a.Equip.Name, a.AddATKspeed));
        Assert.False(Find("Grid1").activeSelf);
        // Both fielded heroes gain 0.15 attack, not only the one holding the item.
        Assert.All(new[] { a, b }, r => Assert.Equal(0.15f, r.AddATK, 3));
        Assert.Equal("武穆遗书", Find("EquipSlot").GetComponentInChildren<Text>().text);

        Play("click PutDown");
        Assert.Equal(("", 0f), (a.Equip.Name, a.AddATKspeed));
        Assert.All(new[] { a, b }, r => Assert.Equal(0f, r.AddATK, 3));
        Assert.Empty(b.States);
        Assert.Equal("武穆遗书", Find("Grid1").GetComponentInChildren<Text>().text);

        // With the backpack full, PutDown keeps the item equipped and shows the full-backpack tip.
        GridBackPack.Instance.number = 6;
        a.GetEquipment(AllEquipInfo.allBoxInfo[0]);
        Play("click PutDown");
        Assert.Equal("打狗棒", a.Equip.Name);
        Assert.Equal("背包已满！", Tip);
    }

    [Fact]
    public void TheStaffStunsAndTheSwordCutsAShareOfMaxHP()
    {
        Battle();
        var role = Field("阿秀", -6, 0);
        var enemy = Enemy(6, -4, 10000);
        Play("wait 0.02");
        typeof(Role).GetField("Target", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(role, enemy.gameObject);
        var proc = typeof(Role).GetMethod("ATKEquipSkill", BindingFlags.Instance | BindingFlags.NonPublic);
        var move = enemy.GetComponent<MasterMove>();
        role.GetEquipment(AllEquipInfo.allBoxInfo[0]);
        int stuns = 0;
        // Speed is reset before each proc so that a stun reads as 0. Between 25 and 55 stuns in
        // 200 calls is 12.5 % to 27.5 %.
        for (int i = 0; i < 200; i++)
        {
            move.CurrentSpeed = 1;
            proc.Invoke(role, null);
            stuns += move.CurrentSpeed == 0 ? 1 : 0;
        }
        Assert.InRange(stuns, 25, 55);
        role.PutDownEquip();
        role.GetEquipment(AllEquipInfo.allBoxInfo[1]);
        for (int i = 0; i < 200; i++) proc.Invoke(role, null);
        // Each hit of the second item is 500, which is 5 % of the 10000 max HP. Between 18 and 42
        // of the 200 calls must proc.
        Assert.Equal(0, (10000 - enemy.CurrentHP) % 500);
        Assert.InRange((10000 - enemy.CurrentHP) / 500, 18, 42);
    }

    [Fact]
    public void TimerCallsItsActionAfterTheTimeAndHurtKeepsTheLastNonNegativeStrength()
    {
        Player.Start("TestData");
        int called = 0;
        Find<TestData>("TestData").StartCoroutine(new Timer().SetTimer(1, () => called++));
        Play("wait 0.9");
        Assert.Equal(0, called);
        Play("wait 0.2");
        Assert.Equal(1, called);
        var hurt = new GameObject("Hurt").AddComponent<HurtTrigger>();
        // A negative strength is ignored, so the earlier 5 stays.
        hurt.SetDamage(5);
        hurt.SetDamage(-1);
        Assert.Equal(5f, hurt._hurt);
    }
}
