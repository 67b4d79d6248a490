/*
 * Drives the farm the way a player does: each test starts a New Game from the main menu, moves the
 * player by setting his transform, and acts through screen taps on the tool window and the A and B
 * buttons. Tile state is then read straight from the DirtMap objects named Land-x-z. Where a test
 * only needs a precondition, it sets it directly, by sowing, placing objects or setting growth
 * times, rather than playing up to it. Save and reload are checked by quitting and clearing the
 * engine, then choosing Continue.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The farm, played with the on-screen buttons in the host's GamePlay scene: tools on the tiles,
// crops over the nights, harvest, clearing, placing, help and disasters; then the rules they rest
// on, and the farm test scene.
public class FarmingTest : GameTest
{
    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    /// <summary>
    /// Tiles are found by their object name, so Land(1, 0) looks up "Land-1-0"; a missing tile
    /// fails inside GameObject.Find's result, not here.
    /// </summary>
    static DirtMap Land(int x, int z) { return Find<DirtMap>("Land-" + x + "-" + z); }
    static PlayerTools Tools { get { return Find<PlayerTools>("PlayerTools"); } }
    /// <summary>
    /// A tile counts as empty when nothing stands on it, whatever its soil mode.
    /// </summary>
    static bool Empty(int x, int z) { return Land(x, z).CurrentObject == null; }
    static ObjectLibery Lib { get { return Find<ObjectLibery>("ObjectLibery"); } }

    /// <summary>
    /// The 60 frames give the GamePlay scene time to load the starting files before a test touches
    /// the farm.
    /// </summary>
    void NewGame() { Start("MainMenu"); Frames(1); Do("click New Game"); Frames(60); }

    void Stand(float x, float z, float yaw)
    {
        // Player, tool and library objects are looked up again on every call, because quitting and
        // continuing builds new ones.
        Transform p = GameObject.Find("Player").transform;
        p.position = new Vector3(x, 1, z);
        p.rotation = Quaternion.Euler(0, yaw, 0);
        // Two frames let the scene's scripts see the new pose before the next tap, so
        // PlayerInteract picks up the tile now in front.
        Frames(2);
    }

    // South of tile (x, z), facing it: PlayerInteract looks down on it.
    void Face(int x, int z) { Stand(4 + x, 3 + z, 0); }

    // Slot i of the tool window's tools, or of its items (the seeds).
    void Pick(int i, bool item = false)
    {
        Do("tap 949 573"); Frames(5);
        Do(item ? "tap 212 530" : "tap 212 320"); Frames(2);
        // Slots sit on a five-wide grid, 97 pixels apart; slot 7 is tapped at x = 311 + 97 × 2 =
        // 505, y = 280 + 97 × 1 = 377.
        Do("tap " + (311 + 97 * (i % 5)) + " " + (280 + 97 * (i / 5))); Frames(30);
    }

    void A() { Do("tap 949 693"); Frames(30); }

    // To bed in the house, through the night to the next morning; answers the texts shown.
    string Sleep()
    {
        // The player stands at (0, -2) facing 180 before pressing A, then taps the confirming
        // button and waits for the night to begin.
        Stand(0, -2, 180); Do("tap 949 693"); Frames(5); Do("tap 725 688"); Frames(55);
        var dialog = Find<DialogBox>("DialogBox");
        string shown = "";
        // Each open dialog's text is collected and tapped on, at most five times, so a dialog that
        // never closes cannot hang the test.
        for (int i = 0; i < 5 && dialog.dialogEnabled; i++) { shown += dialog.GetTextDialog() + "\n"; Do("tap 860 688"); Frames(60); }
        Frames(55);
        // A story of the new day plays through its one button, then the farm comes back.
        for (int i = 0; i < 5 && Application.loadedLevelName == "StoryPlayer"; i++)
        {
            // The tap goes to the centre of the last button drawn, the one the story shows.
            Vector2 c = GUI.drawn.Last(d => d.kind == "Button").rect.center;
            Do("tap " + c.x + " " + c.y); Frames(60);
        }
        return shown;
    }

    /// <summary>
    /// Sow bypasses the UI: the tile is dug first because, as the seed test shows, a seed is only
    /// sown on tilled soil.
    /// </summary>
    static void Sow(int x, int z, int seed)
    {
        Land(x, z).Dig();
        Land(x, z).InteractWith("seed", seed, GameLibery.PlantType.Annual);
    }

    [Fact]
    public void TheHoeTillsGrassAndTheMattockTurnsItBack()
    {
        NewGame(); Face(0, 0);
        // Tool slot 4 tills and slot 6 turns the tile back, as the B help text for slot 4 confirms
        // for the hoe.
        Pick(4); A();
        Assert.Equal(GameLibery.DirtMode.Farm, Land(0, 0).mode);
        Pick(6); A();
        Assert.Equal(GameLibery.DirtMode.Grass, Land(0, 0).mode);
    }

    [Fact]
    public void AFacedTileLightsUp_AndTakesBackItsOwnColourWhenLeft()
    {
        NewGame(); Face(0, 0); Pick(4); A();
        Assert.Equal(Color.yellow, Land(0, 0).renderer.material.color);
        // Turning to face away leaves the tile, which must fall back to white rather than keep the
        // yellow highlight.
        Stand(0, 0, 180);
        Assert.Equal(Color.white, Land(0, 0).renderer.material.color);
    }

    [Fact]
    public void TheCanWetsTilledSoilForACharge_TheWellFillsIt()
    {
        NewGame(); Face(0, 0); Pick(4); A();
        // The can starts empty here, so watering the tilled tile leaves it Farm; the well, west of
        // the player, fills it to 30, and one watering then turns the tile to Dirt and costs a
        // charge, leaving 29.
        Pick(5); A();
        Assert.Equal(GameLibery.DirtMode.Farm, Land(0, 0).mode);
        Stand(-1, 0, -90); A();
        Assert.Equal(30, Find<CharacterAction>("Player").getWater());
        Face(0, 0); A();
        Assert.Equal(GameLibery.DirtMode.Dirt, Land(0, 0).mode);
        Assert.Equal(29, Find<CharacterAction>("Player").getWater());
    }

    [Fact]
    public void ASeedFromTheBagIsSownOnTilledSoilOnly_TheLastLeavesTheBag()
    {
        NewGame(); Face(0, 0);
        Pick(0, true); A();
        Assert.True(Empty(0, 0));
        Pick(4); A(); Pick(0, true); A();
        Assert.Equal("CornSeed", Land(0, 0).CurrentObject.name);
        // Sowing costs one of the ten starting seeds, leaving 9; with the amount set to 1, the
        // next sowing empties the slot and removes it from the bag.
        Assert.Equal(9, Tools.ItemInBag[0].amount);
        Tools.ItemInBag[0].amount = 1;
        Face(1, 0); Pick(4); A(); Pick(0, true); A();
        Assert.Equal("CornSeed", Land(1, 0).CurrentObject.name);
        Assert.Empty(Tools.ItemInBag);
    }

    [Fact]
    public void AWateredSeedGrowsNightByNightIntoACropThatIsHarvestedIntoTheBag()
    {
        // The can is filled directly so that each of the five nights can begin with a watering.
        NewGame(); Find<CharacterAction>("Player").setWater(30);
        Face(0, 0); Pick(4); A(); Pick(0, true); A(); Pick(5);
        for (int night = 0; night < 5; night++) { Face(0, 0); A(); Sleep(); }
        Assert.True(Land(0, 0).isRelatePlant());
        Face(0, 0); Pick(0); A();
        Assert.True(Empty(0, 0));
        Do("tap 839 573"); Frames(5);
        // Tapping 839 573 opens the bag, whose screen must list the harvested product.
        Assert.Contains("[Product1] <PlayerBag>", Do("screen"));
        Assert.Equal(1, PlayerPrefs.GetInt("CornAmount"));
        Assert.Equal(1, PlayerPrefs.GetInt("ProductAmount"));
    }

    [Fact]
    public void TheHundredthLettuceReportsItsAchievement()
    {
        NewGame(); GameCenterBinding.achievements.Clear();
        PlayerPrefs.SetInt("LettuceAmount", 99);
        // With the count at 99 and the planted crop at growth time 3, a single A harvests it,
        // taking the count to 100, which must report the achievement at 100 percent.
        Land(0, 0).ReplaceObject(Lib.Plants[7], null); Frames(1);
        Land(0, 0).CurrentObject.GetComponent<Plant3D>().curPlantTime = 3;
        Face(0, 0); A();
        Assert.Equal(100, PlayerPrefs.GetInt("LettuceAmount"));
        Assert.Equal(100f, GameCenterBinding.achievements["th.co.dralano.countrylife.lettucemaster"]);
    }

    [Fact]
    public void TheFarmIsTheSameAfterQuitAndContinue()
    {
        NewGame(); Sow(0, 0, 1); Land(0, 0).InteractWith("water");
        Land(1, 0).ReplaceObject(Lib.Plants[2], null); Frames(1);
        Land(1, 0).CurrentObject.GetComponent<Plant3D>().curPlantTime = 2;
        // Quit then Clear drops every live object, so what Continue shows can only come from the
        // saved files.
        Engine.Quit(); Engine.Clear();
        Start("MainMenu"); Frames(1); Do("click Continue"); Frames(5);
        Assert.Equal("CornSeed", Land(0, 0).CurrentObject.name);
        Assert.Equal(GameLibery.DirtMode.Dirt, Land(0, 0).mode);
        Assert.Equal(2, Land(1, 0).CurrentObject.GetComponent<Plant3D>().curPlantTime);
    }

    [Fact]
    public void TheAxeTheHammerAndTheSickleClearLumberStoneAndAPlant()
    {
        NewGame();
        // Lumber and stone are the first two environment objects; chopping the first with the axe
        // (slot 2) leaves Lumber, which the hammer (slot 1) then clears.
        Land(0, 0).ReplaceObject(Lib.Environments[0], null); Land(1, 0).ReplaceObject(Lib.Environments[1], null);
        Land(2, 0).ReplaceObject(Lib.Plants[1], null); Frames(1);
        Face(0, 0); Pick(2); A();
        Assert.Equal("Lumber", Land(0, 0).CurrentObject.name);
        Pick(1); A();
        Face(1, 0); Pick(2); A();
        Face(2, 0); Pick(3); A();
        Assert.All(new[] { 0, 1, 2 }, x => Assert.True(Empty(x, 0)));
    }

    [Fact]
    public void AScarecrowIsPlacedFromTheTools_PickedUpIntoTheBag_AndDroppedAgain()
    {
        // The starting seven tools take slots 0 to 6, so the added one lands in slot 7; placing it
        // removes it from the tools, leaving the count at 7.
        NewGame(); Tools.AddTool(new Agricultural(7, 1, "Scarecrow"));
        Face(0, 0); Pick(7); A();
        Assert.Equal("Scarecrow", Land(0, 0).CurrentObject.name);
        Assert.Equal(7, Tools.ToolsInBag.Count);
        Pick(0); A();
        Assert.True(Empty(0, 0));
        var bag = Find<PlayerBag>("PlayerBag");
        Assert.Equal("Scarecrow", bag.ItemInBag[0].Name);
        // The scarecrow picked up goes to PlayerBag slot 0; choosing it from the bag and pressing
        // A drops it again, emptying the bag.
        Do("tap 839 573"); Frames(5); Do("tap 311 280"); Frames(60);
        Face(1, 0); A();
        Assert.Equal("Scarecrow", Land(1, 0).CurrentObject.name);
        Assert.Equal(0, bag.itemCount);
    }

    [Fact]
    public void APlacedDogHousePlaysItsClip_AndTheBoughtDogWalksTheFarm()
    {
        // The dog house is likewise slot 7, after the seven starting tools.
        NewGame(); Tools.AddTool(new Agricultural(8, 1, "DogHouse"));
        Assert.Null(GameObject.Find("FarmDog"));
        Face(0, 0); Pick(7); A();
        Assert.True(Land(0, 0).CurrentObject.transform.GetChild(0).GetComponent<Animation>().IsPlaying("ArmatureAction"));
        // The purchase flag is set by hand, and only after Continue must the dog appear away from
        // (3, 1, 3).
        Find<ShopToolsData>("ShopTools").haveBuyDogHouse = true;
        Engine.Quit(); Engine.Clear();
        Start("MainMenu"); Frames(1); Do("click Continue"); Frames(60);
        Assert.Equal("DogHouse", Land(0, 0).CurrentObject.name);
        Assert.NotEqual(new Vector3(3, 1, 3), GameObject.Find("FarmDog").transform.position);
    }

    [Fact]
    public void BShowsTheHelpOfTheToolOrTheSeedInHand()
    {
        NewGame(); Pick(4);
        Do("tap 829 693"); Frames(2);
        Assert.Contains("\"The hoe tills grass into soil for seeds.\" <ToolsHelp>", Do("screen"));
        // This tap closes the tool help, so the seed's help can open next.
        Do("tap 718 660"); Frames(60);
        Pick(0, true); Do("tap 829 693"); Frames(2);
        string screen = Do("screen");
        Assert.Contains("[SeedDetail1] <ToolsHelp>", screen);
        Assert.Contains("\"Corn seeds. Sow them in Summer", screen);
    }

    // The night's disasters at these chances, each taking all the crops it hits.
    static void Chances(int lost, int tornado)
    {
        // Both ranges are set to 100 so that a disaster, once it occurs, reaches every crop.
        foreach (LostEvent e in Find<LostEventCreator>("LostEventCreator").lostEvents) { e.occurChance = lost; e.setDestoryRange(100, 100); }
        // The tornados live on the same object as the lost events.
        foreach (Tornado t in Find<TornadoGenerator>("LostEventCreator").tornados) { t.chance = tornado; t.setDestoryRange(100, 100); }
    }

    // The second morning: the first night, with no disaster, brings the listed story.
    void SecondDay() { NewGame(); Chances(0, 0); Sleep(); }

    [Fact]
    public void ALostEventOfTheNightTakesTheCropsOfAnUnguardedFarm_AndHoldsTheTornadoBack()
    {
        // Sowing on the second morning, not the first, keeps the first night's story out of the
        // texts checked here.
        SecondDay(); Sow(0, 0, 1); Sow(1, 0, 1);
        Chances(100, 100);
        string shown = Sleep();
        Assert.Contains("some of your crops", shown);
        Assert.DoesNotContain("storm", shown);
        Assert.True(Empty(0, 0));
        Assert.True(Empty(1, 0));
        // A lost event sets a cooldown of 5; the tornado, though at 100 percent, does not come the
        // same night.
        Assert.Equal(5, Find<TimeManager>("Time").GetLostEventCooldown());
    }

    [Fact]
    public void AGuardedFarmIsSparedTheLostEventNotTheNightsTornado_WhichTurnsItToDirtAndWaitsOutItsCooldown()
    {
        SecondDay(); Sow(0, 0, 1);
        // These two environment objects guard the farm, so the lost event passes it by while the
        // tornado still strikes.
        Land(5, 5).ReplaceObject(Lib.Environments[2], null); Land(5, 6).ReplaceObject(Lib.Environments[3], null); Frames(1);
        Chances(100, 100);
        Assert.Contains("A summer storm swept over your farm", Sleep());
        Assert.True(Empty(0, 0));
        Assert.Equal(GameLibery.DirtMode.Dirt, Land(0, 0).mode);
        // After the tornado the cooldown is 10, and with the chances still at 100 the next night
        // takes no crops.
        Assert.Equal(10, Find<TimeManager>("Time").GetLostEventCooldown());
        Sow(1, 0, 1);
        Assert.DoesNotContain("crops", Sleep());
        Assert.False(Empty(1, 0));
    }

    [Fact]
    public void CropsGrowWateredInTheirSeasonOnly_RainWets_AndThreeDryDaysKill()
    {
        NewGame();
        var farm = Find<FarmMapGeneratorTool>("Farm");
        Sow(0, 0, 1); Sow(1, 0, 4);
        Land(0, 0).InteractWith("water"); Land(1, 0).InteractWith("water");
        // GoFuture(1) ages the farm one day without a night in bed; seed 1 grows in this season,
        // seed 4 does not, and a watered tile dries back to Farm.
        farm.GoFuture(1);
        Assert.Equal(1, Land(0, 0).CurrentObject.GetComponent<Seed>().curPlantTime);
        Assert.Equal(0, Land(1, 0).CurrentObject.GetComponent<Seed>().curPlantTime);
        Assert.Equal(GameLibery.DirtMode.Farm, Land(0, 0).mode);
        Land(2, 0).ReplaceObject(Lib.Plants[1], null); Land(3, 0).ReplaceObject(Lib.Plants[4], null); Frames(1);
        // Three days unwatered kill the plant from Plants[1] but not the one from Plants[4].
        for (int day = 0; day < 3; day++) farm.GoFuture(1);
        Assert.True(Land(2, 0).isDeathPlant());
        Assert.False(Land(3, 0).isDeathPlant());
        Find<Weather>("Time").setRaining(true); Frames(1);
        Assert.Equal(GameLibery.DirtMode.Dirt, Land(0, 0).mode);
    }

    [Fact]
    public void TheFarmTestSceneAgesSavesAndReloadsTheFarm_AndGrowsItsPlant()
    {
        NewGame(); Sow(0, 0, 1); Land(0, 0).InteractWith("water");
        Engine.Quit(); Engine.Clear();
        Start("GridMapGenerator"); Frames(2);
        // The test scene's buttons age the farm a day, save it and reload it, so a watered seed
        // comes back at growth time 1.
        Do("click GO!"); Do("click Reload scece"); Frames(2);
        Assert.Equal(1, Land(0, 0).CurrentObject.GetComponent<Seed>().curPlantTime);
        var plant = Find<PlantGrowthGUI>("PlantGrowthGUI").plantLink.GetChild(0).GetComponent<Plant3D>();
        plant.Watering();
        Do("click GoFuture for 1 day.");
        Assert.Equal(1, plant.curPlantTime);
    }
}
