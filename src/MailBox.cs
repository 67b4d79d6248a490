/*
 * Runs the in-game mailbox. On its first Update it builds the day's letter: a fixed event letter
 * whose id is the date, or, on the scheduled mail day, a random letter. It also requeues unread
 * gift letters, storing each as a MailList in the listMail queue. OnGUI draws only the front
 * letter while isEnabled is set, and closing it writes a read flag to PlayerPrefs and removes it.
 * The object's name ("MailBox" or "Box"), mailMesh visibility and the inbox icon switch together
 * with whether letters are queued.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public partial class MailBox : MonoBehaviour
{

	//object parameters
	private TimeManager timeManager;
	private GameLibery gameLibery;
	public Renderer mailMesh;
	public bool isEnabled;
	public GUIStyle textStyle, senderStyle, buttonStyle;
	public Texture2D mailBG;
	private Rect mail, xButton, senderBox, effectBox, profileBox;
	private float ratio;

	//mail variables
	public string index;
	public string message;
	public string sender;
	public string effect;
	public int effectPoint;
	public string senderID;
	private MailList mailObj;
	/// <summary>
	/// Queue of letters; element 0 is the one drawn and the one removed on close.
	/// </summary>
	private List<MailList> listMail = new List<MailList>();

	public bool addMailEvent, addMailRandom, addMailGift;
	
	private NPCManager npcData;

	private OrderManager orderManager;
	private DataManager dataManager;
	private PlayerTools playerTools;

	public bool setText;

	//receive parameters
	public GameObject giftMailListPrefab ;
	private bool checkMailGift;
	public Texture2D characterFace,mailInbox;

	public void  Start ()
	{
		// Each object must exist under these names, since Find returning null makes the
		// GetComponent call throw.
		gameLibery = (GameLibery)GameObject.Find ("GameLibery").GetComponent (typeof(GameLibery));
		timeManager = (TimeManager)GameObject.Find ("Time").GetComponent (typeof(TimeManager));
		npcData = (NPCManager) GameObject.Find("DataManager").GetComponent(typeof(NPCManager)) ;
		orderManager = (OrderManager) GameObject.Find("OrderManager").GetComponent(typeof(OrderManager)) ;
		dataManager = (DataManager) GameObject.Find("DataManager").GetComponent(typeof(DataManager)) ;
		playerTools =  (PlayerTools) GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools)) ;

		// Scale from a 768-pixel reference height: a 1080-pixel screen gives 1.40625. The rects
		// are offsets from the screen centre, so mail is a 700 by 700 box centred on screen.
		ratio = Screen.height * 1.0f / 768;
		mail = new Rect (-350, -350, 700, 700);
		xButton = new Rect (280, -330, 50, 50);
		senderBox = new Rect (100, 100, 200, 100);
		effectBox = new Rect (100, 200, 200, 100);
		profileBox = new Rect (-200, 90, 170, 170);
		
		// The gift list object is made only when a giftItem key is saved and none exists yet, so
		// AddGiftMail() finds exactly one.
		if (PlayerPrefs.HasKey ("giftItem") && GameObject.FindGameObjectsWithTag ("GiftMailList").Length == 0) {
			var giftMailList = (GameObject)Instantiate (giftMailListPrefab);
			GiftMailList script = (GiftMailList)giftMailList.GetComponent(typeof(GiftMailList));
			
			if (script != null){
				script.LoadList();
			}
		}
	}

	public void Update ()
	{
		// Builds letters once; later frames only run the empty-queue check below.
		if (setText == false) {
			// Day 5, season 2, year 2012 gives "522012"; the season has one digit and the year
			// four, so no two dates give the same id.
			string strID = timeManager.getDay () + "" + timeManager.getSeasonInt () + "" + timeManager.getYear ();
			
			// An event letter for today's date takes priority; the random letter is only
			// considered when none exists.
			if (EventMailBox.checkMailEvent (strID) == true) {
				index = strID;
				message = EventMailBox.getString ("no", strID);
				sender = EventMailBox.getSender ("no", strID);
				effect = EventMailBox.getEffectEvent ("no", strID);
				effectPoint = 0;
				senderID = EventMailBox.getSenderID ("no", strID);
				
				if (addMailEvent == false) {
					// Both keys are shared by every event letter rather than kept per date, and
					// the letter is queued unless both are set.
					if (!(PlayerPrefs.HasKey ("addMailEvent")) || !(PlayerPrefs.HasKey ("readMailEvent"))) {
						SetTextOnMail (index, message, sender,effect,effectPoint,senderID);
						addMailEvent = true;
						PlayerPrefs.SetInt("addMailEvent",1);
						this.gameObject.name = "MailBox";
						mailMesh.enabled = true;
						SetMailInbox();
					}
				}
			} else {
				if (timeManager.getDay () == timeManager.getDateGetMail ()) {
					
					// The letter id is the day's last digit, so day 23 gives "3"; yes letters with
					// ids 0 to 9 cover every day.
					int ranNum = timeManager.getDay () % 10;
					index = ranNum + "";
					message = EventMailBox.getString ("yes", ranNum + "");
					sender = EventMailBox.getSender ("yes", ranNum + "");
					effect = EventMailBox.getEffectEvent ("yes", ranNum + "");
					// int.Parse throws if the effect text is missing or not a whole number.
					effectPoint = int.Parse(EventMailBox.getEffectPointEvent("yes", ranNum + ""));
					senderID = EventMailBox.getSenderID ("yes", ranNum + "");
					
					if (addMailRandom == false) {
						if (!(PlayerPrefs.HasKey ("addMailRandom")) || !(PlayerPrefs.HasKey ("readMailRandom"))) {
							SetTextOnMail (index, message, sender,effect,effectPoint,senderID);
							addMailRandom = true;
							
							PlayerPrefs.SetInt("addMailRandom",1);
							this.gameObject.name = "MailBox";
							mailMesh.enabled = true;
							SetMailInbox();
						}
					}
					
				} else {
					this.gameObject.name = "Box";
					mailMesh.enabled = false;
					ResetMailInbox();
				}
			}
			
			// A gift letter that came today and is unread is queued again in a new session too.
			if (addMailGift == false) {
				// Indices 1 to 8 match the eight readMailGift keys set in OnGUI.
				for (int i = 1; i <= 8; i++)
					if (PlayerPrefs.HasKey ("addMailGift" + i) && !PlayerPrefs.HasKey ("readMailGift" + i))
						AddGiftMail (i);
				addMailGift = true;
			}
			
			setText = true;
		}
		
		// The object's name doubles as the has-mail flag; once every queued letter is closed it
		// goes back to Box.
		if (this.gameObject.name != "Box") {
			if (listMail.Count <= 0) {
				this.gameObject.name = "Box";
				mailMesh.enabled = false;
				ResetMailInbox();
			}
		}
	}

	//mail

	public void  AddGiftMail ()
	{
		// Needs the GiftMailList object made in Start; FindWithTag returns null otherwise and the
		// next line throws.
		GameObject obj = GameObject.FindWithTag ("GiftMailList");
		GiftMailList script = (GiftMailList)obj.GetComponent (typeof(GiftMailList));
		
		for(int i=0; i<script.list.Count; i++)
		{
			// The fields are overwritten before the read check, so after the loop they hold the
			// last listed gift even if it was skipped.
			index = script.list[i].ToString();
			message = EventMailBox.getString("no", script.list[i].ToString());
			sender = EventMailBox.getSender("no", script.list[i].ToString());
			effect = "gift";
			effectPoint = 0;
			senderID = EventMailBox.getSenderID("no", script.list[i].ToString());
			
			// A gift is skipped only when it was both added and read; one that was added but not
			// read is queued again.
			if(PlayerPrefs.HasKey("addMailGift"+script.list[i].ToString()) && PlayerPrefs.HasKey("readMailGift"+script.list[i].ToString()))
			{
				continue;
			}
			
			SetTextOnMail (index, message , sender, effect, effectPoint, senderID);
			this.gameObject.name = "MailBox";
			PlayerPrefs.SetInt("addMailGift"+script.list[i].ToString(), 1);
			mailMesh.enabled = true;
			SetMailInbox();
		}
		
		addMailGift = true;
		// Clearing giftItem and destroying the list keep Start from building it again.
		PlayerPrefs.DeleteKey("giftItem");
		script.DeletedXML();
		Destroy(obj);
	}

	public void  AddGiftMail (int aIndex)
	{
		// Requeues a gift by number without writing addMailGift; Update calls it only for gifts
		// already marked added.
		index = aIndex.ToString();
		message = EventMailBox.getString("no", aIndex.ToString());
		sender = EventMailBox.getSender("no", aIndex.ToString());
		effect = "gift";
		effectPoint = 0;
		senderID = EventMailBox.getSenderID("no", aIndex.ToString());
		
		SetTextOnMail (index, message , sender, effect, effectPoint, senderID);
		this.gameObject.name = "MailBox";
		mailMesh.enabled = true;
		SetMailInbox();
		
		Debug.Log(message);
	}

	public void  OnGUI ()
	{
		if (isEnabled) {
			// Moves the GUI origin to the screen centre and applies ratio, which is why the rects
			// from Start use centre-relative coordinates. isEnabled must only be set while
			// listMail holds a letter, since element 0 is read unchecked.
			GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2, Screen.height / 2, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1)); 
			GUI.DrawTexture (mail, mailBG); 
			GUI.Label (mail, listMail [0].message, textStyle);
			GUI.Label (senderBox, listMail [0].sender, senderStyle);
			GUI.Label (effectBox, ChangeLanguageEffect(listMail [0].effect,listMail[0].effectPoint), senderStyle);
			GUI.DrawTexture (profileBox, GetProfilePicture (listMail [0].senderID));
			
			if (GUI.Button (xButton, "", buttonStyle)) {
				isEnabled = false;
				// Read flags are chosen by effect text: "none" marks event mail, "gift" marks the
				// numbered gift, and any other effect marks random mail. A gift index outside 1 to
				// 8 sets no flag.
				if (listMail [0].effect.ToLower () == "none") {
					PlayerPrefs.SetInt ("readMailEvent", 1);
				} else if (listMail[0].effect.ToLower () == "gift")
				{
					string strIndex = listMail[0].index;
					if(strIndex == "1")
						PlayerPrefs.SetInt("readMailGift1",1);
					else if(strIndex == "2")
						PlayerPrefs.SetInt("readMailGift2",1);
					else if(strIndex == "3")
						PlayerPrefs.SetInt("readMailGift3",1);
					else if(strIndex == "4")
						PlayerPrefs.SetInt("readMailGift4",1);
					else if(strIndex == "5")
						PlayerPrefs.SetInt("readMailGift5",1);
					else if(strIndex == "6")
						PlayerPrefs.SetInt("readMailGift6",1);
					else if(strIndex == "7")
						PlayerPrefs.SetInt("readMailGift7",1);
					else if(strIndex == "8")
						PlayerPrefs.SetInt("readMailGift8",1);
				}else {
					PlayerPrefs.SetInt ("readMailRandom", 1);
				}
				
				listMail.RemoveAt (0);
			}
		}
	}

	/// <summary>
	/// Ids not listed here return null, so a sender id must be one of these cases to get a picture.
	/// </summary>
	public Texture2D GetProfilePicture (string id)
	{
		switch (id) {
		case "NPC001":
			return gameLibery.CharacterImg [0];
		case "NPC002":
			return gameLibery.CharacterImg [1];
		case "NPC003":
			return gameLibery.CharacterImg [2];
				
		case "none" :
				return gameLibery.TidaImg[0];
		case "gift1" :
				return gameLibery.TidaImg[1];
		case "gift2" :
				return gameLibery.TidaImg[2];
		case "gift3" :
				return gameLibery.TidaImg[3];
		case "gift4" :
				return gameLibery.TidaImg[4];
		case "gift5" :
				return gameLibery.TidaImg[5];
		case "gift6" :
				return gameLibery.TidaImg[6];
		case "gift7" :
				return gameLibery.TidaImg[7];
		case "gift8" :
				return gameLibery.TidaImg[8];
		default :
				return null;
		}
	}

	public void  ClearMail ()
	{
		if (listMail.Count > 0) {
			for (int i = 0; listMail.Count > 0; i++) {
				listMail.RemoveAt (0);
			}
		}
	}

	/// <summary>
	/// Appends without applying the effect or showing the mesh, unlike SetTextOnMail.
	/// </summary>
	public void  AddMailList (MailList aMail)
	{
		listMail.Add (aMail);
	}

	public void  SetTextOnMail (string aIndex, string aMessage, string aSender, string aEffect , int aEffectPoint, string aSenderID)
	{
		// mailObj is a separate instance with the same values, and it is the one passed to
		// TookEffect.
		mailObj = new MailList (aIndex, aMessage, aSender,aEffect,aEffectPoint,aSenderID);
		listMail.Add (new MailList (aIndex, aMessage, aSender,aEffect,aEffectPoint,aSenderID));
		// Effects apply only while GetMailEffect is unsaved: the day's first letter takes effect, and
		// none queued again that day; TimeManager deletes the key at each day's start.
		if (!PlayerPrefs.HasKey ("GetMailEffect")) {
			PlayerPrefs.SetInt ("GetMailEffect", 1);
			TookEffect (mailObj);
		}
	}

	/// <summary>
	/// Effect names are matched exactly, case included, so any other value, such as "none" or
	/// "gift", changes nothing. Relation effects load the NPC record named by senderID, change it
	/// by effectPoint, save it and refresh each NPC-tagged object.
	/// </summary>
	public void  TookEffect (MailList aMail)
	{
		if (aMail.effect == "increase-relation") {
			NPC aNPC = new NPC();
			aNPC.aName = aMail.senderID;
			npcData.LoadNPC(aNPC);
			aNPC.relationPoint = aNPC.relationPoint + aMail.effectPoint;
			npcData.SaveRelation(aNPC);
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("NPC")) npcData.getRelation((NPC)g.GetComponent(typeof(NPC)));
		}
		if (aMail.effect == "decrease-relation") {
			NPC aNPC = new NPC();
			aNPC.aName = aMail.senderID;
			npcData.LoadNPC(aNPC);
			aNPC.relationPoint = aNPC.relationPoint - aMail.effectPoint;
			npcData.SaveRelation(aNPC);
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("NPC")) npcData.getRelation((NPC)g.GetComponent(typeof(NPC)));
		}
		if (aMail.effect == "increase-money") {
			playerTools.money = playerTools.money + aMail.effectPoint;
			playerTools.SaveTools();
		}
		if (aMail.effect == "decrease-money") {
			playerTools.money = playerTools.money - aMail.effectPoint;
			playerTools.SaveTools();
		}
		if (aMail.effect == "increase-fame") {
			orderManager.playerOrder.playerFame = orderManager.playerOrder.playerFame + aMail.effectPoint;
			orderManager.playerOrder.Save(DataPath.PlayerOrderPath);
		}
		if (aMail.effect == "decrease-fame") {
			// Fame is floored at zero: with fame 3, a decrease of 5 gives 0, while fame 8 gives 3.
			if(orderManager.playerOrder.playerFame >= aMail.effectPoint)
				orderManager.playerOrder.playerFame = orderManager.playerOrder.playerFame - aMail.effectPoint;
			else 
				orderManager.playerOrder.playerFame = 0;
			orderManager.playerOrder.Save(DataPath.PlayerOrderPath);
		}
	}

	public void  SetMailInbox ()
	{
		// Expects an object named GUI_CharacterFace with a GUITexture; ResetMailInbox swaps the
		// same texture back to characterFace.
		GUITexture inbox = GameObject.Find ("GUI_CharacterFace").guiTexture;
		inbox.texture = mailInbox;
	}

	public void  ResetMailInbox ()
	{
		GUITexture inbox = GameObject.Find ("GUI_CharacterFace").guiTexture;
		inbox.texture = characterFace;
	}
}
