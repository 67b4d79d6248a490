/*
 * Holds an axis name, "X" by default; Awake is empty.
 */
using UnityEngine;

[System.Serializable]
public class CameraStopper : MonoBehaviour
{
	public string fixAxis;
	
	public CameraStopper(){
		fixAxis = "X";
	}

	public virtual void Awake (){}
} 
