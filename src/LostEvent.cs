/*
 * Holds the settings for one random loss event: name, hint, chance, damage range, delay and solve
 * object name. The chance is a percentage rolled by IsOccur.
 */
using UnityEngine;

[System.Serializable]
public class LostEvent {
	public string LEName;
	public string LEHint;
	public int occurChance;
	public int[] destoryRange;
	public int timeDelay;
	public string solveObjectName;
	
	public LostEvent(){
		destoryRange = new int[2];
	}
	
	public virtual void LostEven(){}
	
	public virtual void LostEven(string name,int chance,int delay,string hint){
		this.LEName = name;
		this.occurChance = chance;
		this.timeDelay = delay;
		this.LEHint = hint;
	}
	
	public virtual bool IsOccur(){
		// Range over ints yields 0 to 99, so occurChance 30 passes on 30 of 100 values, 0 never
		// passes and 100 or more always passes.
		return (Random.Range(0, 100) < occurChance);
	}
	
	public virtual int GetDestoryPercent(){
		// The int Range leaves out its maximum, so a range of 10 and 20 gives 10 to 19; equal
		// bounds give that value.
		return Random.Range(destoryRange[0], destoryRange[1]);
	}
	
	public virtual void setDestoryRange(int head, int tail){
		destoryRange[0] = head;
		destoryRange[1] = tail;
	}
	
	public virtual string getLEName(){
		return this.LEName;
	}

	public virtual void setLEName(string LEName){
		this.LEName = LEName;
	}
	
	public virtual string getLEHint(){
		return this.LEHint;
	}
	
	public virtual void setLEHint(string LEHint){
		this.LEHint = LEHint;
	}
	
	public virtual int getOccurChance(){
		return this.occurChance;
	}

	public virtual void setOccurChance(int occurChance){
		this.occurChance = occurChance;
	}

	public virtual int getTimeDelay(){
		return this.timeDelay;
	}

	public virtual void setTimeDelay(int timeDelay){
		this.timeDelay = timeDelay;
	}

	public virtual string getSolveObjectName(){
		return this.solveObjectName;
	}

	public virtual void setSolveObjectName(string solveObjectName){
		this.solveObjectName = solveObjectName;
	}

}
