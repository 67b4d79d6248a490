// The forest and the mine, each a scene of its own that a warp in GamePlay leads to: WarpPoint
// loads a scene by name, CharacterAction sends a new day from any other scene back to GamePlay,
// DataManager turns on the forest and the mine scene by scene and ages the farm unloaded, and
// CharacterAction lets a scene go without the house. So each has GamePlay's libraries, managers,
// HUD and player, the mailbox that the HUD reads, and neither village nor farm.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // In GamePlay: the warps to the forest (south-east of the house) and the mine (north-west),
        // and the overlap fixer on the decorations that stand on the farm's tiles.
        static void Ways()
        {
            Warp(1, "Forest", new Vector3(12, 1, -12), new Vector3(9, 1, -9), -45);
            Warp(2, "Mine", new Vector3(-12, 1, 12), new Vector3(-9, 1, 9), 135);
            foreach (GameObject d in Get<ObjectLibery>(GameObject.Find("ObjectLibery")).Environments) d.AddComponent<ColliderOverlapFixer>();
        }

        // The trigger that CharacterMotor runs the player into by its name, and where the player
        // stands who comes through the warp of the same index in the other scene.
        static void Warp(int index, string scene, Vector3 at, Vector3 stand, float facing)
        {
            var warp = Obj("Warpper", "Untagged", at, typeof(BoxCollider), typeof(WarpPoint));
            warp.transform.localScale = new Vector3(2, 2, 2);
            Get<BoxCollider>(warp).isTrigger = true;
            var point = Get<WarpPoint>(warp);
            point.warpIndex = index;
            point.SceneName = scene;
            point.LoadSceneDelay = 1;
            point.standPoint = Obj("StandPoint", "Untagged", stand).transform;
            point.standPoint.rotation = Quaternion.Euler(0, facing, 0);
        }

        // The player arrives at (0, 1, 0) facing up the screen, the warp home just behind him; the
        // camera follows him within 10 of the middle on each axis.
        static void Away(string name)
        {
            Libraries();
            Managers();
            Hud();
            Player();
            var mail = Obj("MailBox", "MailBox", Vector3.zero, typeof(Renderer), typeof(MailBox));
            Get<MailBox>(mail).mailMesh = Get<Renderer>(mail);
            GiftMail();
            Warp(name == "Forest" ? 1 : 2, "GamePlay", new Vector3(3, 1, 3), Vector3.up, -135);
            foreach (string axis in new[] { "X", "Z" })
            {
                var zone = Obj("Follow" + axis, "CameraFollow" + axis, Vector3.zero, typeof(BoxCollider));
                zone.transform.localScale = axis == "X" ? new Vector3(20, 10, 100) : new Vector3(100, 10, 20);
                Get<BoxCollider>(zone).isTrigger = true;
            }
            if (name == "Forest") Forest(); else Mine();
            var dm = Get<DataManager>(Obj("DataManager", typeof(DataManager), typeof(NPCManager), typeof(EndGameAlerter)));
            dm.createNewData = dm.useTime = dm.usePlayer = dm.useWarehouse = dm.useShopTool = true;
            dm.useForest = name == "Forest";
            dm.useMineLand = name == "Mine";
            dm.dataManagerInter = Asset("DataManagerInter", "Untagged", typeof(DataManagerInter));
        }

        // A tile that the player faces: its name and tag tell CharacterAction and PlayerInteraction
        // what it is.
        static T Tile<T>(string name, Vector3 at) where T : Component
        {
            var tile = Obj(name, name, at, typeof(Renderer), typeof(BoxCollider), typeof(Interactable), typeof(T));
            tile.transform.localScale = new Vector3(3, 0.2f, 3);
            return Get<T>(tile);
        }

        // The forest's plots (LandIDMapping's Randomizer ids 0 to 2), each a row of three tiles out
        // from the middle: up the screen, left and right. Every tile of the first has a find each
        // day, one of the others'. A stream runs along the east, and rain that reaches the ground
        // splashes (the stand-in's emitter has no particles).
        static void Forest()
        {
            var forest = Get<ForestLibery>(GameObject.Find("ForestLibery"));
            foreach (GameObject p in forest.SummerProducts.Concat(forest.RainyProducts).Concat(forest.WinterProducts))
                Get<Product>(p).brokeModel = Model(p.name + "Broken");
            Vector3[] rows = { new Vector3(-3, 0, -3), new Vector3(3, 0, -3), new Vector3(-3, 0, 3) };
            for (int id = 0; id < 3; id++)
            {
                var plot = Get<ForestMapRandomizer>(Obj("Randomizer" + id, "Randomizer", Vector3.zero, typeof(ForestMapRandomizer)));
                plot.randomizerID = id;
                plot.randomCount = id == 0 ? 3 : 1;
                plot.forestDirts = Enumerable.Range(1, 3).Select(i => Tile<ForestDirtMap>("ForestLand", rows[id] * i)).ToList();
            }
            Obj("Stream", "Untagged", new Vector3(16, 0, 0), typeof(Renderer), typeof(WaterFlow));
            var splash = Asset("Splash", "Untagged", typeof(Renderer), typeof(FadeOutAndDestory));
            Get<FadeOutAndDestory>(splash).objectRenderer = splash;
            Get<SplashScript>(Obj("Splashes", typeof(ParticleEmitter), typeof(SplashScript))).splash = splash.transform;
        }

        // The mine: four tiles in a row up the screen, two of which give a find each day.
        static void Mine()
        {
            var mine = Get<MineLandController>(Obj("MineLandController", typeof(MineLandController)));
            mine.randomNumber = 2;
            mine.mineLands = Enumerable.Range(0, 4).Select(i =>
            {
                var land = Tile<MineLand>("MineLand", new Vector3(-3, 0, -3) * (i + 1));
                land.landIndex = i;
                land.materials = new[] { new Material { name = "Rock" }, new Material { name = "Dug" } };
                land.returnItem = new[] { "Rose", "GoldenEgg" };
                return land;
            }).ToArray();
        }
    }
}
