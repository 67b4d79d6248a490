/*
 * Runs a factory NPC's order panel: it offers a randomly drawn factory order, tracks the accepted
 * one against warehouse stock, and lets the player send, cancel or top up through an in-app
 * purchase panel. Some other component sets dialogEnabled. On the first OnGUI frame after that,
 * the greeting goes through DialogBox, and the panel is drawn only once that dialog has been
 * dismissed. Update fills the panel text once per opening, and OnGUI draws the buttons that change
 * the order through OrderManager. Every path that closes the panel sets dialogEnabled false,
 * setText false and firstIn true, so the next opening starts again from the greeting.
 */
using UnityEngine;
using System.Xml;

public class Factory : MonoBehaviour {
	

	private OrderManager order;
	private TimeManager timeMg;
	private DialogBox dialogBox;
	private PlayerTools playerTool;

	/// <summary>
	/// Public switch for the whole panel; while false, OnGUI and Update do nothing here.
	/// </summary>
	public bool dialogEnabled = false;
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
	public GUIStyle buttonOkStyle;

	/// <summary>
	/// Scale from the 768-unit layout width to the real screen width, e.g. 1536 pixels wide gives
	/// 2.
	/// </summary>
	private float ratio;
	/// <summary>
	/// Layout rectangles are in unscaled units relative to the bottom centre of the screen, which
	/// is where OnGUI puts the GUI matrix origin, so negative y lies above the bottom edge.
	/// </summary>
	private Rect box;
	private Rect bgBox;
	private Rect buttonOK, buttonCancel, buttonSend;
	/// <summary>
	/// Text shown in the panel box; Update sets it, and the cancel flow swaps it for aCancel and
	/// back to aOrder.
	/// </summary>
	private string dialog;

	private bool closed = false;
	/// <summary>
	/// True means the next OnGUI frame shows the greeting dialog instead of the panel.
	/// </summary>
	private bool firstIn = true;
	/// <summary>
	/// True while the panel asks the player to confirm cancelling the current order.
	/// </summary>
	private bool isCancel = false;
	/// <summary>
	/// Warehouse count of the ordered product, capped at the order's target amount.
	/// </summary>
	private int needProductNum;

	private TextAsset asset;
	private XmlTextReader reader;
	private bool isFound;

	private string aDialog, aCancel, aNeed, aPass, aOrder, aConfirm;

	private GameObject gcChecker;
	private AchievementChecker achievementChecker;

	private bool setText =false;

	[System.NonSerialized]
	public static bool isShowInApp = false;

    // Use this for initialization
    public virtual void Start () {

		// Each lookup is by scene object name; if an object is missing, Find returns null and the
		// following GetComponent call throws.
		gcChecker = GameObject.Find("GameCenterChecker");
		achievementChecker = (AchievementChecker) gcChecker.GetComponent(typeof(AchievementChecker));

        order = (OrderManager)GameObject.Find("OrderManager").GetComponent(typeof(OrderManager));
		timeMg = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));

        dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		playerTool = (PlayerTools) GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));

		dialogEnabled = false;

		ratio = Screen.width*1.0f / 768;
		
		bgBox.width = 716.8f;
		bgBox.height = 192f;
		// The background is centred horizontally: x = -358.4 for a width of 716.8.
		bgBox.x = -bgBox.width/2;
		
		box.width = 563.2f;
		box.height = 153.6f;
		box.x = -box.width/2;

		// y = -192 - 12 = -204, so the background's bottom edge sits 12 units above the screen
		// bottom; the text box starts at -156.
		bgBox.y = -bgBox.height - 12;
		box.y = -bgBox.height + 36;
		
		buttonOK.width = 100f;
        buttonOK.height = 48f;
		
		buttonCancel.width = 100f;
		buttonCancel.height = 48f;

		buttonSend.width = 100f;
		buttonSend.height = 48f;

        // Buttons are right-aligned inside the background at 124-unit steps: cancel at x 234.4, OK
        // at 110.4, send at -13.6, all at y -84.
        buttonOK.x = bgBox.x + bgBox.width - buttonOK.width - 148f;
		buttonOK.y = bgBox.y + bgBox.height - buttonOK.height - 24f;

        buttonCancel.x = bgBox.x + bgBox.width - buttonCancel.width - 24f;
		buttonCancel.y = bgBox.y + bgBox.height - buttonCancel.height - 24f;
		
		buttonSend.x = bgBox.x + bgBox.width - buttonOK.width - 272f;
        buttonSend.y = bgBox.y + bgBox.height - buttonOK.height - 24f;

        // aOrder is not loaded here; Update builds it from the aNeed template.
        aDialog = Localization.getString("ShopNPC", "factory", 1);
		aCancel = Localization.getString("ShopNPC", "factory", 2);
		aNeed = Localization.getString("ShopNPC", "factory", 3);
		aPass = Localization.getString("ShopNPC", "factory", 4);
		aConfirm = Localization.getString("ShopNPC", "factory", 5);
	}

	
	
	public virtual void OnGUI () {
		
			
		if(dialogEnabled){
		
			if(firstIn){
			
				firstIn = false;
					
				// Hands the greeting to DialogBox with NPC 2; the panel stays hidden until the
				// player dismisses that dialog and dialogBox.dialogEnabled turns false.
				dialogBox.SetTextOnDialog(aDialog,1);
				dialogBox.dialogEnabled = true;
            	dialogBox.setNpcNum(2);
				dialogBox.setShowNPC(true);
			}
			else{
			
				if(dialogBox.GetShowGUI()){
					dialogBox.SetShowGUI(false);
				}
			
			
				if(!dialogBox.dialogEnabled){
					
					// Moves the GUI origin to the bottom centre of the screen and scales by ratio,
					// matching the rectangles set in Start.
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, Screen.height, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));
					
					GUI.DrawTexture(bgBox,bg);
					GUI.Box(box,dialog,dialogStyle);


                    // Once the order has been sent, only an OK button is shown, under the aPass
                    // text that Update chose.
                    if (!order.playerOrder.isSendFacOrder)
                    {

                        if (!isCancel)
                        {

                                if (order.playerOrder.hasFactoryOrder())
                                {
                                
                                    // The send button appears only when the warehouse holds at
                                    // least the target amount.
                                    if (order.getItemCountInWarehouse(order.playerOrder.currentFacOrder) >=
                                        order.playerOrder.getAmountByLevel(order.playerOrder.currentFacOrder,
                                            PlayerOrder.OrderType.Factory))
                                    {

										if(GUI.Button(buttonSend,"", buttonSendStyle)){

											// The value returned by CompleteFactoryOrder is passed
											// straight to the player's money.
											playerTool.AdjustMoney(order.CompleteFactoryOrder());

											dialogEnabled = false;
											setText = false;
                                            firstIn = true;
                                            // Completed orders are counted in PlayerPrefs; GetInt
                                            // gives 0 when the key is absent, so the first send
                                            // stores 1.
                                            int orderAmount = PlayerPrefs.GetInt("OrderAmount");
                                            PlayerPrefs.SetInt("OrderAmount", orderAmount + 1);
                                            if (PlayerPrefs.GetInt("OrderAmount") >= SystemLib.order)
                                                CheckAndReportAchievement(
                                                    "th.co.dralano.countrylife.ordermaster");
                                        }
                                    }

                                    // Closes this panel and opens the purchase panel through
                                    // ShowInApp.
                                    if(GUI.Button(buttonOK,"",buttonConfirm)){
										
										dialogEnabled = false;
										setText = false;
										firstIn = true;
										
										ShowInApp(); 
									}
									// Switches to the Yes/No confirmation on the next frame by
									// setting isCancel and showing aCancel.
									if(GUI.Button (buttonCancel, "", buttonCancelStyle)){
										if(!order.playerOrder.isSendFacOrder){
											isCancel=true;						
											dialog = aCancel;
										}
										else{
											dialogEnabled = false;
											setText = false;
											firstIn = true;
										}
										
									}
									
									
									
								}//have factory order
								else{

								    // No current order: accepting makes the offered random order
								    // current, saves it, and confirms through DialogBox.
								    if (GUI.Button(buttonOK, "", buttonAcceptStyle))
								    {

								        dialogEnabled = false;
								        setText = false;
								        firstIn = true;

								        order.playerOrder.setFactoryOrder(order.playerOrder.randomFacOrder);
								        order.Save();

								        dialogBox.SetTextOnDialog(aConfirm, 1);
								        dialogBox.dialogEnabled = true;
								    }

								    if (GUI.Button(buttonCancel, "", buttonRejectStyle))
								    {
								        dialogEnabled = false;
								        setText = false;
								        firstIn = true;
								    }
								}//not have factory order
						}
						else{
							
							//just cancel button!!
							if(GUI.Button (buttonOK, "", buttonYesStyle)){
								
								// Yes: cancels the current order and draws a new random order for
								// the current season and day.
								if(order.playerOrder.hasFactoryOrder() && !order.playerOrder.isSendFacOrder){
									order.CancelFactoryOrder();
									order.playerOrder.randomFacOrder = order.orderStorage.RandomFactoryOrder(timeMg.getSeason(),timeMg.getDay());
									dialog = order.playerOrder.randomFacOrder.getMessageWithMatching(order.playerOrder.getFactoryOrderLevel());
								}
							
								dialogEnabled = false;
								setText = false;
								isCancel = false;
								firstIn = true;
							}
							// No: restores the order text and returns to the normal buttons
							// without closing the panel.
							if(GUI.Button(buttonCancel,"", buttonNoStyle)){
								dialog = aOrder;
								isCancel = false;
							}
						}
					}
					else{

						if(GUI.Button(buttonCancel,"", buttonOkStyle)){
							dialogEnabled = false;
							setText = false;
							firstIn = true;
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Rebuilds the dialog text once when the panel opens; setText is cleared whenever the panel
	/// closes, so each reopen shows the stock of that moment.
	/// </summary>
	public virtual void Update(){
          
		// Runs once per opening; setText is set to true even when no branch matches, and in that
		// case dialog keeps its previous text.
		if(dialogEnabled && !setText){
			if(!order.playerOrder.isSendFacOrder){
                if (order.playerOrder.hasFactoryOrder())
                {
                    // needProductNum is the smaller of stock and target: with a target of 5, stock
                    // 7 gives 5 and stock 3 gives 3.
                    if (order.getItemCountInWarehouse(order.playerOrder.currentFacOrder) >
                        order.playerOrder.getAmountByLevel(order.playerOrder.currentFacOrder,
                            PlayerOrder.OrderType.Factory))
                    {
                        needProductNum = order.playerOrder.getAmountByLevel(order.playerOrder.currentFacOrder,
                            PlayerOrder.OrderType.Factory);
                    }
                    else
                    {
                        needProductNum = order.getItemCountInWarehouse(order.playerOrder.currentFacOrder);
                    }

                    // Fills the {product}, {amount}, {target} and {day} placeholders, e.g. "3" of
                    // "5" with the order's countdown as the days.
                    aOrder = aNeed;
                    aOrder = aOrder.Replace("{product}",Localization.getString("product",order.playerOrder.currentFacOrder.productName,1));
                    aOrder = aOrder.Replace("{amount}",needProductNum.ToString());
                    aOrder = aOrder.Replace("{target}",order.playerOrder.getAmountByLevel(order.playerOrder.currentFacOrder,PlayerOrder.OrderType.Factory).ToString ());
                    aOrder = aOrder.Replace("{day}",order.playerOrder.currentFacOrder.countdown.ToString());
                    dialog = aOrder;
                
                }
				else if(order.playerOrder.hasRandomFactoryOrder()){ //first ever update
					// No accepted order yet: shows the offer text of the random order for the
					// player's factory order level.
					dialog = order.playerOrder.randomFacOrder.getMessageWithMatching(order.playerOrder.getFactoryOrderLevel());
				}
			}
			else{
				dialog = aPass;
			}
			setText = true;
		}
	}
	
	/// <summary>
	/// Reports an achievement only while the player is authenticated and only if the checker does
	/// not already mark it as completed, then posts it through PostAchievementToFB.
	/// </summary>
	public virtual void CheckAndReportAchievement(string id){
        if (GameCenterBinding.isPlayerAuthenticated() )
        {
			if(!achievementChecker.CheckAchievementWasCompleted(id)){
				achievementChecker.ReportedAchievement(id);
                achievementChecker.PostAchievementToFB(id);
			}
		}
    }
	
	
	/// <summary>
	/// Finds the Player object by name and switches its info display and control panel into
	/// purchase mode.
	/// </summary>
	public static void ShowInApp(){
        
		isShowInApp = true;
		GameObject player = GameObject.Find("Player");
		CharacterGUIControl character = (CharacterGUIControl) player.GetComponent(typeof(CharacterGUIControl));
		ControlPanel control =(ControlPanel) player.GetComponent(typeof(ControlPanel));

		character.isShowInfo = true;

		control.isEnabled = true;

		control.isPurchase = true;
	}
	
	/// <summary>
	/// Clears the three Player component flags that ShowInApp sets.
	/// </summary>
	public static void CloaseInApp(){
		GameObject player = GameObject.Find("Player");
		CharacterGUIControl character = (CharacterGUIControl) player.GetComponent(typeof(CharacterGUIControl));
		ControlPanel control =(ControlPanel) player.GetComponent(typeof(ControlPanel));

		character.isShowInfo = false;

		control.isEnabled = false;

		control.isPurchase = false;
	}
	

}
