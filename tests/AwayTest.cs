using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The forest, the mine and the warps that lead to them from GamePlay, through the host's scenes.
public class AwayTest : GameTest
{
    const string A = "tap 949 693", B = "tap 829 693", Up = "drag 300 500 300 400 ", Left = "drag 300 500 200 500 60", Down = "drag 300 500 300 600 60";

    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static Transform Player { get { return GameObject.Find("Player").transform; } }
    static IEnumerable<string> Bag()
    {
        var bag = Find<PlayerBag>("PlayerBag");
        return bag.ItemInBag.Take(bag.itemCount).Select(i => i.Name);
    }

    // The steps, with nothing thrown by any script of the scenes on the way.
    static void Unthrown(Action steps)
    {
        var thrown = new List<Exception>();
        Action<Exception> log = Engine.onException;
        Engine.onException = thrown.Add;
        try { steps(); }
        finally { Engine.onException = log; }
        Assert.Empty(thrown);
    }

    void Again(string scene, bool nextDay = false)
    {
        Engine.Quit();
        Engine.Clear();
        string time = Path.Combine(data, "Resources/XML/TimeManager.xml");
        if (nextDay) File.WriteAllText(time, File.ReadAllText(time).Replace("<day>1</day>", "<day>2</day>"));
        Start(scene);
        Frames(50);
    }

    // As from GamePlay, which has written the starting files.
    void Enter(string scene)
    {
        Start("GamePlay");
        Frames(1);
        Again(scene);
    }

    [Fact]
    public void WarpsLoadTheirSceneAndPlaceThePlayerWhomTheCameraFollowsInItsZones() => Unthrown(() =>
    {
        Start("GamePlay");
        Frames(50);
        for (int i = 0; i < 3; i++) Do(Left);
        Frames(100);
        Assert.Equal("Forest", Application.loadedLevelName);
        Assert.Equal(new Vector3(0, 1, 0), Player.position);
        Assert.Equal(Quaternion.Euler(0, -135, 0).eulerAngles, Player.eulerAngles);
        Transform camera = Camera.main.transform;
        for (int i = 0; i < 3; i++) Do(Up + 60);
        Assert.True(Player.position.x < -10.5f && camera.position.x > -10.2f && camera.position.z > -10.2f);
        for (int i = 0; i < 3; i++) Do(Down);
        Assert.Equal(Player.position.x, camera.position.x);
        Do(Down);
        Frames(100);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal(new Vector3(9, 1, -9), Player.position);
        Assert.Equal(new Vector3(9, 20, -9), Camera.main.transform.position);
    });

    [Fact]
    public void AForestPlotGetsAFindOfTheSeasonThatPickingUpPutsInTheBag() => Unthrown(() =>
    {
        Enter("Forest");
        Assert.Equal("Summer", Find<TimeManager>("Time").getSeason());
        List<ForestDirtMap> row = Find<ForestMapRandomizer>("Randomizer0").forestDirts;
        Assert.All(row, d => Assert.Equal("Yam", d.GetProduct().name));
        Do(Up + 20);
        Do(A);
        Frames(100);
        Assert.Equal(new[] { "Yam" }, Bag());
        Assert.False(row[0].hasProduct());
        Engine.Quit();
        Engine.Clear();
        Start("MainMenu");
        Frames(1);
        Do("click Continue");
        Frames(1);
        Assert.Equal(new[] { "Yam" }, Bag());
    });

    // The scripts look the mailbox up by its tag and let it be absent: without one the player
    // still walks and picks up, and the clock runs.
    [Fact]
    public void AForestWithoutAMailboxIsWalkedAndItsFindPicked() => Unthrown(() =>
    {
        Start("GamePlay");
        Frames(1);
        Engine.Quit();
        Engine.Clear();
        Start("Forest");
        GameObject.FindWithTag("MailBox").tag = "Untagged";
        Frames(50);
        Do(Up + 20);
        Do(A);
        Frames(100);
        Assert.Equal(new[] { "Yam" }, Bag());
    });

    [Fact]
    public void AReturningMinePlotGivesAFindAndADugOneNothingMore() => Unthrown(() =>
    {
        Enter("Mine");
        Do("tap 949 573");
        Frames(5);
        Do("tap 698 280");
        Frames(50);
        var facing = Find<PlayerInteraction>("PlayerInteract");
        for (int k = 0; k < 4; k++)
        {
            for (int n = 0; n < 20 && (facing.InteractObject == null || facing.InteractObject.GetComponent<MineLand>().IsDig()); n++) Do(Up + 10);
            Do(A);
            Frames(100);
            if (Find<CharacterAction>("Player").getNewItem) { Do(B); Frames(50); }
        }
        Assert.All(Find<MineLandController>("MineLandController").mineLands, m => Assert.True(m.IsDig()));
        Assert.Equal(2, Bag().Count(n => n == "Rose" || n == "GoldenEgg"));
        Do(A);
        Frames(100);
        Assert.Equal(2, Bag().Count());
    });

    // A find stays where it grew until it is picked or broken; an emptied plot grows a new one
    // the next day, and a New Game clears the plots.
    [Fact]
    public void ForestFindsStayUntilTakenAndGrowAgainTheNextDay()
    {
        Enter("Forest");
        Func<int, ForestDirtMap[]> row = id => Find<ForestMapRandomizer>("Randomizer" + id).forestDirts.ToArray();
        Func<int[]> grown = () => new[] { 1, 2 }.Select(id => Array.FindIndex(row(id), d => d != null && d.hasProduct())).ToArray();
        int[] first = grown();
        row(0)[0].InteractWith("none");
        row(0)[1].InteractWith("sickle");
        Frames(100);
        Assert.Equal(new[] { "Yam" }, Bag());
        Again("Forest");
        Assert.Equal(new[] { false, false, true }, row(0).Select(d => d.hasProduct()));
        Assert.Equal(first, grown());
        Again("Forest", true);
        Assert.All(row(0), d => Assert.True(d.hasProduct()));
        Assert.Equal(first, grown());
        DataManager.NewGame(null);
        Assert.Empty(Directory.GetFiles(Path.Combine(data, "Resources/XML"), "Randomizer-*"));
    }

    // A season without finds grows nothing on the plots, which roll again the next day.
    [Fact]
    public void ASeasonWithoutFindsLeavesThePlotsEmptyUntilTheNextDay() => Unthrown(() =>
    {
        Start("GamePlay");
        Frames(1);
        Engine.Quit();
        Engine.Clear();
        Start("Forest");
        Find<ForestLibery>("ForestLibery").SummerProducts = new GameObject[0];
        Frames(50);
        Assert.All(Find<ForestMapRandomizer>("Randomizer0").forestDirts, d => Assert.False(d.hasProduct()));
        Again("Forest", true);
        Assert.All(Find<ForestMapRandomizer>("Randomizer0").forestDirts, d => Assert.Equal("Yam", d.GetProduct().name));
    });

    // Dug plots stay dug, with nothing to give, for the rest of the day; a new day fills them
    // and two of them give a find.
    [Fact]
    public void TheMineReturnsANewSetOfPlotsEachDay()
    {
        Enter("Mine");
        foreach (MineLand m in Find<MineLandController>("MineLandController").mineLands) m.InteractWith("hoe");
        Again("Mine");
        MineLand[] lands = Find<MineLandController>("MineLandController").mineLands;
        Assert.All(lands, m => Assert.True(m.IsDig() && !m.IsReturnable()));
        Again("Mine", true);
        lands = Find<MineLandController>("MineLandController").mineLands;
        Assert.All(lands, m => Assert.False(m.IsDig()));
        Assert.Equal(2, lands.Count(m => m.IsReturnable()));
    }
}
