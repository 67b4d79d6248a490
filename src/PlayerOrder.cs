/*
 * Tracks the player's order progress: factory and cooperative levels starting at 1, fame, the
 * active and the offered random order of each kind, and season and year bookkeeping. Completing an
 * order adds its level reward to fame and reports the new score, while cancelling subtracts its
 * level penalty, floored at zero. Level lookups fall back to an order's highest tier when the
 * level runs past its lists. The whole object round-trips through XmlSerializer, so its public
 * fields form the save format.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerOrder{
	public enum OrderType{
		Factory,
		Cooperative
	}
	public int coopLevel; //level order cooperative
	public int facLevel;  //level order factory
	public int playerFame; //player fame
	public Order currentFacOrder; //current factory order is run
	public Order currentCoopOrder;// current cooperative order is run
	public Order randomFacOrder; // current random fatory order is show
	public Order randomCoopOrder; // current random cooperative order is show
	public string factoryOrderSeason; //season of is factory order; are control by Date DD-MM-YYYY
	public bool isSendFacOrder; //Flag factory complete
	public int lastYearCheckFac; //Check year complete

	public string lastRandomDate; //DD-MM-YYYY
	
	public PlayerOrder(){
		coopLevel=1;
		facLevel=1;
	}
	
	#region is
	/// <summary>
	/// This is check is order of factory is exist
	/// </summary>
	/// <returns>
	/// The factory order.
	/// </returns>
	public virtual bool hasFactoryOrder(){
		// An order counts only if it has a non-blank factory name, so a default-constructed Order
		// reads as absent.
		return ((currentFacOrder != null) && ((currentFacOrder.getFactoryName() != null) && (currentFacOrder.getFactoryName().Trim() != string.Empty ) ) );
	}
	
	/// <summary>
	/// This is check is order of cooperative is exist
	/// </summary>
	/// <returns>
	/// The cooperative order.
	/// </returns>
	public virtual bool hasCooperativeOrder(){
		return ((currentCoopOrder != null) && ((currentCoopOrder.getFactoryName() != null) && (currentCoopOrder.getFactoryName().Trim() != string.Empty ) ) );
	}
	
	/// <summary>
	/// Has the random factory order.
	/// </summary>
	/// <returns>
	/// The random factory order.
	/// </returns>
	public virtual bool hasRandomFactoryOrder(){
		// The random factory offer is hidden once completeFactoryOrder sets isSendFacOrder; no
		// method of this class sets it back to false.
		return ( (randomFacOrder != null) && (isSendFacOrder == false) && ((randomFacOrder.getFactoryName() != null) && (randomFacOrder.getFactoryName().Trim() != string.Empty ) ) );
	}
	
	/// <summary>
	/// Has the random cooperative order.
	/// </summary>
	/// <returns>
	/// The random cooperative order.
	/// </returns>
	public virtual bool hasRandomCooperativeOrder(){
		return ( (randomCoopOrder != null) && ((randomCoopOrder.getFactoryName() != null) && (randomCoopOrder.getFactoryName().Trim() != string.Empty ) ) );
	}
	#endregion

	#region Complete/Fail/Go Future
	/// <summary>
	/// The reward is read before the order is cleared; a null current order makes getRewardByLevel
	/// throw NullReferenceException, which its catch does not handle.
	/// </summary>
	public virtual int completeFactoryOrder(){
		int reward = this.getRewardByLevel(this.currentFacOrder, OrderType.Factory); //Get Reward
		isSendFacOrder = true;
		AdjustPlayerFame(reward);
		this.currentFacOrder=null;
		return reward;
	}
	public virtual int completeCooperativeOrder(){
		int reward = this.getRewardByLevel(this.currentCoopOrder, OrderType.Cooperative);//Get Reward
		AdjustPlayerFame(reward);
		this.currentCoopOrder=null;
		return reward;
	}
	
	
	public virtual int cancelFactoryOrder(){
		int pen = this.getPenaltyByLevel(this.currentFacOrder, OrderType.Factory);
		// Fame never goes negative: fame 3 with penalty 5 ends at 0, and the full penalty 5 is
		// still returned.
		if(this.playerFame>=pen)
			this.playerFame-=pen;
		else
			this.playerFame=0;
		this.currentFacOrder=null;
		return pen;
	}
	public virtual int cancelCooperativeOrder(){
		int pen = this.getPenaltyByLevel(this.currentCoopOrder, OrderType.Cooperative);
		if(this.playerFame>=pen)
			this.playerFame-=pen;
		else
			this.playerFame=0;
		this.currentCoopOrder=null;
		return pen;
	}
	
	/// <summary>
	/// Both active countdowns drop by day and clamp at 0, so 4 left with day 10 gives 0; the random
	/// offers are left as they are.
	/// </summary>
	public virtual void GoFuture(int day){
		if(this.currentFacOrder != null)
			this.currentFacOrder.setCountdown(this.currentFacOrder.getCountdown() - day);
		if(this.currentCoopOrder != null)
			this.currentCoopOrder.setCountdown(this.currentCoopOrder.getCountdown() - day);
	}
	#endregion
	
	#region Setter
	public virtual void setFactoryOrder(Order order){
		this.currentFacOrder=order;
	}
	public virtual void setCooperativeOrder(Order order){
		this.currentCoopOrder=order;
	}
	public virtual void setCooperativeOrderLevel(int lvl){
		this.coopLevel=lvl;
	}
	public virtual void setFactoryOrderLevel(int lvl){
		this.facLevel=lvl;
	}
	public virtual void setPlayerFame(int fame){
		this.playerFame=fame;
	}
	/// <summary>
	/// Records season in factoryOrderSeason before storing the offer.
	/// </summary>
	public virtual void setRandomFactoryOrder(string season, Order ran){
		this.setLastFactoryOrderSeason(season);
		this.randomFacOrder=ran;
	}
	public virtual void setRandomCooperativeOrder(Order ran){
		this.randomCoopOrder=ran;
	}
	public virtual void setLastFactoryOrderSeason(string season){
		this.factoryOrderSeason=season;
	}
	public virtual void setLastYearCheckFac(int year){
		this.lastYearCheckFac = year;
	}
	#endregion
	
	#region Getter
	public virtual int getCooperativeOrderLevel(){
		return this.coopLevel;
	}
	public virtual int getFactoryOrderLevel(){
		return this.facLevel;
	}
	public virtual int getPlayerFame(){
		return this.playerFame;
	}
	public virtual Order getFactoryOrder(){
		return this.currentFacOrder;
	}
	public virtual Order getCooperativeOrder(){
		return this.currentCoopOrder;
	}
	public virtual Order getRandomFactoryOrder(){
		return randomFacOrder;
	}
	public virtual Order getRandomCooperativeOrder(){
		return randomCoopOrder;
	}
	public virtual string getLastFactoryOrderSeason(){
		return this.factoryOrderSeason;
	}
	public virtual int getLastYearCheckFac(){
		return this.lastYearCheckFac;
	}
	#endregion
	
	#region GetterWithLevel
	/// <summary>
	/// Levels are one-based: level 1 reads index 0 of the order's list. A level past the list, or
	/// level 0, throws ArgumentOutOfRangeException inside Order, which is caught here to return the
	/// last tier: amounts [5,10,20] with level 4 give 20. An empty list still throws from
	/// getMaxAmount.
	/// </summary>
	public virtual int getAmountByLevel(Order order, OrderType orType){
		if(orType == OrderType.Cooperative){ //Is cooperative
			try{
				return order.getAmount(this.coopLevel);
			}catch(System.ArgumentOutOfRangeException){
				return order.getMaxAmount();
			}
		}else{ //Is factory
			try{
				return order.getAmount(this.facLevel);
			}catch(System.ArgumentOutOfRangeException){
				return order.getMaxAmount();
			}
		}
	}
	
	/// <summary>
	/// Same one-based lookup and last-tier fallback as getAmountByLevel, over rewordOnLevel.
	/// </summary>
	public virtual int getRewardByLevel(Order order, OrderType orType){
		if(orType == OrderType.Cooperative){
			try{
				return order.getReward(this.coopLevel);
			}catch(System.ArgumentOutOfRangeException){
				return order.getMaxReward();
			}
		}else{
			try{
				return order.getReward(this.facLevel);
			}catch(System.ArgumentOutOfRangeException){
				return order.getMaxReward();
			}
		}
	}
	
	/// <summary>
	/// Same one-based lookup and last-tier fallback as getAmountByLevel, over penaltyOnLevel.
	/// </summary>
	public virtual int getPenaltyByLevel(Order order, OrderType orType){
		if(orType == OrderType.Cooperative){
			try{
				return order.getPenalty(this.coopLevel);
			}catch(System.ArgumentOutOfRangeException){
				return order.getMaxPenalty();
			}
		}else{
			try{
				return order.getPenalty(this.facLevel);
			}catch(System.ArgumentOutOfRangeException){
				return order.getMaxPenalty();
			}
		}
	}
	#endregion
	
	#region Method
	/// <summary>
	/// No floor is applied here, unlike the cancel methods; each call passes the new total to
	/// GameCenterBinding.reportScore with SystemLib.leaderboardID.
	/// </summary>
	public virtual void AdjustPlayerFame(int val){
		this.playerFame+=val;
		GameCenterBinding.reportScore(this.playerFame,SystemLib.leaderboardID);
	}
	
	/// <summary>
	/// Deletes, then rewrites the file. An IOException from the delete, such as a missing
	/// directory, is only logged and the write is still attempted.
	/// </summary>
	public virtual void Save(string path){
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerOrder));
		TextWriter textWriter = null;
		try{
			File.Delete(path);
		}catch(IOException){
			Debug.Log("File not found at \""+path+"\"");
		}
		textWriter = new StreamWriter(path);
		serializer.Serialize(textWriter,this);		
		textWriter.Close();
	}
	
	/// <summary>
	/// Returns a new PlayerOrder rather than filling this one, so the caller must keep the result.
	/// The StreamReader opens and closes the file as a readability check before the FileStream
	/// opens it; a missing file is an IOException, logged, and gives null. Malformed XML throws
	/// InvalidOperationException from Deserialize, which is not caught.
	/// </summary>
	public virtual PlayerOrder Load(string path){
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerOrder));
		Stream stream = null;
		try{
			StreamReader reader = new StreamReader(path);
			reader.Close();
			stream = new FileStream(path,FileMode.Open);
			PlayerOrder po = (PlayerOrder)serializer.Deserialize(stream);
			stream.Close();
			return po;
		}catch(IOException){
			Debug.Log("Plant data file not found at \""+path+"\"");
		}finally{
			// Closes the stream on every path; a second Close after success has no effect.
			if(stream != null)
				stream.Close();
		}
		return null;
	}
	#endregion
}
