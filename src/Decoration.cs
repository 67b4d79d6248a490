/*
 * Turns on decoration objects when the scene starts, one for each purchase flag read from the
 * ShopToolsData component on the object named ShopTools. An object whose flag is false is left in
 * whatever active state it already had.
 */
using UnityEngine;
using System;

[Serializable]
public class Decoration : MonoBehaviour {
	public GameObject Flower1;
	public GameObject Flower2;
	public GameObject HayStack;
	public GameObject Cart;
	public GameObject WindMill;
	
	private ShopToolsData decorData;
	
	public virtual void Start()
	{
		decorData = (ShopToolsData)GameObject.Find("ShopTools").GetComponent(typeof(ShopToolsData));
		if (decorData.haveBuyFlower1)
		{
			this.Flower1.SetActiveRecursively(true);
		}
		if (decorData.haveBuyFlower2)
		{
			this.Flower2.SetActiveRecursively(true);
		}
		if (decorData.haveBuyHayStack)
		{
			this.HayStack.SetActiveRecursively(true);
		}
		if (decorData.haveBuyCart)
		{
			this.Cart.SetActiveRecursively(true);
		}
		if (decorData.havebuyWindMill)
		{
			this.WindMill.SetActiveRecursively(true);
		}
	}
	public virtual void Main(){}
}
