using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

// Sign-in, friends' farms, posts, the in-game menu and ads, through the host's scenes and the
// stand-ins; the game's server keeps its database in the test's folder.
public class OnlineTest : GameTest, IDisposable
{
    readonly string server = GameServer.databasePath;

    public OnlineTest() { GameServer.databasePath = Path.Combine(data, "server.sqlite"); NewRun(); }

    void IDisposable.Dispose() { NewRun(); GameServer.databasePath = server; Dispose(); }

    // What a new run of the game starts without: the session, the lists and the visit.
    static void NewRun()
    {
        FacebookCL.me = null;
        FacebookAndroid.localPlayerId = "100001";
        FacebookAndroid.sessionPlayerId = null;
        FriendListGUI.userList = null;
        FriendListGUI.visitFriend = null;
        DataManager.IsViewFriend = false;
        TapjoyAndroid.SetPointsForTest(0);
        Facebook.posts.Clear();
    }

    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    static string Alerts() { return string.Join("|", Find<AlertDialog>("DialogBox").textAlert); }

    static string Sql(string statement)
    {
        var form = new WWWForm();
        form.AddField("statement", statement);
        form.AddField("dataBack", "true");
        return new WWW("http://game-backend.example/data-handler.php", form).text;
    }

    // A new player in a folder of his own, who has never been to the forest, on his farm.
    void Play(string player, string folder)
    {
        NewRun();
        Engine.Clear();
        FacebookAndroid.localPlayerId = player;
        Application.persistentDataPath = folder;
        Start("GamePlay");
        Frames(100);
    }

    // The info panel's friends button opens the list.
    void Friends() { Do("tap 850 200"); Frames(50); Do("tap 235 700"); Frames(100); }

    void SignIn() { Friends(); Do("tap 500 300"); Frames(100); }

    // Ben signs in, tills his first tile and walks into the forest's warp, which uploads his profile.
    // (The stand-in's buttons answer as a touch starts, not as it is lifted, so the friends button
    // leaves the joystick off until a touch on the clock.)
    void Ben()
    {
        Play("100002", Path.Combine(data, "ben"));
        SignIn();
        Do("tap 900 100");
        Find<DirtMap>("Land-0-0").switchMode(GameLibery.DirtMode.Farm);
        Do("drag 300 500 200 500 220");
        Frames(60);
    }

    // Picks the first friend of the list and confirms; answers the list as it was shown.
    string Visit()
    {
        Friends();
        string list = Do("screen");
        Do("tap 400 230");
        Do("tap 500 520");
        return list;
    }

    [Fact]
    public void SignInAlertsAFailureThenSetsLogInFBAndPostsTheStart()
    {
        Start("GamePlay");
        Frames(100);
        Application.internetReachability = NetworkReachability.NotReachable;
        try { SignIn(); } finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
        Assert.Equal("Could not connect to Facebook.", Alerts());
        Assert.False(PlayerPrefs.HasKey("LogInFB"));
        Frames(150);
        FacebookAndroid.localPlayerId = "999";
        SignIn();
        Assert.Equal("Could not connect to Facebook.", Alerts());
        Assert.False(PlayerPrefs.HasKey("LogInFB"));
        Frames(150);
        FacebookAndroid.localPlayerId = "100001";
        SignIn();
        Assert.Equal(1, PlayerPrefs.GetInt("LogInFB"));
        Assert.Equal("Connected to Facebook.", Alerts());
        var post = Facebook.posts.Single(p => (string)p["from"] == "100001");
        Assert.Contains("started playing", (string)post["message"]);
    }

    [Fact]
    public void AVisitUploadsMyProfileAndBuildsTheFriendsFarmFromHis()
    {
        Ben();
        Play("100001", data);
        SignIn();
        Assert.Contains("\"Ben Meadow\"", Visit());
        Frames(150);
        Assert.Equal("FriendGamePlay", Application.loadedLevelName);
        Assert.Equal(GameLibery.DirtMode.Farm, Find<DirtMap>("Land-0-0").mode);
        Assert.Contains("\"Ben Meadow's farm.\"", Do("screen"));
        Assert.Equal(10, Find<OrderManager>("OrderManager").playerOrder.playerFame);
        Assert.Contains("\"fbid\":\"100001\"", Sql("SELECT fbid FROM user_profiles"));
        Assert.Contains("\"to_fbid\":\"100002\"", Sql("SELECT to_fbid FROM visits WHERE from_fbid = '100001'"));
        Do("tap 60 60");
        Frames(100);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal(GameLibery.DirtMode.Grass, Find<DirtMap>("Land-0-0").mode);
    }

    // A save from before the mine: the first upload inserts the profile without it.
    [Fact]
    public void AFirstUploadWithoutAMineInsertsTheProfile()
    {
        Play("100002", data);
        File.Delete(Path.Combine(data, "Resources/XML/MineLand.xml"));
        SignIn();
        Do("tap 900 100");
        Do("drag 300 500 200 500 220");
        Frames(60);
        Assert.Equal("Forest", Application.loadedLevelName);
        Assert.Contains("{\"n\":1}", Sql("SELECT count(*) AS n FROM user_profiles WHERE fbid = '100002' AND MineLand IS NULL"));
    }

    [Fact]
    public void ASecondUploadUpdatesTheProfile()
    {
        Ben();
        Assert.Equal("Forest", Application.loadedLevelName);
        Find<PlayerTools>("PlayerTools").AdjustMoney(250);
        Do("drag 300 500 300 600 45");
        Frames(60);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Contains("{\"n\":1,\"rich\":1}", Sql("SELECT count(*) AS n, sum(PlayerTools LIKE '%<money>750<%') AS rich FROM user_profiles"));
    }

    [Fact]
    public void AServerThatDoesNotAnswerEndsTheVisitAtTheTimeout()
    {
        Ben();
        Play("100001", data);
        SignIn();
        GameServer.databasePath = data;
        var thrown = new List<Exception>();
        Action<Exception> log = Engine.onException;
        Engine.onException = thrown.Add;
        try
        {
            Visit();
            Frames(1520);
        }
        finally { Engine.onException = log; }
        Assert.Empty(thrown);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        Assert.Equal("The request timed out. Please try again.", Alerts());
        Assert.False(DataManager.IsViewFriend);
    }

    // The session expires before the "me" request; then, afresh, the game's server does not
    // answer which friends play.
    [Fact]
    public void AFailedFriendsRequestEndsTheLoadingWithNoFriends()
    {
        Start("GamePlay");
        Frames(100);
        Friends();
        Do("tap 500 300");
        Frames(10);
        FacebookAndroid.sessionPlayerId = null;
        Frames(100);
        Friends();
        Assert.Contains("\"None of your friends plays yet.\"", Do("screen"));
        Play("100001", Path.Combine(data, "again"));
        GameServer.databasePath = data;
        SignIn();
        Friends();
        Assert.Contains("\"None of your friends plays yet.\"", Do("screen"));
    }

    // A touch that drags the list and then holds still stops scrolling it.
    [Fact]
    public void TheFriendsListStopsWhenTheDragHoldsStill()
    {
        Ben();
        Play("100001", data);
        SignIn();
        Friends();
        Assert.Contains("Label (352,180 500x100) \"Ben Meadow\"", Do("screen"));
        Input.touches = new[] { new Touch { position = new Vector2(512, 384), phase = TouchPhase.Began } };
        Frames(1);
        Input.touches = new[] { new Touch { position = new Vector2(512, 434), phase = TouchPhase.Moved } };
        Frames(50);
        Input.touches = new[] { new Touch { position = new Vector2(512, 434), phase = TouchPhase.Ended } };
        Frames(1);
        Assert.Contains("Label (352,170 500x100) \"Ben Meadow\"", Do("screen"));
    }

    [Fact]
    public void TheScreenshotAndAnAchievementArePostedOnlyWhenSignedIn()
    {
        Start("GamePlay");
        Frames(100);
        Do("tap 850 200");
        Frames(50);
        Do("tap 145 700");
        Frames(400);
        Assert.Equal("Could not post your picture.", Alerts());
        SignIn();
        Do("tap 850 200");
        Frames(50);
        Do("tap 145 700");
        Find<PlayerTools>("PlayerTools").AdjustMoney(SystemLib.richman);
        Frames(400);
        Assert.Equal("Your picture has been posted.", Alerts());
        Assert.Single(Facebook.posts, p => p.ContainsKey("image") && (string)p["from"] == "100001");
        Assert.Single(Facebook.posts, p => p["message"] is string m && m.Contains("Rich Man"));
    }

    // The purchase panel: the info panel's purchase button.
    string Purchase() { Do("tap 850 200"); Frames(50); Do("tap 55 700"); Frames(1); return Do("screen"); }

    [Fact]
    public void WithNoPointsAProductOpensTheOfferWallAndSpendsNothing()
    {
        Start("GamePlay");
        Frames(100);
        Assert.Contains("\"0\" [ControlPanel.creditStyle]", Purchase());
        int offers = TapjoyAndroid.offersShown;
        Do("tap 310 320");
        Assert.Equal(offers + 1, TapjoyAndroid.offersShown);
        Assert.Null(Find<Warehouse>("Warehouse").getItem("Corn"));
    }

    [Fact]
    public void APointBuysTheProductIntoTheWarehouse()
    {
        TapjoyAndroid.SetPointsForTest(2);
        Start("GamePlay");
        Frames(100);
        Assert.Contains("\"2\" [ControlPanel.creditStyle]", Purchase());
        Do("tap 310 320");
        Assert.Equal(1, TapjoyAndroid.points);
        Assert.Equal(1, Find<Warehouse>("Warehouse").getItem("Corn").amount);
        // A second buy while the first alert shows: its alert shows on once the first one's time is up.
        Frames(30);
        Purchase();
        Do("tap 310 320");
        Frames(80);
        Assert.Equal("Corn has been added to your warehouse.", Alerts());
        Assert.Contains("\"Corn has been added to your warehouse.\" <AlertDialog>", Do("screen"));
    }

    [Fact]
    public void QuitFromTheMenuSavesAndGoesToTheMainMenu()
    {
        Start("GamePlay");
        Frames(100);
        Find<PlayerTools>("PlayerTools").AdjustMoney(250);
        Do("tap 850 200");
        Frames(50);
        Do("tap 325 700");
        Do("tap 410 410");
        Frames(60);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Contains("<money>750<", File.ReadAllText(Path.Combine(data, "Resources/XML/PlayerTools.xml")));
    }

    // Walks up to the bed, goes to bed and closes the night's dialog.
    void EndDay(params string[] walk)
    {
        foreach (string drag in walk) Do("drag " + drag);
        Do("tap 950 690");
        Frames(5);
        Do("tap 700 690");
        Frames(100);
        Do("tap 890 690");
        Frames(100);
    }

    [Fact]
    public void AdsShowAtTheDaysEndHideOnAButtonAndNeverWithTheFullStory()
    {
        Start("GamePlay");
        Frames(100);
        AdMobAndroid.asked.Clear();
        ChartboostAndroid.asked.Clear();
        EndDay("300 500 230 430 30");
        Assert.True(AdMobAndroid.bannerShown);
        Assert.Single(ChartboostAndroid.asked.Concat(AdMobAndroid.asked), a => a == "showInterstitial " || a == "displayInterstital");
        for (int i = 0; i < 9 && Application.loadedLevelName != "GamePlay"; i++) Do("tap 949 729");  // the morning's story
        Frames(100);
        Do("tap 850 200");
        Assert.False(AdMobAndroid.bannerShown);
        Frames(50);
        Do("tap 850 530");
        PlayerPrefs.SetInt("FullStory", 1);
        AdMobAndroid.asked.Clear();
        EndDay("300 500 230 430 30");
        Assert.Equal(3, Find<TimeManager>("Time").getDay());
        Assert.DoesNotContain("createBanner SMART_BANNER TOP_CENTER", AdMobAndroid.asked);
    }
}
