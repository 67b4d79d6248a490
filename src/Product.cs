/*
 * An ItemObject that is a priced product; the constructor truncates float buy and sell into int
 * Price and Sell (2.9 becomes 2), and PlayBroke swaps it for a fading broken model when its parent
 * is named like a forest plot.
 */
using UnityEngine;

[System.Serializable]
public class Product : ItemObject{
	public GameObject brokeModel;
	public Product(){}
	public Product(int imageIndex, float sell, float buy) : base(imageIndex){
		this.SetPrice((int) buy);
		this.SetSell((int) sell);
	}
	
	public virtual void PlayBroke(){
		if(this.brokeModel != null){
			if(this.transform.parent != null && this.transform.parent.name.Contains("ForestLand")){
				AniFadeOutAndDestory af = (AniFadeOutAndDestory) ((GameObject) GameObject.Instantiate(brokeModel,this.transform.position,Quaternion.identity)).GetComponent(typeof(AniFadeOutAndDestory));
				
				af.Play(true);
				Destroy(this.gameObject);
			}
		}else{
			Debug.LogError("Can call 'PlayBroke()' when product is on ForestLand only!");
		}
	}
}
