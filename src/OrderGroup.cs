/*
 * Groups orders by season as a list of OrderSeason; getSomeOrder picks a random order from the
 * first OrderSeason whose season matches, and returns null if none does.
 */
using System.Collections.Generic;

[System.Serializable]
public class OrderGroup {
	public List<OrderSeason> orderSeason;
	
	public OrderGroup(){
		this.orderSeason = new List<OrderSeason>();
	}
		
	public virtual int Count(){
		return this.orderSeason.Count;
	}
	
	public virtual void RemoveAt(int index){
		this.orderSeason.RemoveAt(index);
	}
		
	public virtual void AddOrder(OrderSeason os){
		this.orderSeason.Add(os);
	}
	
	public virtual Order getSomeOrder(GameLibery.Season season){
		for(int i=0;i<this.orderSeason.Count;i++){
			if(this.orderSeason[i].season == season)
				return this.orderSeason[i].getSomeOrder();
		}
		return null;
	}
}
