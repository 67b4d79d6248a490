/*
 * Plays the main menu and the farm day through the host's scenes. New Game must write every
 * starting file and load it, and Continue must restore the clock and the money after a quit. A
 * plain day must draw its HUD, let the player walk and advance the clock, all without any script
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// New Game, Continue and the farm day, through the host's own scenes.
public class GamePlayTest : GameTest
{
    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>
    /// The single frame after the click lets the chosen scene load before the test reads it.
    /// </summary>
    void Menu(string button) { Start("MainMenu"); Frames(1); Do("click " + button); Frames(1); }

    [Fact]
    public void NewGameWritesTheStartingFilesAndLoadsThem()
    {
        Menu("New Game");
        foreach (string file in new[] { "ShopToolDataPath", "TimeManager", "PlayerBag", "PlayerTools", "WarehouseItem", "PlayerOrders", "MineLand" })
            Assert.True(File.Exists(Path.Combine(data, "Resources/XML", file + ".xml")), file);
        Assert.True(Directory.Exists(Path.Combine(data, "Resources/XML/FriendXML")));
        var tools = Find<PlayerTools>("PlayerTools");
        Assert.Equal(500, tools.money);
        // A new game starts with 500 money, seven tools and ten corn seeds in slot 0.
        Assert.Equal(7, tools.ToolsInBag.Count);
        Assert.Equal("CornSeed", tools.ItemInBag[0].Name);
        Assert.Equal(10, tools.ItemInBag[0].amount);
    }

    [Fact]
    public void QuitThenContinueComesBackToTheSavedDayAndMoney()
    {
        Menu("New Game");
        // 1600 frames take the clock from 06:00 to 07:00, going by the day test's 300 and 1300
        // frames; the saved hour must then read 07.
        Frames(1600);
        Find<PlayerTools>("PlayerTools").AdjustMoney(250);
        Engine.Quit();
        Engine.Clear();
        Menu("Continue");
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal("07", Find<TimeManager>("Time").getClockHour());
        // 500 starting money plus 250 gives 750, which only the save written on quit can carry
        // over.
        Assert.Equal(750, Find<PlayerTools>("PlayerTools").money);
        Assert.Equal(10, Find<PlayerTools>("PlayerTools").ItemInBag[0].amount);
    }

    [Fact]
    public void TheFarmDayRunsWithItsHudAndThePlayerWalks()
    {
        var thrown = new List<Exception>();
        Action<Exception> log = Engine.onException;
        // Script exceptions are collected rather than logged; the old handler is restored in
        // finally so that a failing assertion cannot leave the hook in place for later tests.
        Engine.onException = thrown.Add;
        try
        {
            Start("GamePlay");
            Frames(300);
            string screen = Do("screen");
            Assert.Contains("\"06 : 00\" <TimeBoard>", screen);
            Assert.Contains("<CharacterGUIControl>", screen);
            Assert.Contains("<Button_A>", screen);
            Do("drag 300 500 300 400 60");
            // An upward drag moves the player toward negative x, past -1.
            Assert.True(GameObject.Find("Player").transform.position.x < -1);
            Frames(1300);
            Assert.Contains("\"07 : 00\" <TimeBoard>", Do("screen"));
            Assert.Empty(thrown);
        }
        finally { Engine.onException = log; }
    }
}
