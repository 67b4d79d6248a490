/*
 * Queues alert texts and draws the oldest one at the screen centre over a background texture,
 * scaled by screen height against a 768-pixel reference. Each added text starts its own timer
 * coroutine, and when that timer ends it removes the head of the queue, not necessarily its own
 * text. showAlert stays true while more texts remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AlertDialog : MonoBehaviour {
	public GUIStyle textStyle;
	public Texture2D bgBox;
	
	private Rect mainBox;	
	private float ratio;	
	public List<string> textAlert = new List<string>();
	public bool showAlert = false;
	
	void Start(){
		ratio = Screen.height*1f/768;
		// The 640×180 box is centred on the origin, which the matrix in OnGUI places at the screen
		// centre.
		mainBox = new Rect(-640/2,-90,640,180);
	}
	void OnGUI(){
		if(showAlert){
			GUI.matrix = Matrix4x4.TRS(new Vector3((float)Screen.width/2,(float)Screen.height/2, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));
			GUI.DrawTexture(mainBox, bgBox, ScaleMode.StretchToFill);
			GUI.Label(mainBox, textAlert[0], textStyle);
		}
	}
	public IEnumerator HideTextAlert()
	{
		yield return new WaitForSeconds(3);
		if(textAlert.Count>0){
			// The next queued text, if any, shows in its place.
			showAlert = textAlert.Count>1;
			textAlert.RemoveAt(0);
		}
	}
	public IEnumerator HideTextAlert(float yieldTime)
	{
		yield return new WaitForSeconds(yieldTime);
		if(textAlert.Count>0){
			showAlert = textAlert.Count>1;
			textAlert.RemoveAt(0);
		}
	}
	public void Clear(){
		// The cleared texts' timers go too, so none of them removes a later text.
		StopAllCoroutines();
		showAlert = false;
		textAlert.Clear();
	}
	
	public void AddTextAlert(string text){
		textAlert.Add(text);
		showAlert = true;
		StartCoroutine(HideTextAlert());
	}
	
	public void AddTextAlert(string text,float time){
		textAlert.Add(text);
		showAlert = true;
		StartCoroutine(HideTextAlert(time));
	}
}
