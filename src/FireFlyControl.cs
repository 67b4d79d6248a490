/*
 * Shows the three firefly objects while TimeManager's hour is above 19 and hides them otherwise,
 * checking every frame.
 */
using UnityEngine;

[System.Serializable]
public class FireFlyControl : MonoBehaviour
{
	public virtual void Main(){
	}
	public GameObject[] fireFly;
	
	TimeManager timeManager;
	// Use this for initialization
	public virtual void Start ()
	{
		timeManager = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if(timeManager.getClockHourInt() > 19)
		{
			// Only indices 0 to 2 are toggled, so fireFly needs at least three entries.
			fireFly[0].active = true;
			fireFly[1].active = true;
			fireFly[2].active = true;
		}else{
			fireFly[0].active = false;
			fireFly[1].active = false;
			fireFly[2].active = false;
		}
	}
}
