// The disasters beside the clock (every scene with one), the farm's dog and its house in GamePlay,
// and the farm test scene GridMapGenerator: one farm, its day and save buttons, and a plant to grow
// by hand.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The lost events and the tornados, which TimeBoard rolls when the good-night text is closed.
        static void Disasters()
        {
            var disasters = Obj("LostEventCreator", typeof(LostEventCreator), typeof(TornadoGenerator));
            Get<TimeManager>(GameObject.Find("Time")).lostEventCreator = Get<LostEventCreator>(disasters);
        }

        static void Farming()
        {
            // The ground under the village and the farm: off the tiles, PlayerInteract's ray meets
            // it and lets go of the last tile.
            Obj("Ground", "Untagged", new Vector3(0, -0.6f, 0), typeof(BoxCollider)).transform.localScale = new Vector3(100, 1, 100);
            // What is left of lumber or stone that the axe or hammer breaks.
            var lib = Get<ObjectLibery>(GameObject.Find("ObjectLibery"));
            foreach (GameObject e in lib.Environments) Get<Environment3D>(e).brokeModel = Model(e.name + "Broken");
            // The dog house plays its clip once it stands on a tile; the dog, bought with it, walks
            // round the farm's corners.
            GameObject house = lib.Environments[3], model = house.transform.GetChild(0).gameObject;
            model.AddComponent<Animation>();
            var anim = house.AddComponent<DogHouseAnimation>();
            anim.dogAndHouse = model;
            anim.dog = model.transform.GetChild(0).gameObject;
            var dog = Get<DogBehaviour>(Obj("FarmDog", "Untagged", new Vector3(3, 1, 3), typeof(DogBehaviour)));
            Child(dog.gameObject, Obj("DogModel", typeof(Animation)));
            dog.waypoints = new[] { new Vector3(3, 1, 3), new Vector3(14, 1, 3), new Vector3(14, 1, 14), new Vector3(3, 1, 14) }
                .Select(p => Obj("DogWay", "Untagged", p).transform).ToArray();
        }

        // The farm (its saved files) with GUIController's days, save and reload, and a corn plant
        // beside it for PlantGrowthGUI's day.
        static void GridMapGenerator()
        {
            Libraries();
            Obj("Time", "TimeManager", Vector3.zero, typeof(Weather), typeof(TimeManager));
            // Its season and rain are read; the day itself does not run here.
            Get<TimeManager>(GameObject.Find("Time")).enabled = false;
            Obj("PlayerBag");
            Obj("GameCenterChecker", typeof(AchievementChecker));
            var tile = Asset("Land", "Grass", typeof(Renderer), typeof(BoxCollider), typeof(DirtMap));
            Get<DirtMap>(tile).Materials = new[] { new Material { name = "Grass" }, new Material { name = "Dirt" }, new Material { name = "Farm" } };
            var farm = Get<FarmMapGeneratorTool>(Obj("Farm", "GridMapGenerator", Vector3.zero, typeof(FarmMapGeneratorTool)));
            farm.DirtModel = tile;
            farm.areaPlantType = GameLibery.PlantType.Annual;
            Obj("GUIController", typeof(GUIController));
            var grow = Get<PlantGrowthGUI>(Obj("PlantGrowthGUI", "Untagged", new Vector3(-4, 0, 0), typeof(PlantGrowthGUI)));
            grow.plantLink = grow.transform;
            ((GameObject)Object.Instantiate(Get<ObjectLibery>(GameObject.Find("ObjectLibery")).Plants[1], grow.transform.position, Quaternion.identity)).transform.parent = grow.transform;
        }
    }
}
