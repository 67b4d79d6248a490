/*
 * Plays village life in the GamePlay scene: factory and cooperative orders, villager talk and
 * gifts, mail, and achievements, with GameCenterBinding and Facebook state read back afterwards.
 * Tests move the player with Face, press A, advance text with Next and read the screen dump. For
 * later days or reloads, Continue ends the run, lets a callback rewrite the saved XML with Edit,
 * and starts again from the menu. SignIn sets the online state for each test, and Dispose clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

// Orders, villagers, mail and achievements, played in the host's GamePlay scene.
public class VillageLifeTest : GameTest, IDisposable
{
    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    /// <summary>
    /// The saved XML files live under data/Resources/XML, which is the folder the Edit calls
    /// rewrite.
    /// </summary>
    string Xml(string file) { return Path.Combine(data, "Resources/XML", file + ".xml"); }
    static OrderManager Orders { get { return Find<OrderManager>("OrderManager"); } }
    static int Money { get { return Find<PlayerTools>("PlayerTools").money; } }
    static GameObject Corn { get { return Find<ObjectLibery>("ObjectLibery").Products[1]; } }

    // The folder of the game's Resources, where a test gives the game a copy of its own.
    string game;

    /// <summary>
    /// The data path is switched after MainMenu starts but before the click, so the game reads from
    /// the copied folder. When game is null the default path stays.
    /// </summary>
    void Menu(string button) { Start("MainMenu"); Frames(1); if (game != null) Application.dataPath = game; Do("click " + button); Frames(100); }

    /// <summary>
    /// Uses a plain Replace over the whole text. Every occurrence changes, and if the text is
    /// missing the file is written back unchanged, so a mistyped search quietly does nothing.
    /// </summary>
    void Edit(string file, string find, string replace) { File.WriteAllText(Xml(file), File.ReadAllText(Xml(file)).Replace(find, replace)); }

    // A returning player: quits, and comes back to the save that edit changed.
    void Continue(Action edit)
    {
        // The edit runs after the game has stopped and before the menu reloads the save, so the
        // changed files are what the game reads.
        Engine.Quit();
        Engine.Clear();
        edit();
        Menu("Continue");
    }

    // The player stands at (x, z) facing (tx, tz); facing nowhere first closes what he faced.
    void Face(float x, float z, float tx, float tz)
    {
        Transform p = GameObject.Find("Player").transform;
        // One frame at (40, 40), away from everything, comes before the real placement.
        p.position = new Vector3(40, 1, 40);
        Frames(1);
        p.position = new Vector3(x, 1, z);
        // The look direction has zero height, so the player only turns around the vertical axis.
        p.rotation = Quaternion.LookRotation(new Vector3(tx - x, 0, tz - z));
        Frames(60);
    }

    string Tap(string point) { Do("tap " + point); Frames(5); return Do("screen"); }
    /// <summary>
    /// Presses the A button and returns the screen dump so the caller can check what opened.
    /// </summary>
    string A() { return Tap("949 693"); }
    void Next() { Tap("890 690"); Frames(60); }

    // The bag's first item into the hand: the bag button, then its slot.
    void Hold() { Tap("839 573"); Frames(30); Tap("311 280"); Frames(60); }

    // A night with no tornado, whose text would stand before the villager's.
    void Sleep()
    {
        foreach (Tornado t in Find<TornadoGenerator>("LostEventCreator").tornados) t.chance = 0;
        // Faces the house at (0, −6) from (0, −2), presses A, answers yes and closes the
        // good-night text.
        Face(0, -2, 0, -6);
        A();
        Tap("725 688");
        Frames(300);
        Next();
        Frames(300);
    }

    void SignIn(bool signedIn)
    {
        // Clears the achievements and posts recorded so far, so each test reads only its own. The
        // LogInFB preference is set only when signing in.
        GameCenterBinding.achievements.Clear();
        Facebook.posts.Clear();
        FacebookAndroid.sessionPlayerId = signedIn ? "100001" : null;
        if (signedIn) PlayerPrefs.SetInt("LogInFB", 1);
    }

    /// <summary>
    /// The class lists IDisposable again, so the interface maps to this method rather than to
    /// GameTest's. The online state is therefore reset before the base cleanup runs.
    /// </summary>
    public new void Dispose() { SignIn(false); base.Dispose(); }

    [Fact]
    public void AFactoryOrderIsAcceptedThenDeliveredFromTheWarehouseOnceItHoldsEnough()
    {
        Menu("New Game");
        SignIn(true);
        // Starts one order short of the count for the order achievement, so filling this order
        // reports it at 100 and posts a message.
        PlayerPrefs.SetInt("OrderAmount", SystemLib.order - 1);
        Do("drag 300 500 400 400 115");
        Assert.Contains("Welcome to the factory!", A());
        Next();
        Assert.Contains("The factory needs 5 corn this season.", Do("screen"));
        Assert.Contains("The order is yours.", Tap("725 688"));
        Next();
        // Four corn are one short of the five ordered, so the factory shows 4 of 5 and no send
        // button.
        for (int i = 0; i < 4; i++) Find<Warehouse>("Warehouse").AddItem(Corn);
        A();
        Next();
        string screen = Do("screen");
        Assert.Contains("We need Corn: 4 of 5, in 29 days.", screen);
        Assert.DoesNotContain("Factory.buttonSendStyle", screen);
        // Stepping away and back reopens the factory after the fifth corn is stored.
        Face(-19, 0, -24, 0);
        Find<Warehouse>("Warehouse").AddItem(Corn);
        Assert.Contains("Factory.buttonSendStyle", A());
        Assert.Contains("Order filled! You earned 300 money and 2 fame.", Tap("560 688"));
        Next();
        // The 500 plus the 300 earned gives 800. All five corn are used, so the warehouse holds
        // none.
        Assert.Equal(800, Money);
        Assert.Null(Find<Warehouse>("Warehouse").getItem("Corn"));
        Assert.Equal(2, Orders.playerOrder.playerFame);
        Assert.Equal(new KeyValuePair<string, long>("fame", 2), GameCenterBinding.scores.Last());
        Assert.Equal(100, GameCenterBinding.achievements["th.co.dralano.countrylife.ordermaster"]);
        Assert.Contains("Master of Order", (string)Facebook.posts.Last()["message"]);
        A();
        Next();
        Assert.Contains("You have already filled this season's order.", Do("screen"));
        Tap("891 688");
        Frames(60);
        // Opens the status panel, which shows the money and fame just earned.
        screen = Tap("859 205");
        Assert.Contains("\"800\" <CharacterGUIControl>", screen);
        Assert.Contains("\"2\" <CharacterGUIControl>", screen);
    }

    [Fact]
    public void TheStatusPanelShowsBothOrdersAndADeliveredCooperativeOrderRaisesItsLevel()
    {
        Menu("New Game");
        PlayerOrder po = Orders.playerOrder;
        // Both orders are taken straight from the random offers instead of through dialog.
        po.setFactoryOrder(po.randomFacOrder);
        po.setCooperativeOrder(po.randomCoopOrder);
        po.playerFame = 9;
        // Seven of Products[2] and one corn. The seven show as 5/5 and the corn as 1/5.
        for (int i = 0; i < 7; i++) Find<Warehouse>("Warehouse").AddItem(Find<ObjectLibery>("ObjectLibery").Products[2]);
        Find<Warehouse>("Warehouse").AddItem(Corn);
        string screen = Tap("859 205");
        Frames(60);
        Assert.Contains("[Product2] <CharacterGUIControl>", screen);
        Assert.Contains("\"5/5\" <CharacterGUIControl>", screen);
        Assert.Contains("\"1/5\" <CharacterGUIControl>", screen);
        Tap("859 535");
        Face(-20, -6, -24, -6);
        A();
        Next();
        Tap("560 688");
        // The expression is evaluated left to right in integers: 75, then 225, then 112, so 612 is
        // expected. Fame goes from 9 to 11, the level rises to 2, and 7 − 5 leaves 2 long beans.
        Assert.Equal(500 + 15 * 5 * 3 / 2, Money);
        Assert.Equal(11, po.playerFame);
        Assert.Equal(2, po.coopLevel);
        Assert.Equal(2, Find<Warehouse>("Warehouse").getItem("LongBean").amount);
    }

    [Fact]
    public void ACancelledOrderCostsItsPenaltyAndANewOneIsOffered()
    {
        Menu("New Game");
        // Fame starts at 5 so that the single point lost shows as 4.
        Orders.playerOrder.playerFame = 5;
        Face(-20, -6, -24, -6);
        A();
        Next();
        Assert.Contains("The cooperative needs 5 long beans this week.", Do("screen"));
        Tap("725 688");
        Next();
        A();
        Next();
        Assert.Contains("Do you want to give up this order?", Tap("891 688"));
        Assert.Contains("The order is off. You lost 1 fame.", Tap("725 688"));
        Assert.Equal(4, Orders.playerOrder.playerFame);
        Assert.False(Orders.playerOrder.hasCooperativeOrder());
        // A new cooperative offer is ready at once, again for long beans.
        Assert.Equal("LongBean", Orders.playerOrder.randomCoopOrder.productName);
    }

    [Fact]
    public void OrdersRunOutAfterTheirCountdownAndTheSeasonAndNewOnesCome()
    {
        Menu("New Game");
        PlayerOrder po = Orders.playerOrder;
        po.setCooperativeOrder(po.randomCoopOrder);
        po.setFactoryOrder(po.randomFacOrder);
        po.playerFame = 3;
        // Six days keep the cooperative order, and the seventh ends it at the cost of 1 fame (3 to
        // 2).
        Find<DataManager>("DataManager").GoFuture(6);
        Assert.True(po.hasCooperativeOrder());
        Find<DataManager>("DataManager").GoFuture(1);
        Assert.False(po.hasCooperativeOrder());
        Assert.Equal(2, po.playerFame);
        Assert.True(po.hasFactoryOrder());
        // The factory order lasts until the season changes, which this save edit from 0 to 1
        // causes, costing another point (2 to 1).
        Continue(() => Edit("TimeManager", "<season>0</season>", "<season>1</season>"));
        // Continue loads a new scene, so the order reference is fetched again.
        po = Orders.playerOrder;
        Assert.False(po.hasFactoryOrder());
        Assert.Equal(1, po.playerFame);
        Assert.Equal("Chilli", po.randomCoopOrder.productName);
    }

    // Day 5 of the first summer, which has no story to play at its end.
    void Day5(Action edit)
    {
        Menu("New Game");
        // The day is changed in the saved time between runs, and the callback adds any other file
        // changes in the same pause.
        Continue(() => { Edit("TimeManager", "<day>1<", "<day>5<"); edit(); });
    }

    /// <summary>
    /// Stands at (−12, 3) facing the point (−12, 6) and presses A.
    /// </summary>
    string A0() { Face(-12, 3, -12, 6); return A(); }

    [Fact]
    public void AVillagerTalksTakesOneLikedGiftADayAndTheRelationFallsWithTheDays()
    {
        Day5(() => { });
        // The first talk gives the introduction and the next one a daily line.
        Assert.Contains("I am Somchai. I love fresh corn.", A0());
        Next();
        Assert.Contains("Good day. The rice fields need rain again.", A0());
        Next();
        Find<PlayerBag>("PlayerBag").AddItem(Corn);
        Find<PlayerBag>("PlayerBag").AddItem(Corn);
        // Holds the first of two corn, so one is still in the bag for the second attempt.
        Hold();
        string screen = A0();
        Assert.Contains("Corn! My favourite. Thank you so much!", screen);
        Assert.Contains("[Heart1] <DialogBox>", screen);
        Next();
        Hold();
        Assert.Contains("You already gave me something today.", A0());
        Next();
        // The liked gift set the relation to 5, and the second gift that day was refused without
        // changing it.
        Assert.Contains("<Relation>5</Relation>", File.ReadAllText(Xml("NPCRelation")));
        Tap("829 693");
        Face(-2, 2, -2, 6);
        // The villager at (−2, 6) answers with one of its strings 2 to 11, each looked up through
        // Localization.
        screen = A();
        Assert.Contains(Enumerable.Range(2, 10), i => screen.Contains(Localization.getString("npc", "Tida", i)));
        Next();
        Sleep();
        // One night costs 1 point (5 to 4), and the next day's gift adds 5 again, giving 9.
        Assert.Contains("<Relation>4</Relation>", File.ReadAllText(Xml("NPCRelation")));
        Hold();
        Assert.Contains("Corn! My favourite.", A0());
        Assert.Contains("<Relation>9</Relation>", File.ReadAllText(Xml("NPCRelation")));
    }

    [Fact]
    public void AtTheTopLevelAVillagerGivesAnItemOnceADay()
    {
        Menu("New Game");
        // Appends a saved entry for NPC001 with relation 18 and empty give dates before Continue
        // loads it.
        Continue(() => Edit("NPCRelation", "</NPCRelation>", "<NPC name=\"NPC001\"><LastGiveDate day=\"0\" season=\"\" year=\"0\" />"
            + "<lastNPCGiveDate day=\"0\" season=\"\" year=\"0\" /><Relation>18</Relation><IsMeet>True</IsMeet></NPC></NPCRelation>"));
        SignIn(true);
        // Sets the two other relation flags the test expects; with them, reaching 20 here reports
        // the friendly achievement at 100.
        PlayerPrefs.SetInt("NPCRelation2", 1);
        PlayerPrefs.SetInt("NPCRelation3", 1);
        Find<PlayerBag>("PlayerBag").AddItem(Corn);
        Hold();
        A0();
        Next();
        // From 18, one liked gift ends at 20.
        Assert.Contains("<Relation>20</Relation>", File.ReadAllText(Xml("NPCRelation")));
        Assert.Equal(100, GameCenterBinding.achievements["th.co.dralano.countrylife.friendly"]);
        // At that level the villager hands over an item, which lands first in the bag. A further
        // talk gives only a greeting, and the bag still holds one item.
        Assert.Contains("I picked this for you this morning.", A0());
        Next();
        Assert.Equal("Corn", Find<PlayerBag>("PlayerBag").ItemInBag[0].Name);
        Assert.Contains("You are like family to me now", A0());
        Assert.Equal(1, Find<PlayerBag>("PlayerBag").itemCount);
    }

    // A villager whose saved relation cannot be read starts from nothing; the others keep theirs.
    [Fact]
    public void AnUnreadableRelationLeavesTheOtherVillagersRelations()
    {
        Menu("New Game");
        Func<string, string, string> entry = (npc, points) => "<NPC name=\"" + npc + "\"><LastGiveDate day=\"0\" season=\"\" year=\"0\" />"
            + "<lastNPCGiveDate day=\"0\" season=\"\" year=\"0\" /><Relation>" + points + "</Relation><IsMeet>True</IsMeet></NPC>";
        // NPC002 gets an empty Relation that cannot be read as a number, while NPC001 keeps 7 both
        // in the scene and in the saved file.
        Continue(() => Edit("NPCRelation", "</NPCRelation>", entry("NPC001", "7") + entry("NPC002", "") + "</NPCRelation>"));
        Assert.Equal(7, GameObject.FindGameObjectsWithTag("NPC").Select(g => g.GetComponent<NPC>()).Single(n => n.aName == "NPC001").relationPoint);
        Assert.Contains("<Relation>7</Relation>", File.ReadAllText(Xml("NPCRelation")));
    }

    [Fact]
    public void TheDaysLetterIsReadAtTheMailbox()
    {
        Menu("New Game");
        Assert.Contains("[MailBox.mailInbox] <GUI_CharacterFace>", Do("screen"));
        // Facing the mailbox at (3, −3) from the origin and pressing A opens the day's letter.
        Face(0, 0, 3, -3);
        string screen = A();
        Assert.Contains("Welcome to the village!", screen);
        Assert.Contains("[Tida0] <MailBox>", screen);
        // Tapping that point switches to the character face art and leaves a Box object in the
        // scene.
        Assert.Contains("[MailBox.characterFace] <GUI_CharacterFace>", Tap("817 79"));
        Assert.NotNull(GameObject.Find("Box"));
    }

    // The morning of that day in the rainy season, the day of its random letter.
    void LetterDay(int day)
    {
        Menu("New Game");
        Continue(() =>
        {
            // Turns on the start of day, sets the day and season 1, and sets the mail field to
            // that day, so the morning's random letter is the one for that day.
            Edit("TimeManager", "<startDay>false", "<startDay>true");
            Edit("TimeManager", "<day>1<", "<day>" + day + "<");
            Edit("TimeManager", "<season>0", "<season>1");
            Edit("TimeManager", "<mail>-1", "<mail>" + day);
        });
    }

    [Fact]
    public void ARandomLettersEffectIsAppliedOnceAndShownWhenRead()
    {
        LetterDay(10);
        // Day 10's letter adds 100 to the 500 in the morning. Continuing again keeps 600, so the
        // letter is not applied twice.
        Assert.Equal(600, Money);
        Continue(() => { });
        Assert.Equal(600, Money);
        Face(0, 0, 3, -3);
        string screen = A();
        Assert.Contains("Thank you for helping me fix my fence.", screen);
        Assert.Contains("\"Money +100\" [MailBox.senderStyle]", screen);
        Assert.Contains("[Character0] <MailBox>", screen);
        Tap("817 79");
        Frames(60);
        Assert.Contains("\"600\" <CharacterGUIControl>", Tap("859 205"));
    }

    // The mail file with a comment between its dated and its random letters.
    [Fact]
    public void ALetterRaisesTheHeartOfAVillagerNotYetMet_PastACommentInTheMailFile()
    {
        // Gives this test its own copy of the Resources tree, so editing a language file leaves
        // the shared one alone. Menu points Application.dataPath at the copy because game is no
        // longer null.
        game = Path.Combine(data, "game");
        foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(game, Path.GetRelativePath(AppContext.BaseDirectory, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        string mail = Path.Combine(game, "Resources/XML/GameSetting/Lang/MailBox_TH.xml");
        // Inserts an XML comment just before the random letters, which the mail reader has to step
        // over.
        File.WriteAllText(mail, File.ReadAllText(mail).Replace("<events random=\"yes\">", "<!-- the random letters -->\n\t<events random=\"yes\">"));
        LetterDay(12);
        Assert.Contains("<Relation>3</Relation>", File.ReadAllText(Xml("NPCRelation")));
        // Day 12's letter raises the NPC at index 2 of the tagged list to 3, even though the
        // player has not met it yet.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("NPC")[2].GetComponent<NPC>().relationPoint);
    }

    [Fact]
    public void ABoughtGiftsLetterComesTheNextMorning()
    {
        Day5(() =>
        {
            // Queues gift 1 for the mail and sets the giftItem flag, the state the gift shop test
            // shows a purchase writing.
            File.WriteAllText(Xml("GiftListMail"), "<ListMail><listmail id=\"1\">1</listmail></ListMail>");
            PlayerPrefs.SetInt("giftItem", 1);
        });
        Sleep();
        Face(0, 0, 3, -3);
        string screen = A();
        Assert.Contains("Thank you for the flowers!", screen);
        Assert.Contains("\"A letter about your gift\" [MailBox.senderStyle]", screen);
        // Reading the letter clears the flag. After Continue the letter is still there, and the
        // Box it leaves survives another reload.
        Assert.False(PlayerPrefs.HasKey("giftItem"));
        Continue(() => { });
        Face(0, 0, 3, -3);
        Assert.Contains("Thank you for the flowers!", A());
        Tap("817 79");
        Assert.NotNull(GameObject.Find("Box"));
        Continue(() => { });
        Assert.NotNull(GameObject.Find("Box"));
    }

    [Fact]
    public void AchievementsStartAtZeroAndAreReportedAndPostedAtTheirThreshold()
    {
        // Signed out before the new game, so crossing a threshold reports the achievement but
        // posts nothing.
        SignIn(false);
        Menu("New Game");
        // A new game registers these achievements at 0 and resets the stored order count.
        Assert.Equal(0, GameCenterBinding.achievements["th.co.dralano.countrylife.ordermaster"]);
        Assert.Equal(0, GameCenterBinding.achievements["th.co.dralano.countrylife.friendly"]);
        Assert.Equal(0, PlayerPrefs.GetInt("OrderAmount"));
        // One above the threshold in SystemLib. Three frames give the game time to report it.
        Find<PlayerTools>("PlayerTools").money = SystemLib.richman + 1;
        Frames(3);
        Assert.Equal(100, GameCenterBinding.achievements["th.co.dralano.countrylife.richman"]);
        Assert.Empty(Facebook.posts);
        SignIn(true);
        Find<PlayerTools>("PlayerTools").money = SystemLib.millionare + 1;
        Frames(3);
        Assert.Equal(100, GameCenterBinding.achievements["th.co.dralano.countrylife.millionaire"]);
        Assert.Contains("Millionaire", (string)Facebook.posts.Last()["message"]);
    }
}
