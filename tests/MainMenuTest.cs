using UnityEngine;
using Xunit;

public class MainMenuTest : GameTest
{
    [Fact]
    public void NewGameLoadsTheFarm()
    {
        Start("MainMenu");
        Frames(1);
        Do("click New Game");
        Frames(1);
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }
}
