/*
 * Destroys its own GameObject a set number of seconds after starting.
 */
using UnityEngine;

using System;

[Serializable]
public class ToolsCloneTime : MonoBehaviour {
public float time;
	
	
	
	public void Start ()
	{
		Destroy(gameObject, time);
	}
}
