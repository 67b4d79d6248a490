using System.Linq;
using UnityEngine;
using Xunit;

public class DialogTest : GameTest
{
    // The highest priority is shown first; an equal one waits behind the one already queued.
    [Fact]
    public void DialogBoxQueuesByPriority()
    {
        var box = new GameObject("DialogBox").AddComponent<DialogBox>();
        box.SetTextOnDialog("shop", 1);
        box.SetTextOnDialog("end of day", 10);
        box.SetTextOnDialog("order", 1);
        box.SetTextOnDialog("idle", 0);
        Assert.Equal(new[] { "end of day", "shop", "order", "idle" }, box.getDialogList().Select(d => d.dialog));
    }

    [Fact]
    public void StoryDialogBoxShowsTheHighestPriorityFirst()
    {
        var box = new GameObject("Story").AddComponent<Shown>();
        box.SetTextOnDialog("later", 0);
        box.SetTextOnDialog("verdict", GameLibery.DIALOG_BOUNDS);
        box.SetTextOnDialog("after verdict", GameLibery.DIALOG_BOUNDS);
        box.dialogEnabled = true;
        box.Update();
        Assert.Equal("verdict", box.Text);
    }

    class Shown : StoryDialogBox { public string Text { get { return dialog; } } }
}

public class LocalizationTest : GameTest
{
    // A text is found by its section, name (in any case) and id; a missing name or id answers null.
    [Fact]
    public void FindsATextAndAnswersNullForAMissingOne()
    {
        Application.dataPath = System.AppContext.BaseDirectory;
        Localization.Initialize();
        Assert.Equal("Rainy", Localization.getString("season", "RAINY", 1));
        Assert.Null(Localization.getString("season", "spring", 1));
        Assert.Null(Localization.getString("season", "summer", 2));
    }
}
