/*
 * Holds one player's Facebook id, display name and picture texture, plus flags for a picture load
 * in progress and whether the player was visited before.
 */
using UnityEngine;

[System.Serializable]
public class FacebookUser
 {
	public Texture2D display;
	public string name;
	public string fbid;
	public bool onLoading;
	public bool everMeet;
	
	public FacebookUser(){
		name = "";
		fbid = "";
	}
	
	public FacebookUser(Texture2D display,string name,string fbid){
		this.name = "";
		this.fbid = "";
		this.display = display;
		this.name = name;
		this.fbid = fbid;
	}
	
	public virtual bool IsEverMeet(){
		return everMeet;
	}
	
	/// <summary>
	/// The everMeet value prints as True or False.
	/// </summary>
	public virtual string ToDetailString(){
		return "FBID[" + fbid + "], " +  "NAME[" + name + "], " + "EVERMEET[" + everMeet + "]"; 
	}
}
