/*
 * Shows a debug message on screen for a set number of seconds. ShowTxt writes static fields, so
 * any code can call it. While the message is active, each Update of an instance adds the frame
 * time until showTime is reached. Until then, OnGUI draws the text in a 300-pixel band that starts
 * at mid-screen.
 */
using UnityEngine;

[System.Serializable]
public class DebuggerTxt : MonoBehaviour
{	
	[System.NonSerialized]
	static bool isShow;
	[System.NonSerialized]
	public static float showTime;
	[System.NonSerialized]
	public static float curShowTime;
	[System.NonSerialized]
	public static string Txt;
	
	public DebuggerTxt () {
	}

	
	/// <summary>
	/// A new call replaces the text and duration and starts the time afresh.
	/// </summary>
	public static void ShowTxt (string txt, float time) {
		Txt = txt;
		showTime = time;
		curShowTime = 0;
		isShow = true;
	}

	public virtual void OnGUI () {
		if (isShow) {
			GUILayout.BeginArea (new Rect (0, Screen.height / 2, Screen.width, 300));
			GUILayout.TextArea (Txt);
			GUILayout.EndArea ();
		}
	}

	public virtual void Update () {
		if (isShow) {
			curShowTime += Time.deltaTime;
			if (curShowTime >= showTime) {
				isShow = false;
				curShowTime = 0;
				showTime = 0;
			}
		}
	}
}
