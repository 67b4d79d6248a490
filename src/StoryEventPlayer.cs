/*
 * Plays the picture story named by the PlayerPrefs key LoadStory, then loads the GamePlay scene.
 * Awake builds the pages from an XML resource, queues their localized texts and picks the first
 * page's music. Start lays out the GUI and starts that music. Each button press in OnGUI steps
 * textPageIndex through a page's texts, then pageIndex through the pages.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StoryEventPlayer : StoryDialogBox
{
	public List<Page> Pages = new List<Page>();
	
	public int pageIndex = 0;
	public int textPageIndex = 0;
	
	public string music;
	public AudioSource bgm;
	public AudioClip clip;
	
	private string aName;
	private Rect cartoonStory;
	private bool Loaded = false;
	private int aIndex = 1;

	public override void Awake() {
		Localization.Initialize();
		if(PlayerPrefs.HasKey("LoadStory")){
			string name = PlayerPrefs.GetString("LoadStory");
			LoadStory(name);			
		}
	}

	public override void Start() {
		ratio = Screen.width * 1.0f / 768;
		cartoonStory.width=1310.76f;
		cartoonStory.height=768f;
		cartoonStory.x = -cartoonStory.width/2;
		cartoonStory.y = -cartoonStory.height/2;
		
		dialogEnabled=false;
		bgBox.width=1024;
		bgBox.height=150f;
		bgBox.x = -bgBox.width/2;
		bgBox.y = -bgBox.height;
		box.width=1024;
		box.height=150f;
		box.x = -box.width/2;
		box.y = -bgBox.height;
		button.width=100f;
		button.height=48f;
		button.x=387;
		button.y=-63;
		
		StartCoroutine(SetAudioClip());
	}

	private Page LoadPage(XmlNode node, string storyName) {
		// The first child names the texture under StoryEventImagePath, and each later child is a
		// localization key for one line.
		Page page = new Page(Resources.Load(DataPath.StoryEventImagePath + node.ChildNodes[0].InnerText) as Texture2D);
		for (int i = 1; i < node.ChildNodes.Count; i++) {
			print(node.ChildNodes[i].InnerText);
			page.AddText(Localization.getString("InsertStory",storyName, node.ChildNodes[i].InnerText));
		}
		return page;
	}

	public override IEnumerator SetAudioClip()
	{
		yield return new WaitForSeconds (0.3f);
        clip = Resources.Load ("BGM/" + music) as AudioClip;
		bgm.clip = clip;
		bgm.Play ();
	}

	public override void OnGUI() {
		// A non-empty listDialog turns the dialog back on every frame, so setting dialogEnabled to
		// false below only holds once the list is empty.
		if (listDialog.Count != 0)
			dialogEnabled = true;
		
		if(dialogEnabled && Loaded) {
			// The page is scaled by screen height over 768 about the screen centre, so the centred
			// 1310.76x768 rectangle fills the height; at 1080 pixels high the scale is about 1.41.
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, Screen.height/2, 0), Quaternion.identity, new Vector3(Screen.height/768f, Screen.height/768f, 1));
		    GUI.DrawTexture (cartoonStory,Pages[pageIndex].getPage(),ScaleMode.StretchToFill);
			// The dialog is scaled by width over 1024 from the bottom centre, so bgBox (x -512, y
			// -150) spans the bottom edge.
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, Screen.height, 0), Quaternion.identity, new Vector3(Screen.width/1024f, Screen.width/1024f, 1));
			
			if (pageIndex < Pages.Count && dialog != string.Empty)
			{
				GUI.DrawTexture(bgBox, bg, ScaleMode.StretchToFill);
				GUI.Label(box, dialog, dialogStyle);
				
				// On the last text of the last page, the press moves pageIndex past the end, and
				// the check below then loads GamePlay in this same call.
				if (pageIndex == Pages.Count - 1 && textPageIndex == Pages[pageIndex].getTexts().Count - 1 )
				{
					if (GUI.Button(button, string.Empty, buttonStyle)) {
						SetShowGUI(true);
						++pageIndex;
						music=Localization.getStringBGM("InsertStory",aName, pageIndex+1);
						StartCoroutine(SetAudioClip());
						listDialog.RemoveAt(0);
						dialogEnabled=false;
					}
				} else {
					if (GUI.Button(button, string.Empty, buttonNextStyle)) {
						++textPageIndex;
						if(textPageIndex == Pages[pageIndex].getTexts().Count) {
							textPageIndex = 0;
							++pageIndex;
							music=Localization.getStringBGM("InsertStory",aName, pageIndex+1);
							StartCoroutine(SetAudioClip());
						}
						SetShowGUI(true);
						listDialog.RemoveAt(0);
					}
				}
			}
		}
		if (pageIndex >= Pages.Count && Loaded)	{
			PlayerPrefs.DeleteKey("LoadStory");
			PlayerPrefs.GetString("isComplete");
			Application.LoadLevel("GamePlay");
		}
	}

	public override bool hasNext() {
		return pageIndex < Pages.Count - 1;
	}

	private void LoadStory(string name){
		TextAsset ta = (TextAsset)Resources.Load(DataPath.StoryEventPath);
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(ta.text);
		
		XmlNode root = doc.FirstChild;
		XmlNode chapters = null;
		int count = 0;
		for(int i = 0; i < root.ChildNodes.Count; i++) {
			if(root.ChildNodes[i].Name == "events"){
				chapters = root.ChildNodes[i];
				break;
			}
		}

		for(int i = 0; i < chapters.ChildNodes.Count; i++) {
			XmlNode story = chapters.ChildNodes[i];
			// Each events child whose name attribute matches is appended in document order.
			if(story.Attributes["name"].Value == name) {
				count += story.ChildNodes.Count;
				for(int j = 0; j < story.ChildNodes.Count; j++) {
					Pages.Add(LoadPage(story.ChildNodes[j], name));
					List<string> texts = Pages[j].getTexts();
				    for(int k = 0; k < texts.Count; k++){
						// The second argument starts at the page count and drops by one per text.
						// For example, three pages holding one, one and two texts pass 3, 2, 1, 0.
						SetTextOnDialog(texts[k], count--);
					}
				}
			}
		}
		Loaded = true;
		dialogEnabled = true;
		aName=name;
		// Awake runs before Start, so the first page's track (page numbers are one-based) is named
		// before Start's coroutine loads it.
		music=Localization.getStringBGM("InsertStory",aName, pageIndex+1);
	}
}
