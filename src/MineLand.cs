/*
 * Acts as a mine tile that a hoe digs. A dig swaps its material from materials[0] to materials[1],
 * and if the tile is flagged returnable, hands the player one random special item. The flag is
 * then cleared, so a tile pays out at most once until it is made returnable again.
 */
using UnityEngine;

[RequireComponent (typeof (Interactable))]
[System.Serializable]
public class MineLand : MonoBehaviour {
	public int landIndex;
	public Material[] materials;
	public string[] returnItem;
	private bool dig;
	private bool returnable;
	
	// Use this for initialization
	public virtual void Start (){
		if(dig){
			this.renderer.material = materials[1];
		}else{
			this.renderer.material = materials[0];
		}
	}
	
	public virtual void Dig (){
		dig = true;
		this.renderer.material = materials[1];
		if(returnable){
			ObjectLibery objectLibery = (ObjectLibery)GameObject.Find("ObjectLibery").GetComponent(typeof(ObjectLibery));
			// The int Range leaves out Length, so any entry of returnItem can be picked and the
			// index stays in bounds.
			int index = objectLibery.IndexOfSpecial(returnItem[Random.Range(0,returnItem.Length)]);
			GameObject returnObject = objectLibery.getObject(index, GameLibery.ObjectType.Special);
			((CharacterAction)GameObject.Find("Player").GetComponent(typeof(CharacterAction))).CarryNewItem(returnObject);
			returnable = false;
		}
	}
	
	/// <summary>
	/// Resets both the dug look and the payout flag; MineLandController calls this before handing
	/// out new payouts.
	/// </summary>
	public virtual void Refresh (){
		setDig(false);
		this.renderer.material = materials[0];
		setReturnable(false);
	}
	
	//~~~~~~~~~~~~~
	//~ INTERFACE
	//~~~~~~~~~~~~~
	
	public virtual void InteractWith (string action ){
		// Only the hoe action does anything; other actions are ignored.
		switch(action){
		case "hoe": Dig();
			break;
		}
	}
	
	//~~~~~~~~~~~~~
	public virtual bool IsDig(){
		return dig;
	}
	public virtual void setDig(bool dig){
		this.dig = dig;
	}
	public virtual void setReturnable(bool returnable){
		this.returnable = returnable;
	}
	public virtual bool IsReturnable(){ 
		return returnable;
	}
}
