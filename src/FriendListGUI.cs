/*
 * Shows the friend list panel, lets the player pick a friend and drives the switch between the
 * home farm scene and a friend's farm scene. A Facebook connect fills the static userList through
 * FilterFriend, and OnGUI draws only the visible rows, scrolled by a touch drag. The confirm
 * button calls VisitFriend, which records the friend as met and saves the own profile. A callback
 * chain then loads the friend's profile and sets isLoading, so Update fades the screen and loads
 * the friend scene. A timeout counter in Update aborts a slow visit, and ExitFriend runs the same
 * fade back home.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class FriendListGUI : MonoBehaviour {
	public GUISkin scrollSkin;
	
	public GUIStyle labelNameStyle;
	public GUIStyle closeBut;
	
	public GUIStyle facebookButton;
	public GUIStyle facebookLabel;
	public GUIStyle confirmButton;
	
	public Texture2D userItemNormal;
	public Texture2D userItemSelected;
	
	public Texture2D friendBGBoard;
	public Texture2D nameLabelBG;
	public Texture2D userRowBg;
	public Texture2D defaultUserDisplay;
	
	private GUIStyle blankStyle;
	public GUITexture backHomeButton;
	
	private CharacterMotor characterMotor;
	private DataManagerInter dataManagerInter;
	private DataManager dataManager;
	
	private Vector2 scrollPosition = Vector2.zero;
	
	[HideInInspector]
	public bool isEnabled;
	private bool isLoading;
	[NonSerialized]
	public static List<FacebookUser> userList;
	[HideInInspector]
	public int selectedIndex = -1;
	
	private float ratio;
	private String facebookLabelText;
	private String noFriendLabel;
	
	private CharacterGUIControl characterGUIControl;
	private ControlPanel controlPanel;
	
	private GUITexture fadescreen;
	
	private DataManagerInter dmi;
	private AlertDialog alertDialog;
	private ReadDialogTextXML dialogXML;
	
	public GUITexture friendTouchDetect;
	
	private bool onlineLoad;
	
	private bool isSaving;
	
	private bool loadedFriend;
	
	/// <summary>
	/// Vertical offset fed into the GUI matrix; Update eases it toward 0 to slide the panel in and
	/// toward -Screen.height to slide it out.
	/// </summary>
	private float guiTrans = 0;
	private bool isShow = true;
	private bool exitFriend;
	
	/// <summary>
	/// Set when a visit timed out, so a late profile callback neither flags the friend view nor
	/// triggers the scene load.
	/// </summary>
	private bool disableLoadFriend;
	
	private bool onFriendLoading;
	
	[NonSerialized]
	public static FacebookUser visitFriend;
	
	private Vector2 firstTouchPos;
	/// <summary>
	/// Scroll amount from the last touch move, added to the scroll position on each OnGUI call.
	/// </summary>
	private float plusTouchValue = 0;
	
	public float requestTimeOut = 30.0f;
	/// <summary>
	/// Seconds since a visit began, or -1 while no visit is pending.
	/// </summary>
	private float loadTimeout = -1;
	
	/// <summary>
	/// Set after a Facebook connect; Update counts one second on getFriendTimer before fetching
	/// friends.
	/// </summary>
	private bool waitToGetFriend;
	private float getFriendTimer;
	
	public virtual void Awake(){
		GameObject player = GameObject.Find("Player");
		characterGUIControl = (CharacterGUIControl)player.GetComponent(typeof(CharacterGUIControl));
		controlPanel = (ControlPanel)player.GetComponent(typeof(ControlPanel));
		
		dataManager = (DataManager)GameObject.Find("DataManager").GetComponent(typeof(DataManager));
		
		characterMotor = (CharacterMotor)player.GetComponent(typeof(CharacterMotor));
		dialogXML = (ReadDialogTextXML)GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
		alertDialog = (AlertDialog)GameObject.Find("DialogBox").GetComponent(typeof(AlertDialog));
		
		// A player already logged in to Facebook gets the list fetched at once.
		if(FacebookCL.me != null)
			StartCoroutine(FilterFriend());
		
	}
	
	public virtual void Start () {
		// Layout is written for a 1024-wide screen; at 2048 pixels the ratio is 2 and the GUI
		// matrix doubles every rect.
		ratio = (float) Screen.width / 1024;
		
		blankStyle = new GUIStyle();
		
		fadescreen = (GUITexture)GameObject.Find("blackscreen").GetComponent(typeof(GUITexture));
		
		dmi = (DataManagerInter)GameObject.Find("DataManagerInter").GetComponent(typeof(DataManagerInter));
		
		// In the friend scene the back button is shown and the visit is reported for visitFriend.
		if(DataManager.IsViewFriend) {
			backHomeButton.active = true;
			StartCoroutine(dmi.SendUserVisit(visitFriend));
		} else {
			backHomeButton.active = false;
		}
		
		guiTrans = Screen.height;
		
		if(visitFriend!=null) {
			// A friend that VisitFriend did not mark as met earns 10 fame, saved right away.
			if(!visitFriend.everMeet){
				alertDialog.AddTextAlert(Localization.getString("FriendVisit", "getFame", 1));
				
				OrderManager orderManager = (OrderManager)GameObject.Find("OrderManager").GetComponent(typeof(OrderManager));
				orderManager.playerOrder.playerFame += 10;
				orderManager.Save();
				selectedIndex = -1;
			};
			// Visit mode keeps the panel at offset 0 instead of sliding it in.
			guiTrans = 0;
		}else{
			guiTrans = Screen.height;
		};
		facebookLabelText = Localization.getString("Facebook", "needLoginLabel", 1);
		noFriendLabel = Localization.getString("Facebook", "noFriend", 1);
	}
	
	public virtual void doFilterFriend() {
		StartCoroutine(FilterFriend());
	}
	
	/// <summary>
	/// Posts every friend id as an fbid[] field, then rebuilds userList from the name and fbid of
	/// each row in the response's data array. Pictures stay null here and DrawUser loads them per
	/// row.
	/// </summary>
	public virtual IEnumerator FilterFriend () {
		WWWForm form = new WWWForm();
			foreach (FacebookUser friend in FacebookCL.friends){
				form.AddField("fbid[]", friend.fbid);
			}
			
			WWW w =new WWW("https://www.game-server.example/api/getuser", form);
			yield return w;
			
			var result = MiniJSONDecode.Json.Deserialize(w.text) as IDictionary;
			// A failed request leaves the list empty.
			var rows = result != null ? result["data"] as IList : null;
			userList = new List<FacebookUser>();
			if (rows != null)
			foreach (IDictionary row in rows) {
				userList.Add(new FacebookUser(null,row["name"] as string,row["fbid"] as string));
		    }
		// Clears the flag set by ConnectFacebookCompleted, so OnGUI stops showing Loading.
		onFriendLoading = false;
	}
	public virtual void OnGUI () {
		if((DataManager.IsViewFriend && !exitFriend)  && Application.loadedLevelName == "FriendGamePlay"){
            // Translating by Screen.height puts the origin at the screen bottom, so the detail
            // rect at y -110 sits 110 scaled units above the bottom edge.
            GUI.matrix = Matrix4x4.TRS(new Vector3(0, Screen.height, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));
			DrawUserDetail(visitFriend,new Rect(10,-110,550,100));
			return;
		};
		if(isEnabled && !DataManager.IsViewFriend){
			GUI.matrix = Matrix4x4.TRS(new Vector3(0, guiTrans, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));
			GUI.skin = scrollSkin;
			GUI.DrawTexture(new Rect(162,20,700,600),friendBGBoard);
			if (GUI.Button(new Rect(780,30,70,70), "", closeBut)){
				Show(false);
				characterMotor.enabled = true;
				visitFriend = null;
				selectedIndex = -1;
			}
			
			if(userList == null){
				if(onFriendLoading){
					GUI.Label(new Rect(312,300,400,100),"Loading...",facebookLabel);
				}else{
					if(GUI.Button(new Rect(381,260,266,100), "", facebookButton)) {
						FacebookCL.Init();
						// Connect returning false means no callback will come, so the failure path
						// runs directly.
						if(!FacebookCL.Connect(new CallableAction(ConnectFacebookCompleted), new CallableAction(ConnectFacebookFailed)))
							ConnectFacebookFailed();
					}
					GUI.Label(new Rect(312,380,400,100),facebookLabelText,facebookLabel);
				}
			}else if(userList.Count == 0){
				GUI.Label(new Rect(312,300,400,100),noFriendLabel,facebookLabel);
			
			}else if(userList.Count !=0) {
				// Content height is 100 per friend, so 12 friends give a 1200-unit scroll area.
				scrollPosition = GUI.BeginScrollView(new Rect(212,180,610,300), scrollPosition,new Rect(-20,0,590,100*userList.Count));
				
				scrollPosition.y += plusTouchValue;
				GUI.skin.scrollView = blankStyle;
				
				// Up to four rows from the first visible one are drawn; at scroll y 250 firstRow
				// is 2 and rows 2 to 5 are drawn.
				int firstRow = (int)(scrollPosition.y/100);
				if (firstRow<0){
					firstRow = 0;
				}else if(firstRow>userList.Count - 1){
					firstRow = userList.Count - 1;
				}
				
				// Empty spacer above the drawn rows; for firstRow 3 its height works out to 350.
				GUI.Label(new Rect(0,0,590,(firstRow * 100) - ((firstRow <= 0)? 0 : -50) ),"");
				
				
				Rect rowRect = new Rect(0,(firstRow * 100),550,100);
				int row;
				for (row = firstRow; row < userList.Count && row < firstRow + 4 ; row++){
					DrawUser(row, userList[row], rowRect);
					rowRect.y += 100;
				}
				// Second spacer below the drawn rows; with 12 friends and firstRow 2, endOffset is
				// 6, so it starts at 600 and is 600 high.
				var endOffset = userList.Count - firstRow - 4;
				GUI.Label(new Rect(0,(firstRow + 4) * 100,590,((endOffset <=0)? 0 : endOffset) * 100),"");
				
				GUI.EndScrollView();
				
				if (selectedIndex !=-1)
				if(GUI.Button(new Rect(412,480,200,96), "",confirmButton)) {
					VisitFriend(visitFriend);
				}
			}
		}
	}
	
	/// <summary>
	/// Both branches reset the drag state so the next drag starts from zero; the slide follows
	/// isEnabled in Update.
	/// </summary>
	public virtual void Show (bool show) {
		if(show) {
			characterGUIControl.isShowInfo = false;
			controlPanel.showFriendList = true;
			isEnabled = true;
			
			plusTouchValue = 0;
			firstTouchPos = Vector2.zero;
			
		}else{
				characterGUIControl.isShowInfo = false;
				controlPanel.showFriendList = false;
				isEnabled = false;
			plusTouchValue = 0;
			firstTouchPos = Vector2.zero;
		}
	}
	
	public virtual void HideAllGUI(bool hide){
		characterGUIControl.active = !hide;
		isEnabled = !hide;
		controlPanel.active = !hide;
	}
	
	/// <summary>
	/// The met list is a file holding one comma-separated string of fbids. A known id marks
	/// visitFriend as met, and an unknown one is appended by rewriting the file. With no file, the
	/// folder up to the last slash is created and the id is written alone. The visit then saves the
	/// own profile with OnSaveMyProfileComplete as the next step, and starts the timeout count.
	/// </summary>
	public virtual void VisitFriend(FacebookUser user){
		TextWriter tw = null;
		
		if(File.Exists(DataPath.FriendMetPath)){
			StreamReader strRead = new StreamReader(DataPath.FriendMetPath);
			String keepFriends = strRead.ReadToEnd();
			var keepSplitFriends = keepFriends.Split(',');
			bool alreadyMet = false;
			int countFriends;
			for (countFriends = 0; countFriends < keepSplitFriends.Length; countFriends++){
				if(keepSplitFriends[countFriends] == user.fbid){
					alreadyMet = true;
					break;
				}
			}
			strRead.Close();
			
			if(!alreadyMet){
				
				File.Delete(DataPath.FriendMetPath);
				
				tw = new StreamWriter(DataPath.FriendMetPath);
				tw.Write(keepFriends + "," + user.fbid);
				tw.Flush();
				tw.Close();
			}else{
				visitFriend.everMeet = true;
			}
		}else{
			Directory.CreateDirectory(DataPath.FriendMetPath.Substring(0 , DataPath.FriendMetPath.LastIndexOf("/")));
			
			tw = new StreamWriter(DataPath.FriendMetPath);
			tw.Write(user.fbid);
			tw.Flush();
			tw.Close();
		}
		
		dataManager.ExitSceneOnline(new CallableAction(OnSaveMyProfileComplete));
		
		// Starting at 0 arms the timeout in Update; the profile chain must finish within
		// requestTimeOut seconds.
		loadTimeout = 0;
		disableLoadFriend = false;
		HideAllGUI(true);
		alertDialog.AddTextAlert("Loading...", requestTimeOut);
		
	}
	
	/// <summary>
	/// Names over 20 characters with no line break yet are split in place before the last space, or
	/// after character 19 when there is none; a 22-letter name without spaces becomes 19 letters, a
	/// break, then 3. The stored name keeps the break, so later frames skip the split.
	/// </summary>
	public virtual void DrawUserDetail (FacebookUser user, Rect pos) {
				GUI.DrawTexture(pos,nameLabelBG);
				var nameRect = pos;
				nameRect.x += 25;
				nameRect.width = 400;
				nameRect.height = 100;
				
				if(user.name.Length>20 && user.name.IndexOf("\n") == -1){
					if(user.name.IndexOf(" ")!=-1){
						user.name = user.name.Substring(0,user.name.LastIndexOf(" ")) + "\n" + user.name.Substring(user.name.LastIndexOf(" "));
					}else{
						user.name = user.name.Substring(0,19) + "\n" + user.name.Substring(19);
					}
				}
				
				GUI.Label(nameRect,user.name + "'s farm.",labelNameStyle);
	}
	
	/// <summary>
	/// Draws one row and handles its selection; the same in-place name split applies above 25
	/// characters, cutting at 24 when there is no space.
	/// </summary>
	public virtual void DrawUser (int index, FacebookUser user, Rect pos) {
			GUI.DrawTexture(pos,selectedIndex != index  ? userItemNormal : userItemSelected );
			
			// The toggle returns true while this row is selected or clicked, so a click makes it
			// both the visit target and the selected row.
			if (GUI.Toggle(pos, selectedIndex == index, "", blankStyle)){
				visitFriend = user;
				selectedIndex = index;
			}
			
			var pic = pos;
			pic.x += 32;
			pic.y +=22;
			pic.width = 50;
			pic.height = 50;
			
			// With no picture, a load starts unless onLoading is set, and the default image shows
			// meanwhile.
			if(user.display == null){
				if(!user.onLoading) StartCoroutine(dmi.LoadUserPicture(user));
				GUI.DrawTexture(pic,defaultUserDisplay);
			}else GUI.DrawTexture(pic,user.display);
			
			
			var nameRect = pos;
			nameRect.x += 140;
			nameRect.width = 500;
			nameRect.height = 100;
			
			if(user.name.Length>25 && user.name.IndexOf("\n") == -1){
				if(user.name.IndexOf(" ")!=-1){
					user.name = user.name.Substring(0,user.name.LastIndexOf(" ")) + "\n" +user.name.Substring(user.name.LastIndexOf(" "));
				}else{
					user.name = user.name.Substring(0,24) + "\n"+ user.name.Substring(24);
				}
				
			}
			
			GUI.Label(nameRect,user.name,labelNameStyle);
	}
	
	public virtual void Update () {
		
		if(waitToGetFriend){
			getFriendTimer +=Time.deltaTime;
			// One second after connecting, friends are requested and doFilterFriend runs on the
			// result.
			if(getFriendTimer>=1){
				FacebookCL.GetMeAndFriends(new CallableAction(doFilterFriend));
				waitToGetFriend = false;
				getFriendTimer = 0;
			};
		};
		
		
		// The slide runs only while visitFriend is null.
		if(visitFriend == null){
			if(isEnabled){
				// Lerping by deltaTime times 10 moves about a sixth of the remaining gap per frame
				// at 60 fps.
				guiTrans = Mathf.Lerp(guiTrans,0,Time.deltaTime * 10);
			}else{
				if(!isEnabled){
					guiTrans = Mathf.Lerp(guiTrans, -Screen.height,Time.deltaTime * 10);
				}
			}
		};
		
		if(loadTimeout != -1) loadTimeout +=Time.deltaTime;
		// Past requestTimeOut the visit is abandoned: disableLoadFriend blocks the pending
		// callbacks, the GUI returns and an alert shows after 0.1 seconds.
		if(loadTimeout > requestTimeOut){
			disableLoadFriend = true;
			loadTimeout = -1;
			HideAllGUI(false);
			Show(true);
			Debug.Log("Disable friend load.");
			StartCoroutine(ShowNewDialog(Localization.getString("Facebook", "requestTimeOut", 1),0.1f));
		}
		
		if(isEnabled && Input.touchCount > 0){
			if(friendTouchDetect.HitTest(Input.touches[0].position)){
        		if(Input.touches[0].phase == TouchPhase.Began){
					firstTouchPos = Input.touches[0].position;
					plusTouchValue = 0;
        		}else if(Input.touches[0].phase == TouchPhase.Moved){
					// A 50-pixel move adds 10 to the scroll; the reference point moves each frame,
					// so only new movement counts.
					plusTouchValue = (Input.touches[0].position.y - firstTouchPos.y) * 0.2f;
					firstTouchPos.y = Input.touches[0].position.y;
				};
        	};
			
			
			// Lifting or holding the finger stops the scroll.
			if(Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled){
				plusTouchValue =0;
				firstTouchPos = Vector2.zero;
			}else if(Input.touches[0].phase == TouchPhase.Stationary){
				plusTouchValue =0;
			}
		}
		
		// In the friend scene a touch or click on the back button starts the exit; ExitFriend sets
		// isSaving, which stops repeat triggers.
		if((DataManager.IsViewFriend) && !isSaving){
			if(Input.touchCount > 0){
				foreach(Touch t in Input.touches){
	            	if(backHomeButton.HitTest( t.position)){
	            		ExitFriend();
	            	}
	        	}
			}
			
			if (Input.GetMouseButtonDown(0)){
				if(backHomeButton.HitTest(Input.mousePosition)) ExitFriend();
			}
		};
		
		// While isLoading the screen fades out; at full black an exit returns home, otherwise the
		// friend scene loads unless the visit timed out.
		if(isLoading){
			FadeScreen.fadeOut(fadescreen);
			
			if(fadescreen.guiTexture.color.a >= 1 && exitFriend){
				OnExitFriendComplete();
			}else if(fadescreen.guiTexture.color.a >= 1 && !disableLoadFriend){
				Application.LoadLevel("FriendGamePlay");
			}
		}
	}
	
	public virtual void ExitFriend(){
		isSaving = true;
		isLoading = true;
		exitFriend = true;
	}
	
	/// <summary>
	/// Closes the panel, posts the start event and arms the one-second wait in Update;
	/// onFriendLoading makes OnGUI show Loading until FilterFriend ends.
	/// </summary>
	public virtual void ConnectFacebookCompleted() {
		// Handle successful facebook connect request
			Debug.Log("FB connected.");
			alertDialog.AddTextAlert(dialogXML.alertFBConnect);
			Show(false);
			FacebookCL.PostStartGame();
			waitToGetFriend = true;
			characterMotor.enabled = true;
			onFriendLoading = true;
	}
	
	public virtual void ConnectFacebookFailed() {
		// Handle failed facebook connect attempt
			alertDialog.AddTextAlert(dialogXML.alertFBFail);
			Show(false);
			characterMotor.enabled = true;
		
	}
	
	/// <summary>
	/// Second step of the visit chain: loads the friend's profile, then calls OnLoadFriendComplete.
	/// </summary>
	public virtual void OnSaveMyProfileComplete () {
		// The list may have been closed after a timeout, which clears the friend.
		if(visitFriend != null)
			StartCoroutine(dmi.LoadProfile(visitFriend.fbid,new CallableAction(OnLoadFriendComplete)));
	}
	
	/// <summary>
	/// Last step of the visit chain; a visit that already timed out is ignored and the scene stays.
	/// </summary>
	public virtual void OnLoadFriendComplete(){
		Debug.Log("disableLoadFriend = " + disableLoadFriend);
		if(!disableLoadFriend){
			DataManager.IsViewFriend = true;
			isLoading = true;
		}
	}
	
	/// <summary>
	/// Clears the visit state before the home scene loads.
	/// </summary>
	public virtual void OnExitFriendComplete () {
		isSaving = false;
		isLoading = false;
		DataManager.IsViewFriend = false;
		visitFriend = null;
		Application.LoadLevel("GamePlay");
	}
	
	
	
	/// <summary>
	/// Clears pending alerts, then shows the text after timeYield seconds.
	/// </summary>
	public virtual IEnumerator ShowNewDialog(String word,float timeYield){
		alertDialog.Clear();
		yield return new WaitForSeconds(timeYield);
		alertDialog.AddTextAlert(word);
	}
}

/// <summary>
/// Wraps an Action for APIs that take a Boo callable. An Action ignores the arguments, an
/// Action of int gets the first one; null is returned.
/// </summary>
internal sealed class CallableAction : Boo.Lang.ICallable {
	private readonly Action<object[]> action;
	
	public CallableAction(Action action) {
		this.action = args => action();
	}
	
	public CallableAction(Action<int> action) {
		// Call must get at least one argument, a boxed int, for this form; TapJoyCL's point event
		// passes exactly one.
		this.action = args => action((int)args[0]);
	}
	
	public object Call(object[] args) {
		action(args);
		return null;
	}
}
