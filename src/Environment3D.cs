/*
 * Environment piece that, when broken, spawns its brokeModel at its own position and then destroys
 * its own game object.
 */
using UnityEngine;

[System.Serializable]
public class Environment3D : ItemObject {
	
	public GameLibery.BreakType breakType;
	public GameObject brokeModel;
	
	public Environment3D(){}
	public Environment3D(int imageIndex , GameLibery.BreakType breakType ) : base(imageIndex) {
		this.breakType = breakType;
	}
	
	public override void PlayBroke(){
		GameObject broke = (GameObject) Object.Instantiate(brokeModel, transform.position , Quaternion.identity);
		
		Destroy(this.gameObject);
	}
	
}
