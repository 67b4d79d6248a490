/*
 * Runs an item shop screen drawn with Unity's immediate-mode GUI. While showTools is true and the
 * clock hour is 9 to 17, it greets through the shared DialogBox, then slides a shop grid and a bag
 * grid down into view. Start finds its collaborators by scene object name and precomputes every
 * slot and button rectangle in a 1024-by-768 reference space. Update moves the panel, refreshes
 * isOpen and scrolls the background, while OnGUI draws and handles clicks. Clicking a shop slot
 * records the item on ShopItemMall, and Buy hands off to BuyingItem by setting isBuy, which hides
 * the grids until it is cleared.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class ShopMall : MonoBehaviour {
	/// <summary>
	/// Scene components looked up by name in Start; Update and OnGUI dereference them every frame,
	/// so Start must have found them first.
	/// </summary>
	private PlayerTools playerTools;
	private ShopItemMall shopItemMall;
	private BuyingItem buyItem;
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
	/// Slot count for both grids; the position arrays hold exactly this many entries, so
	/// shopItemMall.itemCount and the bag's Count must stay at or below 20 for OnGUI's indexing.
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
	/// Top-left corners of the 20 slots in each grid, filled once by Start and read on every OnGUI
	/// pass; the cur vectors below are only the cursor used while filling them.
	/// </summary>
	private Vector2 [] boxShopPosition;
	private Vector2 [] boxBagPosition;
	private Vector2 curBoxShopPosition;
	private Vector2 curBoxBagPosition;
	private Rect notificationBox;
	private Rect notificationOK;

	/// <summary>
	/// Screen.height / 768, mapping the 768-unit-tall reference layout onto the real screen; a
	/// 1080-pixel screen gives 1.40625. It is read once in Start.
	/// </summary>
	private float ratio;
	
	/// <summary>
	/// Index of the last clicked shop slot, or -1 after Cancel; the drawn highlight follows
	/// shopItemMall.hoverItem instead.
	/// </summary>
	private int hoverItem = -1;
	/// <summary>
	/// True from a shop-slot click until Buy or Cancel; it shows Buy and turns the lower-right
	/// button from Exit into Cancel.
	/// </summary>
	private bool selectedItem;
	
	private TimeManager time;
	/// <summary>
	/// Recomputed from the clock on every Update, so an Inspector value lasts only until the first
	/// frame.
	/// </summary>
	public bool isOpen = true;
	
	public GUIStyle notificationStyle;
	public GUIStyle notificationButtonStyle;	
	public GUIStyle moneyStyle;
	private Rect moneyBox;	
	
	private Renderer bg;
	/// <summary>
	/// True until OnGUI has handled the first pass of a visit, which only raises the greeting; Exit
	/// and the closed-hours branch set it back.
	/// </summary>
	private bool firstIn = true;
	TextAsset asset;
	XmlTextReader reader;
	string aDialog;
	string aClose;
	private SoundManager soundManager;
	public AudioSource sound;
	public AudioClip quitSound;
	
	/// <summary>
	/// Vertical screen-pixel offset of the sliding panel; originAllY (-Screen.height) parks it one
	/// screen above view and Update eases it toward 0.
	/// </summary>
	private float posAllY;
	private float originAllY;
	/// <summary>
	/// Tracks the spawned title object so OnGUI creates only one; Update destroys it whenever the
	/// panel is hidden.
	/// </summary>
	bool haveTitle;
	GameObject instance;	
	
	public void Start () {
		// GameObject.Find returns null for a missing name, so each lookup throws if its object is
		// absent; ShopItemMall and BuyingItem must both sit on the object named Shop.
		bg = GameObject.Find("BGTile").GetComponent(typeof(Renderer)) as Renderer;
		playerTools = GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools)) as PlayerTools;
		shopItemMall = GameObject.Find("Shop").GetComponent(typeof(ShopItemMall)) as ShopItemMall;
		buyItem = GameObject.Find("Shop").GetComponent(typeof(BuyingItem)) as BuyingItem;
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
		
		// This works out to 312 units right of the screen centre, ending 10 short of the right
		// edge. It is drawn under a matrix that moves the origin to mid-screen and scales by
		// Screen.width/1024, not by ratio.
		moneyBox.x = 1024/2-200;
		moneyBox.y = 10;
		moneyBox.width = 190f;
		moneyBox.height = 40f;
		
		notificationBox.x = -256f;
		notificationBox.y = 153.6f;
		notificationBox.width = 460.8f;
		notificationBox.height = 230.4f;
		
		// The OK rectangle sits two thirds down the notification box and is centred in it: y =
		// 153.6 + 230.4/1.5 = 307.2, width 184.32, x = -256 + 230.4 - 92.16 = -117.76.
		notificationOK.y = notificationBox.y + notificationBox.height/1.5f;
		notificationOK.width = notificationBox.width * 0.4f;
		notificationOK.height = 72;
		notificationOK.x = notificationBox.x + notificationBox.width/2 - notificationOK.width/2;		
		
		// Each slot is 64.512 units square, so five across cover 322.56 of the 460.8-wide panel.
		boxWidth = 0.14f * inventoryWidth;
		boxPaddingWidth = 0;
		boxPaddingHeight = 0;
		
		buyButtonWidth = inventoryWidth;
		buyButtonHeight = inventoryWidth * 0.3f;
		cancelButtonWidth = inventoryWidth;
		cancelButtonHeight = inventoryWidth * 0.3f;
		
		// Grids start one slot in from the panel's left and two slots down from its top: bag x =
		// 256 - 230.4 + 64.512 = 90.112, y = 384 - 230.4 + 129.024 = 282.624; the shop grid adds 5
		// to y.
		curBoxShopPosition = new Vector2(shopCenterX - inventoryWidth/2 + boxPaddingWidth + boxWidth, shopCenterY - inventoryHeight/2 + boxPaddingHeight + boxWidth *2 + 5);
		boxShopPosition = new Vector2[BAG_SIZE];	
		curBoxBagPosition = new Vector2(bagCenterX - inventoryWidth/2 + boxPaddingWidth + boxWidth, bagCenterY - inventoryHeight/2 + boxPaddingHeight + boxWidth *2);
		boxBagPosition = new Vector2[BAG_SIZE];
		// Buy sits under the shop panel at y = 374 + 230.4 + 7.5 = 611.9 and Cancel/Exit under the
		// bag at 614.4; at 138.24 tall both end before 768.
		buyButtonPos = new Vector2(shopCenterX - buyButtonWidth/2 + 15, shopCenterY + inventoryHeight/2 + 7.5f  + boxPaddingHeight);
		cancelButtonPos = new Vector2(bagCenterX - cancelButtonWidth/2 + 10, bagCenterY + inventoryHeight/2 + boxPaddingHeight);
	
		// Places slots left to right and wraps after every fifth, so 20 slots form 4 rows; slot
		// index 5 restarts at the left edge. Shop rows step boxWidth + 5, bag rows step boxWidth.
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

		// Greeting and closed-hours texts are read once here and reused on every visit.
		aDialog = Localization.getString("ShopNPC", "shopseed", 1);
		aClose = Localization.getString("ShopNPC", "shopseed", 2);
	}
	
	
	/// <summary>
	/// While shown with no purchase or dialog active, the panel eases toward 0; at 60 fps the
	/// factor is about 0.167, closing a sixth of the remaining gap per frame. Any other state snaps
	/// it off-screen at once and removes the title.
	/// </summary>
	public void Update(){
		if (showTools&& buyItem.isBuy==false && dialogBox.dialogEnabled==false) 
			posAllY = Mathf.Lerp(posAllY, 0, Time.deltaTime * 10);
		else {
			posAllY = originAllY;		
			
			if(haveTitle){
				haveTitle = false;
				Destroy(instance);
			}
		}			
		
		// Open for clock hours 9 through 17 inclusive; hour 18 closes the shop.
		if(time.getClockHourInt() >= 9 && time.getClockHourInt() <=17) {
			isOpen = true;	
		}else{
			isOpen = false;
		}
		
		if(showTools==true){
			// Scrolls the background diagonally by one texture unit per second on each axis while
			// the shop is shown.
			bg.material.mainTextureOffset = new Vector2(bg.material.mainTextureOffset.x+ Time.deltaTime, bg.material.mainTextureOffset.y+Time.deltaTime);
			// The background returns only after the greeting pass, during opening hours and with
			// the dialog dismissed; Exit switches it off again.
			if(bg.enabled==false && isOpen==true && firstIn==false && dialogBox.dialogEnabled==false){
				bg.enabled=true;	
			}
		}
	}
	
	
	public void OnGUI() {
		if(showTools) {
			// The first pass of a visit raises the greeting with NPC 0 and clears firstIn; when
			// closed it clears firstIn without a dialog, so the next pass reaches the closed-hours
			// branch.
			if(firstIn){
				if(isOpen){
					dialogBox.SetTextOnDialog(aDialog,1);
					dialogBox.dialogEnabled = true;
					dialogBox.setNpcNum(0);
					dialogBox.setShowNPC(true);						
				}
				firstIn = false;
			}else{
				if(dialogBox.GetShowGUI()){
					dialogBox.SetShowGUI(false);					
				}
				
				if(isOpen && dialogBox.dialogEnabled == false){
					if(haveTitle==false){
						instance = Instantiate(Resources.Load("ShopSeedTitle")) as GameObject;
						haveTitle = true;
					}					
					
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2f,0,0), Quaternion.identity, new Vector3(Screen.width/1024f,Screen.width/1024f,1));				
					
					GUI.DrawTexture(moneyBox, moneyBG);
					GUI.Box(moneyBox,""+playerTools.money,moneyStyle);
	
					
					// Origin at the horizontal screen centre shifted by posAllY pixels, scaled by
					// ratio, so layout x is relative to centre and y to a 768-tall frame.
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2f, posAllY, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));			
					// While BuyingItem.isBuy is true nothing below draws, leaving only the money
					// box until the purchase flow clears it.
					if(buyItem.isBuy == false){						
						GUI.DrawTexture(new Rect(shopCenterX - inventoryStoreWidth/2 , shopCenterY - inventoryStoreWidth/2, inventoryStoreWidth, inventoryStoreWidth), ShopBG);
						GUI.DrawTexture(new Rect(bagCenterX - inventoryWidth/2 , bagCenterY - inventoryHeight/2 , inventoryWidth, inventoryHeight), BagBG);				
						
						// Empty frames go down first for all 20 positions so item buttons and
						// icons paint over them.
						for(int i = 0; i < BAG_SIZE; i++) {
							GUI.DrawTexture(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), buttonImage);
							GUI.DrawTexture(new Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), buttonImage);
						}					
						
						// With a selection, the slot matching shopItemMall.hoverItem gets the
						// hover frame before its button draws on top.
						for(int i = 0; i < shopItemMall.itemCount; i++) {
							if(selectedItem){
								if(i == shopItemMall.hoverItem)
									GUI.DrawTexture(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), hoverImage);
								else
									GUI.DrawTexture(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), buttonImage);
							}							
							// A click stores the item and slot index on ShopItemMall for the
							// purchase flow; the log runs before the assignment, so it prints the
							// previous selection.
							if(GUI.Button(new Rect(boxShopPosition[i].x, boxShopPosition[i].y, boxWidth, boxWidth), shopItemMall.ItemInShop[i].GetImage(),shopItemMall.ButtonStyle)){
								selectedItem = true;
								hoverItem = i;
								Debug.Log(shopItemMall.tmpItem);							
								shopItemMall.tmpItem = shopItemMall.ItemInShop[i];
								shopItemMall.hoverItem = shopItemMall.tmpSelectSlot = i;
							}
						}															
						
						// Bag items fill slots in list order with their amount over each; these
						// are drawn only, not clickable.
						for(int i = 0; i < playerTools.ItemInBag.Count; i++) {
							GUI.DrawTexture(new Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), playerTools.ItemInBag[i].GetImage());
							GUI.Label(new Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), ""+playerTools.ItemInBag[i].amount, playerTools.AmountStyle);
						}					
						
						if(selectedItem){
							// Fetches detail text keyed by the lowercased item name, starts the
							// purchase at quantity 1 and drops the selection; isBuy then hides the
							// grids and resets the panel.
							if(GUI.Button(new Rect(buyButtonPos.x ,buyButtonPos.y, buyButtonWidth, buyButtonHeight),"",buttonBuy)){
								buyItem.detail = Localization.getString ("ItemDetail", shopItemMall.tmpItem.GetName ().ToLower (),1);
								buyItem.isBuy = true;
								buyItem.productAmount = 1;							
								selectedItem = false;
							}					
							
							// Clears the pending item but leaves shopItemMall.hoverItem set; with
							// selectedItem false no highlight is drawn.
							if(GUI.Button(new Rect(cancelButtonPos.x ,cancelButtonPos.y, cancelButtonWidth, cancelButtonHeight),"",buttonCancel)){
								shopItemMall.tmpItem = null;					
								hoverItem = -1;
								selectedItem = false;
							}						
						}else{
							// Only offered with no selection; ends the visit and resets firstIn so
							// the greeting plays on the next entry.
							if(GUI.Button(new Rect(cancelButtonPos.x ,cancelButtonPos.y, cancelButtonWidth, cancelButtonHeight),"",buttonExit)){
								soundManager.Play(sound, quitSound);
								showTools = false;
								firstIn = true;
								bg.enabled=false;	
							}
						}							
					}
				}else if(isOpen==false && dialogBox.dialogEnabled == false){
					// Reached when the hour leaves 9 to 17 while the shop is up: it closes itself
					// and shows the closed message.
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
