/*
 * Runs a three-page how-to-play screen drawn with immediate-mode GUI, where page 2 is a menu of
 * six picture sub-pages. Captions come from the localization "HowTo" section and go into a queue
 * whose head is shown; Next pops it, and popping the last caption of a page starts a transition.
 * Each transition sets fadeout, which Update drives toward an opaque overlay, while a coroutine
 * waits 0.75 s, changes page or subPage, queues the next captions and sets fadein. The haveClick
 * flag blocks further clicks until Update's one-second waitClick or a fade-in clears it. Page 3
 * ends by loading GamePlay or MainMenu depending on the FromNewGame preference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class HowToPlayScene : MonoBehaviour {
	public Texture2D Page1;
	public Texture2D Page2;
	public Texture2D Page3;

	public Texture2D Page2_1;
	public Texture2D Page2_2;
	public Texture2D Page2_3;
	public Texture2D Page2_4;
	public Texture2D Page2_5;
	public Texture2D Page2_6;

	public GUIStyle subPage1;
	public GUIStyle subPage2;
	public GUIStyle subPage3;
	public GUIStyle subPage4;
	public GUIStyle subPage5;
	public GUIStyle subPage6;

	public GUIStyle buttonNext;		
	public GUIStyle buttonPrev;		
	public GUIStyle buttonPlay;		
	public GUIStyle buttonMenu;	

	public GUIStyle dialogStyle;	

	private float ratio;
	private Rect mainBox;
	private Rect NextBox;	
	private Rect PrevBox;	
	private Rect SubBox1;	
	private Rect SubBox2;	
	private Rect SubBox3;	
	private Rect SubBox4;	
	private Rect SubBox5;	
	private Rect SubBox6;	
	private Rect dialogBox;	

	/// <summary>
	/// Main page number, 1 to 3; any other value while subPage is -1 makes OnGUI load the next
	/// scene.
	/// </summary>
	private int page = 1;
	/// <summary>
	/// -1 shows the main pages; 1 to 6 shows the matching Page2_n picture and its captions instead.
	/// </summary>
	private int subPage = -1;

	private bool fadein;
	private bool fadeout;
	/// <summary>
	/// Set by any accepted click; every button also checks it, so one press cannot trigger two
	/// actions before waitClick or a fade-in clears it.
	/// </summary>
	private bool haveClick;

	private Rect fadescreen;
	public Texture screen;

	private GUI gui;
	/// <summary>
	/// Opacity of the full-screen fade overlay, where 1 covers everything and 0 is clear; starting
	/// at 1 makes the scene fade in.
	/// </summary>
	private float alpha;

	/// <summary>
	/// Queue of caption strings; only element 0 is drawn, and Next removes it.
	/// </summary>
	private List<string> dialog;
	// Use this for initialization
	public virtual void Start () {
		Localization.Initialize();
		alpha = 1f;
		ratio = (Screen.height)/768f;
		// Width and height 1024 in the 1024x768 virtual space, so the overlay covers the whole
		// screen once scaled.
		fadescreen = new Rect( 0, 0 , 1024 , 1024);

		// Page rects measure x from the screen center, set by the GUI matrix in OnGUI, so x -512
		// with width 1024 spans the whole virtual width.
		mainBox = new Rect( -512, 0 , 1024 , 768);
		dialogBox = new Rect( -512, 568 , 1024 , 200);

		NextBox = new Rect( 372 , 691 , 120 , 57);
		PrevBox = new Rect( -492 , 691 , 120 , 57);

		SubBox1 = new Rect( -100 , 77 , 200 , 150);
		SubBox2 = new Rect( -100 , 309 , 200 , 150);
		SubBox3 = new Rect( -406 , 309 , 200 , 150);
		SubBox4 = new Rect( -268 , 531 , 200 , 150);	
		SubBox5 = new Rect( 68 , 531 , 200 , 150);	
		SubBox6 = new Rect( 206 , 309 , 200 , 150);	

		fadein = true;
		dialog = new List<string> ();
		AddDialog ("page1");
	}
	
	public virtual void Update () {		
		// Fades run at 1.5 alpha per second, about 0.67 s for a full fade, which is shorter than
		// the 0.75 s the page coroutines wait, so the page swaps behind a near-opaque overlay.
		if (fadein) {
			// Clicks are unlocked on every fade-in frame.
			haveClick = false;
			if (alpha > 0)
				alpha -= Time.deltaTime * 1.5f;
			else {
				fadein = false;
				alpha = 0;
			}
		} else if (fadeout) {
			if (alpha < 1)
				alpha += Time.deltaTime * 1.5f;
			else{
				fadeout = false;
				alpha = 1f;
			}
		} else if (haveClick) { 
			// With no fade in progress, a pending click is released one second later by waitClick.
			StartCoroutine(waitClick()); 
		}
	}

	

	public virtual IEnumerator waitClick(){
		yield return new WaitForSeconds(1);
		haveClick = false;
	}

	/// <summary>
	/// The 0.7 s delay lets the fade-out nearly cover the screen before the scene changes.
	/// </summary>
	public virtual IEnumerator loadScene(string scene){
		yield return new WaitForSeconds(.7f);
		Application.LoadLevel (scene);
		
	}

	/// <summary>
	/// Clearing fadeout here ends the fade-out if it has not reached 1 yet, and fadein then reveals
	/// the new page.
	/// </summary>
	public virtual IEnumerator nextPage(){
		yield return new WaitForSeconds(.75f);
		page ++;
		fadeout = false;
		fadein = true;
	}

	/// <summary>
	/// Same as nextPage but also queues the captions of the new page.
	/// </summary>
	public virtual IEnumerator nextPage(string pageDialog){
		yield return new WaitForSeconds(.75f);
		page ++;
		fadeout = false;
		fadein = true;
		AddDialog (pageDialog);
	}

	public virtual IEnumerator prevPage(){
		yield return new WaitForSeconds(.75f);
		page --;
		fadeout = false;
		fadein = true;
	}

	public virtual IEnumerator prevPage(string pageDialog){
		yield return new WaitForSeconds(.75f);
		page --;
		fadeout = false;
		fadein = true;
		AddDialog (pageDialog);
	}

	/// <summary>
	/// Passing -1 returns to the main pages.
	/// </summary>
	public virtual IEnumerator setSubPage(int aPage , string pageDialog){
		yield return new WaitForSeconds(.75f);
		subPage = aPage;
		fadeout = false;
		fadein = true;
		AddDialog(pageDialog);
	}

	/// <summary>
	/// Appends captions with ids 1 through the entry's child count; a count of 0 or -1 (entry or
	/// section not found) adds nothing.
	/// </summary>
	public virtual void AddDialog(string page){
		int 	count = Localization.getChildNodeCount ("HowTo", page);
		for (int i = 0; i < count; i++) {
			string text = Localization.getString ("HowTo", page, (i + 1));
			dialog.Add (text);
		}
	}

	/// <summary>
	/// Empties the queue so stale captions do not carry over to another page.
	/// </summary>
	public virtual void RemoveAllDialog(){
		while (dialog.Count > 0) {
			dialog.RemoveAt (0);		
		}
	}

	public virtual void OnGUI () {
	
		if (subPage == -1) {		
			switch (page) {
			case 1:
				// Moves the origin to the screen center and scales the 1024x768 layout; on
				// 1920x1080 the scale is 1.875 by 1.40625, so x -512 maps to 0 and x 512 to 1920.
				GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2f, 0, 0), Quaternion.identity, new Vector3 ((Screen.width)/1024.0f, (Screen.height)/768.0f, 1));
				GUI.DrawTexture(mainBox,Page1,ScaleMode.StretchToFill);

                if (dialog.Count > 0) {

                    GUI.Label(dialogBox, dialog[0], dialogStyle);

                    GUI.Box(NextBox, string.Empty);
                    // Next either shows the following caption or, on the last one, starts the move
                    // to page 2; the caption is removed in both cases.
                    if (GUI.Button(NextBox, string.Empty, buttonNext) && !haveClick)
                        if (dialog.Count <= 1) {
                            haveClick = true;
                            fadeout = true;
                            StartCoroutine(nextPage());
                            dialog.RemoveAt(0);
                        } else {
                            haveClick = true;
                            dialog.RemoveAt(0);

                        }
                }

				break;
		
			case 2:
				GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2f, 0, 0), Quaternion.identity, new Vector3 ((Screen.width)/1024.0f, (Screen.height)/768.0f, 1));
				GUI.DrawTexture(mainBox,Page2,ScaleMode.StretchToFill);

				// Page 2 shows no captions of its own; each button queues the captions for the
				// page it leads to.
				if (GUI.Button (NextBox, "" , buttonNext) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(nextPage("page3"));
				}

				if (GUI.Button (PrevBox, "" , buttonPrev) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(prevPage("page1"));
				}

				if (GUI.Button (SubBox1, "" , subPage1) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(setSubPage(1 , "page2_1"));
				}	

				if (GUI.Button (SubBox2, "" , subPage2) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(setSubPage(2 , "page2_2"));
				}	

				if (GUI.Button (SubBox3, "" , subPage3) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(setSubPage(3 , "page2_3"));
				}

				if (GUI.Button (SubBox4, "" , subPage4) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(setSubPage(4 , "page2_4"));
				}	

				if (GUI.Button (SubBox5, "" , subPage5) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(setSubPage(5 , "page2_5"));
				}

				if (GUI.Button (SubBox6, "" , subPage6) && !haveClick) {
					haveClick = true;
					fadeout = true;
					StartCoroutine(setSubPage(6 , "page2_6"));
				}

				break;
			case 3:
				GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2f, 0, 0), Quaternion.identity, new Vector3 ((Screen.width)/1024.0f, (Screen.height)/768.0f, 1));
				GUI.DrawTexture(mainBox,Page3,ScaleMode.StretchToFill);

				if (dialog.Count > 0) {
					GUI.Label (dialogBox, dialog [0] , dialogStyle);

					if (dialog.Count <= 1) {	

						// On the last caption the right-hand button becomes Play when FromNewGame
						// is 1, otherwise a menu button.
						if (PlayerPrefs.GetInt ("FromNewGame") == 1) {
							if (GUI.Button (NextBox, "", buttonPlay) && !haveClick) {
								dialog.RemoveAt (0);
								haveClick = true;
								fadeout = true;
								StartCoroutine (loadScene ("GamePlay"));
							}
						} else {
							if (GUI.Button (NextBox, "", buttonMenu) && !haveClick) {
								dialog.RemoveAt (0);
								haveClick = true;
								fadeout = true;
								StartCoroutine (loadScene ("MainMenu"));
							}
						}
					} else {
						if (GUI.Button (NextBox, "", buttonNext) && !haveClick) {
							haveClick = true;
							dialog.RemoveAt (0);
						}
					}

					// Back clears the remaining captions, since page 2 shows none and prevPage
					// here queues nothing.
					if (GUI.Button (PrevBox, "", buttonPrev) && !haveClick) {
						haveClick = true;
						fadeout = true;
						RemoveAllDialog();
						StartCoroutine (prevPage());
					}

				}
				break;
			// Reached for a page value outside 1 to 3; loads the same scene page 3 would.
			default:
				if (PlayerPrefs.GetInt ("FromNewGame") == 1) {
					fadeout = true;
					StartCoroutine (loadScene ("GamePlay"));
				}
				else{
					fadeout = true;
					StartCoroutine (loadScene ("MainMenu"));
				}

				break;
			}
		
		} else {
			// Sub-pages use the same centered, scaled layout as the main pages.
			GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2f, 0, 0), Quaternion.identity, new Vector3 ((Screen.width) / 1024.0f, (Screen.height) / 768.0f, 1));
			switch (subPage) {
			case 1:		
				GUI.DrawTexture (mainBox, Page2_1, ScaleMode.StretchToFill);
				subPageDialogGraph();
				break;		
			case 2:
				GUI.DrawTexture (mainBox, Page2_2, ScaleMode.StretchToFill);
				subPageDialogGraph();
				break;		
			case 3:
				GUI.DrawTexture (mainBox, Page2_3, ScaleMode.StretchToFill);
				subPageDialogGraph();
				break;		
			case 4:
				GUI.DrawTexture (mainBox, Page2_4, ScaleMode.StretchToFill);
				subPageDialogGraph();
				break;		
			case 5:
				GUI.DrawTexture (mainBox, Page2_5, ScaleMode.StretchToFill);
				subPageDialogGraph();
				break;		
			case 6:
				GUI.DrawTexture (mainBox, Page2_6, ScaleMode.StretchToFill);
				subPageDialogGraph();
				break;		
			}
			
		}
		// The overlay is drawn last and without the center offset so it lies over everything;
		// GUI.color's alpha makes it fade.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 ((Screen.width)/1024.0f, (Screen.height)/768.0f, 1));
		Color fadeColor = GUI.color;
		fadeColor.a = alpha;
		GUI.color = fadeColor;	
		GUI.DrawTexture(fadescreen,screen,ScaleMode.StretchToFill);
	}	

	/// <summary>
	/// Sub-page captions work like page 1. After the last one, page is set to 2 so that once
	/// subPage returns to -1, the scene shows the sub-page menu, which shows no captions, so none
	/// are queued for it.
	/// </summary>
	public virtual void subPageDialogGraph(){
        if (dialog.Count > 0) {

            GUI.Label(dialogBox, dialog[0], dialogStyle);

            if (GUI.Button(NextBox, string.Empty, buttonNext) && !haveClick)
                if (dialog.Count <= 1) {
                    haveClick = true;
                    fadeout = true;
                    page = 2;
                    dialog.RemoveAt(0);
                    StartCoroutine(setSubPage(-1, ""));
                } else {
                    haveClick = true;
                    dialog.RemoveAt(0);

                }
        }
	}
}
