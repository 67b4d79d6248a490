/*
 * Holds the orders for one season, with XML attributes mapping the season to a name attribute and
 * the list to Orders/Order elements. Orders are drawn at random, optionally skipping one banned
 * order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class OrderSeason{
	[System.Xml.Serialization.XmlAttributeAttribute("name")]
	public GameLibery.Season season;
	[System.Xml.Serialization.XmlArrayAttribute("Orders"),System.Xml.Serialization.XmlArrayItemAttribute("Order")]
	public List<Order> orders;
		
	public OrderSeason(){
		this.orders = new List<Order>();
	}
	public OrderSeason(GameLibery.Season season){
		this.orders = new List<Order>();
		this.season = season;
	}

	#region Method

	public virtual Order getSomeOrder(){
		// Random.Range with int arguments excludes the upper bound, so ran lies in 0..Count-1; an
		// empty list makes the indexing throw.
		int ran = Random.Range(0, this.orders.Count);
		return this.orders[ran];
	}
	/// <summary>
	/// Re-rolls until a different order is drawn; a single order is returned even if it is banOrder.
	/// </summary>
	public virtual Order getSomeOrder(Order banOrder){
		int ran = Random.Range(0, this.orders.Count);
		// Equality is by reference, since Order defines no Equals, so a copy of banOrder with
		// equal content is not skipped.
		if(banOrder == this.orders[ran] && this.orders.Count > 1)//Ban
			return getSomeOrder(banOrder);
		return this.orders[ran];
	}
	public virtual void AddOrder(Order order){
		this.orders.Add(order);
	}
	public virtual bool RemoveOrder(Order order){
		// Removes only the first reference-equal match and reports whether one was found.
		for(int i=0;i<this.orders.Count;i++){
			if(this.orders[i] == order){
				this.orders.RemoveAt(i);
				return true;
			}
		}
		return false;
	}	

	public virtual bool RemoveOrderAt(int index){
		// A bad index is logged as a warning and reported as false instead of throwing.
		try{
			this.orders.RemoveAt(index);
			return true;
		}catch(System.ArgumentOutOfRangeException e){
			Debug.LogWarning(e);
		}
		return false;
	}
	#endregion
	#region setter-getter
	public virtual void setOrders(List<Order> orders){
		this.orders = orders;
	}
	public virtual List<Order> getOrders(){
		return this.orders;
	}
	#endregion
}
