/*
 * An ItemObject tagged with a garden, farm or forest type and an optional packed Product; Start
 * does nothing.
 */
using UnityEngine;

[System.Serializable]
public class Plant : ItemObject {
	public enum PlantType{
		Garden,
		Farm,
		Forest,
	}
	public PlantType plantType; //Type of plant
	public Product product; //Product if pack it
	
	public Plant(){}
	public Plant(int imageIndex,PlantType type) : base(imageIndex){
		this.plantType = type;
	}
	
	#region Update
	public virtual void Start(){
		
	}
	#endregion
}
