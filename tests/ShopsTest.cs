/*
 * Drives the shops, the warehouse and the bag through taps and drags, then checks money, items,
 * saved files and the screen dump. Each test starts a game with Play and walks to a building with
 * Enter, using one of the drag tables. Tap finds each control by its art rather than by a fixed
 * point. Fixed points remain only for A and for closing messages, and Frames gives each window
 * time to open before the next tap.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The shops, the warehouse and the bag, through the GamePlay scene: walk to the building, face it,
// press A, then use the window's buttons.
public class ShopsTest : GameTest
{
    // Joystick drags: up-right walks west, up-left north, down-right south.
    static readonly string[] SeedShop = { "300 500 370 430 110" }, Warehouse = { "300 500 300 400 60" },
        ToolShop = { "300 500 370 430 110", "300 500 230 430 55", "300 500 370 430 3" }, GiftShop = { "300 500 370 570 55", "300 500 370 430 180" };

    /// <summary>
    /// Calling GetComponent on a null result throws, so the helpers built on this need GamePlay
    /// loaded.
    /// </summary>
    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static PlayerTools Tools { get { return Find<PlayerTools>("PlayerTools"); } }
    static PlayerBag Bag { get { return Find<PlayerBag>("PlayerBag"); } }
    static Warehouse Store { get { return Find<Warehouse>("Warehouse"); } }

    // New Game (or Continue), then the morning runs until the shops open at 9.
    void Play(string menu = "New Game", int frames = 4400) { Start("MainMenu"); Frames(1); Do("click " + menu); Frames(frames); }

    // Walks with the joystick, the last drag facing the building, and presses A; a greeting is closed.
    void Enter(bool greeting, string[] drags)
    {
        foreach (string d in drags) Do("drag " + d);
        Do("tap 949 693");
        Frames(5);
        // Callers pass false for the warehouse and for a closed shop, which show no greeting to
        // close.
        if (greeting) Do("tap 891 688");
        Frames(60);
    }

    // Taps what is drawn with that art (a button's style or image first).
    void Tap(string art, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            // OrderBy is stable and puts false before true, so buttons come first and other items
            // keep their draw order. First throws if nothing with that art was drawn.
            Rect r = GUI.drawn.OrderBy(c => c.kind != "Button").First(c => c.texture == art).rect;
            Do("tap " + (r.x + r.width / 2) + " " + (r.y + r.height / 2));
        }
    }

    string Screen() { return Do("screen"); }

    /// <summary>
    /// Products[1] is the object added as corn here; it shows up as Corn in the bag, the storage
    /// and the saved warehouse.
    /// </summary>
    static GameObject Corn { get { return Find<ObjectLibery>("ObjectLibery").Products[1]; } }

    /// <summary>
    /// Selects the tool, opens its buying window, confirms, and closes the result with the same
    /// point that closes the greeting.
    /// </summary>
    void BuyTool(string art)
    {
        Tap(art);
        Tap("ShopTools.buttonBuy");
        Frames(60);
        Tap("BuyingTools.buttonConfirm");
        Do("tap 891 688");
        Frames(60);
    }

    [Fact]
    public void SeedsAreBoughtWithinTheMoneyAndStackInTheToolWindow()
    {
        // The default 4400 frames reach opening time, and the money box shows the new game's 500.
        Play();
        Enter(true, SeedShop);
        Assert.Contains("Box (824,10 190x40) \"500\" [ShopMall.moneyStyle]", Screen());
        Tap("Seed1");
        Tap("ShopMall.buttonBuy");
        Frames(60);
        // Three taps up show a count of 3 costing 450. That makes 150 each, and 500 − 450 leaves
        // the 50 checked below.
        Tap("BuyingItem.buttonUp", 3);
        Assert.Contains("\" 3\" [BuyingItem.textStyle]", Screen());
        Assert.Contains("\" 450\" [BuyingItem.textStyle]", Screen());
        Tap("BuyingItem.buttonConfirm");
        Assert.Contains("Thank you for shopping with us!", Screen());
        Assert.Equal(50, Tools.money);
        Assert.Single(Tools.ItemInBag);
        Assert.Equal(13, Tools.ItemInBag[0].amount);

        Do("tap 891 688");
        Frames(60);
        Tap("Seed8");
        Tap("ShopMall.buttonBuy");
        Frames(60);
        Tap("BuyingItem.buttonConfirm");
        // With only 50 left this seed costs too much, so money and the single stack stay as they
        // were.
        Assert.Contains("You don't have enough money.", Screen());
        Assert.Equal(50, Tools.money);
        Assert.Single(Tools.ItemInBag);
    }

    [Fact]
    public void BeforeNineTheShopIsClosed()
    {
        // Only 100 frames pass, well before nine, so the closed message shows and the exit button
        // is never drawn.
        Play(frames: 100);
        Enter(false, SeedShop);
        Assert.Contains("The seed shop is closed now.", Screen());
        Assert.DoesNotContain("ShopMall.buttonExit", Screen());
    }

    [Fact]
    public void ToolShopPurchasesLeaveTheShopAndLastAfterContinue()
    {
        Play();
        // Sets the money directly. The three tools cost 1000 together, which leaves 1000.
        Tools.money = 2000;
        Enter(true, ToolShop);
        Assert.Contains("Box (824,10 190x40) \"2000\" [ShopTools.moneyStyle]", Screen());
        BuyTool("Tool9");
        BuyTool("Tool7");
        BuyTool("Tool10");
        Assert.Equal(1000, Tools.money);
        // One purchase raises the bag to 10 slots: ten corn fit and an eleventh is refused.
        Assert.Equal(10, Bag.BagSize);
        for (int i = 0; i < 10; i++) Assert.True(Bag.AddItem(Corn));
        Assert.False(Bag.AddItem(Corn));
        // The bought flower is not placed in the scene during this run; after Continue it is.
        Assert.Null(GameObject.Find("Flower1"));
        Assert.Equal("Scarecrow", Tools.ToolsInBag.Last().Name);

        Engine.Quit();
        Engine.Clear();
        // One frame of Continue is enough to load the save. Money, the bag count and the placed
        // flower come back, and the shop lists only the six remaining tools.
        Play("Continue", 1);
        Assert.Equal(1000, Tools.money);
        Assert.Equal(10, Bag.itemCount);
        Assert.NotNull(GameObject.Find("Flower1"));
        Assert.Equal(new[] { "DogHouse", "Bag", "Flower2", "HayStack", "Cart", "WindMill" }, Find<ShopToolsData>("ShopTools").ToolsInShop.Select(t => t.Name));
    }

    [Fact]
    public void AGiftIsBoughtAndQueuedForTheMail()
    {
        Play();
        Enter(true, GiftShop);
        Tap("GiftShop.buttonStyle");
        Tap("GiftShop.buttonBuy");
        Frames(60);
        Tap("BuyingGift.buttonConfirm");
        // From the new game's 500 the gift costs 100. Buying also queues id 1 in the mail list and
        // writes that entry to the list file.
        Assert.Equal(400, Tools.money);
        Assert.Equal("Cake", Find<GiftShopObject>("GiftShop").listItem.Single().Name);
        Assert.Equal(new[] { 1 }, GameObject.FindWithTag("GiftMailList").GetComponent<GiftMailList>().list);
        Assert.Contains("<listmail id=\"1\">1</listmail>", File.ReadAllText(DataPath.GiftListMailPath));
        Assert.DoesNotContain("Flowers", File.ReadAllText(DataPath.GiftItemPath));
    }

    [Fact]
    public void ItemsMoveBetweenBagAndStorageWhichIsSavedOnClose()
    {
        Play(frames: 100);
        // Two corn go into the bag before walking to the warehouse, which has no greeting.
        Bag.AddItem(Corn);
        Bag.AddItem(Corn);
        Enter(false, Warehouse);
        // Each pass selects the corn and taps the point that moves it to storage, so both land in
        // one stack of 2.
        for (int i = 0; i < 2; i++)
        {
            Tap("Product1");
            Do("tap 280 200");
        }
        Assert.Equal(0, Bag.itemCount);
        Assert.Equal(1, Store.itemCount);
        Assert.Equal(2, Store.ItemInWarehouse[0].amount);
        Tap("PlayerWarehouse.buttonCancelStyle");
        Tap("Product1");
        // The other point moves one corn back, leaving a stack of 1 on each side.
        Do("tap 900 200");
        Assert.Equal(1, Bag.itemCount);
        Assert.Equal(1, Store.ItemInWarehouse[0].amount);
        Tap("PlayerWarehouse.buttonCancelStyle");
        // Exiting saves the storage, so its file now names Corn.
        Tap("PlayerWarehouse.buttonExitStyle");
        Assert.Contains("Corn", File.ReadAllText(DataPath.WarehousePath));
    }

    [Fact]
    public void SellingTakesAtMostTheStockAndPaysItsPrice()
    {
        const string seller = "th.co.dralano.countrylife.sellermaster";
        Play(frames: 100);
        // Puts three corn in storage, starts the stored sale count at 998 and removes the seller
        // achievement, so this sale must report it afresh at 100.
        for (int i = 0; i < 3; i++) Store.AddItem(Corn);
        PlayerPrefs.SetInt("SellerAmount", 998);
        GameCenterBinding.achievements.Remove(seller);
        Enter(false, Warehouse);
        Tap("Product1");
        Tap("PlayerWarehouse.buttonOkStyle");
        Frames(60);
        // Five taps up stop at the stock of 3, and one tap down sells 2. Since 560 − 500 = 60,
        // each corn pays 30.
        Tap("SellingItem.buttonUp", 5);
        Assert.Contains("\"  3\" [SellingItem.textStyle]", Screen());
        Tap("SellingItem.buttonDown");
        Tap("SellingItem.buttonConfirm");
        Assert.Contains("You sold your Corn", Screen());
        Assert.Equal(560, Tools.money);
        Assert.Equal(1, Store.ItemInWarehouse[0].amount);
        Assert.Equal(100, GameCenterBinding.achievements[seller]);

        Do("tap 891 688");
        Frames(60);
        // Confirming at the default count sells the last corn for 30 (560 to 590) and empties the
        // storage.
        Tap("PlayerWarehouse.buttonOkStyle");
        Frames(60);
        Tap("SellingItem.buttonConfirm");
        Assert.Equal(590, Tools.money);
        Assert.Equal(0, Store.itemCount);
    }

    [Fact]
    public void TheSecondStoragePageHoldsItemsPastTwenty()
    {
        Play(frames: 100);
        // Adds 21 items, Item0 to Item20, with art index i % 13. Item20 is the only one past
        // twenty, and 20 % 13 = 7, so it is Product7 on Page2.
        for (int i = 0; i <= 20; i++) Store.AddTool(new WarehouseItem(i % 13, GameLibery.ObjectType.Product, "Item" + i));
        Enter(false, Warehouse);
        Do("click Page2");
        Tap("Product7");
        Do("tap 900 200");
        Assert.Equal("Item20", Bag.ItemInBag[0].Name);
        Assert.Equal(20, Store.itemCount);
    }

    [Fact]
    public void TheToolAndBagWindowsHandOverWhatIsPicked()
    {
        Play(frames: 100);
        Bag.AddItem(Corn);
        // Opens the tool window. Picking Seed1 there makes the corn seed the held item.
        Do("tap 949 573");
        Frames(1);
        Tap("PlayerTools.ToolItemMenuBG");
        Tap("Seed1");
        Frames(60);
        Assert.Equal("CornSeed", Tools.GetCurrentItem().Name);
        // Taps the bag button used by Hold in the village tests. Picking the corn makes it the
        // current tool and spawns a Corn clone.
        Do("tap 839 573");
        Frames(1);
        Tap("Product1");
        Frames(60);
        Assert.Equal("Corn", Bag.GetCurrentTool().Name);
        Assert.NotNull(GameObject.Find("Corn(Clone)"));
    }
}
