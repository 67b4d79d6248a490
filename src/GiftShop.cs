/*
 * Runs a gift shop panel that is open only between clock hours 9 and 17. It shows a grid of 5 by 4
 * slots filled from GiftShopObject's item list and passes the chosen gift's detail to BuyingGift.
 * Update derives isOpen from the clock, scrolls the background tile, and removes the title object
 * whenever the grid is hidden. OnGUI uses the first frame after isEnabled turns true for a
 * greeting through DialogBox; later frames draw the money box and the grid, or show the closed
 * message and disable the shop. Setting buyGift.isBuy hides the grid, which leaves the buying step
 * to BuyingGift.
 */
using UnityEngine;
using System.Xml;

public class GiftShop : MonoBehaviour {
	private GiftShopObject giftObject;
	private DialogBox dialogBox;
	private BuyingGift buyGift;

	private GameObject gcChecker;
	private AchievementChecker achievementChecker;

	private PlayerTools playerTools;

	public GUIStyle buttonStyle;
	public GUIStyle buttonBuy, buttonCancel,buttonExit;
	public Texture2D moneyBG;

	public Texture2D ButtonImage;
	public Texture2D SelectedImage;
	public Texture2D bgShop;

	/// <summary>
	/// Public switch; the exit button and the closed branch clear it.
	/// </summary>
	public bool isEnabled = false;
	
	/// <summary>
	/// Set in Start, scaling against a 768-pixel height.
	/// </summary>
	private float ratio;
	
	/// <summary>
	/// widthRes scales the money box across the screen width, and heightRes scales the grid and its
	/// buttons.
	/// </summary>
	private const float widthRes = 1024;
	private const float heightRes = 768;
	private float centerX = 0;
	private float centerY = 0;
	
	/// <summary>
	/// Square shop window of 0.65 × 768 = 499.2 unscaled units, centred on the screen.
	/// </summary>
	private float WindowWidth;
	private float WindowHeight;
	
	private float BoxWidth;
	private float BoxPaddingWidth;
	private float BoxPaddingHeight;
	
	private Vector2 curBoxPosition;
	
	/// <summary>
	/// Precomputed top-left corners of the 20 grid slots, filled in Start.
	/// </summary>
	private Vector2[] BoxPosition;
	
	private Vector2 buyButtonPos;
	private float buyButtonWidth;
	private float buyButtonHeight;
	
		
	private Vector2 cancelButtonPos;
	private float cancelButtonWidth;
	private float cancelButtonHeight;
	
	private Rect notificationBox,notificationOK;
	public GUIStyle notificationStyle;
	public GUIStyle notificationButtonStyle;
	
	private Rect moneyBox;
	public GUIStyle moneyStyle;
	
	private Renderer bg;
	
	private bool selectedItem = false;
	
	/// <summary>
	/// Index of the highlighted slot, or -1 when nothing is selected.
	/// </summary>
	private int hoverItem = -1;
	
	private TimeManager time;
	
	public bool isOpen = true;
	
	private bool firstIn = true;

	private TextAsset asset;
	private XmlTextReader reader;
	private string aDialog, aClose;

	private SoundManager soundManager;
	public AudioSource sound;
	public AudioClip quitSound;

	private float posAllY;
	private float originAllY;

	/// <summary>
	/// A title object is created from Resources while the grid shows; Update destroys it once the
	/// shop is disabled, buying, or behind a dialog.
	/// </summary>
	private bool haveTitle = false;
	private GameObject instance;

	// Use this for initialization
	public virtual void Start () {
		bg = (Renderer)GameObject.Find("BGTile").GetComponent(typeof(Renderer));
		giftObject = (GiftShopObject)gameObject.GetComponent(typeof(GiftShopObject));
		time = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));

		sound = (AudioSource)GameObject.Find("Sound").GetComponent(typeof(AudioSource));
		soundManager = (SoundManager) GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
		dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));

		buyGift = (BuyingGift)gameObject.GetComponent(typeof(BuyingGift));

		playerTools = (PlayerTools) GameObject.Find ("PlayerTools").GetComponent(typeof(PlayerTools));

		gcChecker = GameObject.Find("GameCenterChecker");
		achievementChecker = (AchievementChecker) gcChecker.GetComponent(typeof(AchievementChecker));

		// ratio example: a screen 1536 pixels high gives 2.
		ratio = Screen.height/heightRes;
		centerX = 0;
		centerY = 0;
		WindowWidth = 0.65f*heightRes;
		WindowHeight = 0.65f*heightRes;

		// Each slot is 0.135 × 499.2 = 67.392 units square; with zero padding the slots touch.
		BoxWidth = 0.135f*WindowWidth;
		BoxPaddingWidth = 0*WindowWidth;
		BoxPaddingHeight = 0*WindowWidth;
		
		buyButtonWidth = WindowWidth;
		buyButtonHeight = WindowWidth*0.3f;
		
		cancelButtonWidth =WindowWidth;
		cancelButtonHeight = WindowWidth*0.3f;

		// The money box is laid out for the matrix whose origin is the top centre, so x 312 lies
		// right of centre.
		moneyBox.x = (312f);
		moneyBox.y = 10;
		moneyBox.width = (190f);
		moneyBox.height = (40f);

		// The buy button sits at x -494.2 and the cancel/exit button at x 20, both at y 229.6 and
		// 499.2 × 149.76 in size.
		buyButtonPos = new Vector2(centerX-buyButtonWidth/2+15 - buyButtonWidth/2-10,centerY+WindowHeight/2+BoxPaddingWidth-20);
		cancelButtonPos = new Vector2(centerX-cancelButtonWidth/2+20+buyButtonWidth/2,centerY+WindowHeight/2+BoxPaddingWidth-20);
		
		// startPosX = 5 × 67.392 / 2 + 4.992 = 173.472, which centres the five columns; the first
		// row starts at y -94.848.
		float startPosX = ((BoxWidth*5)+(BoxPaddingWidth*5))/2+WindowWidth*0.01f;
		curBoxPosition = new Vector2(centerX-startPosX,centerY-WindowHeight/2+WindowHeight*0.31f);
		BoxPosition = new Vector2[20];
		for(int i=0;i<20;i++){
			
			BoxPosition[i] = new Vector2(curBoxPosition.x,curBoxPosition.y);
			
			// After every fifth slot (i = 4, 9, 14, 19) x resets and y moves down one slot, giving
			// four rows of five.
			if((i+1)%5 !=0){
				curBoxPosition.x+=(BoxPaddingWidth+BoxWidth);
			}
			else{
				curBoxPosition.x=centerX-startPosX;
				curBoxPosition.y+=(BoxWidth+BoxPaddingHeight);
			}
		}

		aDialog = Localization.getString("ShopNPC", "giftshop", 1);
		aClose = Localization.getString("ShopNPC", "giftshop", 2);
	}
	
	public virtual void Update () {
		// While the grid is visible, posAllY eases toward 0; otherwise it snaps back and the title
		// object is destroyed.
		if(isEnabled && !buyGift.isBuy && !dialogBox.dialogEnabled)
		posAllY = Mathf.Lerp (posAllY,0,Time.deltaTime*10);
		else{
			posAllY = originAllY;
			if(haveTitle){
				haveTitle = false;
				Destroy(instance);
			}
		}
	
		// Opening hours are inclusive of both hours 9 and 17, as reported by getClockHourInt.
		if(time.getClockHourInt() >= 9 && time.getClockHourInt() <= 17)
			isOpen = true;
		else
			isOpen = false;
		
		if(isEnabled){		
			// Scrolls the background texture by one unit per second on each axis.
			float newOffset = bg.material.mainTextureOffset.x + Time.deltaTime;
			bg.material.mainTextureOffset = new Vector2(newOffset, bg.material.mainTextureOffset.y);
			newOffset = bg.material.mainTextureOffset.y + Time.deltaTime;
			bg.material.mainTextureOffset = new Vector2(bg.material.mainTextureOffset.x, newOffset);
			// The background is shown again only when the shop is open, the greeting has already
			// been handled, and no dialog is up.
			if(!bg.enabled && isOpen)
			if(!firstIn)
			if(!dialogBox.dialogEnabled){
				bg.enabled = true;
			}
		}
		
		// Reported once the loaded gift list is empty, i.e. every gift has been bought; this is
		// checked every frame until it is marked completed.
		if(!achievementChecker.CheckAchievementWasCompleted("th.co.dralano.countrylife.lovelycouple")){
				if(giftObject.isLoad && giftObject.listItem.Count <= 0){
					achievementChecker.ReportedAchievement("th.co.dralano.countrylife.lovelycouple");
				}
		}
	}
	
	public virtual void OnGUI () {
		if(isEnabled){
			// firstIn is cleared even when the shop is closed, so the next frame reaches the
			// closed branch below.
			if(firstIn){
				if(isOpen){
					
					dialogBox.SetTextOnDialog(aDialog,1);
					dialogBox.dialogEnabled = true;
					dialogBox.setNpcNum(7);
			 		dialogBox.setShowNPC(true);
				}
				
				firstIn = false;
			}
			else{
				if(dialogBox.GetShowGUI()){
					dialogBox.SetShowGUI(false);
				}
				
				if(isOpen && !dialogBox.dialogEnabled){

					if(!haveTitle){
						instance = (GameObject) Instantiate(Resources.Load("GiftShopTitle"));
						haveTitle = true;
					}
					// The money box uses an origin at the top centre, scaled by screen width over
					// 1024.
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2f, 0, 0), Quaternion.identity, new Vector3(Screen.width/widthRes, Screen.width/widthRes, 1));
				
					GUI.DrawTexture(moneyBox,moneyBG);
					GUI.Box(moneyBox, "" + playerTools.money, moneyStyle);

					// The grid uses an origin at the screen centre, scaled by ratio to match the
					// layout from Start.
					GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, Screen.height/2, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));

					if(!buyGift.isBuy){
		
						GUI.DrawTexture(new Rect(centerX-WindowWidth/2,centerY-WindowHeight/2,WindowWidth,WindowHeight),bgShop);
					
						// All 20 slot frames are drawn whatever the item count; the slot at
						// hoverItem gets SelectedImage.
						for(int i=0;i<20;i++){
							if(i == hoverItem)
								GUI.DrawTexture(new Rect(BoxPosition[i].x,BoxPosition[i].y,BoxWidth,BoxWidth),SelectedImage);
							else
								GUI.DrawTexture(new Rect(BoxPosition[i].x,BoxPosition[i].y,BoxWidth,BoxWidth),ButtonImage);
						}
					

						// Only the first itemCount slots are clickable, and itemCount must not
						// exceed the 20 entries in BoxPosition.
						for (int i=0;i<giftObject.itemCount;i++)
						{
							if(GUI.Button(new Rect(BoxPosition[i].x,BoxPosition[i].y,BoxWidth,BoxWidth),"",buttonStyle)){	

								hoverItem = i;
								giftObject.tmpIndex = i;
								selectedItem = true;
							
							}
						}
					
						// Item images are drawn after the buttons so they appear on top; the image
						// index is id - 1, so ids start at 1.
						for(int i=0;i<giftObject.itemCount;i++){
							GUI.DrawTexture(new Rect(BoxPosition[i].x,BoxPosition[i].y,BoxWidth,BoxWidth),giftObject.imageItem[giftObject.listItem[i].id-1]);
						}
					
					
					
						// With a slot selected, the Buy and Cancel buttons show; otherwise the
						// Exit button takes the cancel position.
						if(selectedItem){
						
						
							if(GUI.Button(new Rect(buyButtonPos.x,buyButtonPos.y,buyButtonWidth,buyButtonHeight),"",buttonBuy)){
								// Detail is filled only for the TH and EN languages; any other
								// language leaves the earlier detail in place.
								if(Localization.language == "TH"){
									buyGift.detail = giftObject.ConvertTextXML(giftObject.listItem[giftObject.tmpIndex].detailTH);
								}
								else if(Localization.language == "EN")
									buyGift.detail = giftObject.ConvertTextXML(giftObject.listItem[giftObject.tmpIndex].detailEN);
								
								// isBuy hides this grid on later frames and makes Update destroy
								// the title object.
								buyGift.isBuy = true;
								hoverItem=-1;
								selectedItem=false;
							}
						
							if(GUI.Button(new Rect(cancelButtonPos.x,cancelButtonPos.y,cancelButtonWidth,cancelButtonHeight),"",buttonCancel)){
							selectedItem = false;
							hoverItem=-1;
							
							}
						
						}
						else if(GUI.Button(new Rect(cancelButtonPos.x,cancelButtonPos.y,cancelButtonWidth,cancelButtonHeight),"",buttonExit)){
							// Exit also hides the background and resets firstIn, so the next
							// opening greets again.
							soundManager.Play(sound,quitSound);
							isEnabled = false;
							firstIn = true;
							bg.enabled = false;
							
							
						}
					}
				}
				else if(!isOpen &&!dialogBox.dialogEnabled){ //closed
					// Closed hours: the shop disables itself and shows the closed message through
					// DialogBox.
					isEnabled = false;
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
