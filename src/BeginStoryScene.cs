/*
 * Plays an intro of story images from img in order, each with localized dialog lines the player
 * clicks through, then loads HowToPlay. Update creates the next image when none exists and adds
 * its dialog once its "anim" animation passes 70%. When the dialog empties, Update starts
 * changeStory, which destroys the image after 1.25 s and advances count. The fade screen and the
 * music fade each frame, out or in depending on fade and change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BeginStoryScene : MonoBehaviour {
	
	public GameObject[] img;
	
	public GUITexture fadescreen;
	
	public Texture2D bgDialog;
	
	public GUIStyle dialogStyle;
	public GUIStyle buttonStyle;
	public GUIStyle skipStyle;
	
	GameObject story;
	
	bool showDialog;

	float dampTimeBeforeNewImage;
	
	int num;
	int count;
	
	float ratio;
	
	Rect bgBox;
	Rect button;
	Rect skipButton;
	
	bool addDialog;
	
	DialogNotification dialogObj;
	
	List<DialogNotification> listDialog = new List<DialogNotification>();
	
	bool change;
	
	bool haveClick;
	
	public AudioClip[] clip;
	public AudioSource sound;
	
	bool fade;
	
	void Start () {
		Localization.Initialize();
		// ratio scales the dialog by screen width against 768, while the skip button uses a
		// 1024-wide reference in OnGUI.
		ratio = Screen.width*1f/768;
		
		bgBox.width = 716.8f;
		bgBox.height = 192f;
		// The box is centred horizontally and sits 12 units above the bottom edge, because OnGUI
		// places the origin at the bottom centre.
		bgBox.x = -bgBox.width/2;
		bgBox.y = -bgBox.height-12;
		
		button.width = 100f;
		button.height = 48f;
		button.x = (bgBox.x+bgBox.width)-button.width-24;
		button.y = bgBox.y+bgBox.height-button.height-24;
		
		skipButton.width = 120f;
		skipButton.height = 72f*0.8f;
		skipButton.x = 1024-120-24;
		skipButton.y = 24;
		
		count = 0;
		
		CreateNewImage();
	}
	
	void OnGUI () {
		
		if(!haveClick)
		{
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3((float)Screen.width/1024, (float)Screen.width/1024, 1));
			
			if(GUI.Button(skipButton,string.Empty,skipStyle) && !haveClick)
			{
				fade = true;
				haveClick = true;
				
				StartCoroutine(LoadScene("HowToPlay"));
			}
		}
		
		if(listDialog.Count > 0 && count <= 4){
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, Screen.height, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));
			GUI.DrawTexture(bgBox, bgDialog, ScaleMode.StretchToFill);
			
			if(!haveClick)
				GUI.Label(bgBox, listDialog[0].dialog, dialogStyle);
			
			if(GUI.Button(button, string.Empty, buttonStyle) && !haveClick)
			{
				haveClick = true;
				// haveClick is cleared again only by fadeIn once the screen is fully faded in, so
				// each click removes a single line.
				listDialog.RemoveAt(0);
				dampTimeBeforeNewImage = 0;
			}
		}
		else if(count >= 4){
			// After four images have finished, this branch fades out and loads HowToPlay.
			fade = true;
			StartCoroutine(LoadScene("HowToPlay"));
		}
	}
	
	public IEnumerator LoadScene(string scene)
	{
		if(listDialog.Count > 0)
		{
			while(listDialog.Count > 0)
			{
				listDialog.RemoveAt(0);
			}
		}
				
		yield return new WaitForSeconds(1);
		
		Application.LoadLevel(scene);
	}
	
	void Update () {
		if(story != null)
		{
			if(story.animation["anim"].normalizedTime > 0.7f)
			{
				showDialog = true;
				
				if(!addDialog)
					AddDialogStory();

					
			}
			
			if(showDialog && listDialog.Count == 0 && !change)
			{
				change = true;
				
				StartCoroutine(changeStory());
			}
		}
		else
		{
			if(count < 4)
				CreateNewImage();
		}
		
		if(fade)
			fadeOut();
		else if(change)
			fadeOut();
		else
			fadeIn();
		
	}
	
	public void AddDialogStory()
	{
		// CreateNewImage has already incremented num, so the dialog for the first image (num 1)
		// comes from node "begining0", with child indices starting at 1.
		int childCount = Localization.getChildNodeCount("BeginStory", "begining"+(num-1));
		for(int i=0;i<childCount;i++)
		{
			string text = Localization.getString("BeginStory", "begining"+(num-1), i+1);
			dialogObj = new DialogNotification(text, 10);
			listDialog.Add(dialogObj);
		}	
		
		addDialog = true;
	}
	
	

	public void CreateNewImage()
	{
		story = (GameObject)Instantiate(img[num]);
		story.name = "STORY";
		
		dampTimeBeforeNewImage = 0;
		
		num++;
		
		// num counts the images created so far, so the first clip starts with the second image and
		// the second clip with the fourth.
		if(num == 2){
			sound.clip = clip[0];
			sound.Play();
		}
		if(num == 4){
			sound.clip = clip[1];
			sound.Play();
		}
		
	}
	
	public void fadeIn()
	{
		if(fadescreen.color.a > 0)
		{
			var value = fadescreen.color.a - Time.deltaTime * 0.5f;

			var temp = fadescreen.color;
			fadescreen.color = new Color(temp.r, temp.g, temp.b, value);
			
			if(sound.volume < 1)
				sound.volume = sound.volume + Time.deltaTime;
			else
				sound.volume = 1;
		}
		else
		{
			haveClick = false;
		}
	}
	
	public void fadeOut()
	{
		if(fadescreen.color.a < 1)
		{
			var value = fadescreen.color.a + Time.deltaTime * 0.5f;

			var temp = fadescreen.color;
			fadescreen.color = new Color(temp.r, temp.g, temp.b, value);
			
			if(num > 2){
				sound.volume = sound.volume - Time.deltaTime;
			}
		}
	}
	
	IEnumerator changeStory()
	{
		yield return new WaitForSeconds(1.25f);
		
		Destroy(story);
		story = null;
		addDialog = false;
		showDialog = false;
		change = false;
		count++;
	}
}
