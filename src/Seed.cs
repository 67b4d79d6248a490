/*
 * A plantable seed item that grows by watered days: Watering sets a flag, and GoFutureUpdate turns
 * each flagged call into one step of curPlantTime. Once curPlantTime reaches plantTime, the parent
 * DirtMap replaces this object with TreeModel; Awake and Start make the same check, so a seed that
 * is already grown is swapped at once. Static helpers build seed descriptions from the
 * ObjectLibery prefab list and Localization.
 */
using UnityEngine;

[System.Serializable]
//Data for product
public class Seed : ItemObject {
	public GameLibery.Season season; //Season to planting
	public GameObject TreeModel;//Tree if plant is seed
	public GameLibery.PlantType plantType; //Type of plant
	public int plantTime; //Time to watering for trig gameObject is seed or tree
	public int plantDay; //Date of plant seed in game
	public int curPlantTime; //Time to watering
	public bool isWatering=false; //Trig for update in next day
	
	public Seed(){}
	public Seed(int index,GameLibery.PlantType plantType,int plantTime,int curPlantTime) : base(index){
		this.plantDay = -1;
		this.plantType = plantType;
		this.plantTime = plantTime;
		this.curPlantTime = curPlantTime;
	}
	
	public Seed(int index,GameLibery.PlantType plantType,int plantTime,int curPlantTime,int plantDay) : base(index){
		this.plantDay = -1;
		this.plantType = plantType;
		this.plantTime = plantTime;
		this.curPlantTime = curPlantTime;
		this.plantDay = plantDay;
	}
	
	public Seed(int index) : base(index){
		this.plantDay = -1;
	}
	
	public override void Awake(){
		if(this.curPlantTime>=this.plantTime){
			DirtMap dirtMap = (DirtMap) this.transform.parent.GetComponent("DirtMap");
			dirtMap.ReplaceObject(this.TreeModel,this.gameObject);
		}
	}
	
	public virtual void SetPlantDay(int day){
		this.plantDay = day;
	}
	
	/// <summary>
	/// Each call advances curPlantTime by one only if Watering ran since the last call, then clears
	/// the flag; with plantTime 3 a seed needs three such calls.
	/// </summary>
	public virtual void GoFutureUpdate(int day){
		if(this.isWatering){
			this.curPlantTime++;
			this.isWatering=false;
			if(this.curPlantTime>=this.plantTime){
				// The seed must sit under a parent carrying a DirtMap; a missing parent or
				// component throws.
				DirtMap dirtMap = (DirtMap) this.transform.parent.GetComponent("DirtMap");
				dirtMap.ReplaceObject(this.TreeModel,this.gameObject);
			}
		}
	}
	public virtual void Watering(){
		this.isWatering=true;
	}
	
	public virtual void Start(){
		TimeManager timeManager = (TimeManager) GameObject.Find("Time").GetComponent("TimeManager");
		if(this.curPlantTime>=this.plantTime){
			DirtMap dirtMap = (DirtMap) this.transform.parent.GetComponent("DirtMap");
			dirtMap.ReplaceObject(this.TreeModel,this.gameObject); //Replace model to tree
		}
	}
	
	/// <summary>
	/// Compares lower-cased names, so "SUMMER" matches Season.Summer.
	/// </summary>
	public virtual bool canPlant(string season){
		return season.ToLower() == this.season.ToString().ToLower();
	}
	
	/// <summary>
	/// imageIndex indexes ObjectLibery.Seeds directly; an out-of-range index throws.
	/// </summary>
	public static string getSeedDetail(int imageIndex,int amount){
		ObjectLibery objLib =(ObjectLibery) GameObject.Find("ObjectLibery").GetComponent(typeof(ObjectLibery));
		Seed seed = (Seed) (objLib.Seeds[imageIndex].GetComponent(typeof(Seed)));
		return "Seed name: "+objLib.Seeds[imageIndex].name+"\n"+"Plant in season: "+seed.season+"";
	}
	
	public static string createSeedMessage(Seed seed){
		// The matching template comes from Localization, then {name} and {season} are replaced;
		// the seed's Name must be a numeric string, parsed as the string index for its idName.
		string msg = Localization.getString("seed","#matching",1);
		msg = msg.Replace("{name}",Localization.getString("seed",seed.GetIDName(),int.Parse(seed.GetName())));
		msg = msg.Replace("{season}",Localization.getString("season",seed.season.ToString(),1));
		return msg;
	}
}
