/*
 * Each component is one ground tile whose surface mode is shown by swapping its material and which
 * can carry a seed, plant or environment object as a child. Awake caches scene components found by
 * name or tag. Start rebuilds the child from objectType and objectIndex, either by instantiating
 * the matching library prefab or by adopting an existing first child. Player actions arrive as
 * strings through the InteractWith overloads, which dig, water, harvest into the bag, break or
 * place objects, and keep objectType, objectIndex and the collider's trigger flag in step with the
 * child. Update applies rain and start-of-day mode changes.
 */
using UnityEngine;

[System.Serializable]
public class DirtMap : MonoBehaviour {

	/// <summary>
	/// switchMode indexes this array by the DirtMode's integer value, so its order must follow the
	/// enum; the Grass slot is never read because Grass hides the renderer.
	/// </summary>
	public Material[] Materials;
	public int indexX;
	public int indexY;
	
	public GameLibery.DirtMode mode;
	public bool digable = true;
	public ObjectLibery Libery;
	public GameLibery.ObjectType objectType = GameLibery.ObjectType.None;
	/// <summary>
	/// -1 marks an empty tile; otherwise this indexes the library array picked by objectType (and
	/// by IsSpecial for environments).
	/// </summary>
	public int objectIndex = -1;
	
	/// <summary>
	/// InsertPlant accepts a non-grass plant only when its Plant3D.PlantType equals this value.
	/// </summary>
	public GameLibery.PlantType plantType = GameLibery.PlantType.Perennial;
	
	public GameObject CurrentObject;
	/// <summary>
	/// When set, Start loads the environment from Libery.Specials instead of Libery.Environments.
	/// </summary>
	public bool IsSpecial;
	
	private GameObject gcChecker;
	private AchievementChecker achievementChecker;
	
	private bool showSeedGUI = false;
	
	private Weather weather;
	/// <summary>
	/// Set by the insert methods so that Update destroys the pending sender on the next frame and
	/// then clears the flag.
	/// </summary>
	private bool replaceComplete;
	private GameObject sender;
	
	private TimeManager timeMg;
	private PlayerBag playerBag;
	
	/// <summary>
	/// The scene must contain objects named "Time", "PlayerBag" and "GameCenterChecker" and one
	/// tagged "ObjectLibery", or the GetComponent calls on the results fail.
	/// </summary>
	public virtual void Awake(){

		GameObject time = GameObject.Find("Time");
		weather = (Weather)time.GetComponent(typeof(Weather));
		Libery = (ObjectLibery)GameObject.FindGameObjectWithTag("ObjectLibery").GetComponent("ObjectLibery");
		playerBag = (PlayerBag)GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag));
		
		gcChecker = GameObject.Find("GameCenterChecker");
		achievementChecker = (AchievementChecker) gcChecker.GetComponent(typeof(AchievementChecker));
		
		timeMg = (TimeManager) time.GetComponent(typeof(TimeManager));
	}
	
	/// <summary>
	/// Seeds and empty tiles get a trigger collider, while plants and environment objects get a
	/// solid one.
	/// </summary>
	public virtual void Start () {
		switchMode(mode);	
		if(objectIndex != -1){
			// With no child yet, the prefab is cloned from the library; with a child already
			// present, the first child is adopted as the current object.
			if(transform.childCount == 0){
			if(objectType == GameLibery.ObjectType.Plant){
				CurrentObject = Libery.Plants[objectIndex];
				transform.collider.isTrigger = false;
			}
			else if(objectType == GameLibery.ObjectType.Environment){
				CurrentObject = IsSpecial ? Libery.Specials[objectIndex] : Libery.Environments[objectIndex];
				transform.collider.isTrigger = false;
			}
			else if(objectType == GameLibery.ObjectType.Seed){
				CurrentObject = Libery.Seeds[objectIndex];
				transform.collider.isTrigger = true;
			}
			
			CurrentObject = (GameObject)Object.Instantiate(CurrentObject,transform.position,Quaternion.identity);
			// Stripping "(Clone)" lets the name match library names used by IndexOf and by checks
			// such as "Lumber" or "doghouse".
			CurrentObject.name = CurrentObject.name.Replace("(Clone)",string.Empty);
			}
			else{
				CurrentObject = transform.GetChild(0).gameObject;
			}
			
			CurrentObject.transform.parent = transform;
			if(objectType == GameLibery.ObjectType.Seed)
				transform.collider.isTrigger = true;
			else
				transform.collider.isTrigger = false;
		}		
		else transform.collider.isTrigger = true;
	}
	
	/// <summary>
	/// Example: a mode whose enum value is 2 shows Materials[2]; Grass disables the renderer
	/// instead of picking a material.
	/// </summary>
	public virtual void switchMode(GameLibery.DirtMode switchMode){
		if(switchMode == GameLibery.DirtMode.Grass)
			renderer.enabled = false;
		else{
			renderer.enabled = true;
			renderer.material = Materials[(int)switchMode];
		}
		mode = switchMode;		
	}

	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so childCount and hasObject still
	/// report the child until then.
	/// </summary>
	public virtual void RemoveCurrentObject(){
		if(transform.childCount != 0){
			Object.Destroy(CurrentObject);	
			objectIndex = -1;
			objectType = GameLibery.ObjectType.None;
			IsSpecial = false;
			transform.collider.isTrigger = true;
		}
	}

	/// <summary>
	/// Environment objects break through Environment3D.PlayBroke, which spawns a broken model and
	/// destroys itself; everything else is destroyed directly.
	/// </summary>
	public virtual void DestoryCurrentObject(){
		if(transform.childCount != 0){
			if(objectType == GameLibery.ObjectType.Environment){
				Environment3D env =(Environment3D)CurrentObject.GetComponent(typeof(Environment3D));
				env.PlayBroke();
			}
			else
				Object.Destroy(CurrentObject);
			
			objectIndex = -1;
			objectType = GameLibery.ObjectType.None;
			transform.collider.isTrigger = true;
		}
	}
	
	/// <summary>
	/// Returns true only when Grass is turned into Farm; every other mode is left unchanged.
	/// </summary>
	public virtual bool Dig(){
		
		if(mode == GameLibery.DirtMode.Grass){
			switchMode(GameLibery.DirtMode.Farm);
			return true;
		}
		return false;
	}
	
	public virtual bool hasObject(){
		if(transform.childCount == 0)		
			return false;
		return true;
	}
	
	/// <summary>
	/// When the sender is the tile's own object, it is kept and destroyed by Update after the new
	/// copy is placed; otherwise the tile is cleared first. Tags other than "Plant" and
	/// "Environment" return false.
	/// </summary>
	public virtual bool ReplaceObject(GameObject obj , GameObject sender){
		if(sender == CurrentObject) this.sender = sender;
		else RemoveCurrentObject();
		
		if(obj.tag == "Plant")
			return InsertPlant(obj);
		if(obj.tag == "Environment")
			return InsertEnvironment(obj);
		return false;
	}

	/// <summary>
	/// Stamps the current day on the prefab's Seed component before cloning it, then records the
	/// seed's library index by its cleaned name.
	/// </summary>
	public virtual void InsertSeed(Seed seed){
		if(transform.childCount == 0){
			
			GameObject seedPrefab  = Libery.Seeds[seed.ImageIndex];
			
			TimeManager timeM = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
			Seed prefabSeed = (Seed)seedPrefab.GetComponent(typeof(Seed));
			
			prefabSeed.SetPlantDay(timeM.getDay());
			
			CurrentObject = (GameObject)Object.Instantiate(seedPrefab,transform.position,Quaternion.identity);
			
			CurrentObject.name = CurrentObject.name.Replace("(Clone)",string.Empty);
			CurrentObject.transform.parent = transform;
			
			objectType = GameLibery.ObjectType.Seed;
			objectIndex = Libery.IndexOf(objectType,CurrentObject.name);
		}
		else
			Debug.Log("Something in this dirt.");
	}

	/// <summary>
	/// Does not check whether the tile is empty, so callers test CurrentObject or clear the tile
	/// first.
	/// </summary>
	private bool InsertEnvironment(GameObject obj){
		Environment3D env = (Environment3D)obj.transform.GetComponent("Environment3D");
		
		CurrentObject = (GameObject)Object.Instantiate(obj,transform.position,Quaternion.identity);
		CurrentObject.name = CurrentObject.name.Replace("(Clone)",string.Empty);
		CurrentObject.transform.parent = transform;
		
		objectType = GameLibery.ObjectType.Environment;
		int find = Libery.IndexOf(GameLibery.ObjectType.Environment, obj.name);
		
		// A name missing from Environments (IndexOf gives -1) is looked up among the specials
		// instead, matching how Start chooses between the two arrays.
		if( find != -1){
			objectIndex = Libery.IndexOf(GameLibery.ObjectType.Environment, obj.name);	
		}
		else{
			objectIndex = Libery.IndexOfSpecial(obj.name);
		}
		
		IsSpecial = env.IsSpecial();
		replaceComplete = true;
		
		// Placed decorations reset the surface to Grass and make the collider solid.
		switchMode(GameLibery.DirtMode.Grass);
		transform.collider.isTrigger = false;
		return true;
	}
	
	/// <summary>
	/// Grass is always accepted; any other plant must match plantType, or nothing is spawned and
	/// false is returned.
	/// </summary>
	private bool InsertPlant(GameObject obj){
		Plant3D p = (Plant3D)obj.GetComponent("Plant3D");
		if(obj.name.ToLower() != "grass"){
		if(p.PlantType == plantType){
			CurrentObject = (GameObject)Object.Instantiate(obj,transform.position,Quaternion.identity);
			CurrentObject.name = CurrentObject.name.Replace("(Clone)",string.Empty);
			CurrentObject.transform.parent = transform;
			
			objectType = GameLibery.ObjectType.Plant;
			objectIndex = Libery.IndexOf(objectType, p.name);
			
			replaceComplete = true;
			transform.collider.isTrigger = false;
			return true;
		}else{
			Debug.Log("The plant type of you plant is currect in this dirt.");
			return false;
		}
		}else{//if planting grass
			CurrentObject = (GameObject)Object.Instantiate(obj,transform.position,Quaternion.identity);
			CurrentObject.name = CurrentObject.name.Replace("(Clone)",string.Empty);
			CurrentObject.transform.parent = transform;
			
			objectType = GameLibery.ObjectType.Plant;
			
			// Grass always records index 0, so Start reloads it from Libery.Plants[0].
			objectIndex = 0;
			
			replaceComplete = true;
			transform.collider.isTrigger = false;
			return true;
		}
	}
	
	/// <summary>
	/// Both this check and isDeathPlant read the Plant3D on the first child and return false for
	/// any non-plant tile.
	/// </summary>
	public virtual bool isRelatePlant(){
		
		if(objectType == GameLibery.ObjectType.Plant){
			Plant3D plant = (Plant3D)transform.GetChild(0).GetComponent("Plant3D");
			return plant.IsRelatePlant();
		}
		else return false;
		
	}
	
	public virtual bool isDeathPlant(){
		
		if(objectType == GameLibery.ObjectType.Plant){
			Plant3D plant = (Plant3D)transform.GetChild(0).GetComponent("Plant3D");
			return plant.IsDeath();
		}
		else return false;
		
	}
	
	/// <summary>
	/// A plant yields whatever Plant3D.GetProduct returns, an environment yields its own child
	/// object, and any other type yields null.
	/// </summary>
	public virtual GameObject GetProduct(){
		if(objectType == GameLibery.ObjectType.Plant){
			Plant3D plant = (Plant3D)transform.GetChild(0).GetComponent("Plant3D");
			return plant.GetProduct();
		}
		else if(objectType == GameLibery.ObjectType.Environment){
			return transform.GetChild(0).gameObject; 
		}
		else return null;
	}
	
	public virtual void checkPlantable(){
		
		if(objectType == GameLibery.ObjectType.Plant){
			Plant3D plant = (Plant3D) CurrentObject.GetComponent(typeof(Plant3D));	
		}
	}
	
	/// <summary>
	/// Reports and posts only while the player is authenticated and the achievement is not yet
	/// marked completed, so repeated calls after the threshold do nothing more.
	/// </summary>
	public virtual void CheckAndReportAchievement(string id){
		if(GameCenterBinding.isPlayerAuthenticated()){
			if(GameCenterBinding.isPlayerAuthenticated()){
				if(!achievementChecker.CheckAchievementWasCompleted(id)){
					achievementChecker.ReportedAchievement(id);
					achievementChecker.PostAchievementToFB(id);
				}
			}
		}
	}
	
	/// <summary>
	/// Each action string is tested in turn; the CharacterAction lookup runs on every call, and
	/// "scarecrow"/"doghouse" are matched case-insensitively.
	/// </summary>
	public virtual void InteractWith (string action){
		if(action == "none"){
			PlayerBag playerBag = GameObject.Find("PlayerBag").GetComponent("PlayerBag") as PlayerBag;
			
			// World position of the pointer, used as the spawn point for the temporary copy handed
			// to the bag.
			Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mp.z = -10;
			switch (objectType){
			case GameLibery.ObjectType.Plant:
				if(isRelatePlant() && !isDeathPlant()){
					GameObject productPrefab = GetProduct();
					GameObject product = (GameObject)Object.Instantiate(productPrefab, mp, Quaternion.identity);
					product.name = product.name.Replace("(Clone)", string.Empty);
					int amount = 0;
	
					
					// Each known crop has its own "<Crop>Amount" counter in PlayerPrefs. Example:
					// if SystemLib.harvest were 10 and CornAmount held 9, this harvest stores 10
					// and reports the corn achievement.
					switch(product.name.ToLower()) {
						
						case "corn":
						amount = PlayerPrefs.GetInt("CornAmount");
						PlayerPrefs.SetInt("CornAmount",amount + 1);
						if(PlayerPrefs.GetInt("CornAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.cornmaster");
						break;
				
						case "longbean":
						amount = PlayerPrefs.GetInt("LongbeanAmount");
						PlayerPrefs.SetInt("LongbeanAmount",amount + 1);
						if(PlayerPrefs.GetInt("LongbeanAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.longbeanmaster");
						break;
					
						case "calabash":
						amount = PlayerPrefs.GetInt("CalabashAmount");
						PlayerPrefs.SetInt("CalabashAmount",amount + 1);
						if(PlayerPrefs.GetInt("CalabashAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.calabashmaster");
						break;
				
						case "kale":
						amount = PlayerPrefs.GetInt("KaleAmount");
						PlayerPrefs.SetInt("KaleAmount",amount + 1);
						if(PlayerPrefs.GetInt("KaleAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.kalemaster");
						break;
				
						case "chilli":
						amount = PlayerPrefs.GetInt("ChilliAmount");
						PlayerPrefs.SetInt("ChilliAmount",amount + 1);
						if(PlayerPrefs.GetInt("ChilliAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.chillimaster");
						break;
				
						case "eggplant":
						amount = PlayerPrefs.GetInt("EggplantAmount");
						PlayerPrefs.SetInt("EggplantAmount",amount + 1);
						if(PlayerPrefs.GetInt("EggplantAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.eggplantmaster");
						break;
				
						case "lettuce":
						amount = PlayerPrefs.GetInt("LettuceAmount");
						PlayerPrefs.SetInt("LettuceAmount",amount + 1);
						if(PlayerPrefs.GetInt("LettuceAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.lettucemaster");
						break;
						
						case "tomato":
						amount = PlayerPrefs.GetInt("TomatoAmount");
						PlayerPrefs.SetInt("TomatoAmount",amount + 1);
						if(PlayerPrefs.GetInt("TomatoAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.tomatomaster");
						break;
						
						case "carrot":
						amount = PlayerPrefs.GetInt("CarrotAmount");
						PlayerPrefs.SetInt("CarrotAmount",amount + 1);
						if(PlayerPrefs.GetInt("CarrotAmount") >= SystemLib.harvest)
							CheckAndReportAchievement("th.co.dralano.countrylife.carrotmaster");
						break;
						
					}
					
					// The overall counter grows for every harvest, including crop names not listed
					// above.
					int totalAmount = PlayerPrefs.GetInt("ProductAmount");
					PlayerPrefs.SetInt("ProductAmount",totalAmount + 1);
					if(PlayerPrefs.GetInt("ProductAmount") >= SystemLib.allHavest)
						CheckAndReportAchievement("th.co.dralano.countrylife.harvestmaster");
				
					// The spawned copy is destroyed in both branches; the tile is cleared only
					// when the bag accepts the item.
					if(playerBag.AddItem(product)){
						Debug.Log("Add complete!!");
						RemoveCurrentObject();
						Destroy(product);
					}
					else{
						Debug.Log("False!!");
						Destroy(product);
					}

				}
				break;
			case GameLibery.ObjectType.Environment:
				GameObject placed = GetProduct();
				GameObject decoration = (GameObject)Object.Instantiate(placed,mp, Quaternion.identity); 
				decoration.name = decoration.name.Replace("(Clone)",string.Empty);
				Debug.Log("Remove " + decoration.name);
				
				// Turns off automatic playback on the nested animation of the doghouse copy, which
				// needs a grandchild at GetChild(0).GetChild(0).
				if(decoration.name.ToLower() == "doghouse")
					decoration.transform.GetChild(0).GetChild(0).animation.playAutomatically = false;//For dog idle 

				if(playerBag.AddItem(decoration)){ 
					Debug.Log("Add complete!!");
					RemoveCurrentObject();
					Destroy(decoration);
				}
				else{
					Debug.Log("False!!");
					Destroy(decoration);
				}
				
				break;
			}
		}
		// Adds a tool entry only for a scarecrow or doghouse, but clears the tile in every case.
		if(action == "getTool"){
			PlayerTools playerTools = (PlayerTools)GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
			
			GameObject inst = GetProduct();
			if(inst.name.ToLower() == "scarecrow")
				playerTools.ToolsInBag.Add(new Agricultural(7, 1, "Scarecrow"));
			if(inst.name.ToLower() == "doghouse")
				playerTools.ToolsInBag.Add(new Agricultural(8, 1, "DogHouse"));
			RemoveCurrentObject();
			
		}
		
		// The axe only breaks an object named "Lumber", and the hammer below only one named
		// "Stone".
		if(action == "axe"){
			if(CurrentObject != null){
				if(CurrentObject.name == "Lumber")
					DestoryCurrentObject();
			}
		}
		
		if(action == "hammer"){
			if(CurrentObject != null){
				if(CurrentObject.name == "Stone")
					DestoryCurrentObject();
			}
		}
		
		if(action == "sickle"){
			if(CurrentObject != null){
				if(objectType == GameLibery.ObjectType.Plant){
					Plant3D plant = (Plant3D)CurrentObject.GetComponent(typeof(Plant3D)) as Plant3D;
					plant.PlayDie();
					RemoveCurrentObject();	
				}
			}
		}
		
		if(action == "hoe"){
			if(CurrentObject == null){
				if(mode == GameLibery.DirtMode.Grass){
					Dig();
				}
			}
		}
		// Watering, like rain in Update, turns Farm into Dirt; a new day turns Dirt back into
		// Farm, and the shovel returns an empty Dirt or Farm tile to Grass.
		if(action == "water"){
			
			if(mode == GameLibery.DirtMode.Farm){
				if(!isRelatePlant() && !isDeathPlant())
					switchMode(GameLibery.DirtMode.Dirt);
			}
		}
		
		if(action == "shovel"){
			if(mode == GameLibery.DirtMode.Dirt || mode == GameLibery.DirtMode.Farm){
				if(CurrentObject == null)
					switchMode(GameLibery.DirtMode.Grass);
			}
		}
		
		// Consumes the selected bag item before breaking the tile's object.
		if(action == "break"){
				playerBag.RemoveSelectItem(); 
		    	DestoryCurrentObject();
		}
		
		CharacterAction chrAction = (CharacterAction)GameObject.Find("Player").GetComponent(typeof(CharacterAction));
		
		if(action.ToLower() == "scarecrow" && CurrentObject == null)
			InsertEnvironment(chrAction.GetTool("scarecrow"));
		
		if(action.ToLower() == "doghouse" && CurrentObject == null){
			InsertEnvironment(chrAction.GetTool("doghouse"));
		}
	}
	
	/// <summary>
	/// Places an environment from the library only on an empty tile, then removes the selected item
	/// from the bag.
	/// </summary>
	public virtual void InteractWith (string action , int index , bool special){
		if(action == "drop"){
			if(CurrentObject == null){
				if(!special)
					InsertEnvironment(Libery.Environments[index]);
				else{
					Debug.Log("Index = " + index);
					InsertEnvironment(Libery.Specials[index]);
				}
				playerBag.RemoveSelectItem();
			}
		}
	}
	
	public virtual void InteractWith(string action, int index , GameLibery.PlantType plantType){
		
		// Seeds can only be planted on an empty Dirt or Farm tile.
		if(action == "seed"){
			if(mode == GameLibery.DirtMode.Dirt || mode == GameLibery.DirtMode.Farm){
				if(CurrentObject == null){
					Seed seed = new Seed(index,plantType,2,0);
					InsertSeed(seed);
				}
			}
		}
	}
	
	/// <summary>
	/// The sender is destroyed one frame after a replacement, once the new copy has already been
	/// placed.
	/// </summary>
	public virtual void Update () {
		
		if(replaceComplete){
			Destroy(sender);
			replaceComplete = false;
		}
		
		if(weather.getRaining()){
			if(mode == GameLibery.DirtMode.Farm){
				if(!isRelatePlant() && !isDeathPlant())
					switchMode(GameLibery.DirtMode.Dirt);
			}
		}
		
		// At the start of a day, every Dirt tile goes back to Farm.
		if(timeMg.getStartDay()){
			if(mode == GameLibery.DirtMode.Dirt){
				switchMode(GameLibery.DirtMode.Farm);

			}	
		}
	}
		
}
