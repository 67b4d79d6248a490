/*
 * Describes one delivery order: a factory name, a numeric message key, a product, and three
 * parallel per-level lists of required amount, reward and penalty, plus a day countdown that
 * setCountdown never lets go below zero. The Add methods fill the lists in level order while
 * loading, and the getters then read them by level.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class Order{
	public string factoryName;
	public string message;
	public string productName;
	public List<int> amountOnLevel;
	public List<int> rewordOnLevel;
	public List<int> penaltyOnLevel;
	public int countdown;

	public Order(){
		if(countdown<0)
			countdown=0;
		this.amountOnLevel = new List<int>();
		this.rewordOnLevel = new List<int>();
		this.penaltyOnLevel = new List<int>();
	}
	#region IS
	/// <summary>
	/// Indexes amountOnLevel by lvl as given (zero-based), while the getters below subtract one;
	/// true when the stored amount is at least amount.
	/// </summary>
	public virtual bool IsPass(int lvl,int amount){
		return this.amountOnLevel[lvl] >= amount;
	}
	public virtual bool IsTimeOut(){
		return this.countdown <= 0;
	}
	#endregion

	#region Setter
	public virtual void setFactoryName(string name){
		this.factoryName = name;
	}
	public virtual void setMessage(string mes){
		this.message = mes;
	}
	public virtual void setProductName(string name){
		this.productName = name;
	}

	public virtual void setAmount(int lvl,int amount){
		this.amountOnLevel[lvl] = amount;
	}
	public virtual void setReward(int lvl,int reward){
		this.rewordOnLevel[lvl] = reward;
	}
	public virtual void setPenalty(int lvl,int penalty){
		this.penaltyOnLevel[lvl] = penalty;
	}
	public virtual void setCountdown(int cd){
		this.countdown = cd;
		// Clamps negatives, so -5 is stored as 0 and IsTimeOut then reports true.
		if(this.countdown < 0)
			this.countdown = 0;
	}
	#endregion
	
	#region Getter
	public virtual string getFactoryName(){
		return this.factoryName;
	}
	public virtual string getMessage(){
		return this.message;
	}
	public virtual string getMessageWithMatching(int lvl){
		// message holds a number, parsed as the index of the order string under factoryName;
		// int.Parse throws FormatException if it is not numeric.
		string msg = Localization.getString("order",this.factoryName,int.Parse(this.message));
		// When lvl is past the last entry (lvl >= Count), the top amount is used: with three
		// amounts, lvl 3 gives 2 >= 2 and takes the last, while lvl 2 takes index 1.
		if(lvl-1 >= (this.amountOnLevel.Count-1))
			return msg.Replace("{amount}", this.getMaxAmount()+"");
		return msg.Replace("{amount}", this.getAmount(lvl)+"");
	}
	public virtual string getProductName(){
		return this.productName;
	}
	
	/// <summary>
	/// lvl is one-based here: level 1 reads index 0.
	/// </summary>
	public virtual int getAmount(int lvl){
		return this.amountOnLevel[lvl-1];
	}
	/// <summary>
	/// The last entry is the highest level's value; an empty list throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public virtual int getMaxAmount(){
		return this.amountOnLevel[this.amountOnLevel.Count-1];
	}
	
	public virtual int getReward(int lvl){
		return this.rewordOnLevel[lvl-1];
	}
	public virtual int getMaxReward(){
		return this.rewordOnLevel[this.rewordOnLevel.Count-1];
	}
	
	public virtual int getPenalty(int lvl){
		return this.penaltyOnLevel[lvl-1];
	}
	public virtual int getMaxPenalty(){
		return this.penaltyOnLevel[this.penaltyOnLevel.Count-1];
	}
	
	public virtual int getCountdown(){
		return this.countdown;
	}
	#endregion

	#region Method
	/// <summary>
	/// Appends, so calls must come in level order: the nth call fills level n.
	/// </summary>
	public virtual void AddAmount(int val){
		this.amountOnLevel.Add(val);
	}
	
	public virtual void AddReward(int val){
		this.rewordOnLevel.Add(val);
	}
	
	public virtual void AddPenalty(int val){
		this.penaltyOnLevel.Add(val);
	}
	#endregion
}
