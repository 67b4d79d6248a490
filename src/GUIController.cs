/*
 * Draws a debug panel for the grid-map generator scene. It can advance every tagged farm map
 * generator by a number of days and save it, save all of them, or reload the scene.
 */
using UnityEngine;
using System;
public class GUIController : MonoBehaviour
{
	public bool showSeedGUI = false;
	private String days = "1";

	public GUIController()
	{
	}

	public virtual void OnGUI()
	{
		{
		GUILayout.BeginArea(new Rect(10.0f, 10.0f, 200f, 500f));
		GUILayout.Label("Pass day: ");
		days = GUILayout.TextField(days);
		int passDays;
		// A day field that is not a number leaves the farm as it is.
		if (GUILayout.Button("GO!") && int.TryParse(days, out passDays))
		{
			// Every object tagged GridMapGenerator must carry a FarmMapGeneratorTool; each is
			// advanced and then saved.
			GameObject[] arr = GameObject.FindGameObjectsWithTag("GridMapGenerator");
			for (int i = 0; i < arr.Length; ++i)
			{
				FarmMapGeneratorTool item = (FarmMapGeneratorTool)arr[i].GetComponent(typeof(FarmMapGeneratorTool));
				item.GoFuture(passDays);
				item.SaveGridMapData();
			}
		}
		if (GUILayout.Button("Save data"))
		{
			GameObject[] arr = GameObject.FindGameObjectsWithTag("GridMapGenerator");
			for (int i = 0; i < arr.Length; ++i)
			{
				FarmMapGeneratorTool item = (FarmMapGeneratorTool)arr[i].GetComponent(typeof(FarmMapGeneratorTool));
				item.SaveGridMapData();
			}
		}
		if (GUILayout.Button("Reload scece"))
		{
			Application.LoadLevel("GridMapGenerator");
		}
		GUILayout.EndArea();
		}
	}

	/// <summary>
	/// Both buttons only hide the seed window.
	/// </summary>
	public virtual void SeedWindow(int winID)
	{
		{
			if (GUILayout.Button("SeedNo. 1"))
			{
				showSeedGUI = false;
			}
			if (GUILayout.Button("SeedNo. 2"))
			{
				showSeedGUI = false;
			}
		}
	}
}
