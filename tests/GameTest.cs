using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in the player as a new launch, with a save folder of its own, and reads what
/// was logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "wuxia-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(folder, "data"));
        Console.SetOut(Log);
        UnityEngine.Random.InitState(7);
        GameData.Dic.Clear();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    /// <summary>
    /// The save file, named as GameData names it.
    /// </summary>
    protected string SaveFile => Path.Combine(folder, "data") + "\\WuXiaData.txt";

    protected static GameManger GM => GameManger.Instance;

    protected static void Play(params string[] commands)
    {
        foreach (var c in commands) Player.Run(c);
    }

    protected static GameObject Find(string name) => Engine.objects.First(go => go.name == name);
    protected static T Find<T>(string name) => Find(name).GetComponent<T>();
    protected static string Tip => Find<Text>("Tips").text;

    /// <summary>
    /// Launches the menu (anew with the given save record, if any) and starts a battle at the level.
    /// </summary>
    protected void Battle(int level = 1, string save = null)
    {
        if (save != null)
        {
            File.WriteAllText(SaveFile, save + "\n");
            GameData.Dic.Clear();
        }
        Player.Start("Menu");
        Play("click Level" + level);
    }

    /// <summary>
    /// Buys a card of the hero into the backpack for nothing, picks it and places it on the tile.
    /// </summary>
    protected static Role Field(string name, int x, int z)
    {
        var card = GridBackPack.Instance.RoleICon[0].GetComponent<CardInfo>();
        card.rolename = name;
        card.level = 1;
        card.price = 0;
        var grid = GridBackPack.Instance.Grids.First(g => !g.activeSelf);
        GridBackPack.Instance.ShowCard(card);
        Play("wait 0.02", "click " + grid.name, $"tap {x} {z}", "click √");
        return GM.Role.Last().GetComponent<Role>();
    }

    /// <summary>
    /// An enemy that stands still at the point.
    /// </summary>
    protected static MasterHealth Enemy(float x, float z, int hp, int armor = 0, Action action = null)
    {
        var enemy = GM.CreateMaster("Master", hp, armor, 20, 0, action);
        enemy.transform.position = new Vector3(x, 0, z);
        enemy.GetComponent<MasterMove>().speed = 0;
        return enemy.GetComponent<MasterHealth>();
    }
}
