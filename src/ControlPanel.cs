/*
 * Drives the in-game control bar and its quit and purchase popups with Unity's immediate-mode GUI.
 * Start caches the scene components it talks to and builds every layout rect in a 1024-wide design
 * space. Update eases the bar's vertical offset toward a shown or hidden position, following
 * charGUI.isShowInfo. OnGUI draws the bar at that offset and draws the popups centred on screen,
 * both scaled by one ratio. Grid items are paid for with a point balance held in tjPoint, which
 * the TapJoyCL callback UpdatePoint refreshes, and each grant goes through GetItem into the
 * Warehouse component.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class ControlPanel : MonoBehaviour
{
	private CharacterGUIControl charGUI;
	private CharacterMotor characterMotor;
	private ShopMall shopItem;
	private ShopTools shopTools;
	private PlayerWarehouse warehouse;
	private PlayerTools playerTools;
	private TimeBoard time;
	private PlayerBag playerBag;
	private ToolsHelp toolsHelp;
	private MailBox mail;
	private GiftShop giftShop;
	private DataManager dataManager;
	private AlertDialog alertDialog;
	private ReadDialogTextXML dialogXML;
	private FriendListGUI friendList;
	private bool moveUp=false;
	private bool moveDown=false;

	/// <summary>
	/// Screen width divided by 1024, used as the scale on both axes so the layout keeps its
	/// proportions; on a 2048-wide screen every rect is drawn twice as large.
	/// </summary>
	private float ratio;
	
	// menu background img
	public Texture2D backMenuBG;
	// button style
	public GUIStyle buttonCaptureStyle;
	public GUIStyle buttonPurchaseStyle;
	public GUIStyle buttonFriendStyle;
	public GUIStyle buttonMenuStyle;
	public GUIStyle yesButtonStyle;
	public GUIStyle noButtonStyle;

	// purchase dialog
	public Texture2D purchaseBG;
	public GUIStyle purchaseBuyButton1;
	public GUIStyle purchaseBuyButton2;
	public GUIStyle purchaseBuyButton3;
	public GUIStyle purchaseBuyButton4;
	public GUIStyle purchaseBuyButton5;
	public GUIStyle purchaseBuyButton6;
	public GUIStyle purchaseBuyButton7;
	public GUIStyle purchaseBuyButton8;
	public GUIStyle purchaseBuyButton9;
	public GUIStyle purchaseStoryButton;
	public GUIStyle purchaseCloseButton;
	public GUIStyle restorePurchaseButton;
	private Rect freeCreditArea;
	private Rect creditArea;
	private Rect claimArea;
	public GUIStyle freeCreditButton;
	public GUIStyle creditStyle;
	public GUIStyle claimButton;
	public GUIStyle productAmount;

	public Texture2D connector;

	// box
	private Rect buttonMenu;
	private Rect buttonPurchase;
	private Rect buttonCapture;
	private Rect buttonFriend;	
	private Rect boxQuit, yesButton, noButton;
	private Rect boxPurchase;
	private Rect boxItemPurchase1;
	private Rect boxItemPurchase2;
	private Rect boxItemPurchase3;
	private Rect boxItemPurchase4;
	private Rect boxItemPurchase5;
	private Rect boxItemPurchase6;
	private Rect boxItemPurchase7;
	private Rect boxItemPurchase8;
	private Rect boxItemPurchase9;
	private Rect boxFullStoryPur;
	private Rect boxClosePurchase;
	private Rect boxRestore;
	private Rect boxConnector;
	
	// check
	public bool askQuit=false;
	public bool isPurchase=false;
	public bool showFriendList=false;

	// animation
	private float posAllY, originAllY;
	/// <summary>
	/// Current vertical translation of the bar in pixels; it starts at hideTrans, so the bar first
	/// slides in from below the screen.
	/// </summary>
	private float guiTrans=0;
	private float showTrans, hideTrans;

	// exit scene
	private GUITexture fadescreen;
	private bool isExitGame;
	public bool disableAll;	
	public bool isEnabled= false;	// control visibility from outside
	public GameObject flash;
	
	// Tapjoy 
	private TapJoyCL TapJoy;
	/// <summary>
	/// Local copy of the point balance, set by UpdatePoint and lowered by one per grant so the
	/// shown count changes at once.
	/// </summary>
	private int tjPoint;
	
	public virtual void OnEnable()
	{

	}
	
	public virtual void OnDisable()
	{
	}
	
	// Use this for initialization
	public virtual void Start ()
	{
		// Tapjoy code
		TapJoy = ((TapJoyCL)(GameObject.Find("TapJoyListener").GetComponent(typeof(TapJoyCL))));
		// Asks for the balance right away; the answer arrives later through UpdatePoint, and until
		// then tjPoint stays 0, so grid clicks open the offer wall.
		TapJoy.GetPoint(new CallableAction(UpdatePoint));

		// Every lookup below goes through GameObject.Find by name, so each named object must exist
		// in the scene when Start runs, or the GetComponent call on the null result throws.
		charGUI = ((CharacterGUIControl)(GameObject.Find("Player").GetComponent(typeof(CharacterGUIControl))));
		shopItem = ((ShopMall)(GameObject.Find("Shop").GetComponent(typeof(ShopMall))));
		shopTools = ((ShopTools)(GameObject.Find("ShopTools").GetComponent(typeof(ShopTools))));
		warehouse = ((PlayerWarehouse)(GameObject.Find("Warehouse").GetComponent(typeof(PlayerWarehouse))));
		playerTools = ((PlayerTools)(GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools))));
		playerBag = ((PlayerBag)(GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag))));
		toolsHelp = ((ToolsHelp)(GameObject.Find("Player").GetComponent(typeof(ToolsHelp))));
		mail = ((MailBox)(GameObject.Find("MailBox").GetComponent(typeof(MailBox))));
		giftShop = ((GiftShop)(GameObject.Find("GiftShop").GetComponent(typeof(GiftShop))));
		dataManager = ((DataManager)(GameObject.Find("DataManager").GetComponent(typeof(DataManager))));
		alertDialog = ((AlertDialog)(GameObject.Find("DialogBox").GetComponent(typeof(AlertDialog))));
		dialogXML = ((ReadDialogTextXML)(GameObject.Find("DialogBox").GetComponent(typeof (ReadDialogTextXML))));
		time = ((TimeBoard)(GameObject.Find("Time").GetComponent(typeof (TimeBoard))));
		friendList = ((FriendListGUI)(GameObject.Find("FriendList").GetComponent(typeof (FriendListGUI))));
		
		fadescreen = ((GUITexture)(GameObject.Find("fadescreen").GetComponent(typeof(GUITexture))));
		
		characterMotor = ((CharacterMotor)(GameObject.Find("Player").GetComponent(typeof(CharacterMotor))));

		// Bar buttons use y = -100 because the bar's matrix later translates to showTrans (the
		// screen height), so with ratio 1 on a 768-high screen they span y 668 to 738, just above
		// the bottom edge.
		ratio = Screen.width / 1024f;
		buttonMenu = new Rect(290f, -100f, 70f, 70f);
		buttonCapture = new Rect(110f, -100f, 70f, 70f);
		buttonPurchase = new Rect(20f, -100f, 70f, 70f);		
		buttonFriend = new Rect(200f, -100f, 70f, 70f);
				
		// menu		
		boxQuit = new Rect(-240f,-120f,480f,240f);
		yesButton = new Rect(boxQuit.x+80,boxQuit.y+90,120f,120f);
		noButton = new Rect(boxQuit.x+280,boxQuit.y+90,120f,120f);
		
		// purchase		
		float dh = 20f;
		// Purchase panel covers x -320..320 and y -280..240; the first grid cell works out to x
		// -280, y -100, and the three rows sit 100 units apart.
		boxPurchase = new Rect(-320f,-260-dh,640f,520f);
		boxFullStoryPur = new Rect(boxPurchase.x+40,boxPurchase.y+100-dh,560f,80f);
		boxItemPurchase1 = new Rect(boxPurchase.x+40,boxPurchase.y+200-dh,160f,80f);
		boxItemPurchase2 = new Rect(boxPurchase.x+240,boxPurchase.y+200-dh,160f,80f);
		boxItemPurchase3 = new Rect(boxPurchase.x+440,boxPurchase.y+200-dh,160f,80f);	
		boxItemPurchase4 = new Rect(boxPurchase.x+40,boxPurchase.y+300-dh,160f,80f);
		boxItemPurchase5 = new Rect(boxPurchase.x+240,boxPurchase.y+300-dh,160f,80f);
		boxItemPurchase6 = new Rect(boxPurchase.x+440,boxPurchase.y+300-dh,160f,80f);	
		boxItemPurchase7 = new Rect(boxPurchase.x+40,boxPurchase.y+400-dh,160f,80f);
		boxItemPurchase8 = new Rect(boxPurchase.x+240,boxPurchase.y+400-dh,160f,80f);
		boxItemPurchase9 = new Rect(boxPurchase.x+440,boxPurchase.y+400-dh,160f,80f);	
		boxClosePurchase = new Rect(boxPurchase.x+550,boxPurchase.y+40-dh,60f,60f);
		
		// Free-credit button shares the top row with the balance box; creditArea starts at x 200,
		// inside this button's span of -320..240, so the count is drawn over its right end.
		freeCreditArea = new Rect(boxPurchase.x,boxPurchase.y+100-dh,560f,80f);
		creditArea = new Rect(freeCreditArea.x+520,boxPurchase.y+100-dh,80f,80f);
		// Centred horizontally at x -80; y is -280 + 520 - 20 + 15 = 235, so the claim button
		// hangs below the panel's bottom edge at 240.
		claimArea = new Rect(boxPurchase.x+boxPurchase.width/2f-80,boxPurchase.y+boxPurchase.height-dh+15,160f,80f);
		boxRestore = new Rect(boxPurchase.x+boxPurchase.width/2f-80,boxPurchase.y+boxPurchase.height-dh+15,160f,80f);

		// Shown offset is the screen height and hidden is twice that, so when hidden the bar is
		// translated a full screen below the visible area.
		showTrans = Screen.height;
		hideTrans = Screen.height*2;
		guiTrans = hideTrans;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Once quitting starts, the fade is applied every frame until the scene change queued by
		// LoadScene takes effect.
		if (isExitGame)
			FadeScreen.fadeOut(fadescreen);	

		GUI.depth = 10;

		// Lerp with a time-scaled factor gives ease-out motion; at 60 fps showing moves about 17%
		// of the remaining gap per frame and hiding about 8%, so the bar appears faster than it
		// leaves.
		if(charGUI.isShowInfo)
			guiTrans = Mathf.Lerp(guiTrans, showTrans, Time.deltaTime*10);
		else
			guiTrans = Mathf.Lerp(guiTrans, hideTrans, Time.deltaTime*5);
	}
	
	public virtual void OnGUI ()
	{	

		// Nothing is drawn while a friend's farm is being viewed or while disableAll is set from
		// outside.
		if (DataManager.IsViewFriend==true) return;
		if (disableAll) return;
	
		// Both the outside switch isEnabled and the info flag must be true; clearing isShowInfo
		// hides the popups along with the bar.
		if (isEnabled==true && charGUI.isShowInfo==true)
		{	
			// Translation is applied before scaling, so a rect at (x, y) lands at (x * ratio,
			// guiTrans + y * ratio).
			GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width*0, guiTrans, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1)); 
		
		
			// GUI.Button is evaluated first, so the click is consumed even when the guards fail;
			// an open quit or purchase popup therefore blocks the menu, purchase and capture
			// buttons, and only one popup can be opened at a time.
			if (GUI.Button(buttonMenu,string.Empty,buttonMenuStyle) && !askQuit && !isPurchase)
			{	askQuit =true;
				FlurryAndroid.logEvent("showInGameQuit");
			}
			
			if (GUI.Button(buttonPurchase,string.Empty,buttonPurchaseStyle) && !askQuit && !isPurchase)
			{	isPurchase=true;
				FlurryAndroid.logEvent("showInGamePurchase");
			}

			if (GUI.Button(buttonCapture,string.Empty,buttonCaptureStyle) && !askQuit && !isPurchase)
			{				
				// Clearing isShowInfo starts the slide-out before the coroutine's one-second wait,
				// so the bar is moving away by the time the screenshot is taken.
				charGUI.isShowInfo = false;
				Instantiate(flash);
				StartCoroutine(captureScreenShot());
				FlurryAndroid.logEvent("captureScreenshot");
			}			
			
			// Unlike the other three buttons, this one has no popup guard; it also turns off the
			// character motor while the list is shown.
			if (GUI.Button(buttonFriend," ",buttonFriendStyle))
			{		friendList.Show(true);
					characterMotor.enabled = false;
					FlurryAndroid.logEvent("showInGameFriends");
			}
			
			
			// Switching to a centre-origin matrix means the popups do not move with guiTrans.
			GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width/2f, Screen.height/2f, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1)); 

			if (askQuit==true)
			{
				GUI.DrawTexture(boxQuit,backMenuBG);
				
				if (GUI.Button(yesButton,string.Empty,yesButtonStyle))
				{				
					// ExitScene runs before the flags change; isExitGame starts the fade in Update
					// and the scene loads after LoadScene's one-second delay.
					dataManager.ExitScene();
					isExitGame=true;
					charGUI.isShowInfo = false;
					askQuit=false;
					StartCoroutine(LoadScene("MainMenu"));
				}				
				if (GUI.Button(noButton,string.Empty,noButtonStyle))
				{
					askQuit=false;
				}
			}
			
			GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width/2f, Screen.height/2f, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1)); 

			// purchase
			if (isPurchase==true)
			{	GUI.DrawTexture(boxPurchase,purchaseBG);
				// Without network access only the background and the close button are drawn, so
				// items cannot be claimed offline.
				if (Application.internetReachability != NetworkReachability.NotReachable)			
				{
					if (GUI.Button(freeCreditArea,string.Empty,freeCreditButton))
					{	TapJoy.ShowOffer();
					}
				
					GUI.Box(creditArea,tjPoint.ToString(),creditStyle);

					// Each grid cell spends one point and grants the item with the same index, or
					// opens the offer wall when the local balance is 0; cells 2 to 9 repeat this
					// pattern.
					if (GUI.Button(boxItemPurchase1,string.Empty,purchaseBuyButton1))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(1);
							// Lowered only locally after SpendPoint, so the shown balance stays an
							// estimate until the next UpdatePoint callback replaces it.
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase2,string.Empty,purchaseBuyButton2))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(2);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase3,string.Empty,purchaseBuyButton3))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(3);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase4,string.Empty,purchaseBuyButton4))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(4);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase5,string.Empty,purchaseBuyButton5))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(5);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase6,string.Empty,purchaseBuyButton6))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(6);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase7,string.Empty,purchaseBuyButton7))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(7);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase8,string.Empty,purchaseBuyButton8))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(8);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
					if (GUI.Button(boxItemPurchase9,string.Empty,purchaseBuyButton9))
					{	if (tjPoint > 0)					
						{
							TapJoy.SpendPoint(1);
							GetItem(9);
							tjPoint--;
						}
						else
							TapJoy.ShowOffer();
					}
				
					// Quantity labels are drawn after the buttons so they appear on top of them.
					GUI.Box(boxItemPurchase1,"1",productAmount);
					GUI.Box(boxItemPurchase2,"1",productAmount);
					GUI.Box(boxItemPurchase3,"1",productAmount);
					GUI.Box(boxItemPurchase4,"1",productAmount);
					GUI.Box(boxItemPurchase5,"1",productAmount);
					GUI.Box(boxItemPurchase6,"1",productAmount);
					GUI.Box(boxItemPurchase7,"1",productAmount);
					GUI.Box(boxItemPurchase8,"1",productAmount);
					GUI.Box(boxItemPurchase9,"1",productAmount);
				
					// Claim asks for a fresh balance, for example after finishing an offer; the
					// value arrives asynchronously through UpdatePoint.
					if (GUI.Button(claimArea,string.Empty,claimButton))
					{	TapJoy.GetPoint(new CallableAction(UpdatePoint));
					}
				}

				// Closing also shuts any Cooperative or Factory in-app view that is open, checked
				// through their static flags.
				if (GUI.Button(boxClosePurchase,string.Empty,purchaseCloseButton))
				{	isPurchase=false;
					if(Cooperative.isShowInApp) Cooperative.CloaseInApp();
					if(Factory.isShowInApp) Factory.CloaseInApp();
				}
			}
		}
	}

	/// <summary>
	/// Callback for GetPoint; it overwrites tjPoint with the remote value and drops any local
	/// decrements.
	/// </summary>
	public virtual void UpdatePoint(int pt)
	{
		tjPoint = pt;
	}

	/// <summary>
	/// Closes the purchase panel and hides the info bar, so each opening grants at most one item;
	/// an index outside 1..9 only does this closing and adds nothing.
	/// </summary>
	public virtual void GetItem(int index)
	{	isPurchase=false;
		charGUI.isShowInfo = false;
		
		Warehouse warehouse = null;
		WarehouseItem item = null;
		// Looks up a Warehouse component on the same object the warehouse field was read from in
		// Start; this local variable hides that field.
		warehouse = ((Warehouse)(GameObject.Find("Warehouse").GetComponent(typeof (Warehouse))));

		switch(index)
		{
		// Each case builds an item whose id equals the index, takes its buy and sell prices from
		// Products at that same index, stores it, and queues the matching dialog text.
		case 1:
			item = new WarehouseItem(1,GameLibery.ObjectType.Product,1,"Corn");
			item.SetPriceSell(getProductPrice(1),getProductSell(1));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyCornX10);
			break;
		case 2:
			item = new WarehouseItem(2,GameLibery.ObjectType.Product,1,"LongBean");
			item.SetPriceSell(getProductPrice(2),getProductSell(2));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyLongbeanX10);
			break;
		case 3:
			item = new WarehouseItem(3,GameLibery.ObjectType.Product,1,"Calabash");
			item.SetPriceSell(getProductPrice(3),getProductSell(3));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyCalabashX10);
			break;
		case 4:
			item = new WarehouseItem(4,GameLibery.ObjectType.Product,1,"Kale");
			item.SetPriceSell(getProductPrice(4),getProductSell(4));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyKaleX10);
			break;
		case 5:
			item = new WarehouseItem(5,GameLibery.ObjectType.Product,1,"Chilli");
			item.SetPriceSell(getProductPrice(5),getProductSell(5));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyChilliX10);
			break;
		case 6:
			item = new WarehouseItem(6,GameLibery.ObjectType.Product,1,"Eggplant");
			item.SetPriceSell(getProductPrice(6),getProductSell(6));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyEggplantX10);
			break;		
		case 7:
			item = new WarehouseItem(7,GameLibery.ObjectType.Product,1,"Lettuce");
			item.SetPriceSell(getProductPrice(7),getProductSell(7));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyLettuceX10);
			break;		
		case 8:
			item = new WarehouseItem(8,GameLibery.ObjectType.Product,1,"Tomato");
			item.SetPriceSell(getProductPrice(8),getProductSell(8));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyTomatoX10);
			break;		
		case 9:
			item = new WarehouseItem(9,GameLibery.ObjectType.Product,1,"Carrot");
			item.SetPriceSell(getProductPrice(9),getProductSell(9));
			warehouse.AddTool(item);
			alertDialog.AddTextAlert(dialogXML.buyCarrotX10);	
			break;
		}
	}
	

	//=====================
	// facebook
	//=====================
	public virtual void ConnectFacebookCompleted()
	{
		alertDialog.AddTextAlert(dialogXML.alertFBConnect);
		charGUI.isShowInfo = false;
	}
	
	public virtual void ConnectFacebookFailed()
	{
		alertDialog.AddTextAlert(dialogXML.alertFBFail);
		charGUI.isShowInfo = false;
	}
	
	// fade transition
	public virtual IEnumerator LoadScene(string scene)
	{		
		// The one-second wait gives FadeScreen.fadeOut time to run in Update before the level
		// changes.
		yield return new WaitForSeconds(1);
		Application.LoadLevel(scene);
	}
	
	public virtual int getProductPrice(int index)
	{
		// Looks up ObjectLibery on every call; index 1..9 maps straight onto Products, so element
		// 0 is never read by GetItem.
		var objLib = ((ObjectLibery)(GameObject.Find("ObjectLibery").GetComponent(typeof(ObjectLibery))));
		var obj = objLib.Products[index];
		var pdt = ((Product)(obj.GetComponent(typeof(Product))));
		return pdt.Price;
	}
	
	public virtual int getProductSell(int index)
	{
		var objLib = ((ObjectLibery)(GameObject.Find("ObjectLibery").GetComponent(typeof(ObjectLibery))));
		var obj = objLib.Products[index];
		var pdt = ((Product)(obj.GetComponent(typeof(Product))));
		return pdt.Sell;
	}
	
	//=====================
	// facebook w/o connection
	//=====================
	public virtual IEnumerator captureScreenShot()
	{
		// The one-second wait lets the flash and the bar's slide-out play before the frame is
		// captured.
		yield return new WaitForSeconds(1);
		Application.CaptureScreenshot(FacebookCL.screenshot);
		
		// CaptureScreenshot writes its file at the end of a frame rather than at once, so the
		// five-second wait gives the file time to exist before it is posted.
		yield return new WaitForSeconds(5.0f);

		// PostScreenshot returns its result directly, and that result alone chooses which alert is
		// queued after the short pause below.
		bool success = FacebookCL.PostScreenshot();

		// complete posting screenshot
		yield return new WaitForSeconds(1);

		if (success)
			alertDialog.AddTextAlert(dialogXML.alertFBPostImg);
		else
			alertDialog.AddTextAlert(dialogXML.alertFBPostImgFail);		
	}
	
	public virtual IEnumerator captureScreenShot(float waitTime)
	{
		// This overload takes no new capture; after waitTime it posts whatever file
		// FacebookCL.PostScreenshot uses.
		yield return new WaitForSeconds(waitTime);

		bool success = FacebookCL.PostScreenshot();
		
		yield return new WaitForSeconds(0.5f);
		
		if (success)
			alertDialog.AddTextAlert(dialogXML.alertFBPostImg);		
		else
			alertDialog.AddTextAlert(dialogXML.alertFBPostImgFail);		
	}
}
