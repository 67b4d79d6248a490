/*
 * Draws a slide-down info panel with the player's money, fame and progress on the current
 * cooperative and factory orders. The panel hides itself and the character face while a shop,
 * warehouse, gift shop or control-panel prompt is open. Start caches components found by fixed
 * scene object names and lays out rects in a 1024-wide reference space. Update eases two vertical
 * offsets and refreshes fame and the visibility flags, and OnGUI places everything through a
 * scaled GUI matrix built from those offsets. Both Update and OnGUI dereference the cached
 * references, so Start must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class CharacterGUIControl : UnityEngine.MonoBehaviour
{
	ShopMall shopItem;

	ShopTools shopTools;

	PlayerWarehouse warehouse;

	PlayerTools playerTools;

	OrderManager orderManager;

	TimeBoard time;

	DataManager dataManager;

	PlayerBag playerBag;

	ToolsHelp toolsHelp;

	MailBox mail;

	GiftShop giftShop;

	ControlPanel controlPanel;

	DialogBox dialogBox;

	ReadDialogTextXML dialogXML;

	UnityEngine.GUITexture playerFace;

	UnityEngine.GUITexture bg_playerFace;

	bool moveUp;

	bool moveDown;

	/// <summary>
	/// Screen width divided by 1024, applied as the GUI scale and to the slide offsets; on a
	/// 2048-wide screen it is 2, so the 330-wide infoBox draws 660 pixels wide.
	/// </summary>
	float ratio;

	public UnityEngine.Texture2D infoBG;

	public UnityEngine.Texture2D up;

	public UnityEngine.Texture2D down;

	public UnityEngine.Texture2D moneyIconImg;

	public UnityEngine.Texture2D fameIconImg;

	public UnityEngine.Texture2D noOrderFact;

	public UnityEngine.Texture2D noOrderCoop;

	public UnityEngine.GUIStyle textStyle;

	/// <summary>
	/// Copy of the order manager's playerFame, set in Start and refreshed every Update.
	/// </summary>
	int fame;

	UnityEngine.Rect moneyIcon;

	UnityEngine.Rect fameIcon;

	UnityEngine.Rect coopIcon;

	UnityEngine.Rect factIcon;

	UnityEngine.Rect infoBox;

	UnityEngine.Rect moneyBox;

	UnityEngine.Rect fameBox;

	UnityEngine.Rect factoryBox;

	UnityEngine.Rect coopBox;

	UnityEngine.Rect buttonBox;

	/// <summary>
	/// Recomputed every Update from the open-window flags; OnGUI draws nothing while it is false.
	/// </summary>
	bool isEnabled;

	/// <summary>
	/// Whether the panel is expanded; OnGUI flips it and mirrors it into controlPanel.isEnabled.
	/// </summary>
	public bool isShowInfo;

	public int depthGUI;

	/// <summary>
	/// Vertical panel offset in screen pixels, eased toward showTrans when expanded or hideTrans
	/// when collapsed; it starts at hideTrans.
	/// </summary>
	float guiTrans;

	float showTrans;

	float hideTrans;

	UnityEngine.GUITexture fadescreen;

	bool isExitGame;

	/// <summary>
	/// Second vertical offset that slides the whole GUI up to originAllY while a fade or overlay is
	/// active, and back to 0 otherwise.
	/// </summary>
	float posAllY;

	float originAllY;

	public CharacterGUIControl()
	{
		isEnabled = true;
	}

	/// <summary>
	/// Each lookup expects its named scene object to exist; a missing one makes GetComponent fail
	/// here.
	/// </summary>
	public virtual void Start()
	{
		shopItem = (ShopMall) UnityEngine.GameObject.Find("Shop").GetComponent(typeof(ShopMall));
		shopTools = (ShopTools) UnityEngine.GameObject.Find("ShopTools").GetComponent(typeof(ShopTools));
		warehouse = (PlayerWarehouse) UnityEngine.GameObject.Find("Warehouse").GetComponent(typeof(PlayerWarehouse));
		orderManager = (OrderManager) UnityEngine.GameObject.Find("OrderManager").GetComponent(typeof(OrderManager));
		dataManager = (DataManager) UnityEngine.GameObject.Find("DataManager").GetComponent(typeof(DataManager));
		playerTools = (PlayerTools) UnityEngine.GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
		playerBag = (PlayerBag) UnityEngine.GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag));
		toolsHelp = (ToolsHelp) UnityEngine.GameObject.Find("Player").GetComponent(typeof(ToolsHelp));
		controlPanel = (ControlPanel) UnityEngine.GameObject.Find("Player").GetComponent(typeof(ControlPanel));
		mail = (MailBox) UnityEngine.GameObject.Find("MailBox").GetComponent(typeof(MailBox));
		giftShop = (GiftShop) UnityEngine.GameObject.Find("GiftShop").GetComponent(typeof(GiftShop));
		dialogBox = (DialogBox) UnityEngine.GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		dialogXML = (ReadDialogTextXML) UnityEngine.GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
		time = (TimeBoard) UnityEngine.GameObject.Find("Time").GetComponent(typeof(TimeBoard));
		fame = orderManager.playerOrder.playerFame;
		playerFace = (UnityEngine.GUITexture) UnityEngine.GameObject.Find("GUI_CharacterFace").GetComponent(typeof(UnityEngine.GUITexture));
		bg_playerFace = (UnityEngine.GUITexture) UnityEngine.GameObject.Find("GUI_BGCharacterFace").GetComponent(typeof(UnityEngine.GUITexture));
		fadescreen = (UnityEngine.GUITexture) UnityEngine.GameObject.Find("fadescreen").GetComponent(typeof(UnityEngine.GUITexture));
		// Screen.width is an int, but dividing by 1024f keeps the fraction.
		ratio = (UnityEngine.Screen.width / 1024f);
		buttonBox = new UnityEngine.Rect(192, 330, 310, 50);
		moneyIcon = new UnityEngine.Rect(232, 50, 40, 40);
		fameIcon = new UnityEngine.Rect(232, 110, 40, 40);
		coopIcon = new UnityEngine.Rect(232, 170, 40, 40);
		factIcon = new UnityEngine.Rect(232, 230, 40, 40);
		infoBox = new UnityEngine.Rect(182, 0, 330, 330);
		moneyBox = new UnityEngine.Rect(282, 50, 200, 40);
		fameBox = new UnityEngine.Rect(282, 110, 200, 40);
		coopBox = new UnityEngine.Rect(282, 170, 200, 40);
		factoryBox = new UnityEngine.Rect(282, 230, 200, 40);
		// With ratio 1 and posAllY at 0, the down button sits at screen y 180 to 230 while hidden;
		// when shown, the box spans 180 to 510 and the up button 510 to 560.
		showTrans = (180f * ratio);
		hideTrans = (-150f * ratio);
		guiTrans = hideTrans;
		// The matrix translation is not scaled, so this is raw screen pixels; starting here keeps
		// the GUI above the screen until Update slides it in.
		originAllY = -UnityEngine.Screen.height;
		posAllY = originAllY;
	}

	public virtual void OnGUI()
	{
		// While viewing a friend, nothing is drawn and GUI.depth is left unchanged.
		if (DataManager.IsViewFriend)
		{
			return;
		}
		UnityEngine.GUI.depth = depthGUI;
		if (isEnabled && !controlPanel.askQuit && !controlPanel.isPurchase && !controlPanel.showFriendList)
		{
			// Moves the origin to the horizontal screen centre and the summed vertical offsets,
			// then scales by ratio, so every rect below is in reference units relative to that
			// point.
			UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3((UnityEngine.Screen.width / 2f), guiTrans + posAllY, 0), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(ratio, ratio, 1));
			textStyle.normal.textColor = UnityEngine.Color.white;
			// Collapsed state shows only the down button; pressing it expands the panel, enables
			// the control panel, hides the ad and logs an event.
			if (!isShowInfo)
			{
				if (UnityEngine.GUI.Button(buttonBox, down, new UnityEngine.GUIStyle()))
				{
					isShowInfo = true;
					controlPanel.isEnabled = true;
					AdManager.HideAd();
					FlurryAndroid.logEvent("showInGameMenu");
				}
			}
			else
			{
				UnityEngine.GUI.DrawTexture(infoBox, infoBG, UnityEngine.ScaleMode.StretchToFill);
				UnityEngine.GUI.DrawTexture(moneyIcon, moneyIconImg, UnityEngine.ScaleMode.StretchToFill);
				UnityEngine.GUI.DrawTexture(fameIcon, fameIconImg, UnityEngine.ScaleMode.StretchToFill);
				// Adding the number to an empty string through the Boo runtime turns it into its
				// text form.
				UnityEngine.GUI.Box(moneyBox, RuntimeServices.op_Addition(string.Empty, playerTools.money), textStyle);
				UnityEngine.GUI.Box(fameBox, RuntimeServices.op_Addition(string.Empty, fame), textStyle);
				if (orderManager.playerOrder.hasCooperativeOrder())
				{
					int amount;
					// The shown count is capped at the required amount: with 12 in the warehouse
					// and 10 needed it reads "10/10", with 7 it reads "7/10".
					if (orderManager.getItemCountInWarehouse(orderManager.playerOrder.currentCoopOrder) > orderManager.playerOrder.getAmountByLevel(orderManager.playerOrder.currentCoopOrder, PlayerOrder.OrderType.Cooperative))
					{
						amount = orderManager.playerOrder.getAmountByLevel(orderManager.playerOrder.currentCoopOrder, PlayerOrder.OrderType.Cooperative);
					}
					else
					{
						amount = orderManager.getItemCountInWarehouse(orderManager.playerOrder.currentCoopOrder);
					}
					UnityEngine.GUI.DrawTexture(coopIcon, GetProductImage(orderManager.playerOrder.currentCoopOrder.productName), UnityEngine.ScaleMode.StretchToFill);
					UnityEngine.GUI.Box(coopBox, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, amount), "/"), orderManager.playerOrder.getAmountByLevel(orderManager.playerOrder.currentCoopOrder, PlayerOrder.OrderType.Cooperative)), textStyle);
				}
				else
				{
					UnityEngine.GUI.DrawTexture(coopIcon, noOrderCoop, UnityEngine.ScaleMode.StretchToFill);
					UnityEngine.GUI.Box(coopBox, "no order", textStyle);
				}
				// Same capping as the cooperative row, using the factory order.
				if (orderManager.playerOrder.hasFactoryOrder())
				{
					int amount;
					if (orderManager.getItemCountInWarehouse(orderManager.playerOrder.currentFacOrder) > orderManager.playerOrder.getAmountByLevel(orderManager.playerOrder.currentFacOrder, PlayerOrder.OrderType.Factory))
					{
						amount = orderManager.playerOrder.getAmountByLevel(orderManager.playerOrder.currentFacOrder, PlayerOrder.OrderType.Factory);
					}
					else
					{
						amount = orderManager.getItemCountInWarehouse(orderManager.playerOrder.currentFacOrder);
					}
					UnityEngine.GUI.DrawTexture(factIcon, GetProductImage(orderManager.playerOrder.currentFacOrder.productName), UnityEngine.ScaleMode.StretchToFill);
					UnityEngine.GUI.Box(factoryBox, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, amount), "/"), orderManager.playerOrder.getAmountByLevel(orderManager.playerOrder.currentFacOrder, PlayerOrder.OrderType.Factory)), textStyle);
				}
				else
				{
					UnityEngine.GUI.DrawTexture(factIcon, noOrderFact, UnityEngine.ScaleMode.StretchToFill);
					UnityEngine.GUI.Box(factoryBox, "no order", textStyle);
				}
				// Collapsing clears both isShowInfo and the control panel's enabled flag, undoing
				// the expand branch.
				if (UnityEngine.GUI.Button(buttonBox, up, new UnityEngine.GUIStyle()) && !controlPanel.askQuit && !controlPanel.isPurchase)
				{
					isShowInfo = false;
					controlPanel.isEnabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Coroutine that waits one second before loading the named level; it must be started with
	/// StartCoroutine to run.
	/// </summary>
	public virtual System.Collections.IEnumerator LoadScene(string scene)
	{
		yield return new UnityEngine.WaitForSeconds(1);
		UnityEngine.Application.LoadLevel(scene);
	}

	public virtual void Update()
	{
		if (DataManager.IsViewFriend)
		{
			return;
		}
		// The GUI slides in only when both fade textures are nearly transparent (alpha under 0.01)
		// and mail, tools, bag and help are all closed; otherwise it slides out at half the rate.
		if (!((time.blackScreen.color.a >= 0.01f) || ((fadescreen.color.a >= 0.01f) || (mail.isEnabled || (playerTools.showTools || (playerBag.showTools || toolsHelp.isEnabled))))))
		{
			// Mathf.Lerp clamps t to 1; at 60 fps t is about 0.17, so each frame closes roughly a
			// sixth of the remaining gap.
			posAllY = UnityEngine.Mathf.Lerp(posAllY, 0, (UnityEngine.Time.deltaTime * 10));
		}
		else
		{
			posAllY = UnityEngine.Mathf.Lerp(posAllY, originAllY, (UnityEngine.Time.deltaTime * 5));
		}
		if (isExitGame)
		{
			FadeScreen.fadeOut(fadescreen);
		}
		fame = orderManager.playerOrder.playerFame;
		if (isShowInfo)
		{
			guiTrans = UnityEngine.Mathf.Lerp(guiTrans, showTrans, (UnityEngine.Time.deltaTime * 10));
		}
		else
		{
			// Collapsing eases twice as fast as expanding.
			guiTrans = UnityEngine.Mathf.Lerp(guiTrans, hideTrans, (UnityEngine.Time.deltaTime * 20));
		}
		// && binds tighter than ||, so each shop counts only when both showing and open, while the
		// warehouse needs only showTools. Any match hides both face textures, this GUI and the
		// time board, and all four come back otherwise.
		if (shopItem.showTools && shopItem.isOpen || (shopTools.showTools && shopTools.isOpen || (warehouse.showTools || (giftShop.isEnabled && giftShop.isOpen || (controlPanel.askQuit || controlPanel.isPurchase || controlPanel.showFriendList)))))
		{
			playerFace.enabled = false;
			bg_playerFace.enabled = false;
			isEnabled = false;
			time.isEnabled = false;
		}
		else
		{
			playerFace.enabled = true;
			bg_playerFace.enabled = true;
			isEnabled = true;
			time.isEnabled = true;
		}
	}

	public virtual bool GetShowInfo()
	{
		return isShowInfo;
	}

	/// <summary>
	/// Looks up GameLibery on every call. Matching is case-insensitive, and the nine crop names map
	/// to ProductImages indices 1 through 9. Any other name returns null, and a null name throws at
	/// ToLower.
	/// </summary>
	public virtual UnityEngine.Texture2D GetProductImage(string productName)
	{
		GameLibery gameLibery;
		gameLibery = (GameLibery) UnityEngine.GameObject.Find("GameLibery").GetComponent(typeof(GameLibery));
		UnityEngine.Texture2D image = null;
		switch (productName.ToLower())
		{
			case "corn":
			{
				image = gameLibery.ProductImages[1];
				break;
			}
			case "longbean":
			{
				image = gameLibery.ProductImages[2];
				break;
			}
			case "calabash":
			{
				image = gameLibery.ProductImages[3];
				break;
			}
			case "kale":
			{
				image = gameLibery.ProductImages[4];
				break;
			}
			case "chilli":
			{
				image = gameLibery.ProductImages[5];
				break;
			}
			case "eggplant":
			{
				image = gameLibery.ProductImages[6];
				break;
			}
			case "lettuce":
			{
				image = gameLibery.ProductImages[7];
				break;
			}
			case "tomato":
			{
				image = gameLibery.ProductImages[8];
				break;
			}
			case "carrot":
			{
				image = gameLibery.ProductImages[9];
				break;
			}
		}
		return image;
	}
}
