/*
 * Shows a purchase panel for the shop's selected item (shop.tmpItem) and lets the player pick a
 * quantity their money can cover. On confirm it adds that many to the player's tools. The layout
 * uses a 768-unit-high space scaled by ratio and centered horizontally, and the panel slides in
 * from above while isBuy is set. Confirm and cancel both clear isBuy, and the whole panel hides
 * while the result dialog is showing.
 */
using UnityEngine;
using System;

[Serializable]
public class BuyingItem  : MonoBehaviour {
	public Texture2D buyBG;
	public Texture2D detailBG;
	public Texture2D pictureBG;
	public Texture2D priceBG;
	public Texture2D pieceBG;
	public GUIStyle buttonConfirm;
	public GUIStyle buttonCancel;
	public GUIStyle buttonUp;
	public GUIStyle buttonDown;
	Vector2 buyBGPos;
	float buyCenterX;
	float buyCenterY;
	float buyWidth;
	float buyHeight;
	Vector2 imagePos;
	float imageCenterX;
	float imageCenterY;
	float imageWidth;
	float imageHeight;
	Vector2 detailPos;
	float detailCenterX;
	float detailCenterY;
	float detailWidth;
	float detailHeight;
	Vector2 amountPos;
	float amountCenterX;
	float amountCenterY;
	float amountWidth;
	float amountHeight;
	Vector2 pricePos;
	float priceCenterX;
	float priceCenterY;
	float priceWidth;
	float priceHeight;
	float buttonWidth;
	float buttonHeight;
	Vector2 buttonUpPos;
	float buttonUpCenterX;
	float buttonUpCenterY;
	Vector2 buttonDownPos;
	float buttonDownCenterX;
	float buttonDownCenterY;
	float confirmWidth;
	float confirmHeight;
	Vector2 confirmPos;
	float confirmCenterX;
	float confirmCenterY;
	Vector2 cancelPos;
	float cancelCenterX;
	float cancelCenterY;
	public GUIStyle textStyle;
	public GUIStyle detailStyle;
	float ratio;
	private PlayerTools playerTools;
	private ShopItemMall shop;
	private DialogBox dialog;
	private ReadDialogTextXML dialogXML;
	private DataManager dataManager;
	public bool isBuy;
	public int productAmount = 1;
	
		
	public string detail;
	
	SoundManager soundManager;
	public AudioSource sound;
	//sound
	public AudioClip buySound;
	
	public virtual void  Awake (){
		
		playerTools = (PlayerTools)GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
		shop = (ShopItemMall)GameObject.Find("Shop").GetComponent(typeof(ShopItemMall));
		dialog = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		dialogXML = (ReadDialogTextXML)GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
		dataManager = (DataManager)GameObject.Find("DataManager").GetComponent(typeof(DataManager));
		sound = (AudioSource)GameObject.Find("Sound").GetComponent(typeof(AudioSource));
		soundManager = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
				
		//size
		ratio  = Screen.height/768f;
		buyCenterX = 0 ;
		buyCenterY = 384f ;
		buyWidth = 768f ;
		buyHeight = 614.4f ;
		buyBGPos = new Vector2(buyCenterX-buyWidth/2 , buyCenterY-buyHeight/2);
		
		imageCenterX = buyCenterX -buyWidth/4 ;
		imageCenterY = (buyCenterY) -buyHeight/4 +20;
		imageWidth = buyHeight*0.4f;
		imageHeight = buyHeight*0.4f;
		imagePos = new Vector2(imageCenterX-imageWidth/2, imageCenterY-imageHeight/2);
		
		detailCenterX = buyCenterX -buyWidth/4 ;
		detailCenterY = (buyCenterY) + buyHeight/4 -20;
		detailWidth = buyHeight*0.4f;
		detailHeight = buyHeight*0.4f;
		detailPos = new Vector2(detailCenterX-detailWidth/2, detailCenterY-detailHeight/2);
		

		amountCenterX = buyCenterX - 50;
		amountCenterY = 153.6f;
		amountWidth = 192f;
		amountHeight = 76.8f;
		amountPos = new Vector2(amountCenterX, amountCenterY);
	
	
		priceCenterX = buyCenterX - 50;
		priceCenterY = 268.8f;
		priceWidth = 192f;
		priceHeight = 76.8f;
		pricePos = new Vector2(priceCenterX , priceCenterY);
		
		buttonWidth = 153.6f;
		buttonHeight = 76.8f;

		// The up and down buttons share x = 768/3.8 - 50 ≈ 152.1 and sit on the amount row (y
		// 153.6) and the price row (y 268.8). Their positions are used as top-left corners, not
		// centers.
		buttonUpCenterX = buyCenterX + buyWidth/3.8f - 50;
		buttonUpCenterY = amountCenterY;
		
		buttonDownCenterX = buyCenterX + buyWidth/3.8f - 50;
		buttonDownCenterY = priceCenterY;
		
		buttonUpPos = new Vector2(buttonUpCenterX,buttonUpCenterY);
		buttonDownPos = new Vector2(buttonDownCenterX,buttonDownCenterY);
		
		confirmWidth = 153.6f;
		confirmHeight = 76.8f;
		// Offsets of -30 here give confirm the corner (-30, 422.4) and cancel the corner (149.2,
		// 422.4).
		confirmCenterX = buyCenterX + buyWidth/10 - 30;
		confirmCenterY = 460.8f;
		
		confirmPos = new Vector2(confirmCenterX - confirmWidth/2, confirmCenterY- confirmHeight/2);
		
		cancelCenterX = buyCenterX + buyWidth/3 - 30;
		cancelCenterY = 460.8f;
		cancelPos = new Vector2(cancelCenterX - confirmWidth/2, cancelCenterY- confirmHeight/2);


		// The panel starts one screen above view; Update eases posAllY toward 0 while it is open
		// and resets it on close.
		originAllY = -Screen.height;
		posAllY = originAllY;

	}

	float originAllY;
	float posAllY ;
	public virtual void  Update (){
		if(isBuy)
			posAllY = Mathf.Lerp(posAllY,0, Time.deltaTime*10);
		else
			posAllY = originAllY;
	}
	
	public virtual void  OnGUI (){
		// Nothing is drawn here, the cancel button included, while the dialog is enabled.
		if(isBuy   && !dialog.dialogEnabled)
		{
		
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, posAllY, 0), Quaternion.identity , new Vector3(ratio, ratio, 1));
			
			GUI.DrawTexture(new Rect(buyBGPos.x, buyBGPos.y, buyWidth, buyHeight), buyBG, ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(imagePos.x, imagePos.y, imageWidth, imageHeight), pictureBG);
			GUI.DrawTexture(new Rect(detailPos.x, detailPos.y, detailWidth, detailHeight), detailBG);
			GUI.DrawTexture(new Rect(amountPos.x, amountPos.y, amountWidth, amountHeight), pieceBG);
			GUI.DrawTexture(new Rect(pricePos.x, pricePos.y, priceWidth, priceHeight), priceBG);
			// The selected item's GetDetailImage is drawn over the pictureBG frame.
			GUI.DrawTexture(new Rect(imagePos.x, imagePos.y, imageWidth, imageHeight), shop.tmpItem.GetDetailImage());
			
			
			
			GUI.Box(new Rect(detailPos.x, detailPos.y, detailWidth, detailHeight), ""+detail , detailStyle);
			GUI.Box(new Rect(amountPos.x, amountPos.y, amountWidth, amountHeight), " "+productAmount , textStyle);
			// Shows the total cost, unit price times quantity, for example 30 * 3 = 90.
			GUI.Box(new Rect(pricePos.x, pricePos.y, priceWidth, priceHeight), " "+(shop.tmpItem.Price * productAmount) , textStyle);
			
			if(GUI.Button(new Rect(buttonUpPos.x, buttonUpPos.y, buttonWidth, buttonHeight), "" , buttonUp)){
				// The quantity only rises if the money covers one more unit. With 100 money and a
				// price of 30, going from 3 to 4 needs 120, so the count stays at 3.
				if(playerTools.money >=( (productAmount+1)*shop.tmpItem.Price)){
					productAmount ++;
				}
			}
			
			
			if(GUI.Button(new Rect(buttonDownPos.x, buttonDownPos.y, buttonWidth, buttonHeight), "" , buttonDown)){
				// The quantity never drops below 1.
				if(productAmount>1)
					productAmount --;
			}
			
			
			if(GUI.Button(new Rect(confirmPos.x, confirmPos.y, confirmWidth, confirmHeight), "" , buttonConfirm))
			{
				// The cost is checked again at confirm, since the up button only guards increases
				// and not the starting quantity.
				if(playerTools.money >= productAmount*shop.tmpItem.Price ){
					int imageIndex = shop.tmpItem.ImageIndex;
					GameLibery.ObjectType iType = shop.tmpItem.GetTypes();
					GameLibery.PlantType pType = shop.tmpItem.GetPlantType();
					int amount = productAmount;
					string name = shop.tmpItem.GetName();
					
					
					// The bag entry copies the image index, object type, plant type and name from
					// the selected shop item, together with the chosen quantity.
					BagObjectItem item= new BagObjectItem(imageIndex, iType, pType, amount, name);
					
					playerTools.AddTool(item,amount);
					
					
					playerTools.money -= (productAmount* shop.tmpItem.Price);
					
					dialog.SetTextOnDialog(dialogXML.tThank,1);
					dialog.dialogEnabled  = true;
					soundManager.Play(sound,buySound);
				} else{
					dialog.SetTextOnDialog(dialogXML.tNoMon,1);
					dialog.dialogEnabled  = true;
				}
				
				// Tools are saved after either outcome, and the panel then closes whatever the
				// result was.
				dataManager.SaveTools();
			

				// Nothing in this class resets productAmount, so the next opening starts from the
				// last chosen quantity.
				isBuy= false;

			}
			
			if(GUI.Button(new Rect(cancelPos.x, cancelPos.y, confirmWidth, confirmHeight), "" , buttonCancel))
					isBuy= false;
			
		}
	}
}
