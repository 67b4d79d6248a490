using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// One farm: builds row x column DirtMap tiles from DirtModel under this object (tag
/// "GridMapGenerator"), and loads, saves and ages them through the DirtGen-, PlantGen-, Envi- and
/// Seed- files of its ID. Tile (x, y) stands at x * paddingLength along x and y * paddingWidth
/// along z from this object.
/// </summary>
[System.Serializable]
public class FarmMapGeneratorTool : MonoBehaviour {
	public int ID = 44;
	public GameObject DirtModel;
	public int row = 10;
	public int column = 10;
	public float paddingLength = 1;
	public float paddingWidth = 1;
	public GameLibery.PlantType areaPlantType = GameLibery.PlantType.Perennial;

	private static readonly string[] FileHeads = { "DirtGen-", "PlantGen-", "Envi-", "Seed-" };
	private List<DirtMap> dirts;

	/// <summary>
	/// A scene without a DataManager that loaded the farm (the generator scene) loads it here.
	/// </summary>
	public virtual void Start(){
		if(dirts == null)
			LoadDirtMaps();
	}

	private static string FilePath(int head, int id){
		return DataPath.FarmPath + FileHeads[head] + id + ".xml";
	}

	/// <summary>
	/// Farm ids listed under the "GridMapGenerator" node of LandIDMapping; unparsable ids are
	/// skipped.
	/// </summary>
	private static List<int> FarmIDs(){
		if(!DataPath.isLoaded)
			DataPath.SetDataPath();
		List<int> ids = new List<int>();
		System.Xml.XmlDocument mapperxml = new System.Xml.XmlDocument();
		mapperxml.LoadXml(((TextAsset)Resources.Load(DataPath.LandIDMappingPath)).text);
		foreach(System.Xml.XmlNode node in mapperxml.FirstChild.ChildNodes){
			if(node.Name == "GridMapGenerator"){
				foreach(System.Xml.XmlNode idNode in node.ChildNodes){
					int id;
					if(int.TryParse(idNode.InnerText, out id))
						ids.Add(id);
				}
			}
		}
		return ids;
	}

	public static void ClearAllFarmXml(){
		foreach(int id in FarmIDs()){
			for(int i = 0; i < FileHeads.Length; i++){
				try{
					File.Delete(FilePath(i, id));
				}catch(System.Exception e){
					Debug.Log("ClearAllFarmXml() > " + e);
				}
			}
		}
	}

	/// <summary>
	/// Builds the tiles, then restores each saved tile and what stands on it; a tile with no save
	/// is grass. A friend's farm comes from the profile that DataManagerInter downloaded.
	/// </summary>
	public virtual void LoadDirtMaps(){
		if(!DataPath.isLoaded)
			DataPath.SetDataPath();
		object[] data = new object[FileHeads.Length];
		if(DataManager.IsViewFriend){
			Dictionary<string,object> source = ((DataManagerInter)GameObject.Find("DataManagerInter").GetComponent(typeof(DataManagerInter))).dataSource;
			for(int i = 0; i < data.Length; i++)
				source.TryGetValue(FileHeads[i] + ID, out data[i]);
		}else{
			data[0] = DirtXmlCollection.ReadDirtsData(FilePath(0, ID));
			data[1] = PlantXmlCollection.ReadPlantData(FilePath(1, ID));
			data[2] = EnvironmentXmlCollection.ReadEnvironmentsData(FilePath(2, ID));
			data[3] = SeedXmlCollection.ReadSeedData(FilePath(3, ID));
		}
		DirtXmlCollection dirtXml = data[0] as DirtXmlCollection;
		PlantXmlCollection plantXml = data[1] as PlantXmlCollection ?? new PlantXmlCollection();
		EnvironmentXmlCollection enviXml = data[2] as EnvironmentXmlCollection ?? new EnvironmentXmlCollection();
		SeedXmlCollection seedXml = data[3] as SeedXmlCollection ?? new SeedXmlCollection();
		ObjectLibery libery = (ObjectLibery)GameObject.FindGameObjectWithTag("ObjectLibery").GetComponent(typeof(ObjectLibery));

		if(dirts != null)
			foreach(DirtMap old in dirts)
				Destroy(old.gameObject);
		dirts = new List<DirtMap>();
		for(int x = 0; x < row; x++){
			for(int y = 0; y < column; y++){
				GameObject land = (GameObject)Instantiate(DirtModel, transform.position + new Vector3(x * paddingLength, 0, y * paddingWidth), Quaternion.identity);
				// CharacterAction treats an object as a farm tile by "Land" in its name.
				land.name = "Land-" + x + "-" + y;
				land.transform.parent = transform;
				DirtMap dirt = (DirtMap)land.GetComponent(typeof(DirtMap));
				dirts.Add(dirt);
				dirt.indexX = x;
				dirt.indexY = y;
				dirt.mode = GameLibery.DirtMode.Grass;
				dirt.plantType = areaPlantType;
				DirtXmlObject saved = dirtXml == null ? null : dirtXml.GetDirtAt(x, y);
				if(saved == null)
					continue;
				dirt.mode = saved.DirtMode;
				dirt.plantType = saved.PlantType;
				dirt.IsSpecial = saved.IsSpecial;
				// The object is put under the tile before DirtMap.Start, which then keeps it.
				if(saved.ObjectType == GameLibery.ObjectType.Plant){
					PlantXmlObject p = plantXml.GetPlantAt(x, y);
					if(p != null){
						Plant3D plant = (Plant3D)Place(dirt, libery.Plants[p.objectIndex], saved.ObjectType, p.objectIndex).GetComponent(typeof(Plant3D));
						plant.curPlantTime = p.curPlantTime;
						plant.fruitAmount = p.curFruitAmount;
						plant.UnwateringCount = p.UnwateringCount;
						plant.isDeath = p.isDeath;
						plant.season = p.season;
					}
				}else if(saved.ObjectType == GameLibery.ObjectType.Environment){
					EnvironmentXmlObject e = enviXml.GetEnvironmentAt(x, y);
					if(e != null)
						Place(dirt, saved.IsSpecial ? libery.Specials[e.objectIndex] : libery.Environments[e.objectIndex], saved.ObjectType, e.objectIndex);
				}else if(saved.ObjectType == GameLibery.ObjectType.Seed){
					SeedXmlObject s = seedXml.GetSeedAt(x, y);
					if(s != null){
						// Seed.Start turns a seed that has grown enough into its tree.
						Seed seed = (Seed)Place(dirt, libery.Seeds[s.objectIndex], saved.ObjectType, s.objectIndex).GetComponent(typeof(Seed));
						seed.curPlantTime = s.curPlantTime;
						seed.season = s.season;
						seed.plantDay = s.plantDay;
					}
				}
			}
		}
	}

	private GameObject Place(DirtMap dirt, GameObject prefab, GameLibery.ObjectType type, int index){
		GameObject obj = (GameObject)Instantiate(prefab, dirt.transform.position, Quaternion.identity);
		obj.name = obj.name.Replace("(Clone)", string.Empty);
		obj.transform.parent = dirt.transform;
		dirt.CurrentObject = obj;
		dirt.objectType = type;
		dirt.objectIndex = index;
		return obj;
	}

	/// <summary>
	/// Writes all four files afresh. Nothing is written while viewing a friend, or before the farm
	/// was loaded, so the player's own save is never replaced by another or an empty farm.
	/// </summary>
	public virtual void SaveGridMapData(){
		if(DataManager.IsViewFriend || dirts == null)
			return;
		if(!DataPath.isLoaded)
			DataPath.SetDataPath();
		DirtXmlCollection dirtXml = new DirtXmlCollection();
		dirtXml.ID = ID;
		dirtXml.areaPlantType = areaPlantType;
		dirtXml.row = row;
		dirtXml.column = column;
		dirtXml.paddingLength = paddingLength;
		dirtXml.paddingWidth = paddingWidth;
		PlantXmlCollection plantXml = new PlantXmlCollection();
		EnvironmentXmlCollection enviXml = new EnvironmentXmlCollection();
		SeedXmlCollection seedXml = new SeedXmlCollection();
		foreach(DirtMap dirt in dirts){
			dirtXml.Dirts.Add(new DirtXmlObject(dirt));
			GameObject obj = dirt.CurrentObject;
			if(obj == null || dirt.objectIndex == -1)
				continue;
			if(dirt.objectType == GameLibery.ObjectType.Plant)
				plantXml.Plants.Add(new PlantXmlObject((Plant3D)obj.GetComponent(typeof(Plant3D)), dirt.indexX, dirt.indexY, dirt.objectIndex));
			else if(dirt.objectType == GameLibery.ObjectType.Environment)
				enviXml.Environments.Add(new EnvironmentXmlObject((Environment3D)obj.GetComponent(typeof(Environment3D)), dirt.indexX, dirt.indexY, dirt.objectIndex));
			else if(dirt.objectType == GameLibery.ObjectType.Seed)
				seedXml.Seeds.Add(new SeedXmlObject((Seed)obj.GetComponent(typeof(Seed)), dirt.indexX, dirt.indexY, dirt.objectIndex));
		}
		dirtXml.SaveDirtsData(FilePath(0, ID));
		plantXml.SavePlantsData(FilePath(1, ID));
		enviXml.SaveEnvironmentsData(FilePath(2, ID));
		seedXml.SaveSeedsData(FilePath(3, ID));
	}

	public virtual void SwitchAllTo(GameLibery.DirtMode from, GameLibery.DirtMode to){
		if(dirts != null)
			foreach(DirtMap dirt in dirts)
				if(dirt.mode == from)
					dirt.switchMode(to);
	}

	/// <summary>
	/// True when something named solveObjectName (any letter case) stands on a tile.
	/// </summary>
	public virtual bool hasBlockOfLost(string solveObjectName){
		if(dirts != null)
			foreach(DirtMap dirt in dirts)
				if(dirt.CurrentObject != null && string.Equals(dirt.CurrentObject.name, solveObjectName, System.StringComparison.OrdinalIgnoreCase))
					return true;
		return false;
	}

	/// <summary>
	/// Destroys percent of the crops (seeds and plants other than grass), rounded to the nearest
	/// one, picked at random; true when any was destroyed.
	/// </summary>
	public virtual bool DestroyFarm(int percent){
		List<DirtMap> crops = new List<DirtMap>();
		if(dirts != null)
			foreach(DirtMap dirt in dirts)
				if(dirt.CurrentObject != null && (dirt.objectType == GameLibery.ObjectType.Seed
				   || (dirt.objectType == GameLibery.ObjectType.Plant && dirt.CurrentObject.name.ToLower() != "grass")))
					crops.Add(dirt);
		int count = (crops.Count * percent + 50) / 100;
		for(int i = 0; i < count && crops.Count > 0; i++){
			int pick = Random.Range(0, crops.Count);
			crops[pick].DestoryCurrentObject();
			crops.RemoveAt(pick);
		}
		return count > 0;
	}

	/// <summary>
	/// A wet tile (DirtMode.Dirt) waters the plant on it, or the seed in its season, before the days
	/// pass, then dries back to farm soil.
	/// </summary>
	public virtual void GoFuture(int day){
		if(dirts == null || day <= 0)
			return;
		string season = ((TimeManager)GameObject.FindGameObjectWithTag("TimeManager").GetComponent(typeof(TimeManager))).getSeason();
		foreach(DirtMap dirt in dirts){
			bool wet = dirt.mode == GameLibery.DirtMode.Dirt;
			GameObject obj = dirt.CurrentObject;
			if(obj != null && dirt.objectType == GameLibery.ObjectType.Seed){
				Seed seed = (Seed)obj.GetComponent(typeof(Seed));
				if(wet && seed.canPlant(season))
					seed.Watering();
				seed.GoFutureUpdate(day);
			}else if(obj != null && dirt.objectType == GameLibery.ObjectType.Plant){
				Plant3D plant = (Plant3D)obj.GetComponent(typeof(Plant3D));
				if(wet)
					plant.Watering();
				plant.GoFutureUpdate(day);
			}
			if(wet)
				dirt.switchMode(GameLibery.DirtMode.Farm);
		}
	}

	/// <summary>
	/// GoFuture on the saved files of every farm, for when no farm is in the scene. Plants follow
	/// Plant3D.GoFutureUpdate; a watered seed in its season gains one step and becomes its tree at
	/// the next load.
	/// </summary>
	public static void GoFutureUnCreate(int day){
		if(day <= 0)
			return;
		string season = ((TimeManager)GameObject.FindGameObjectWithTag("TimeManager").GetComponent(typeof(TimeManager))).getSeason();
		GameObject libery = GameObject.FindGameObjectWithTag("ObjectLibery");
		foreach(int id in FarmIDs()){
			DirtXmlCollection dirtXml = DirtXmlCollection.ReadDirtsData(FilePath(0, id));
			if(dirtXml == null)
				continue;
			PlantXmlCollection plantXml = PlantXmlCollection.ReadPlantData(FilePath(1, id)) ?? new PlantXmlCollection();
			SeedXmlCollection seedXml = SeedXmlCollection.ReadSeedData(FilePath(3, id)) ?? new SeedXmlCollection();
			foreach(DirtXmlObject dirt in dirtXml.Dirts){
				bool wet = dirt.DirtMode == GameLibery.DirtMode.Dirt;
				SeedXmlObject seed = dirt.ObjectType == GameLibery.ObjectType.Seed ? seedXml.GetSeedAt(dirt.IndexX, dirt.IndexY) : null;
				if(seed != null && wet && seed.canPlant(season))
					seed.curPlantTime++;
				PlantXmlObject plant = dirt.ObjectType == GameLibery.ObjectType.Plant ? plantXml.GetPlantAt(dirt.IndexX, dirt.IndexY) : null;
				if(plant != null && !plant.isDeath && plant.canPlant(season)
				   && (libery == null || ((Plant3D)((ObjectLibery)libery.GetComponent(typeof(ObjectLibery))).Plants[plant.objectIndex].GetComponent(typeof(Plant3D))).Growthable)){
					if(wet){
						plant.curPlantTime++;
						plant.UnwateringCount = day == 1 ? 0 : plant.UnwateringCount + day - 1;
					}else{
						plant.UnwateringCount += day;
						if(day > 1 && plant.UnwateringCount >= 3)
							plant.isDeath = true;
					}
				}
				if(wet)
					dirt.DirtMode = GameLibery.DirtMode.Farm;
			}
			dirtXml.SaveDirtsData(FilePath(0, id));
			plantXml.SavePlantsData(FilePath(1, id));
			seedXml.SaveSeedsData(FilePath(3, id));
		}
	}
}
