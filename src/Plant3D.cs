using UnityEngine;

[System.Serializable]
public class Plant3D : MonoBehaviour {
	//carrot tomate
	public string plantName;
	public GameLibery.PlantType PlantType;
	public GameLibery.Season season;
	public GameObject fruit;
	public int fruitAmount;
	public int fruitAmountPerTime;

	/// <summary>
	/// [End game] CurrnetPlant > PlantTime
	/// </summary>
	//food must wait for these time.
	public int plantTime;

	/// <summary>
	/// [---------------->] But it can not pass : 0 - PlantDelay (cantPassAfter + 4)
	/// </summary>
	public int curPlantTime;

	/// <summary>
	/// [cantPassAfter]
	/// CurrnetPlant "Hit Plant"
	/// food must wait for these time.
	/// </summary>
	public int cantPassAfter;

	/// <summary>
	/// [Event 2] isWatering.
	/// 
	/// When day Switch.
	/// </summary>
	public bool isWatering;
	
	/// <summary>
	/// [Event 1] Counter if player not being watering.
	/// food must wait for these time.	
	/// </summary>
	public int UnwateringCount;

	/// <summary>
	/// [Event 3] if it's true player can't get a product in thier hands.
	/// 
	/// Check that condition if player not being watering in 3 days (UnwateringCount)
	/// </summary>
	public bool isDeath;

	
	//still Grow?
	public bool Growthable;
	
	public GameObject[] GrowthModel;
	public GameObject DeathModel;
	public GameObject UndeathModel;
	private int modelIndex;
	private DirtMap dirtParent;
	private GameObject curModel;
	private GameObject fadeModel;
	private bool inFadeOut;
	private float fadeDieDelay = 0.6F;
	private TimeManager timeMg;
	
	public Plant3D(){
		season = GameLibery.Season.Summer;
		Growthable = true;
	}
	
	// Use this for initialization
	public virtual void Start (){
		timeMg = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
		
		GameObject tmpModel = null;
		//Grass > 0-100 object: Grass1
		if(GrowthModel[0].name.ToLower().Contains("grass")){
			tmpModel = (GameObject)Instantiate(GrowthModel[0],transform.position, Quaternion.identity);
			tmpModel.transform.parent = transform;
			tmpModel.transform.position = transform.position;
			tmpModel.name = tmpModel.name.Replace("(Clone)",string.Empty);
			curModel = tmpModel;
			
		}else{
			//NearlyPlant > null > tomato
			if(timeMg.getSeason() == season.ToString()){
				//isAlive > true
				if(!isDeath){
					if(transform.parent != null && dirtParent == null){
						dirtParent = (DirtMap)transform.parent.GetComponent(typeof(DirtMap));
					}
					CreateTree();
				//Show Alive Tombstone	
				} else{
					tmpModel = (GameObject)Instantiate(DeathModel,transform.position, Quaternion.identity);
					AniFadeOutAndDestory aniObject = (AniFadeOutAndDestory)tmpModel.GetComponent(typeof(AniFadeOutAndDestory));
					aniObject.Play(false);
					tmpModel.transform.parent = transform;
					tmpModel.transform.position = transform.position;
					tmpModel.name = tmpModel.name.Replace("(Clone)",string.Empty);
					curModel = tmpModel;
				} 
			}	
		}
	}
	
	public virtual void CreateTree(){
		//Create stage of plant
		GameObject tmpModel = null;
		// Dies after three unwatered days or three days past plantTime.
		if(UnwateringCount < 3 &&  curPlantTime < plantTime+3){
			modelIndex = 0;
			if(curPlantTime > plantTime){
				modelIndex = GrowthModel.Length - 1;
			}else if (curPlantTime!=0){
				// Scales the growth to the model index. Example: 4 models, plantTime 6,
				// curPlantTime 3 gives (3)*(0.5) = 1.5, truncated to 1.
				modelIndex = (int)((GrowthModel.Length-1) * (((curPlantTime*1F)/(plantTime))) *1F);
				if(modelIndex<0){
					modelIndex = 0;
				}
			}else{
				modelIndex = 0;
			}
			//Plant grow up to max need hit count
			if(modelIndex <= GrowthModel.Length-1){
				tmpModel = (GameObject)Instantiate(GrowthModel[modelIndex],transform.position, Quaternion.identity);
			}
		//Plant death
		}else{
			tmpModel = (GameObject)Instantiate(DeathModel,transform.position, Quaternion.identity);
			isDeath = true;
		}
		
		tmpModel.transform.parent = transform;
		tmpModel.transform.position = transform.position;
		tmpModel.name = tmpModel.name.Replace("(Clone)",string.Empty);
		curModel = tmpModel;
	}
	
	public virtual void PlayDie(){
		Destroy(curModel);
		if(isDeath){
			curModel = (GameObject)Instantiate(DeathModel,transform.position, Quaternion.identity);
		}else{
			curModel = (GameObject)Instantiate(UndeathModel,transform.position, Quaternion.identity);
		}
		AniFadeOutAndDestory dieObject = (AniFadeOutAndDestory)curModel.GetComponent(typeof(AniFadeOutAndDestory));
		dieObject.Play(true);
	}
	
	public virtual void Watering(){
		Debug.Log("Plant watering!");
		isWatering = true;
	}
	
	public virtual bool IsDeath(){
		return isDeath;
	}
	
	public virtual bool IsRelatePlant(){
		return curPlantTime >= plantTime;
	}
	
	public virtual void GoFutureUpdate(int day){
		if(Growthable){
			//NearPlant
			if(timeMg.getSeason() == season.ToString()){
				if(!isDeath){
					//GoFutureDay
					switch(day){
						//Go future one days
						case 1:
						if(isWatering){
							curPlantTime++;
							UnwateringCount = 0;
							isWatering = false;
						}else{
							// A single-day step never sets isDeath here; CreateTree marks death
							// when the count reaches 3.
							UnwateringCount++;
							isWatering = false;
						}
						break;
						case 0:
						break;
						
						//Jump into future + two days
						default:
						//Watering
						if(isWatering){
							curPlantTime++;
							UnwateringCount += day - 1;
							isWatering = false;
						//Not Watering
						}else{
							UnwateringCount += day;
							if(UnwateringCount >= 3){
								isDeath = true;
							}
						}
						isWatering = false;
						break;
					}
					//Clear all model plant after update
					if(transform.childCount != 0){
						// Only the first child is removed, so the model must be the sole child.
						Destroy(transform.GetChild(0).gameObject);
					}
					CreateTree();
				}
			//APart	
			}else{
				if(transform.childCount != 0){
					Destroy(transform.GetChild(0).gameObject);
				}
			}	
		}
	}
	
	// Update is called once per frame
	public virtual void Update (){
		if(inFadeOut){
			
			// Color takes 0 to 1 values, so 255 means full intensity on RGB. Alpha drops to zero
			// over fadeDieDelay seconds.
			fadeModel.renderer.material.color = new Color(255,255,255,
				fadeModel.renderer.material.color.a - (Time.deltaTime/fadeDieDelay));
			if(!(fadeModel.renderer.material.color.a>0))
				dirtParent.RemoveCurrentObject();
		}
	}
	
	//~~~~~~~~~~~~~
	//~ INTERFACE
	//~~~~~~~~~~~~~
	
	public virtual GameObject GetProduct(){
		if(isDeath){
			return null;
		}
		return fruit;
	}
	
	//~~~~~~~~~~~~~
	
	public virtual bool canPlant(string season){
		return (season.ToLower() == this.season.ToString().ToLower());
	} 

}
