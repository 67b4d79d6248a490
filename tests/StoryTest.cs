using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTest : GameTest
{
    // Taps the button drawn with that art, then runs n frames.
    void Tap(string art, int n = 100)
    {
        Vector2 c = GUI.drawn.Last(d => d.kind == "Button" && d.texture.EndsWith(art)).rect.center;
        Do("tap " + c.x + " " + c.y);
        Frames(n);
    }

    [Fact]
    public void TheOpeningAndTheTutorialRunToTheMenu()
    {
        Start("BeginStory");
        for (int i = 0; i < 4; i++) { Frames(150); Tap("buttonStyle", 1); }
        Frames(150);
        Assert.Equal("HowToPlay", Application.loadedLevelName);
        Frames(50);
        foreach (string b in new[] { "Next", "Next", "subPage1", "Next", "Next" }) Tap(b);
        Tap("buttonMenu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
