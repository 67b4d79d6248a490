/*
 * Runs the shop's purchase confirmation panel for the item held in the shop's tmpTools. Another
 * component sets isBuy, productAmount and detail; Update then slides the panel down from above the
 * screen while OnGUI draws the picture, description, amount and price over a shared virtual
 * layout. Confirm checks the player's money, charges it, applies the item's effect, shows a result
 * message in the shared DialogBox, saves the tools and closes the panel. Cancel only closes it.
 * Drawing pauses while the DialogBox is showing, so a purchase message hides the panel until that
 * message is closed.
 */
using UnityEngine;

[System.Serializable]
public class BuyingTools : MonoBehaviour {

	/// <summary>
	/// Background textures for the panel and its picture, description, price and amount areas, and
	/// the button styles. All are assigned in the Inspector.
	/// </summary>
	public Texture2D buyBG;
	public Texture2D detailBG;
	public Texture2D pictureBG;
	public Texture2D priceBG;
	public Texture2D pieceBG;
	public GUIStyle buttonConfirm;
	public GUIStyle buttonCancel;

	/// <summary>
	/// Each layout block below stores a centre, a size and a top-left position. Positions are in a
	/// virtual space 768 units high, with x measured from the screen's horizontal centre. OnGUI's
	/// matrix maps this space onto the real screen.
	/// </summary>
	private Vector2 buyBGPos;
	private float buyCenterX;
	private float buyCenterY;
	private float buyWidth;
	private float buyHeight;
	
	private Vector2 imagePos;
	private float imageCenterX;
	private float imageCenterY;
	private float imageWidth;
	private float imageHeight;
	
	private Vector2 detailPos;
	private float detailCenterX;
	private float detailCenterY;
	private float detailWidth;
	private float detailHeight;

	private Vector2 amountPos;
	private float amountCenterX;
	private float amountCenterY;
	private float amountWidth;
	private float amountHeight;
	
	private Vector2 pricePos;
	private float priceCenterX;
	private float priceCenterY;
	private float priceWidth;
	private float priceHeight;
	
	private float buttonWidth;
	private float buttonHeight;
	
	private float confirmWidth;
	private float confirmHeight;
	private Vector2 confirmPos;
	private float confirmCenterX;
	private float confirmCenterY;
	private Vector2 cancelPos;
	private float cancelCenterX;
	private float cancelCenterY;

	public GUIStyle textStyle;
	public GUIStyle detailStyle;
	
	private float ratio;

	private PlayerTools playerTools;
	private PlayerBag playerBag;
	private ShopToolsData shop;
	private DialogBox dialog;
	private ReadDialogTextXML dialogXML;
	private DataManager dataManager;

	/// <summary>
	/// isBuy opens the panel. productAmount multiplies the price, and detail is the description
	/// text. These are set from outside before opening.
	/// </summary>
	public bool isBuy;
	public int productAmount = 1;
	public string detail;

	private SoundManager soundManager;
	public AudioSource sound;
	public AudioClip buySound;

	/// <summary>
	/// posAllY is the panel's current vertical offset in screen pixels. originAllY is its hidden
	/// position, one screen height above the top.
	/// </summary>
	private float posAllY;
	private float originAllY;

	/// <summary>
	/// Looks up its collaborators by GameObject name, so every named object must exist in the scene
	/// when Awake runs. Awake also computes the whole layout once.
	/// </summary>
	public void Awake()
	{

		playerTools = GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools)) as PlayerTools;
		playerBag = GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag)) as PlayerBag;
		shop = GameObject.Find("ShopTools").GetComponent(typeof(ShopToolsData)) as ShopToolsData;
		dialog = GameObject.Find("DialogBox").GetComponent(typeof(DialogBox)) as DialogBox;
		dialogXML = GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML)) as ReadDialogTextXML;
		dataManager = GameObject.Find("DataManager").GetComponent(typeof(DataManager)) as DataManager;
		sound = GameObject.Find("Sound").GetComponent(typeof(AudioSource)) as AudioSource;
		soundManager = GameObject.Find("SoundManager").GetComponent(typeof(SoundManager)) as SoundManager;

		// The scale that maps the 768-unit virtual height to the real screen height, for example
		// 1536 / 768 = 2.
		ratio = Screen.height / 768f;
		
		buyCenterX = 0;
		buyCenterY = 384f;
		buyWidth = 768f;
		buyHeight = 614.4f;
		// With the centre at (0, 384) and size 768 × 614.4, the top-left is (-384, 76.8), so the
		// panel spans x from -384 to 384.
		buyBGPos = new Vector2(buyCenterX - (buyWidth / 2), buyCenterY - (buyHeight / 2));
		
		imageCenterX = buyCenterX- (buyWidth / 4);
		// The picture sits in the upper-left quarter: centre (-192, 250.4), square side 614.4 ×
		// 0.4 = 245.76, top-left (-314.88, 127.52).
		imageCenterY = buyCenterY- (buyHeight / 4) + 20;
		imageWidth = buyHeight * 0.4f;
		imageHeight = buyHeight * 0.4f;
		imagePos = new Vector2(imageCenterX - (imageWidth / 2), imageCenterY - (imageHeight / 2));
		
		detailCenterX = buyCenterX- (buyWidth / 4);
		// The description is the same size in the lower-left quarter: centre y = 384 + 153.6 - 20
		// = 517.6, top-left y = 394.72.
		detailCenterY = buyCenterY + (buyHeight / 4) - 20;
		detailWidth = buyHeight * 0.4f;
		detailHeight = buyHeight * 0.4f;
		detailPos = new Vector2(detailCenterX - (detailWidth / 2), detailCenterY - (detailHeight / 2));

		amountCenterX = buyCenterX - 50;
		amountCenterY = 153.6f;
		amountWidth = 192f;
		amountHeight = 76.8f;
		// Unlike the other blocks, the amount and price "centres" are used directly as top-left
		// corners, placing both boxes at x = -50.
		amountPos = new Vector2(amountCenterX, amountCenterY);
		
		priceCenterX = buyCenterX - 50;
		priceCenterY = 268.8f;
		priceWidth = 192f;
		priceHeight = 76.8f;
		pricePos = new Vector2(priceCenterX, priceCenterY);
		
		buttonWidth = 153.6f;
		buttonHeight = 76.8f;

		confirmWidth = 153.6f;
		confirmHeight = 76.8f;
		// Confirm: centre x = 768 / 10 - 50 = 26.8, giving top-left (-50, 422.4). Cancel uses 768
		// / 3 instead, giving top-left x = 129.2. Both buttons reuse confirmWidth and
		// confirmHeight.
		confirmCenterX = (buyCenterX + (buyWidth / 10)) - 50;
		confirmCenterY = 460.8f;
		confirmPos = new Vector2(confirmCenterX- (confirmWidth / 2) , confirmCenterY- (confirmHeight / 2));

		cancelCenterX = (buyCenterX + (buyWidth / 3)) - 50;
		cancelCenterY = 460.8f;
		cancelPos = new Vector2(cancelCenterX- (confirmWidth / 2) , cancelCenterY- (confirmHeight / 2));

		originAllY = -Screen.height;
		posAllY = originAllY;
	}

	/// <summary>
	/// Eases the panel toward y = 0 while open, closing the fraction deltaTime × 10 of the
	/// remaining gap each frame, about one sixth at 60 fps. When closed, the panel snaps back above
	/// the screen so the next opening slides in again.
	/// </summary>
	public void Update()
	{
		if (isBuy) 
			posAllY = Mathf.Lerp(posAllY, 0, Time.deltaTime * 10);
		else 
			posAllY = originAllY;
	}

	public void OnGUI()
	{

		if (isBuy) {
			// Translates the GUI origin to the horizontal centre of the screen and the animated
			// vertical offset, and scales by ratio. This makes the virtual layout fit any
			// resolution.
			GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2f, posAllY, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1)); // pos,rot,scale
			if(dialog.dialogEnabled == false)
			{
				GUI.DrawTexture(new Rect(buyBGPos.x, buyBGPos.y, buyWidth, buyHeight), buyBG);
				GUI.DrawTexture(new Rect(imagePos.x, imagePos.y, imageWidth, imageHeight), pictureBG);
				GUI.DrawTexture(new Rect(detailPos.x, detailPos.y, detailWidth, detailHeight), detailBG);
				GUI.DrawTexture(new Rect(amountPos.x, amountPos.y, amountWidth, amountHeight), pieceBG);
				GUI.DrawTexture(new Rect(pricePos.x, pricePos.y, priceWidth, priceHeight), priceBG);
				
				// The item picture is drawn over pictureBG, taken from the shop's image list at
				// the item's ImageIndex.
				GUI.DrawTexture(new Rect(imagePos.x, imagePos.y, imageWidth, imageHeight), shop.Libery.ToolDetailImages[shop.tmpTools.ImageIndex]);
				GUI.Box(new Rect(detailPos.x, detailPos.y, detailWidth, detailHeight), detail,detailStyle);
				GUI.Box(new Rect(amountPos.x, amountPos.y, amountWidth, amountHeight), string.Empty + productAmount, textStyle);

				// A Bag's price also scales with the current bagLevel. For example, Price 100,
				// amount 1 and bagLevel 2 shows 200. The confirm branch charges this same product.
				if (shop.tmpTools.GetName() == "Bag")
					GUI.Box(new Rect(pricePos.x, pricePos.y, priceWidth, priceHeight), string.Empty + shop.tmpTools.Price * productAmount * shop.bagLevel, textStyle);
				else 
					GUI.Box(new Rect(pricePos.x, pricePos.y, priceWidth, priceHeight), string.Empty + shop.tmpTools.Price * productAmount, textStyle);
				
				//confirm & cancel

				if(GUI.Button(new Rect(confirmPos.x, confirmPos.y, confirmWidth, confirmHeight), string.Empty, buttonConfirm))
				{
					// Buying a Bag upgrades capacity instead of adding an item. bagLevel is
					// incremented first, so the switch sees the new level and resizes the bag. At
					// level 4 (size 20) the Bag is taken off the shop.
					if(shop.tmpTools.GetName() == "Bag")
					{
						if(playerTools.money >= productAmount * shop.tmpTools.Price * shop.bagLevel)
						{
							playerTools.money -= productAmount * shop.tmpTools.Price * shop.bagLevel;
							shop.bagLevel ++;
							
							Debug.Log(shop.bagLevel);
							
							switch (shop.bagLevel)
							{
							case 1 :
								playerBag.BagSize = 5;
								playerBag.setWindowBag();
								break;
							case 2 :
								playerBag.BagSize = 10;
								playerBag.setWindowBag();
								break;
							case 3 :
								playerBag.BagSize = 15;
								playerBag.setWindowBag();
								break;
							case 4 :
								playerBag.BagSize = 20; 
								playerBag.setWindowBag();
								shop.RemoveTool("Bag");
								break;
							}
							
							dialog.SetTextOnDialog(dialogXML.tBag01 + " " + playerBag.BagSize + " " + dialogXML.tBag02,1);
							dialog.dialogEnabled = true;	
							soundManager.Play(sound, buySound);
						}
						else
						{
							dialog.SetTextOnDialog(dialogXML.tNoMon,1);
							dialog.dialogEnabled = true;
						}
					}
					else if(shop.tmpTools.GetName() == "Scarecrow" || shop.tmpTools.GetName() == "DogHouse" )
					{
						if(playerTools.money >= productAmount * shop.tmpTools.Price)
						{
							int tmpId = shop.tmpTools.GetIndex();
							string tmpName = shop.tmpTools.GetName();
							int tmpLevel = shop.tmpTools.GetLevel();
								
							Agricultural addTool = new Agricultural(tmpId, tmpLevel, tmpName);
								
							playerTools.AddTool(addTool);
							playerTools.money -= productAmount * shop.tmpTools.Price;
							
							if(shop.tmpTools.GetName() == "Scarecrow")
							{
								dialog.SetTextOnDialog(dialogXML.tScare,1);
								shop.haveBuyScareCrow = true;
								shop.RemoveTool("Scarecrow");
							}
							else if(shop.tmpTools.GetName() == "DogHouse")
							{
								dialog.SetTextOnDialog(dialogXML.tDogHo,1);
								shop.haveBuyDogHouse = true;
								shop.RemoveTool("Doghouse");
							}
							
							dialog.dialogEnabled = true;			
							soundManager.Play(sound, buySound);
						}
						else
						{
							dialog.SetTextOnDialog(dialogXML.tNoMon,1);
							dialog.dialogEnabled = true;
						}
					}
					else
					{
						// Any other item is a decoration. It is charged, flagged as bought and
						// removed from the shop by name, then thanked for without a sound.
						if(playerTools.money >= productAmount * shop.tmpTools.Price)
						{
							playerTools.money -= productAmount * shop.tmpTools.Price;
							
							switch(shop.tmpTools.GetName())
							{
							case "Flower1":
								shop.haveBuyFlower1 = true;
								shop.RemoveTool("Flower1");
								break;
							case "Flower2":
								shop.haveBuyFlower2 = true;
								shop.RemoveTool("Flower2");
								break;
							case "HayStack":
								shop.haveBuyHayStack = true;
								shop.RemoveTool("HayStack");
								break;
							case "Cart":
								shop.haveBuyCart = true;
								shop.RemoveTool("Cart");
								break;
							case "WindMill":
								shop.havebuyWindMill = true;
								shop.RemoveTool("WindMill");
								break;
							}
							
							dialog.SetTextOnDialog(dialogXML.tThankDecor,1);
							dialog.dialogEnabled = true;				
						}
						else
						{
							dialog.SetTextOnDialog(dialogXML.tNoMon,1);
							dialog.dialogEnabled = true;
						}
					}
					
					// Runs after every confirm, including a refused one, and the panel always
					// closes. The DialogBox message is what remains visible.
					dataManager.SaveTools();
					isBuy = false;
				}
				
				
				if(GUI.Button(new Rect(cancelPos.x, cancelPos.y, confirmWidth, confirmHeight), string.Empty, buttonCancel))
				{
					isBuy = false;
				}
			}
		}
	}
}
