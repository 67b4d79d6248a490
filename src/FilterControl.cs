/*
 * Each frame, swaps the rain filter material's texture and toggles the rain object based on
 * Weather's raining flag. It also sets the scene's ambient light from TimeManager's whole clock
 * hour.
 */
using UnityEngine;
[System.Serializable]
public class FilterControl : MonoBehaviour
{
	public virtual void Main(){
	}
	
	public Texture rainFilter;
	
	public Texture transFilter;
	
	public Material mattRainFilter;
	public GameObject rain;
	private Weather weather;
	TimeManager timeManager;
	// Use this for initialization
	public virtual void Start ()
	{
		// Both the Weather and TimeManager components are fetched from the object named "Time".
		GameObject time = GameObject.Find("Time");
		weather = (Weather)time.GetComponent(typeof(Weather));
		timeManager = (TimeManager)time.GetComponent(typeof(TimeManager));
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{	
		if(weather.getRaining())
		{
			mattRainFilter.mainTexture = rainFilter;
			rain.active = true;
		}
		else
		{
			// When it is not raining, transFilter replaces the texture on the same shared
			// material.
			mattRainFilter.mainTexture = transFilter;
			rain.active = false;
		}
		
		// Hours 6 to 8 give a dim grey; 9 to 13 a brighter grey; 14 to 17 orange tones; 18 dark
		// red; and 19 to 20 near-dark. Any other hour, including 0 to 5 and 21 onward, gives
		// black.
		if(timeManager.getClockHourInt() > 5 && timeManager.getClockHourInt() < 9)
		{
			RenderSettings.ambientLight = new Color(0.4f,0.4f,0.4f,1);
		}else if(timeManager.getClockHourInt() >= 9 && timeManager.getClockHourInt() < 12)
		{
			RenderSettings.ambientLight = new Color(0.6f,0.6f,0.6f,1);
		}else if(timeManager.getClockHourInt() >= 12 && timeManager.getClockHourInt() < 14)
		{
			// This uses the same colour as the 9-to-12 branch, so hours 9 through 13 share one
			// light level.
			RenderSettings.ambientLight = new Color(0.6f,0.6f,0.6f,1);
		}else if(timeManager.getClockHourInt() >= 14 && timeManager.getClockHourInt() < 16)
		{
			RenderSettings.ambientLight = new Color(0.8f,0.6f,0.4f,1);
		}else if(timeManager.getClockHourInt() >= 16 && timeManager.getClockHourInt() < 18)
		{
			RenderSettings.ambientLight = new Color(0.8f,0.4f,0.2f,1);
		}else if(timeManager.getClockHourInt() >= 18 && timeManager.getClockHourInt() < 19)
		{
			RenderSettings.ambientLight = new Color(0.4f,0.2f,0.2f,1);
		}else if(timeManager.getClockHourInt() >= 19 && timeManager.getClockHourInt() < 21)
		{
			RenderSettings.ambientLight = new Color(0.2f,0.2f,0.2f,1);
		}else{
			RenderSettings.ambientLight = new Color(0,0,0,1);
		}
	}
}
