/*
 * Holds one season's tornado settings: chance percentage, damage range and the cooldown set after
 * it strikes.
 */
using UnityEngine;

[System.Serializable]
public class Tornado {
	public GameLibery.Season season;
	public int chance;
	public int[] destoryRange;
	public int tornadoDelay;
	
	//Tornado
	public Tornado(){
		destoryRange = new int[2];
	}
	
	public virtual int GetDestoryPercent(){
		// The int Range leaves out its maximum, so a range of 20 and 40 gives 20 to 39.
		return Random.Range(destoryRange[0], destoryRange[1]);
	}
	
	public virtual GameLibery.Season getSeason(){
		return this.season;
	}

	public virtual void setSeason(GameLibery.Season season){
		this.season = season;
	}

	public virtual int getDestoryRange(int index){
		return this.destoryRange[index];
	}
	
	/// <summary>
	/// Returns the array itself, so changes made through it change this tornado's range.
	/// </summary>
	public virtual int[] getDestoryRange(){
		return this.destoryRange;
	}

	public virtual void setDestoryRange(int min,int max){
		destoryRange[0] = min;
		destoryRange[1] = max;
	}

	public virtual int getChance(){
		return this.chance;
	}
	
	public virtual void setChance(int chance){
		this.chance = chance;
	}

	public virtual int getTornadoDelay(){
		return this.tornadoDelay;
	}
	
	public virtual void setTornadoDelay(int tornadoDelay){
		this.tornadoDelay = tornadoDelay;
	}
}
