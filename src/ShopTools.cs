/*
 * Runs a tool shop screen with Unity's immediate-mode GUI. On entry it greets through DialogBox,
 * then during clock hours 9 to 17 slides a shop grid and a bag grid into view. Start resolves
 * components by scene object name and builds all slot and button rectangles once in a 1024-by-768
 * reference frame. Update animates the panel, sets isOpen and scrolls the background, while OnGUI
 * draws and reacts to clicks. A clicked tool is stored on ShopToolsData.tmpTools, Buy hands it to
 * BuyingTools by setting isBuy, and Exit saves ShopToolsData and resets the visit flags.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class ShopTools : MonoBehaviour {
	/// <summary>
	/// Found by name in Start and used every frame afterwards, so Start must succeed before Update
	/// or OnGUI touch them.
	/// </summary>
	private PlayerTools pTools;
	private ShopToolsData shopToolsData;
	private BuyingTools buyItem;
	private DialogBox dialogBox;	
	
	public bool showTools;
	
	public Texture2D ShopBG;
	public Texture2D BagBG;
	public Texture2D moneyBG;
	
	public Texture2D buttonImage;
	public Texture2D hoverImage;
	
	public GUIStyle buttonBuy;
	public GUIStyle buttonCancel;
	public GUIStyle buttonExit;	
	
	/// <summary>
	/// Both position arrays have exactly 20 entries, so shopToolsData.toolsCount and
	/// pTools.ToolsInBag.Count must not exceed 20 when OnGUI indexes them.
	/// </summary>
	private readonly int BAG_SIZE=20;
	private float centerX;
	private float centerY;
	private float bagCenterX;
	private float bagCenterY;
	private float shopCenterX;
	private float shopCenterY;
		
	private float inventoryStoreWidth; // = 499.2f
	private float inventoryStoreHeight;// = 499.2f
	private float inventoryWidth; // = 460.8f
	private float inventoryHeight;// = 460.8f
	private float boxWidth; // = 0.14f * inventoryWidth
	private float boxPaddingWidth; // = 0
	private float boxPaddingHeight; // = 0	
	
	private Vector2 buyButtonPos;
	private float buyButtonWidth;//=inventoryWidth
	private float buyButtonHeight;//=inventoryWidth*0.3f
	
	
	private Vector2 cancelButtonPos; 
	private float cancelButtonWidth;//=inventoryWidth
	private float cancelButtonHeight;//=inventoryWidth*0.3f

	/// <summary>
	/// Slot corners computed once in Start; curBoxShopPosition and curBoxBagPosition only serve as
	/// the walking cursor while filling them.
	/// </summary>
	private Vector2 [] boxShopPosition;
	private Vector2 [] boxBagPosition;
	private Vector2 curBoxShopPosition;
	private Vector2 curBoxBagPosition;
	
	private Rect notificationBox;
	private Rect notificationOK;
	/// <summary>
	/// Screen.height / 768; a 900-pixel screen gives 1.171875. Captured once in Start.
	/// </summary>
	private float ratio;
	
	private int hoverItem = -1;
	/// <summary>
	/// Set by a shop-slot click and cleared by Buy or Cancel; while true the Buy button shows and
	/// the lower-right button is Cancel instead of Exit.
	/// </summary>
	private bool selectedItem;
	
	private TimeManager time;
	/// <summary>
	/// Overwritten from the clock on every Update.
	/// </summary>
	public bool isOpen = true;
	
	public GUIStyle notificationStyle;
	public GUIStyle notificationButtonStyle;
	public GUIStyle moneyStyle;
	private Rect moneyBox;		
	
	private Renderer bg;
	/// <summary>
	/// Marks the first OnGUI pass of a visit, which only raises the greeting; Exit and the
	/// closed-hours branch restore it to true.
	/// </summary>
	private bool firstIn = true;
	TextAsset asset;
	XmlTextReader reader;
	string aDialog;
	string aClose;
	
	private bool isFound;
	private SoundManager soundManager;
	
	public AudioSource sound;
	public AudioClip quitSound;
	
	/// <summary>
	/// Screen-pixel offset of the panel; starting at -Screen.height places it a full screen above
	/// view before Update eases it down to 0.
	/// </summary>
	private float posAllY;
	private float originAllY;
	
	/// <summary>
	/// Ensures a single title object per visit; Update destroys it as soon as the panel hides.
	/// </summary>
	bool haveTitle;
	GameObject instance;
	

	public void Start () {
		bg = GameObject.Find("BGTile").GetComponent(typeof(Renderer)) as Renderer;	
		pTools = GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools)) as PlayerTools;
		// ShopToolsData and BuyingTools must both be components of the object named ShopTools; a
		// missing name makes Find return null and these lines throw.
		shopToolsData = GameObject.Find("ShopTools").GetComponent(typeof(ShopToolsData)) as ShopToolsData;
		buyItem = GameObject.Find("ShopTools").GetComponent(typeof(BuyingTools)) as BuyingTools;
		time = GameObject.Find("Time").GetComponent(typeof(TimeManager)) as TimeManager;
		
		dialogBox = GameObject.Find("DialogBox").GetComponent(typeof(DialogBox)) as DialogBox;
		sound = GameObject.Find("Sound").GetComponent(typeof(AudioSource)) as AudioSource;
		soundManager = GameObject.Find("SoundManager").GetComponent(typeof(SoundManager)) as SoundManager;
		
		hoverItem = -1;
		ratio = Screen.height / 768f;
		selectedItem = false;
		
		centerX = 0;
		centerY = 768/2;
		bagCenterX = 256f;
		bagCenterY = 768/2;
		shopCenterX = -227.55556f;
		shopCenterY = 374;
		
		inventoryStoreWidth = 499.2f;
		inventoryStoreHeight = 499.2f;
		inventoryWidth = 460.8f;
		inventoryHeight = 460.8f;
		
		// This is 312 units right of centre, so the box ends 10 short of the right edge, under a
		// matrix scaled by Screen.width/1024 rather than ratio.
		moneyBox.x = 1024/2-200;
		moneyBox.y = 10;
		moneyBox.width = 190f;
		moneyBox.height = 40f;
		
		notificationBox.x = -256f;
		notificationBox.y = 153.6f;
		notificationBox.width = 460.8f;
		notificationBox.height = 230.4f;
		
		// OK rectangle: y = 153.6 + 153.6 = 307.2, width 0.4 × 460.8 = 184.32, centred at x = -256
		// + 230.4 - 92.16 = -117.76.
		notificationOK.y = notificationBox.y + notificationBox.height/1.5f;
		notificationOK.width = notificationBox.width * 0.4f;
		notificationOK.height = 72;
		notificationOK.x = notificationBox.x + notificationBox.width/2 - notificationOK.width/2;		
		
		// 0.14 × 460.8 = 64.512 units per square slot.
		boxWidth = 0.14f * inventoryWidth;
		boxPaddingWidth = 0;
		boxPaddingHeight = 0;
		
		buyButtonWidth = inventoryWidth;
		buyButtonHeight = inventoryWidth * 0.3f;
		cancelButtonWidth = inventoryWidth;
		cancelButtonHeight = inventoryWidth * 0.3f;
		
		// Shop grid starts at x = -227.55556 - 230.4 + 64.512 = -393.44356 and y = 374 - 230.4 +
		// 129.024 + 5 = 277.624; the bag grid starts at 90.112, 282.624.
		curBoxShopPosition = new Vector2(shopCenterX - inventoryWidth/2 + boxPaddingWidth + boxWidth, shopCenterY - inventoryHeight/2 + boxPaddingHeight + boxWidth *2 + 5);
		boxShopPosition = new Vector2[BAG_SIZE];	
		curBoxBagPosition = new Vector2(bagCenterX - inventoryWidth/2 + boxPaddingWidth + boxWidth, bagCenterY - inventoryHeight/2 + boxPaddingHeight + boxWidth *2);
		boxBagPosition = new Vector2[BAG_SIZE];
		// Buy is nudged 15 right of the shop panel's centred position and Cancel/Exit 10 right of
		// the bag's; both are 460.8 wide and 138.24 tall below their panels.
		buyButtonPos = new Vector2(shopCenterX - buyButtonWidth/2 + 15, shopCenterY + inventoryHeight/2 + 7.5f  + boxPaddingHeight);
		cancelButtonPos = new Vector2(bagCenterX - cancelButtonWidth/2 + 10, bagCenterY + inventoryHeight/2 + boxPaddingHeight);
		
		// Fills slots row by row, five per row; after every fifth slot x returns to the panel's
		// first column and y advances, by boxWidth + 5 for the shop and boxWidth for the bag.
		for(int i = 0; i < BAG_SIZE; i++) {
			boxShopPosition[i] = new Vector2(curBoxShopPosition.x,curBoxShopPosition.y);
			boxBagPosition[i] = new Vector2(curBoxBagPosition.x,curBoxBagPosition.y);
			if( (i + 1) % 5 != 0) {
				curBoxShopPosition.x += boxPaddingWidth + boxWidth; 
				curBoxBagPosition.x += boxPaddingWidth + boxWidth; 
			} else {
				curBoxShopPosition.x = shopCenterX - inventoryWidth/2 + boxWidth;
				curBoxShopPosition.y += boxWidth  + boxPaddingHeight + 5;
				curBoxBagPosition.x = bagCenterX - inventoryWidth/2 + boxWidth; 
				curBoxBagPosition.y += boxWidth  + boxPaddingHeight ; 
			}															
		}			

		originAllY = -Screen.height;
		posAllY = originAllY;	
		
		// Greeting and closed-hours texts are loaded once and reused each visit.
		aDialog = Localization.getString("ShopNPC", "shoptool", 1);
		aClose = Localization.getString("ShopNPC", "shoptool", 2);	

	}
	
	/// <summary>
	/// Eases the panel down only while shown with no purchase or dialog open; otherwise it jumps
	/// back above the screen and the title is destroyed.
	/// </summary>
	public void Update(){
		if (showTools&& buyItem.isBuy==false && dialogBox.dialogEnabled==false) 
			posAllY = Mathf.Lerp(posAllY, 0, Time.deltaTime * 10);
		else{			
			posAllY = originAllY;	
			
			if(haveTitle){
				haveTitle = false;
				Destroy(instance);
			}
		}
		
		// Hours 9 through 17 inclusive count as open.
		if(time.getClockHourInt() >= 9 && time.getClockHourInt() <=17) {
			isOpen = true;	
		}else{
			isOpen = false;
		}
		
		if(showTools==true){
			// Advances the background texture offset by deltaTime on both axes, a diagonal scroll
			// of one unit per second.
			bg.material.mainTextureOffset = new Vector2(bg.material.mainTextureOffset.x+ Time.deltaTime, bg.material.mainTextureOffset.y+Time.deltaTime);
			// Re-enables the background once the greeting is over, the shop is open and no dialog
			// is up.
			if(bg.enabled==false && isOpen==true && firstIn==false && dialogBox.dialogEnabled==false){
				bg.enabled=true;	
			}
		}
	}
	
	
	public void OnGUI() {
		if(showTools) {
			// The greeting pass shows aDialog with NPC 1; outside opening hours it only clears
			// firstIn, so the next pass takes the closed-hours branch.
			if(firstIn){
				if(isOpen){
					dialogBox.SetTextOnDialog(aDialog,1);
					dialogBox.dialogEnabled = true;
					dialogBox.setNpcNum(1);
					dialogBox.setShowNPC(true);						
				}
				firstIn = false;
			}else{
				if(dialogBox.GetShowGUI()){
					dialogBox.SetShowGUI(false);					
				}
				
				if(isOpen && dialogBox.dialogEnabled == false){
					if(haveTitle==false){
						instance = Instantiate(Resources.Load("ShopToolsTitle")) as GameObject;
						haveTitle = true;
					}		
					
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2f,0,0), Quaternion.identity, new Vector3(Screen.width/1024f,Screen.width/1024f,1));
					
					GUI.DrawTexture(moneyBox, moneyBG);
					GUI.Box(moneyBox,""+pTools.money,moneyStyle);
					
					// Layout units from here are relative to the horizontal screen centre, scaled
					// by ratio and shifted down by posAllY screen pixels.
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2f, posAllY, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));	
					// Nothing below draws while BuyingTools.isBuy is true; only the money box
					// remains.
					if(buyItem.isBuy == false){						
						// Both panels are drawn 460.8 units square around their centres.
						GUI.DrawTexture(new Rect(shopCenterX - inventoryWidth/2, shopCenterY - inventoryHeight/2, inventoryWidth, inventoryHeight), ShopBG);
						GUI.DrawTexture(new Rect(bagCenterX - inventoryWidth/2, bagCenterY - inventoryHeight/2, inventoryWidth, inventoryHeight), BagBG);

						// Frames for all 20 slots go first so tool buttons and icons render on
						// top.
						for(int i = 0; i < BAG_SIZE; i++) {
							GUI.DrawTexture(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), buttonImage);
							GUI.DrawTexture(new Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), buttonImage);
						}					

						for(int i = 0; i < shopToolsData.toolsCount; i++) {
							if(selectedItem){
								// With a selection active, the slot equal to
								// shopToolsData.hoverItem gets the hover frame beneath its button.
								if(i == shopToolsData.hoverItem)
									GUI.DrawTexture(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), hoverImage);
								else
									GUI.DrawTexture(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), buttonImage);
							}
							// Each tool's ImageIndex must be a valid index into Libery.ToolImages.
							// A click records the tool and slot for the purchase flow.
							if(GUI.Button(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), shopToolsData.Libery.ToolImages[shopToolsData.ToolsInShop[i].ImageIndex],shopToolsData.ButtonStyle)){
								selectedItem = true;
								hoverItem = i;

								shopToolsData.tmpTools = shopToolsData.ToolsInShop[i];
								shopToolsData.hoverItem = i;
							}
						}															
						
						// Bag tools are drawn in list order as plain icons, with no amount and no
						// click handling.
						for(int i = 0; i < pTools.ToolsInBag.Count; i++) {
							GUI.DrawTexture(new Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), pTools.Libery.ToolImages[pTools.ToolsInBag[i].ImageIndex]);
						}					
						
						if(selectedItem){
							// Starts buying at quantity 1 with detail text keyed by the lowercased
							// tool name; the isBuy flag hides this screen from the next frame.
							if(GUI.Button(new Rect(buyButtonPos.x ,buyButtonPos.y, buyButtonWidth, buyButtonHeight),"",buttonBuy)){
								buyItem.isBuy = true;								
								buyItem.detail = Localization.getString("ItemDetail", shopToolsData.tmpTools.GetName().ToLower(), 1);						
								selectedItem = false;
								buyItem.productAmount = 1;
								
							}						
							
							// Drops the pending tool; shopToolsData.hoverItem keeps its value but
							// no highlight draws without a selection.
							if(GUI.Button(new Rect(cancelButtonPos.x ,cancelButtonPos.y, cancelButtonWidth, cancelButtonHeight),"",buttonCancel)){
								shopToolsData.tmpTools = null;
								hoverItem = -1;
								selectedItem = false;	
							}	
						}else{
							// Ends the visit: plays the quit sound, hides the background, resets
							// firstIn and saves ShopToolsData. The closed-hours branch does not
							// call Save.
							if(GUI.Button(new Rect(cancelButtonPos.x ,cancelButtonPos.y, cancelButtonWidth, cancelButtonHeight),"",buttonExit)){													
								soundManager.Play(sound, quitSound);
								showTools = false;
								firstIn = true;
								bg.enabled=false;
								shopToolsData.Save();
							}
						}						
					}
				}else if(isOpen==false && dialogBox.dialogEnabled == false ){
					// Closing time while shown: the shop shuts itself and shows the closed message
					// through DialogBox.
					showTools = false;
					firstIn = true;
					
					dialogBox.SetTextOnDialog(aClose,1);
					dialogBox.dialogEnabled = true;					
					if(dialogBox.GetShowGUI()){
						dialogBox.SetShowGUI(false);					
					}					
				}
			}
		}
	}
}
