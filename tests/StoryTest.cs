/*
 * Plays the calendar and the story scenes from end to end. LastSeconds saves a time file near the
 * end of a day and continues from it. The tests then wait out the night and either read the saved
 * time back or follow the year-end and story screens. Tap here finds a button by the end of its
 * art name and waits after tapping, so story pages advance by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The days, the stories and the year's end, through the host's scenes.
public class StoryTest : GameTest
{
    // Taps the button drawn with that art, then runs n frames.
    void Tap(string art, int n = 100)
    {
        // Last picks the most recently drawn match, and EndsWith lets a short name such as
        // buttonStyle match a prefixed style.
        Vector2 c = GUI.drawn.Last(d => d.kind == "Button" && d.texture.EndsWith(art)).rect.center;
        Do("tap " + c.x + " " + c.y);
        Frames(n);
    }

    void Menu(string button) { Start("MainMenu"); Frames(1); Do("click " + button); Frames(1); }

    // A new game, saved at the last seconds of that day, and continued.
    void LastSeconds(int day, int season)
    {
        Menu("New Game");
        var t = new TimeXml();
        // Only day, season and time are set. Saving this over the new game's time file is what
        // Continue then loads.
        t.TimeObject.day = day; t.TimeObject.season = season; t.TimeObject.time = 535;
        t.SaveTimeData(DataPath.TimePath);
        Menu("Continue");
    }

    TimeXmlObject Saved() { return new TimeXml().ReadTimeData(DataPath.TimePath).TimeObject; }

    /// <summary>
    /// Day 1 moves to day 2. Day 30 of season 0 rolls over to day 1 of season 1. Day 30 of season 2
    /// rolls over to day 1 of season 0 in 2013.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 2, 0, 2012)]
    [InlineData(30, 0, 1, 1, 2012)]
    [InlineData(30, 2, 1, 0, 2013)]
    public void TheDayEndsAndTheCalendarMovesOn(int day, int season, int newDay, int newSeason, int newYear)
    {
        LastSeconds(day, season);
        Frames(400);
        Assert.Contains("The day is over. Good night!", Do("screen"));
        TimeXmlObject t = Saved();
        Assert.Equal(new[] { newDay, newSeason, newYear }, new[] { t.day, t.season, t.year });
    }

    [Theory]
    [InlineData(0, "but your fame is not enough yet", "lock2012")]
    [InlineData(10, "your fame has grown", "unlock2012")]
    public void TheYearEndVerdictFollowsTheFame(int fame, string verdict, string cartoon)
    {
        LastSeconds(30, 2);
        // Fame is set before the night ends and decides the verdict: 0 gives the locked cartoon
        // and 10 the unlocked one.
        GameObject.Find("OrderManager").GetComponent<OrderManager>().playerOrder.setPlayerFame(fame);
        Frames(400);
        Do("tap 891 688");
        Frames(5);
        Assert.Contains(verdict, Do("screen"));
        // Two more taps close the verdict text before the year-end cartoon is drawn.
        for (int i = 0; i < 2; i++) { Do("tap 891 688"); Frames(5); }
        Frames(100);
        Assert.Contains("[Images/EndGame/" + cartoon + "]", Do("screen"));
        Tap("buttonStyle", 5);
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void SkippingToTheStoryDatePlaysItsStory()
    {
        Menu("New Game");
        Frames(100);
        Do("drag 300 500 250 450 55");  // to the house
        Frames(10);
        Do("tap 949 693");  // A: end the day?
        Frames(5);
        Do("tap 725 688");  // yes
        Frames(100);
        Do("tap 891 688");  // good night
        Frames(100);
        // Ending the first day loads StoryPlayer. Two pages and the final button return to
        // GamePlay on day 2.
        Assert.Equal("StoryPlayer", Application.loadedLevelName);
        for (int i = 0; i < 2; i++) Tap("buttonNextStyle", 2);
        Tap("buttonStyle");
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Contains("\"2 Summer 2012\"", Do("screen"));
    }

    [Fact]
    public void TheOpeningAndTheTutorialRunToTheMenu()
    {
        Start("BeginStory");
        // Each of the four opening pages gets 150 frames before its button; after that the
        // tutorial loads by itself.
        for (int i = 0; i < 4; i++) { Frames(150); Tap("buttonStyle", 1); }
        Frames(150);
        Assert.Equal("HowToPlay", Application.loadedLevelName);
        Frames(50);
        foreach (string b in new[] { "Next", "Next", "subPage1", "Next", "Next" }) Tap(b);
        Tap("buttonMenu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
