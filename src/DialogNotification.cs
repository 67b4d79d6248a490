/*
 * Holds a dialog message text and an integer priority, set together by the two-argument
 * constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class DialogNotification : MonoBehaviour {
	
	public String dialog;
	public int priority;
	
	public DialogNotification(){}
	public DialogNotification(String message, int aPriority){
		dialog = message;
		priority = aPriority;
	}
}
