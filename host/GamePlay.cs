// The farm and village scene, GamePlay. Its objects come in groups, each in its own method. The
// managers stand before DataManager, whose Awake loads them; the farm's tiles need the managers
// that DirtMap.Awake looks up.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static readonly string[] Crops = { "Corn", "LongBean", "Calabash", "Kale", "Chilli", "Eggplant", "Lettuce", "Tomato", "Carrot" };
        // Lumber and Stone lie on the land; the rest are the decorations that the tool shop sells.
        static readonly string[] Decorations = { "Lumber", "Stone", "Scarecrow", "DogHouse", "Flower1", "Flower2", "HayStack", "Cart", "WindMill" };
        static readonly string[] ToolNames = { "None", "Axe", "Hammer", "Sickle", "Hoe", "Watering pot", "Mattock", "Scarecrow", "DogHouse" };

        static void GamePlay()
        {
            Libraries();
            Managers();
            Hud();
            Player();
            Village();
            Farm();
            Farming();
            Ways();
            Shops();
            Online();
            VillageLife();
            var data = Obj("DataManager", typeof(DataManager), typeof(NPCManager), typeof(EndGameAlerter));
            var dm = Get<DataManager>(data);
            // The forest and the mine stand in scenes of their own (host/Away.cs).
            dm.createNewData = dm.useTime = dm.useFarm = dm.useForest = dm.usePlayer = dm.useWarehouse = dm.useShopTool = true;
            dm.dataManagerInter = Asset("DataManagerInter", "Untagged", typeof(DataManagerInter));
            Days();
        }

        // A prefab: kept out of the scene until a script instantiates it.
        static GameObject Asset(string name, string tag, params Type[] components)
        {
            return Engine.Prefab(Obj(name, tag, Vector3.zero, components));
        }

        static GameObject Child(GameObject parent, GameObject child)
        {
            child.transform.position += parent.transform.position;
            child.transform.parent = parent.transform;
            return child;
        }

        static T[] Each<T>(string[] names, Func<int, string, T> make) { return names.Select((n, i) => make(i, n)).ToArray(); }

        static AudioClip[] Clips(string name, int n)
        {
            return Enumerable.Range(0, n).Select(i => new AudioClip { name = name + i }).ToArray();
        }

        // An item prefab of the object library, with its name, index and art.
        static T Item<T>(string name, string tag, int index) where T : ItemObject
        {
            var item = Get<T>(Asset(name, tag, typeof(Renderer), typeof(T)));
            item.ImageIndex = index;
            return item;
        }

        static GameObject Model(string name)
        {
            var model = Asset(name, "Untagged", typeof(Renderer), typeof(Animation), typeof(AniFadeOutAndDestory));
            Get<AniFadeOutAndDestory>(model).objectRenderer = model;
            return model;
        }

        // The libraries: the art of every item, and the prefabs that the farm and the bag place.
        static void Libraries()
        {
            var game = Get<GameLibery>(Obj("GameLibery", "GameLibery", Vector3.zero, typeof(GameLibery)));
            game.ProductImages = Art("Product", 13); game.ProductDetailImages = Art("ProductDetail", 13);
            game.SeedImages = Art("Seed", 10); game.SeedDetailImages = Art("SeedDetail", 10);
            game.ToolImages = Art("Tool", 15); game.ToolDetailImages = Art("ToolDetail", 15);
            game.EnvironmentImages = Art("Environment", 9); game.EnvironmentDetailImages = Art("EnvironmentDetail", 9);
            game.SpecialImages = Art("Special", 2); game.SpecialDetailImages = Art("SpecialDetail", 2);
            game.CharacterImg = Art("Character", 3); game.TidaImg = Art("Tida", 9);

            var lib = Get<ObjectLibery>(Obj("ObjectLibery", "ObjectLibery", Vector3.zero, typeof(ObjectLibery)));
            // Index 0 of plants, products and seeds is grass; crop i is at i + 1.
            string[] plants = new[] { "Grass" }.Concat(Crops).ToArray();
            lib.Products = Each(plants, (i, n) => Item<Product>(n, "Product", i).gameObject);
            lib.Plants = Each(plants, (i, n) =>
            {
                var plant = Get<Plant3D>(Asset(i == 0 ? n : n + "Plant", "Plant", typeof(Plant3D)));
                plant.PlantType = GameLibery.PlantType.Annual;
                // Three crops a season, in the calendar's order: summer, rainy, winter.
                plant.season = new[] { GameLibery.Season.Summer, GameLibery.Season.Rainy, GameLibery.Season.Winter }[i == 0 ? 0 : (i - 1) / 3];
                plant.GrowthModel = i == 0 ? new[] { Model("Grass1") } : new[] { Model(n + "0"), Model(n + "1"), Model(n + "2") };
                plant.DeathModel = Model(n + "Death");
                plant.UndeathModel = Model(n + "Undeath");
                plant.fruit = lib.Products[i];
                plant.plantTime = i == 0 ? 0 : 3;
                plant.fruitAmount = plant.fruitAmountPerTime = 1;
                return plant.gameObject;
            });
            lib.Seeds = Each(plants, (i, n) =>
            {
                var seed = Item<Seed>(n + "Seed", "Seed", i);
                seed.plantType = GameLibery.PlantType.Annual;
                seed.season = lib.Plants[i].GetComponent<Plant3D>().season;
                seed.plantTime = 2;
                seed.TreeModel = lib.Plants[i];
                return seed.gameObject;
            });
            lib.Environments = Each(Decorations, (i, n) => Item<Environment3D>(n, "Environment", i).gameObject);
            // The dog in the dog house: a model under a model, with its clip.
            Child(lib.Environments[3], Child(Asset("DogHouseModel", "Untagged"), Asset("Dog", "Untagged", typeof(Animation))).transform.parent.gameObject);
            lib.Specials = Each(new[] { "Rose", "GoldenEgg" }, (i, n) =>
            {
                var special = Item<Environment3D>(n, "Environment", i);
                special.isSpecial = true;
                return special.gameObject;
            });

            var forest = Get<ForestLibery>(Obj("ForestLibery", "ForestLibery", Vector3.zero, typeof(ForestLibery)));
            forest.SummerProducts = new[] { Item<Product>("Yam", "Product", 10).gameObject };
            forest.RainyProducts = new[] { Item<Product>("Shoot", "Product", 11).gameObject };
            forest.WinterProducts = new[] { Item<Product>("Mushroom", "Product", 12).gameObject };
        }

        // The managers that the player, the HUD and the shops look up by name.
        static void Managers()
        {
            Obj("Time", "TimeManager", Vector3.zero, typeof(Weather), typeof(TimeManager), typeof(TimeBoard));
            Get<TimeBoard>(GameObject.Find("Time")).rainingGUI = Art("Raining", 2);
            Disasters();
            var dialog = Get<DialogBox>(Obj("DialogBox", typeof(DialogBox), typeof(ReadDialogTextXML), typeof(AlertDialog)));
            dialog.heart = Art("Heart", 5);
            dialog.NPC = Art("NPCFace", 9);
            foreach (string sound in new[] { "Sound", "BGM", "ChickenAlarm" }) Obj(sound, typeof(AudioSource));
            Obj("SoundManager", typeof(SoundManager));
            Obj("GameCenterChecker", typeof(AchievementChecker));
            Obj("TapJoyListener", typeof(TapJoyCL));
            Obj("BGTile", typeof(Renderer));
            var friends = Get<FriendListGUI>(Obj("FriendList", typeof(FriendListGUI)));
            friends.scrollSkin = new GUISkin();
            friends.backHomeButton = Gui("BackHome", 0, 1, new Rect(10, -110, 100, 100));
            friends.friendTouchDetect = Gui("FriendTouch", 0.5f, 0.5f, new Rect(-300, -250, 600, 500), 0);
            Get<PlayerTools>(Obj("PlayerTools", "PlayerTools", Vector3.zero, typeof(PlayerTools))).BagSize = 15;
            Get<PlayerBag>(Obj("PlayerBag", "PlayerBag", Vector3.zero, typeof(PlayerBag))).BagSize = 5;
            Get<Warehouse>(Obj("Warehouse", "Warehouse", Vector3.zero, typeof(Warehouse), typeof(PlayerWarehouse), typeof(SellingItem))).BagSize = 40;
            Get<ShopItemMall>(Obj("Shop", typeof(ShopMall), typeof(ShopItemMall), typeof(BuyingItem))).BagSize = 20;
            Get<ShopToolsData>(Obj("ShopTools", typeof(ShopTools), typeof(ShopToolsData), typeof(BuyingTools))).BagSize = 10;
            // The gift list loads before GiftShop first reads it.
            var gifts = Get<GiftShopObject>(Obj("GiftShop", typeof(GiftShopObject), typeof(GiftShop), typeof(BuyingGift)));
            gifts.imageItem = Art("Gift", 2);
            gifts.imageItemDetail = Art("GiftDetail", 2);
            Obj("Cooperative", typeof(Cooperative));
            Obj("Factory", typeof(Factory));
            var orders = Get<OrderManager>(Obj("OrderManager", typeof(OrderManager)));
            orders.completedEmoticon = Asset("CompletedEmoticon", "Untagged", typeof(GUITexture), typeof(GUICompletedOrder));
            orders.failedEmoticon = Asset("FailedEmoticon", "Untagged", typeof(GUITexture), typeof(GUICompletedOrder));
        }

        // A GUITexture at a viewport point, its pixel rectangle (origin at the bottom left) around it.
        static GUITexture Gui(string name, float x, float y, Rect inset, float alpha = 0.5f)
        {
            var t = Get<GUITexture>(Obj(name, "Untagged", new Vector3(x, y, 0), typeof(GUITexture)));
            t.pixelInset = inset;
            t.color = new Color(0.5f, 0.5f, 0.5f, alpha);
            return t;
        }

        // The on-screen buttons and joystick, the faces, the fades, and the zones where a touch
        // belongs to the HUD rather than to the joystick.
        static void Hud()
        {
            var c = Get<CharacterActionController>(Obj("GameController", typeof(CharacterActionController)));
            c.buttonA = Gui("Button_A", 1, 0, new Rect(-130, 20, 110, 110));
            c.buttonB = Gui("Button_B", 1, 0, new Rect(-250, 20, 110, 110));
            c.buttonTool = Gui("Button_Tool", 1, 0, new Rect(-120, 150, 90, 90));
            c.buttonBag = Gui("Button_Bag", 1, 0, new Rect(-230, 150, 90, 90));
            c.joystickZone = Gui("Joystick", 0, 0, new Rect(20, 20, 100, 100));
            c.Deactivate = Gui("DeactivateZone", 1, 1, new Rect(-330, -180, 330, 180), 0);
            c.Deactivate2 = Gui("DeactivateZone2", 0.5f, 1, new Rect(-330, -510, 660, 330), 0);
            c.Deactivate3 = Gui("DeactivateZone3", 0, 1, new Rect(0, -150, 150, 150), 0);
            c.Deactivate4 = Gui("DeactivateZone4", 0, 0, new Rect(0, 0, 380, 130), 0);
            Gui("GUI_BGCharacterFace", 0, 1, new Rect(10, -140, 130, 130));
            Gui("GUI_CharacterFace", 0, 1, new Rect(15, -135, 120, 120));
            Gui("fadescreen", 0, 0, new Rect(0, 0, 1024, 768), 0);
            Gui("blackscreen", 0, 0, new Rect(0, 0, 1024, 768), 1);
            Get<TimeBoard>(GameObject.Find("Time")).blackScreen = Get<GUITexture>(GameObject.Find("blackscreen"));
        }

        // The player, with the model that plays the clips, the hand and head that hold things, and
        // PlayerInteract ahead of him, looking down at the tile that he faces.
        static void Player()
        {
            var player = Obj("Player", "Player", new Vector3(0, 1, 0), typeof(CharacterController), typeof(AudioSource), typeof(CharacterAction),
                typeof(CharacterMotor), typeof(ToolsHelp), typeof(CharacterGUIControl), typeof(ControlPanel), typeof(CameraFollow));
            var act = Get<CharacterAction>(player);
            act.character = Child(player, Obj("Character", typeof(Animation)));
            act.hand = Child(player, Obj("Hand")).transform;
            act.topHead = Child(player, Obj("TopHead", "Untagged", new Vector3(0, 1.5f, 0))).transform;
            act.anim = Enumerable.Range(0, 11).Select(i => "Action" + i).ToArray();
            act.toolsType = Art("ToolsType", 18);
            act.basketIcon = Art("Basket", 2);
            act.toolsSound = Clips("ToolsSound", 13);
            act.sound = Get<AudioSource>(player);
            // The hand tools, then the scarecrow and the dog house, which are placed as decorations.
            var lib = Get<ObjectLibery>(GameObject.Find("ObjectLibery"));
            act.toolsObject = Each(ToolNames, (i, n) => i < 7 ? Asset(n, "Untagged", typeof(Renderer)) : lib.Environments[i - 5]);
            Get<CharacterMotor>(player).player = player.transform;
            var flash = Get<FlashLight>(Get<ControlPanel>(player).flash = Asset("Flash", "Untagged", typeof(GUITexture), typeof(FlashLight)));
            flash.flash = Get<GUITexture>(flash.gameObject);
            var interact = Child(player, Obj("PlayerInteract", "Untagged", new Vector3(0, 1, 1), typeof(PlayerInteraction)));
            interact.transform.rotation = Quaternion.Euler(90, 0, 0);
            Get<PlayerInteraction>(interact).hoverColor = Color.yellow;

            var camera = Obj("Main Camera", "MainCamera", new Vector3(0, 20, 0), typeof(Camera), typeof(AudioListener), typeof(CameraController));
            camera.transform.rotation = Quaternion.Euler(60, -135, 0);
            Get<CameraController>(camera).target = player.transform;
            Get<CameraController>(camera).cameraFollow = Get<CameraFollow>(player);
        }

        // What the player walks to and faces: a box the forward ray of CharacterAction meets by name.
        static GameObject Place(string name, float x, float z, params Type[] components)
        {
            var g = Obj(name, "Untagged", new Vector3(x, 1, z), components.Concat(new[] { typeof(BoxCollider) }).ToArray());
            g.transform.localScale = name.Contains("Help") ? new Vector3(1, 2, 1) : new Vector3(2, 2, 2);
            return g;
        }

        // The house, the well and the mailbox by the farm; the shops to the west; the villagers.
        static void Village()
        {
            Place("TimeSkip", 0, -6).transform.rotation = Quaternion.Euler(0, 180, 0);
            Place("HelpHouse", 3, -6);
            Place("Water", -6, 0);
            Place("HelpWater", -6, 3);
            var mail = Place("MailBox", 3, -3, typeof(Renderer), typeof(MailBox));
            mail.tag = "MailBox";
            Get<MailBox>(mail).mailMesh = Get<Renderer>(mail);
            Place("WarehouseCollider", -6, -6);
            Place("HelpWarehouse", -9, -6);
            Place("ShoppingMall", -16, 0);
            Place("ShopSeedHelp", -16, 3);
            Place("ShoppingTools", -16, -6);
            Place("ShopToolsHelp", -16, -3);
            Place("FactoryHouse", -24, 0);
            Place("FactoryHelp", -24, 3);
            Place("CooperativeHouse", -24, -6);
            Place("CooperativeHelp", -24, -3);
            Place("GiftShopHouse", -24, 6);
            Place("GiftShopHelp", -24, 9);
            string[] npcs = { "NPC001", "NPC002", "NPC003", "Tida" };
            float[,] at = { { -12, 6 }, { -12, -9 }, { -20, 9 }, { -2, 6 } };
            for (int i = 0; i < npcs.Length; i++)
            {
                var npc = Place(i < 3 ? "NPC" : "Tida", at[i, 0], at[i, 1], typeof(NPC));
                npc.tag = "NPC";
                Get<NPC>(npc).aName = npcs[i];
            }
        }

        // The farm: 10 x 10 tiles east of the house, each a DirtMap tagged Grass that the player
        // faces through PlayerInteract.
        static void Farm()
        {
            var tile = Asset("Land", "Grass", typeof(Renderer), typeof(BoxCollider), typeof(DirtMap), typeof(Interactable));
            tile.transform.localScale = new Vector3(1, 0.2f, 1);
            Get<DirtMap>(tile).Materials = new[] { new Material { name = "Grass" }, new Material { name = "Dirt" }, new Material { name = "Farm" } };
            var farm = Get<FarmMapGeneratorTool>(Obj("Farm", "GridMapGenerator", new Vector3(4, 0, 4), typeof(FarmMapGeneratorTool)));
            farm.DirtModel = tile;
            farm.areaPlantType = GameLibery.PlantType.Annual;
        }
    }
}
