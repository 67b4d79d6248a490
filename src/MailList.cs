/*
 * Holds one mail entry in public fields; the six-argument constructor copies each argument into
 * the field of the same role, with no checks.
 */
using UnityEngine;

[System.Serializable]
public class MailList: MonoBehaviour {
	public string index;
	public string message;
	public string sender;
	public string effect;
	public int effectPoint;
	public string senderID;
	
	public MailList(){}
	public MailList(string aIndex, string aMessage, string aSender, string aEffect, int aEffectPoint,string aSenderID) {
		index = aIndex;
		message = aMessage;
		sender = aSender;
		effect = aEffect;
		effectPoint = aEffectPoint;
		senderID = aSenderID;
	}
}
