/*
 * Drives a cooperative-order conversation with an NPC in three stages across OnGUI and Update,
 * controlled by dialogEnabled, firstIn and setText. On opening, OnGUI plays an intro line through
 * the shared DialogBox. Update composes the panel text once per opening. After the intro is
 * dismissed, OnGUI draws its own bottom panel whose buttons depend on whether an order is active:
 * send, open purchases or cancel it, or accept or reject an offered one. A separate isCancel state
 * asks before cancelling. Every exit resets the three flags, so the next opening starts over.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class Cooperative : MonoBehaviour {

	OrderManager order;
	TimeManager timeMg;
	DialogBox dialogBox;
	PlayerTools playerTool;

	public bool dialogEnabled;

	public Texture2D bg;
	public GUIStyle dialogStyle;
	public GUIStyle buttonAcceptStyle;
	public GUIStyle buttonRejectStyle;
	public GUIStyle buttonOkayStyle;
	public GUIStyle buttonCancelStyle;
	public GUIStyle buttonYesStyle;
	public GUIStyle buttonNoStyle;
	public GUIStyle buttonConfirm;
	public GUIStyle buttonSendStyle;

	private float ratio;
	private Rect box;
	private Rect bgBox;

	private Rect buttonOK;
	private Rect buttonCancel;
	private Rect buttonSend;

	
	private string dialog;
	private bool closed;

	private bool firstIn = true;

	private bool isCancel = false;
	private int needProductNum = 0;

	

	private TextAsset asset;
	private XmlTextReader reader;
	
	private bool isFound;

	private string aDialog;
	private string aCancel;
	private string aNeed;
	private string aOrder;
	private string aConfirm;

	private GameObject gcChecker;
	private AchievementChecker achievementChecker;
	
	private bool setText = false;
	public static bool isShowInApp = false;
	
	public void Start()
	{
		gcChecker = GameObject.Find("GameCenterChecker");
		achievementChecker = gcChecker.GetComponent(typeof(AchievementChecker)) as AchievementChecker;
		order = GameObject.Find("OrderManager").GetComponent(typeof(OrderManager)) as OrderManager;
		timeMg = GameObject.Find("Time").GetComponent(typeof(TimeManager)) as TimeManager;
		dialogBox = GameObject.Find("DialogBox").GetComponent(typeof(DialogBox)) as DialogBox;
		playerTool = GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools)) as PlayerTools;

		dialogEnabled = false;
		
		// The scale is based on screen width, unlike the purchase panel, which scales by height.
		ratio = Screen.width * 1.0f / 768f;
		
        bgBox.width = 716.8f;
        bgBox.height = 192f;
        bgBox.x = -(bgBox.width / 2);
		
        box.width = 563.2f;
        box.height = 153.6f;
        box.x = -(box.width / 2);
		
		// Layout is relative to the bottom-centre of the screen. The background spans y from -204
		// to -12 and x from -358.4 to 358.4.
		bgBox.y = (- bgBox.height) - 12;
		box.y = (- bgBox.height) + 36;

		buttonOK.width = 100f;
		buttonOK.height = 48f;
		
		buttonCancel.width = 100f;
		buttonCancel.height = 48f;
		
		buttonSend.width = 100f;
		buttonSend.height = 48f;
		
        // The buttons share one row at y = -84: Send at x = -13.6, OK at 110.4 and Cancel at
        // 234.4. Send and OK reuse buttonOK's size.
        buttonOK.x = bgBox.x + bgBox.width - buttonOK.width - 148f;
        buttonOK.y = bgBox.y + bgBox.height - buttonOK.height - 24f;
		
        buttonCancel.x = bgBox.x + bgBox.width - buttonCancel.width - 24f;
        buttonCancel.y = bgBox.y + bgBox.height - buttonCancel.height - 24f;

        buttonSend.x = bgBox.x + bgBox.width - buttonOK.width - 272f;
        buttonSend.y = bgBox.y + bgBox.height - buttonOK.height - 24f;

		aDialog = Localization.getString ("ShopNPC", "cooperative", 1);
		aCancel =  Localization.getString ("ShopNPC", "cooperative", 2);
		aNeed = Localization.getString ("ShopNPC", "cooperative", 3);
		aConfirm = Localization.getString ("ShopNPC", "cooperative", 4);
	}
	
	/// <summary>
	/// Returns early each frame unless dialogEnabled is set from outside.
	/// </summary>
	public void OnGUI()
	{
		if (dialogEnabled == true)
		{
			// The first frame only queues the intro text on the DialogBox with NPC number 3. The
			// panel waits until the player dismisses that box.
			if (firstIn == true)
			{
				dialogBox.SetTextOnDialog(aDialog,1);
				dialogBox.dialogEnabled = true;
				dialogBox.setNpcNum(3);
				dialogBox.setShowNPC(true);
		
				firstIn = false;
			}
			else
			{
				// The DialogBox's own GUI is turned off while this panel owns the screen.
				if (dialogBox.GetShowGUI())
					dialogBox.SetShowGUI(false);
				
				if (dialogBox.dialogEnabled == false)
				{
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2,Screen.height,0), Quaternion.identity, new Vector3(ratio,ratio,1)); // pos,rot,scale
					GUI.DrawTexture(bgBox, bg, ScaleMode.ScaleToFit);
					GUI.Box(box,dialog,dialogStyle);
				
					if (isCancel == false)
					{
						if (order.playerOrder.hasCooperativeOrder() == true)
						{
							// The send button is only drawn once the warehouse holds at least the
							// target amount. Because of the && short-circuit, it does not exist
							// before that.
							if ((order.getItemCountInWarehouse(order.playerOrder.currentCoopOrder) >= order.playerOrder.getAmountByLevel(order.playerOrder.currentCoopOrder, PlayerOrder.OrderType.Cooperative)) && GUI.Button(buttonSend, string.Empty, buttonSendStyle))
							{
								// CompleteCooperativeOrder returns the reward amount, which is
								// added to the player's money. A running count of completed orders
								// kept in PlayerPrefs is then checked against the achievement
								// threshold.
								playerTool.AdjustMoney(order.CompleteCooperativeOrder());
								dialogEnabled = false;
								setText = false;
								firstIn = true;
								
								int orderCount = PlayerPrefs.GetInt("OrderAmount");
								PlayerPrefs.SetInt("OrderAmount", orderCount + 1);
								if(PlayerPrefs.GetInt("OrderAmount") >= SystemLib.order)
									CheckAndReportAchievement("th.co.dralano.countrylife.ordermaster");
							}
						
							// The OK button closes the conversation and opens the in-app purchase
							// panel.
							if (GUI.Button(buttonOK, string.Empty, buttonConfirm))
							{
								dialogEnabled = false;
								setText = false;
								firstIn = true;
								ShowInApp();
							}
							
							if (GUI.Button(buttonCancel, string.Empty, buttonCancelStyle))
							{
								isCancel = true;
								dialog = aCancel;
							}
						}
						else
						{
							if (GUI.Button(buttonOK, string.Empty, buttonAcceptStyle))
							{
								dialogEnabled = false;
								setText = false;
								firstIn = true;
								
								// Accepting turns the offered random order into the current one
								// and saves it before the confirmation line is shown.
								order.playerOrder.setCooperativeOrder(order.playerOrder.randomCoopOrder);
								order.Save();
								
								dialogBox.SetTextOnDialog(aConfirm,1);
								dialogBox.dialogEnabled = true;
							}
						
							if (GUI.Button(buttonCancel, string.Empty, buttonRejectStyle))
							{
								dialogEnabled = false;
								setText = false;
								firstIn = true;
							}
						}
					}
					else
					{
						if (GUI.Button(buttonOK, string.Empty, buttonYesStyle))
						{
							// Confirming a cancel drops the current order and draws a new random
							// offer for the current season. The conversation still closes, so the
							// next opening shows that offer.
							if (order.playerOrder.hasCooperativeOrder())
							{
								order.CancelCooperativeOrder();
								order.playerOrder.randomCoopOrder = order.orderStorage.RandomCooperativeOrder(timeMg.getSeason());
								dialog = order.playerOrder.randomCoopOrder.getMessageWithMatching(order.playerOrder.getCooperativeOrderLevel());
								
								
							}
							
							dialogEnabled = false;
							setText = false;
							isCancel = false;
							firstIn = true;
						}
						
						if (GUI.Button(buttonCancel, string.Empty, buttonNoStyle))
						{
							// Declining the cancel restores the order-progress text composed in
							// Update.
							dialog = aOrder;
							isCancel = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the panel text once per opening. setText blocks repeats until an exit resets it.
	/// </summary>
	public void Update()
	{

		if (dialogEnabled == true && setText == false)
		{
			if (order.playerOrder.hasCooperativeOrder() == true)
			{
				// The shown amount is the warehouse count capped at the target. For example, 7
				// held with a target of 5 shows 5, and 3 held shows 3.
				if (order.getItemCountInWarehouse(order.playerOrder.currentCoopOrder) > order.playerOrder.getAmountByLevel(order.playerOrder.currentCoopOrder, PlayerOrder.OrderType.Cooperative))
					needProductNum = order.playerOrder.getAmountByLevel(order.playerOrder.currentCoopOrder, PlayerOrder.OrderType.Cooperative);
				else
					needProductNum = order.getItemCountInWarehouse(order.playerOrder.currentCoopOrder);
				
				aOrder = aNeed;
				// Fills the localized template's {product}, {amount}, {target} and {day}
				// placeholders. {day} is the order's remaining countdown.
				aOrder = aOrder.Replace("{product}", Localization.getString("product", order.playerOrder.currentCoopOrder.productName, 1));
				aOrder = aOrder.Replace("{amount}", needProductNum.ToString ());
				aOrder = aOrder.Replace("{target}", order.playerOrder.getAmountByLevel(order.playerOrder.currentCoopOrder, PlayerOrder.OrderType.Cooperative).ToString ());
				aOrder = aOrder.Replace("{day}", order.playerOrder.currentCoopOrder.countdown.ToString ());
				
				dialog = aOrder;
			}
			else
			{
				// With no active order, the offered random order's message is shown if there is
				// one. Otherwise the previous text stays.
				if (order.playerOrder.hasRandomCooperativeOrder())
					dialog = order.playerOrder.randomCoopOrder.getMessageWithMatching(order.playerOrder.getCooperativeOrderLevel());
			}

			setText = true;
		}
		
	}
	
	
	/// <summary>
	/// Reports the achievement and posts it only for an authenticated player who has not already
	/// completed it.
	/// </summary>
	public void CheckAndReportAchievement (string id)
	{
		if (GameCenterBinding.isPlayerAuthenticated() && GameCenterBinding.isPlayerAuthenticated() && !achievementChecker.CheckAchievementWasCompleted(id))
		{
			achievementChecker.ReportedAchievement(id);
			achievementChecker.PostAchievementToFB(id);
		}
	}
	
	/// <summary>
	/// Static so other code can open the purchase panel. It sets the shared flag and enables the
	/// info and purchase controls on the object named "Player".
	/// </summary>
	public static void ShowInApp()
	{
		isShowInApp = true;
		GameObject player = GameObject.Find("Player");
		CharacterGUIControl cControl = player.GetComponent(typeof(CharacterGUIControl)) as CharacterGUIControl;
		ControlPanel control = player.GetComponent(typeof(ControlPanel)) as ControlPanel;
	
		cControl.isShowInfo = true;
		control.isEnabled = true;
		control.isPurchase= true;
	}
	
	/// <summary>
	/// Reverses ShowInApp by clearing the same flag and the same three settings.
	/// </summary>
	public static void CloaseInApp()
	{
		isShowInApp = false;
		GameObject player = GameObject.Find("Player");
		CharacterGUIControl cControl = player.GetComponent(typeof(CharacterGUIControl)) as CharacterGUIControl;
		ControlPanel control = player.GetComponent(typeof(ControlPanel)) as ControlPanel;

		cControl.isShowInfo = false;
		control.isEnabled = false;
		control.isPurchase = false;
	}
	
}
