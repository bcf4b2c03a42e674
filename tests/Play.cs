using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine stand-in and PlayerPrefs are shared: each test starts from no save and a ready ad.
/// </summary>
public abstract class Play
{
    protected const string Money = "GamaManager/infoDisplay/currentMoneyTextView";
    protected const string Crank = "GamaManager/collectionGenerator/crankButton";
    protected const string Count = "CycleCounter/countText";

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
    }

    protected static void Save(long money = 0, int fevers = 3, int cycled = 0, int explosions = 0, Dictionary<int, int> counts = null)
    {
        Player.SavePlayer(NewPlayer(money, fevers, cycled, explosions, counts));
    }

    protected static Player NewPlayer(long money = 0, int fevers = 3, int cycled = 0, int explosions = 0, Dictionary<int, int> counts = null)
    {
        var ids = Collection.LoadAll().Select(it => it.Id);
        return new Player(money, money, 1, ids.ToDictionary(id => id, _ => 1), counts ?? Counts(), fevers, cycled, explosions, default, default);
    }

    protected static Dictionary<int, int> Counts(int id = 0, int count = 0) =>
        Collection.LoadAll().ToDictionary(it => it.Id, it => it.Id == id ? count : 0);

    protected static bool Active(string path) => Scene.Find(path) != null;

    protected static string Text(string path) => Scene.Text(path)?.text;

    protected static string Sprite(string path) => Scene.Find(path).GetComponent<Image>().sprite?.name;

    protected static void Click(string path) => Assert.True(Scene.Click(path), path);

    protected static string Output(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }
}
