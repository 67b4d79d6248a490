/*
 * Saves and restores one scene's game state. Awake prepares data paths and helpers, optionally
 * writes the starting XML files, then asks each enabled subsystem to load its data. The subsystems
 * are time, farm, forest, player tools, bag and orders, warehouse, shop and mine land. The same
 * use flags steer ExitScene, so the set that is saved matches the set that was loaded. Load
 * methods cache the components they find; save methods look them up by tag or name when the cache
 * is empty. GoFuture advances days across the subsystems, and the static helpers clear save data
 * or switch scenes.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class DataManager : MonoBehaviour {
    /// <summary>
    /// When set, Awake writes the default starting files before any load reads them.
    /// </summary>
    public bool createNewData = false;
    /// <summary>
    /// Each use flag turns one subsystem on in both Awake and ExitScene; usePlayer covers tools,
    /// bag and orders together.
    /// </summary>
    public bool useTime;
    public bool useFarm;
    public bool useForest;
    public bool usePlayer;
    public bool useWarehouse;
    public bool useShopTool;
    public bool useMineLand;
    /// <summary>
    /// Prefab that Awake instantiates only when no object named "DataManagerInter" is found;
    /// ExitSceneOnline later looks it up by that name.
    /// </summary>
    public GameObject dataManagerInter;
    [NonSerialized]
    public static bool IsViewFriend;
    /// <summary>
    /// The cached components are filled by the Load methods, or on demand by the Save methods; null
    /// means not found yet.
    /// </summary>
    private TimeManager timeManager;
    /// <summary>
    /// Stays null until LoadFarm or SaveFarm runs. GoFuture uses that null to decide whether to
    /// search the scene itself.
    /// </summary>
    private List<FarmMapGeneratorTool> gridGenerator;
    private List<ForestMapRandomizer> forestGenerator;
    private PlayerTools playerTool;
    private PlayerBag playerBag;
    private OrderManager playerOrder;
    private Warehouse warehouse;
    private ShopToolsData shopTools;
    private MineLandController mineLandCon;

    private bool onLoading;
    private DataManagerInter dmi;
    private NPCManager NPCMan;

    #region datastorage

    /// <summary>
    /// If even one checked file is missing, every default file is written again. Files that already
    /// exist are overwritten too; when all are present, nothing is written.
    /// </summary>
    public static void CreatePathDirectory() {

        if (!File.Exists(DataPath.ShopToolDataPath) ||
            !File.Exists(DataPath.PlayerToolPath) ||
            !File.Exists(DataPath.PlayerBagPath) ||
            !File.Exists(DataPath.WarehousePath) ||
            !File.Exists(DataPath.PlayerOrderPath) || 
            !File.Exists(DataPath.RelationPath) ||
            !File.Exists(DataPath.TimePath) ||
            !File.Exists(DataPath.MineLandPath) ) {
            Debug.Log("Create default file!");

            TextAsset shopDefault   = (TextAsset)Resources.Load("XML/GameSetting/ShopToolDataPathStart");
            TextAsset timeDefault   = (TextAsset)Resources.Load("XML/GameSetting/TimeManagerStart");
            TextAsset bagDefault    = (TextAsset)Resources.Load("XML/GameSetting/PlayerBagStart");
            TextAsset toolDefault   = (TextAsset)Resources.Load("XML/GameSetting/PlayerToolsStart");
            TextAsset wareDefault   = (TextAsset)Resources.Load("XML/GameSetting/WarehouseItemStart");
            TextAsset orderDefault  = (TextAsset)Resources.Load("XML/GameSetting/PlayerOrdersStart");
            TextAsset mineDefault   = (TextAsset)Resources.Load("XML/GameSetting/MineLandStart");

            XmlDocument shop = new XmlDocument();
            XmlDocument time = new XmlDocument();
            XmlDocument bag = new XmlDocument();
            XmlDocument tool = new XmlDocument();
            XmlDocument ware = new XmlDocument();
            XmlDocument order = new XmlDocument();
            XmlDocument mine = new XmlDocument();

            // All documents are parsed before the first Save. A missing resource or bad XML
            // therefore throws before any file is written.
            shop.LoadXml(shopDefault.text);
            time.LoadXml(timeDefault.text);
            bag.LoadXml(bagDefault.text);
            tool.LoadXml(toolDefault.text);
            ware.LoadXml(wareDefault.text);
            order.LoadXml(orderDefault.text);
            mine.LoadXml(mineDefault.text);

            shop.Save(DataPath.ShopToolDataPath);
            time.Save(DataPath.TimePath);
            bag.Save(DataPath.PlayerBagPath);
            tool.Save(DataPath.PlayerToolPath);
            ware.Save(DataPath.WarehousePath);
            order.Save(DataPath.PlayerOrderPath);
            mine.Save(DataPath.MineLandPath);
        }
    }

    #endregion

    public virtual void Awake() {



        // This must run before anything reads a DataPath path, including CreatePathDirectory and
        // every load below.
        DataPath.SetDataPath();


        Localization.Initialize();
        EventMailBox.Initialize();

        onLoading = true;



        // GoFuture calls this component directly, so the NPCManager must sit on this same
        // GameObject.
        NPCMan = (NPCManager)GetComponent(typeof(NPCManager));


        if (GameObject.Find("DataManagerInter") == null)
            Instantiate(dataManagerInter, Vector3.zero, Quaternion.identity);

        // A new game's starting files are written before the loads below read them.
        if (createNewData)
            CreatePathDirectory();

        // load
        if(useTime)
            LoadTime();
        if (useFarm)
            LoadFarm();
        if (useForest)
            LoadForest();
        // Orders load after tools and bag, and LoadPlayerOrder runs checkOrder right after its
        // Load.
        if (usePlayer) {
            LoadTools();
            LoadBag();
            LoadPlayerOrder();
        }
        if (useWarehouse)
            LoadWarehouse();
        if (useShopTool)
            LoadShopTool();
        if (useMineLand)
            LoadMineLand();

        onLoading = false;
    }

    /// <summary>
    /// Local files are written synchronously first. The profile save then runs as a coroutine owned
    /// by this component, so it stops if this GameObject is destroyed or deactivated.
    /// </summary>
    public virtual void ExitSceneOnline(Boo.Lang.ICallable callBack) {

        //Save local data
        ExitScene();


        // If no object named "DataManagerInter" exists, this throws before the coroutine starts.
        dmi = (DataManagerInter)GameObject.Find("DataManagerInter").GetComponent(typeof(DataManagerInter));
        StartCoroutine(dmi.SaveMyProfile(callBack));

    }

    /// <summary>
    /// Saves run in the same order and under the same flags as the loads in Awake. Missing targets
    /// are handled differently: time, tools, bag, orders and warehouse return quietly, shop and
    /// mine land log an error, and the forest loop does nothing.
    /// </summary>
    public virtual void ExitScene() {

        if (useTime)
            SaveTime();
        if (useFarm)
            SaveFarm();
        if (useForest)
            SaveForest();
        if (usePlayer) {
            SaveTools();
            SaveBag();
            SavePlayerOrder();
        }
        if (useWarehouse)
            SaveWarehouse();
        if (useShopTool)
            SaveShopTool();
        if (useMineLand)
            SaveMineLand();

        Debug.Log("Exit Scene! (Save data complete.)");

    }



    /// <summary>
    /// Advances the game by the given number of days, in this order: NPCs, orders, hover plane
    /// removal, time, farms, mine land. Only the order step is guarded, so a failure elsewhere
    /// stops the steps after it.
    /// </summary>
    public virtual void GoFuture(int day) {

        NPCMan.GoFuture(day);

        // playerOrder is null when LoadPlayerOrder did not run or found no OrderManager. Catching
        // here lets the remaining steps still advance.
        try {
            playerOrder.GoFuture(day);
        } catch (Exception) {
            print("DataManager:GoFuture:playerOrder.GoFuture failed!");
        }

        //destroy the interaction hover plane
        GameObject hover = GameObject.Find("InteractHoverPlane"); 
        if (hover != null)
            Destroy(hover);

        // timeManager is set only by LoadTime or SaveTime, so one of them must have found a
        // TimeManager first.
        timeManager.GoFuture(day);

        // With no cached list, the scene is searched for generators. If it has none, the static
        // GoFutureUnCreate advances farm data with no generator objects present.
        if (gridGenerator == null) {
            GameObject[] generators = GameObject.FindGameObjectsWithTag("GridMapGenerator");
            if (generators.Length != 0) {
                for (int i = 0; i < generators.Length; i++) {
                    ((FarmMapGeneratorTool)generators[i].GetComponent(typeof(FarmMapGeneratorTool))).GoFuture(day);
                }
            }
            else {
                FarmMapGeneratorTool.GoFutureUnCreate(day);
            }
        }
        else {
            for (int i = 0; i < gridGenerator.Count; i++)
                gridGenerator[i].GoFuture(day);
        }


        // The mine land state is written out before Reload runs on the controller.
        if (useMineLand) {
            SaveMineLand();
            mineLandCon.Reload();
        }


    }

    /// <summary>
    /// Quitting the application saves through ExitScene, so progress is kept even without
    /// ExitGamePlay.
    /// </summary>
    public virtual void OnApplicationQuit() {
        ExitScene();
    }

    #region Get and Set static

    /// <summary>
    /// Wipes the save: the listed PlayerPrefs keys first, then every data file. A single try covers
    /// everything, so the first exception skips all later deletions and is only logged as a
    /// warning.
    /// </summary>
    public static void ClearPlayerXml() {
        try {
            //Clear playerPrefs
            PlayerPrefs.DeleteKey("GetMailEffect");
            PlayerPrefs.DeleteKey("selectedTools");
            PlayerPrefs.DeleteKey("AlertEndGame");
            PlayerPrefs.DeleteKey("LoadStory");
            PlayerPrefs.DeleteKey("day");
            PlayerPrefs.DeleteKey("JumpIndex");
            PlayerPrefs.DeleteKey("CountGift");
            PlayerPrefs.DeleteKey("giftItem");
            PlayerPrefs.DeleteKey("readMailEvent");
            PlayerPrefs.DeleteKey("readMailGift");
            PlayerPrefs.DeleteKey("readMailRandom");

            // Sets the paths here because this static method can run before any DataManager has
            // awakened.
            DataPath.SetDataPath();

            File.Delete(DataPath.TimePath);
            FarmMapGeneratorTool.ClearAllFarmXml();
            ForestMapRandomizer.ClearAllRandomizerXml();
            File.Delete(DataPath.PlayerBagPath);
            File.Delete(DataPath.PlayerToolPath);
            File.Delete(DataPath.WarehousePath);
            File.Delete(DataPath.PlayerOrderPath);
            File.Delete(DataPath.ShopToolDataPath);
            File.Delete(DataPath.RelationPath);
            File.Delete(DataPath.GiftItemPath);
            File.Delete(DataPath.GiftListMailPath);
            File.Delete(DataPath.MineLandPath);
        } catch (Exception e) {

            Debug.LogWarning(e);
        }


    }


    
    /// <summary>
    /// The time file alone stands for an existing save, so a save without it reads as no data.
    /// </summary>
    public static bool hasPlayerData() {
        return File.Exists(DataPath.TimePath);
    }
    
    /// <summary>
    /// With a null scene name, this only clears the saved data and stays in the current scene.
    /// </summary>
    public static void NewGame(string sceneToLoad) {
        ClearPlayerXml();
        if (sceneToLoad != null)
            Application.LoadLevel(sceneToLoad);
    }

    /// <summary>
    /// This saves through the live DataManager before loading the next scene. It throws if no
    /// object named "DataManager" exists.
    /// </summary>
    public static void ExitGamePlay(string sceneToLoad) {
        DataManager dm = (DataManager)GameObject.Find("DataManager").GetComponent(typeof(DataManager));
        dm.ExitScene();
        if (sceneToLoad != null)
            Application.LoadLevel(sceneToLoad);
    }
    #endregion

    /// <summary>
    /// Finishes after the given number of seconds of scaled game time. It only delays callers that
    /// yield on it inside their own coroutine.
    /// </summary>
    public static IEnumerator Wait(float time) {
        yield return new WaitForSeconds(time);
    }

    #region Load Method

    /// <summary>
    /// Unlike the other loads, a missing TimeManager is skipped without any error log.
    /// </summary>
    public virtual void LoadTime() {
        GameObject tmg = GameObject.FindGameObjectWithTag("TimeManager");
        if (tmg != null) {
            timeManager = (TimeManager)tmg.GetComponent(typeof(TimeManager));
            timeManager.LoadTime();
        }
    }

    public virtual void LoadTools() {
        GameObject pt = GameObject.FindGameObjectWithTag("PlayerTools");
        if (pt != null) {
            playerTool = (PlayerTools)pt.GetComponent(typeof(PlayerTools));
            playerTool.LoadTools();
        }
        else
            Debug.LogError("No gameobject that tag 'PlayerTools' found.");
    }

    public virtual void LoadBag() {
        GameObject pb = GameObject.FindGameObjectWithTag("PlayerBag");
        if (pb != null) {
            playerBag = (PlayerBag)pb.GetComponent(typeof(PlayerBag));
            playerBag.LoadBagItem();
        }
        else
            Debug.LogError("No gameobject that tag 'PlayerBag' found.");
    }

    /// <summary>
    /// The OrderManager is found by object name rather than tag, and checkOrder runs on the freshly
    /// loaded orders.
    /// </summary>
    public virtual void LoadPlayerOrder() {
        GameObject pod = GameObject.Find("OrderManager");
        if (pod != null) {
            playerOrder = (OrderManager)pod.GetComponent(typeof(OrderManager));
            playerOrder.Load();
            playerOrder.checkOrder();
        }
        else
            Debug.LogError("No OrderManager found!");
    }

    

    public virtual void LoadFarm() {

        // The list is replaced on every load. Add followed by gridGenerator[i] keeps the index in
        // step with generators.
        gridGenerator = new List<FarmMapGeneratorTool>();

        GameObject[] generators = GameObject.FindGameObjectsWithTag("GridMapGenerator");
        if (generators.Length != 0) {
            for (int i = 0; i < generators.Length; i++) {
                gridGenerator.Add((FarmMapGeneratorTool)generators[i].GetComponent(typeof(FarmMapGeneratorTool)));
                // Each generator loads its dirt maps as soon as it is added, while the scene array
                // is being walked.
                gridGenerator[i].LoadDirtMaps();
            }
        }
        else
            Debug.LogError("No gameobject that tag 'GridMapGenerator' found.");
    }



    /// <summary>
    /// Unlike LoadFarm, finding no randomizer logs nothing and leaves an empty, non-null list.
    /// </summary>
    public virtual void LoadForest() {

        forestGenerator = new List<ForestMapRandomizer>();

        GameObject[] randomizers = GameObject.FindGameObjectsWithTag("Randomizer");
        if (randomizers.Length != 0) {
            for (int i = 0; i < randomizers.Length; i++) {
                forestGenerator.Add((ForestMapRandomizer)randomizers[i].GetComponent(typeof(ForestMapRandomizer)));
                forestGenerator[i].LoadForestMap();
            }
        }

    }

    public virtual void LoadWarehouse() {

        GameObject wh = GameObject.FindGameObjectWithTag("Warehouse");
        if (wh != null) {
            warehouse = (Warehouse)wh.GetComponent(typeof(Warehouse));
            warehouse.LoadWarehouseItem();
        }
        else
            Debug.LogError("No gameobject that tag 'Warehouse' found.");

    }

    /// <summary>
    /// Saving right after loading writes the loaded shop state straight back to its file.
    /// </summary>
    public virtual void LoadShopTool() {
        GameObject st = GameObject.Find("ShopTools");
        if (st != null) {
            shopTools = (ShopToolsData)st.GetComponent(typeof(ShopToolsData));
            shopTools.Load();
            shopTools.Save();
        }
        else
            Debug.LogError("No gameobject that name 'ShopTools' found.");
    }

    /// <summary>
    /// The controller cached here is what SaveMineLand and GoFuture use later.
    /// </summary>
    public virtual void LoadMineLand() {
        GameObject mc = GameObject.Find("MineLandController");
        if (mc != null) {
            mineLandCon = (MineLandController)mc.GetComponent(typeof(MineLandController));
            mineLandCon.Load();
        }
        else
            Debug.LogError("No gameobject that name 'MineLandController' found.");
    }

    #endregion

    #region Save Method

    /// <summary>
    /// Saves that run without an earlier load find the component here. If none exists, the time
    /// save is skipped silently.
    /// </summary>
    public virtual void SaveTime() {
        if (timeManager == null) {
            GameObject tmg = GameObject.FindGameObjectWithTag("TimeManager");
            if (tmg != null)
                timeManager = (TimeManager)tmg.GetComponent(typeof(TimeManager));
            else
                return;
        }
        timeManager.SaveTime();
    }

    public virtual void SaveTools() {
        if (playerTool == null) {
            GameObject pt = GameObject.FindGameObjectWithTag("PlayerTools");
            if (pt != null)
                playerTool = (PlayerTools)pt.GetComponent(typeof(PlayerTools));
            else
                return;
        }
        playerTool.SaveTools();
    }

    public virtual void SaveBag() {
        if (playerBag == null) {
            GameObject pb = GameObject.FindGameObjectWithTag("PlayerBag");
            if (pb != null)
                playerBag = (PlayerBag)pb.GetComponent(typeof(PlayerBag));
            else
                return;
        }
        playerBag.SaveBagItem();

    }

    public virtual void SavePlayerOrder() {
        if (playerOrder == null) {
            GameObject pod = GameObject.Find("OrderManager");
            if (pod != null)
                playerOrder = (OrderManager)pod.GetComponent(typeof(OrderManager));
            else
                return;
        }
        playerOrder.Save();
    }

    /// <summary>
    /// A list built here only collects generators and does not load their maps. Once the list is
    /// non-null it is never refreshed, so generators added later are not saved.
    /// </summary>
    public virtual void SaveFarm() {

        if (gridGenerator == null) {
            gridGenerator = new List<FarmMapGeneratorTool>();
            GameObject[] generators = GameObject.FindGameObjectsWithTag("GridMapGenerator");
            if (generators.Length != 0) {
                for (int i = 0; i < generators.Length; i++) {
                    gridGenerator.Add((FarmMapGeneratorTool)generators[i].GetComponent(typeof(FarmMapGeneratorTool)));
                }
            }
        }
        if (gridGenerator.Count != 0) {
            for (int i = 0; i < gridGenerator.Count; i++)
                gridGenerator[i].SaveGridMapData();
        }


    }

    /// <summary>
    /// On first use this builds the randomizer list the same way SaveFarm builds its list; an empty
    /// list saves nothing.
    /// </summary>
    public virtual void SaveForest() {

        if (forestGenerator == null) {
            forestGenerator = new List<ForestMapRandomizer>();
            GameObject[] randomizers = GameObject.FindGameObjectsWithTag("Randomizer");
            if (randomizers.Length != 0) {
                for (int i = 0; i < randomizers.Length; i++) {
                    forestGenerator.Add((ForestMapRandomizer)randomizers[i].GetComponent(typeof(ForestMapRandomizer)));
                }
            }

        }
        if (forestGenerator != null) {
            for (int i = 0; i < forestGenerator.Count; i++)
                forestGenerator[i].SaveForestMap();
        }
        else
            Debug.LogError("No forest randomizer has been assign.");
    }



    public virtual void SaveWarehouse() {
        if (warehouse == null) {
            GameObject wh = GameObject.FindGameObjectWithTag("Warehouse");
            if (wh != null)
                warehouse = (Warehouse)wh.GetComponent(typeof(Warehouse));
            else
                return;
        }
        warehouse.SaveWarehouseItem();
    }

    /// <summary>
    /// Unlike the other saves, this looks up ShopTools by name on every call instead of trusting
    /// the cache.
    /// </summary>
    public virtual void SaveShopTool() {
        GameObject st = GameObject.Find("ShopTools");
        if (st != null) {
            shopTools = (ShopToolsData)st.GetComponent(typeof(ShopToolsData));
            shopTools.Save();
        }
        else
            Debug.LogError("No gameobject that name 'ShopTools' found.");
    }

    /// <summary>
    /// A missing controller is logged as an error and skips the save.
    /// </summary>
    public virtual void SaveMineLand() {
        if (mineLandCon == null) {
            GameObject mc = GameObject.Find("MineLandController");
            if (mc != null)
                mineLandCon = (MineLandController)mc.GetComponent(typeof(MineLandController));
            else {
                Debug.LogError("No gameobject that name 'MineLandController' found.");
                return;
            }
        }
        Debug.Log("Save mineland!");
        mineLandCon.Save();
    }

    #endregion
}
