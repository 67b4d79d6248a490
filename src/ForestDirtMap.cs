/*
 * Forest plot that grows a seasonal product from ForestLibery, which the player can take into the
 * bag or break with a sickle. Born decides the plot's content: a set objectIndex restores that
 * product, a plot in random mode rolls a new product at most once per game day, and a plot with
 * neither destroys itself. RemoveCurrentObject puts the plot back into random mode and records
 * today as the last roll, so Born grows nothing more until the day changes. The collider is solid
 * while a product is attached and becomes a trigger once it is taken.
 */
using UnityEngine;

[System.Serializable]
public class ForestDirtMap : MonoBehaviour {
	
	public int index;
	
	private ForestLibery forestLibery;
	private TimeManager timeM;
	public int objectIndex = -1;
	private string season;
	private GameObject CurrentObject;
	
	private bool isRandom = false;
	/// <summary>
	/// -1 means the plot has never rolled; the getter and setter let the date be read back and
	/// restored.
	/// </summary>
	private int lastRandomDate = -1;
	public float dropDelay = 0.6f;
	
	public virtual void Awake(){
		forestLibery = (ForestLibery) GameObject.FindGameObjectWithTag("ForestLibery").GetComponent(typeof(ForestLibery));
		timeM = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));	
	}
	
	public virtual void Born(){
		season = timeM.getSeason();
		if(objectIndex != -1){
			
			// objectIndex indexes the current season's product list in ForestLibery.
			CurrentObject = (GameObject) Object.Instantiate(forestLibery.GetProduct(season, objectIndex),transform.position,Quaternion.identity);
			CurrentObject.name = CurrentObject.name.Replace("(Clone)",string.Empty);
			InsertProduct(CurrentObject);
		}
		else if(isRandom){
			// Example: a product taken on day 5 stores 5 here, so Born does nothing for the rest
			// of day 5 and rolls again on day 6.
			if(lastRandomDate != timeM.getDay()){
				lastRandomDate = timeM.getDay();
				objectIndex = randomProductIndex();
				// A season without products grows nothing; the plot rolls again the next day.
				if(objectIndex != -1){
					CurrentObject = (GameObject) Object.Instantiate(forestLibery.GetProduct(season, objectIndex),transform.position,Quaternion.identity);
					CurrentObject.name = CurrentObject.name.Replace("(Clone)",string.Empty);
					InsertProduct(CurrentObject);
					// Random mode stays off until the product is removed again.
					doRandom(false);
				}
			}
		}
		else{
			Destroy(this.gameObject);
		}
	}
	
	public virtual bool hasProduct(){
		if(transform.childCount == 0)		
			return false;
		return true;
	}
	
	public virtual void RemoveCurrentObject(){
		if(transform.childCount != 0){
			Object.Destroy(CurrentObject);	
			objectIndex = -1;
			doRandom(true);
			lastRandomDate = timeM.getDay();
			transform.collider.isTrigger = true;
		}
	}
	
	/// <summary>
	/// Only "Product"-tagged objects are attached, and only to an empty plot; the object is moved
	/// onto the plot's position.
	/// </summary>
	public virtual bool InsertProduct(GameObject obj){
		if(obj.tag == "Product"){
			if(transform.childCount == 0){
				transform.collider.isTrigger = false;
				
				obj.transform.position = transform.position;
				obj.transform.parent = transform;
				return true;
			}
		}
		return false;
	}
	
	public virtual GameObject GetProduct(){
	
		if(CurrentObject != null)
			return CurrentObject;
		
		return null;
	}

	/// <summary>
	/// An empty seasonal list or an unknown season gives -1.
	/// </summary>
	public virtual int randomProductIndex(){
		// Random.Range with int arguments excludes the maximum, so a list of 3 yields 0 to 2;
		// season names must match these strings exactly.
		string tempType = season.ToString();
		switch(tempType){
		case "Summer":
			
			if(forestLibery.SummerProducts.Length == 0)
				return -1;
			return Random.Range(0 , forestLibery.SummerProducts.Length );
		case "Winter":
			
			if(forestLibery.WinterProducts.Length == 0)
				return -1;
			return Random.Range(0 , forestLibery.WinterProducts.Length );
		case "Rainy":
			
			if(forestLibery.RainyProducts.Length == 0)
				return -1;
			return Random.Range(0 , forestLibery.RainyProducts.Length );
		}
		return -1;
	}
	
	public virtual void doRandom(bool doRan){
		isRandom = doRan;	
	}
	
	public virtual bool IsRandom(){
		return isRandom;
	}
	
	public virtual int GetIndex(){
		return index;	
	}
	
	public virtual void SetIndex(int index){
		this.index = index;
	}
	
	public virtual void SetLastRandomDate(int date){
		lastRandomDate = date;	
	}
	
	public virtual int GetLastRandomDate(){
		return lastRandomDate;	
	}
	
	/// <summary>
	/// "none" moves the product into the bag, while "sickle" plays the product's break effect; both
	/// then clear the plot and rearm the daily roll.
	/// </summary>
	public virtual void InteractWith(string action){
		if(action == "none"){
			PlayerBag playerBag = GameObject.Find("PlayerBag").GetComponent("PlayerBag") as PlayerBag;
			playerBag.AddItem(GetProduct());
			RemoveCurrentObject();
		}
		
		if(action == "sickle"){
			Product prod = (Product) GetProduct().GetComponent(typeof(Product));
			prod.PlayBroke();
			RemoveCurrentObject();
		}
	}
}
