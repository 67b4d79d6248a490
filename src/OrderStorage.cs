/*
 * Loads order data from two XML resources: fame thresholds per level for factory and cooperative
 * orders, season-grouped order groups for each, and the message keys for complete and fail alerts.
 * The random methods draw an order for a named season from the matching group and set its
 * countdown. Load has to run first: the constructor leaves the threshold lists and groups empty
 * and the alert keys null, so the draw and text methods have nothing to work on before it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

[System.Serializable]
public class OrderStorage {
	public List<int> FameFacUpLevel;
	public List<int> FameCoopUpLevel;
	public OrderGroup facOrder;//For factory
	/// <summary>
	/// Index 0 holds the complete-order message key and index 1 the fail-order key, both numeric
	/// strings filled by Load.
	/// </summary>
	public string[] facAlertText;
	public string[] coopAlertText;
	public OrderGroup cooperOrder;//For cooperative
	public string lastRandomDate; //DD-MM-YYYY
	
	public OrderStorage(){
		this.FameFacUpLevel=new List<int>();
		this.FameCoopUpLevel=new List<int>();
		this.facOrder=new OrderGroup();
		this.facAlertText = new string[2];
		this.coopAlertText = new string[2];
		this.cooperOrder=new OrderGroup();
	}
	
	/// <summary>
	/// True when a threshold exists at index lvl and oldFame is strictly above it; an lvl past the
	/// list gives false. Any type other than Factory uses the cooperative thresholds.
	/// </summary>
	public virtual bool UpLevel(int oldFame,int lvl,PlayerOrder.OrderType type){
		if(type == PlayerOrder.OrderType.Factory){
			if( (lvl<FameFacUpLevel.Count) && (FameFacUpLevel[lvl] < oldFame))
				return true;
		}else{
			if( (lvl<FameCoopUpLevel.Count) && (FameCoopUpLevel[lvl] < oldFame))
				return true;
		}
		return false;
	}
	/// <summary>
	/// Counts the factory thresholds from currentLvl onward that fame reaches, without stopping at
	/// the first unmet one: thresholds [10,20,40], currentLvl 1 and fame 25 check 20 and 40 and
	/// return 1. A currentLvl past the list returns 0.
	/// </summary>
	public virtual int UpFactoryLevel(int fame,int currentLvl){
		int count=0;
		if(currentLvl < FameFacUpLevel.Count){
			for(int i=currentLvl;i<FameFacUpLevel.Count;i++){
				if(fame >= FameFacUpLevel[i])
					count++;
			}
		}
		return count;
	}
	/// <summary>
	/// Case-insensitive; any other name maps to (Season)(-1), as GameLibery.convertSeason does.
	/// </summary>
	public virtual GameLibery.Season convertSeason(string season){
		// A null season throws at ToLower.
		switch(season.ToLower()){
			case "summer":return GameLibery.Season.Summer;
			case "rainy":return GameLibery.Season.Rainy;
			case "winter":return GameLibery.Season.Winter;
		}
		return (GameLibery.Season)(-1);
	}
	
	#region oper
	public virtual Order getSomeFactoryOrder(GameLibery.Season season){
		return this.facOrder.getSomeOrder(season);
	}

	public virtual Order getSomeCooperativeOrder(GameLibery.Season season){
		return this.cooperOrder.getSomeOrder(season);
	}
	#endregion

	#region Random Method
	/// <summary>
	/// The countdown becomes 30 - dayOfMonth, so day 12 gives 18 and day 30 or later gives 0
	/// through the clamp. The returned order is the instance stored in facOrder, so its countdown
	/// changes there too; an unmatched season yields null and setCountdown then throws
	/// NullReferenceException.
	/// </summary>
	public virtual Order RandomFactoryOrder(string season, int dayOfMonth){
		Order order = this.getSomeFactoryOrder(this.convertSeason(season));
		order.setCountdown(30 - dayOfMonth);
		return order;
	}
	
	public virtual Order RandomCooperativeOrder(string season){
		Order order = this.getSomeCooperativeOrder(this.convertSeason(season));
		
		// Cooperative orders always get a fixed seven-day countdown.
		order.setCountdown(7);
		
		return order;
	}
	#endregion
	
	#region Text Method - - ตัวแปรข้อความเตือนสถานะเควส
	/// <summary>
	/// The alert text is a numeric string parsed as the string index under orderMessage; any type
	/// other than Factory reads the cooperative key.
	/// </summary>
	public virtual string getCompleteOrderText(PlayerOrder.OrderType type){
		if(type == PlayerOrder.OrderType.Factory)
			return Localization.getString("orderMessage","factory",int.Parse(this.facAlertText[0]));
		return Localization.getString("orderMessage","cooperative",int.Parse(this.coopAlertText[0]));
	}
	
	
	/// <summary>
	/// Index 1 of each alert array holds the fail key.
	/// </summary>
	public virtual string getFailOrderText(PlayerOrder.OrderType type){
		if(type == PlayerOrder.OrderType.Factory)
			return Localization.getString("orderMessage","factory",int.Parse(this.facAlertText[1]));
		return Localization.getString("orderMessage","cooperative",int.Parse(this.coopAlertText[1]));
	}
	#endregion
	
	#region Load
	/// <summary>
	/// Appends to the fame lists without clearing them, so a second call duplicates the thresholds.
	/// A missing resource leaves textAsset null and reading its text throws.
	/// </summary>
	public virtual void Load(){
		TextAsset textAsset = (TextAsset) Resources.Load(DataPath.OrdersPath); 
		XmlDocument xmlDoc = new XmlDocument();
		// A null XmlResolver stops external DTDs and entities named in the resource text from
		// being fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textAsset.text);
		
		XmlNode slot = null;
		// Searches the top-level nodes for OrderStorage, passing over a declaration; if none
		// matches, slot stays null and the next loop throws.
		for(int i=0;i<xmlDoc.ChildNodes.Count;i++){
			if( xmlDoc.ChildNodes[i].Name == "OrderStorage") {
				slot = xmlDoc.ChildNodes[i];
				break;
			}
		}
		
		// Unknown child elements are ignored; FactoryOrders and CooperativeOrders replace the
		// groups built by the constructor.
		for(int i=0;i<slot.ChildNodes.Count;i++){
			XmlNode meta = slot.ChildNodes[i];
			
			if(meta.Name == "FameFacUpLevel"){
				for(int j=0;j<meta.ChildNodes.Count;j++){
					this.FameFacUpLevel.Add(int.Parse(meta.ChildNodes[j].InnerText));
				}
			}else if(meta.Name == "FameCoopUpLevel"){
				for(int j=0;j<meta.ChildNodes.Count;j++){
					this.FameCoopUpLevel.Add(int.Parse(meta.ChildNodes[j].InnerText));
				}
			}else if(meta.Name == "FactoryOrders"){
				this.facOrder = this.LoadOrderGroup(meta);
			}else if(meta.Name == "CooperativeOrders"){
				this.cooperOrder = this.LoadOrderGroup(meta);
			}
		}
		
		textAsset = (TextAsset) Resources.Load(DataPath.OrderMessagePath); 
		xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textAsset.text);
		
		// The message file's root element must be its first node, since FirstChild is taken as is,
		// without the name search used above.
		slot = xmlDoc.FirstChild;
		
		for(int i=0;i<slot.ChildNodes.Count;i++){
			XmlNode meta = slot.ChildNodes[i];
			// Inside factory and cooperative, CompleteOrder fills index 0 and FailOrder index 1;
			// other elements are skipped.
			if(meta.Name == "factory"){
				for(int j=0;j<meta.ChildNodes.Count;j++){
					string name = meta.ChildNodes[j].Name;
					if(name == "CompleteOrder")
						this.facAlertText[0] = meta.ChildNodes[j].InnerText;
					else if(name == "FailOrder")
						this.facAlertText[1] = meta.ChildNodes[j].InnerText;
				}
			}else if(meta.Name == "cooperative"){
				for(int j=0;j<meta.ChildNodes.Count;j++){
					string name = meta.ChildNodes[j].Name;
					if(name == "CompleteOrder")
						this.coopAlertText[0] = meta.ChildNodes[j].InnerText;
					else if(name == "FailOrder")
						this.coopAlertText[1] = meta.ChildNodes[j].InnerText;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the group's first child is read; each of its children is one season block.
	/// </summary>
	private OrderGroup LoadOrderGroup(XmlNode group){
		OrderGroup orderGroup = new OrderGroup();
		
		XmlNode seasonGroups = group.FirstChild;
		for(int j=0;j<seasonGroups.ChildNodes.Count;j++){
			orderGroup.AddOrder(this.LoadSeasonGroup(seasonGroups.ChildNodes[j]));
		}
		return orderGroup;
	}
	
	private OrderSeason LoadSeasonGroup(XmlNode seasonNode){
		// The season comes from the name attribute through GameLibery.convertSeason; a missing
		// attribute throws NullReferenceException.
		OrderSeason os = new OrderSeason(GameLibery.convertSeason(seasonNode.Attributes["name"].Value));
		
		// Orders are the children of the season's first child element, and the built list replaces
		// the empty one from the constructor.
		XmlNode orders = seasonNode.FirstChild;
		List<Order> orderList = new List<Order>();
		for(int j=0;j<orders.ChildNodes.Count;j++){
			orderList.Add(this.LoadOrders(orders.ChildNodes[j]));
		}
		os.setOrders(orderList);
		
		return os;
	}
	
	/// <summary>
	/// Element names match Order's fields. Level values are appended in document order, so the
	/// first amountOnLevel child becomes level 1; unknown elements are skipped and a non-numeric
	/// value throws FormatException.
	/// </summary>
	private Order LoadOrders(XmlNode node){
		Order nOrder=new Order();
		for(int j=0;j<node.ChildNodes.Count;j++){
			XmlNode meta = node.ChildNodes[j];
			string name = meta.Name;
			if(name == "factoryName"){
				nOrder.setFactoryName(meta.InnerText);
			}else if(name == "message"){
				nOrder.setMessage( meta.InnerText);
			}else if(name == "productName"){
				nOrder.setProductName(meta.InnerText);
			}else if(name == "amountOnLevel"){
				for(int l=0;l<meta.ChildNodes.Count;l++){
					nOrder.AddAmount(int.Parse(meta.ChildNodes[l].InnerText));
				}
			}else if(name == "rewordOnLevel"){
				for(int l=0;l<meta.ChildNodes.Count;l++){
					nOrder.AddReward(int.Parse(meta.ChildNodes[l].InnerText));
				}
			}else if(name == "penaltyOnLevel"){
				for(int l=0;l<meta.ChildNodes.Count;l++){
					nOrder.AddPenalty(int.Parse(meta.ChildNodes[l].InnerText));
				}
			}else if(name == "countdown"){
				nOrder.setCountdown(int.Parse(meta.InnerText));
			}
		}
		return nOrder;
	}
	#endregion
}
