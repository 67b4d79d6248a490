/*
 * Shows a purchase panel for the gift selected in the GiftShopObject on the same GameObject. On
 * confirm it pays for that gift and sends it to the gift mail list. Awake caches scene components
 * found by name and fixes a layout in a 768-unit-high space that is centered horizontally. Setting
 * isBuy opens the panel, Update slides it in from above, and either button clears isBuy again.
 */
using UnityEngine;
using System;

[Serializable]
public class BuyingGift  : MonoBehaviour {
	public Texture2D buyBG;
	public Texture2D detailBG;
	public Texture2D pictureBG;
	public Texture2D priceBG;
	public Texture2D pieceBG;
	public GUIStyle buttonConfirm;
	public GUIStyle buttonCancel;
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
	private GiftShopObject giftObj;
	private DialogBox dialog;
	private ReadDialogTextXML dialogXML;
	public bool isBuy;
	public int productAmount = 1;
	
		
	public string detail;
	
	SoundManager soundManager;
	public AudioSource sound;
	//sound
	public AudioClip buySound;
	
	public GameObject giftMailListPrefab;

	
	public virtual void  Awake (){
		
		playerTools = (PlayerTools)GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
		giftObj = (GiftShopObject)gameObject.GetComponent(typeof(GiftShopObject));
		dialog = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		dialogXML = (ReadDialogTextXML)GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
		sound = (AudioSource)GameObject.Find("Sound").GetComponent(typeof(AudioSource));
		soundManager = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
		
		
		//size
		ratio  = Screen.height/768f;
		// ratio scales the 768-unit layout to the screen, so it is 1.5 on a screen 1152 pixels
		// high, and x is measured from the screen's center. The 768 by 614.4 panel centered on (0,
		// 384) has its top-left corner at (-384, 76.8).
		buyCenterX = 0 ;
		buyCenterY = 384f ;
		buyWidth = 768f ;
		buyHeight = 614.4f ;
		buyBGPos = new Vector2(buyCenterX-buyWidth/2 , buyCenterY-buyHeight/2);
		
		imageCenterX = buyCenterX -buyWidth/4 ;
		// The image box is a 245.76 square centered at (-192, 250.4), which puts its corner at
		// (-314.88, 127.52). The detail box mirrors it below, at center y 517.6.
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
		// The amount and price boxes use their center values directly as the top-left corner,
		// without subtracting half the size, so the amount box starts at (-50, 153.6).
		amountPos = new Vector2(amountCenterX, amountCenterY);
	
	
		priceCenterX = buyCenterX - 50;
		priceCenterY = 268.8f;
		priceWidth = 192f;
		priceHeight = 76.8f;
		pricePos = new Vector2(priceCenterX , priceCenterY);
		
		buttonWidth = 153.6f;
		buttonHeight = 76.8f;

		confirmWidth = 153.6f;
		confirmHeight = 76.8f;
		confirmCenterX = buyCenterX + buyWidth/10 - 50;
		confirmCenterY = 460.8f;
		
		// A confirm center of 26.8 gives the corner (-50, 422.4); the cancel button, centered at
		// 206 on the same row, gets the corner (129.2, 422.4).
		confirmPos = new Vector2(confirmCenterX - confirmWidth/2, confirmCenterY- confirmHeight/2);
		
		cancelCenterX = buyCenterX + buyWidth/3 - 50;
		cancelCenterY = 460.8f;
		cancelPos = new Vector2(cancelCenterX - confirmWidth/2, cancelCenterY- confirmHeight/2);


		// The matrix translation is in unscaled pixels, so starting at -Screen.height places the
		// panel one full screen above view.
		originAllY = -Screen.height;
		posAllY = originAllY;

	}

	float originAllY;
	float posAllY ;
	public virtual void  Update (){
		// Each frame covers a deltaTime*10 share of the remaining distance to 0, about a sixth at
		// 60 fps. Mathf.Lerp clamps, so the panel never overshoots. Closing snaps it back above
		// the screen so the next opening slides in again.
		if(isBuy)
			posAllY = Mathf.Lerp(posAllY,0, Time.deltaTime*10);
		else
			posAllY = originAllY;
	}
	
	public virtual void  OnGUI (){
		if(isBuy)
		{
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width/2, posAllY, 0), Quaternion.identity , new Vector3(ratio, ratio, 1));
			
			// While the result dialog is showing, the panel contents are skipped, but the cancel
			// button sits outside this check and stays drawn.
			if(!dialog.dialogEnabled)
			{
			GUI.DrawTexture(new Rect(buyBGPos.x, buyBGPos.y, buyWidth, buyHeight), buyBG, ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(imagePos.x, imagePos.y, imageWidth, imageHeight), pictureBG);
			GUI.DrawTexture(new Rect(detailPos.x, detailPos.y, detailWidth, detailHeight), detailBG);
			GUI.DrawTexture(new Rect(amountPos.x, amountPos.y, amountWidth, amountHeight), pieceBG);
			GUI.DrawTexture(new Rect(pricePos.x, pricePos.y, priceWidth, priceHeight), priceBG);
			// The picture is picked from imageItemDetail at index id - 1, so gift ids start at 1.
			GUI.DrawTexture(new Rect(imagePos.x, imagePos.y, imageWidth, imageHeight), giftObj.imageItemDetail[(giftObj.listItem[giftObj.tmpIndex].id-1)]);
			
			GUI.Box(new Rect(detailPos.x, detailPos.y, detailWidth, detailHeight), detail , detailStyle);
			GUI.Box(new Rect(amountPos.x, amountPos.y, amountWidth, amountHeight), ""+productAmount , textStyle);
			GUI.Box(new Rect(pricePos.x, pricePos.y, priceWidth, priceHeight), ""+giftObj.listItem[giftObj.tmpIndex].price , textStyle);
			
			if(GUI.Button(new Rect(confirmPos.x, confirmPos.y, confirmWidth, confirmHeight), "" , buttonConfirm))
			{
				
				// The panel closes as soon as confirm is pressed, whether or not the purchase
				// succeeds.
				isBuy= false;
				
				if(playerTools.money >= giftObj.listItem[giftObj.tmpIndex].price )
				{
					PlayerPrefs.SetInt("giftItem" , 1);
					GiftMailList  giftMail = null;
					GameObject listMail;
					// Reuses a GiftMailList already tagged in the scene and instantiates the
					// prefab only when none is found.
					if(GameObject.FindGameObjectsWithTag("GiftMailList").Length<=0)
					{
						 listMail = (GameObject)GameObject.Instantiate(giftMailListPrefab);
						 giftMail = (GiftMailList)listMail.GetComponent(typeof(GiftMailList));
					} else {
						giftMail = (GiftMailList)GameObject.FindWithTag("GiftMailList").GetComponent(typeof(GiftMailList));
					}
					
					giftMail.SetIndexMail( giftObj.listItem[giftObj.tmpIndex].id);
					giftMail.AddListXML(""+(giftObj.listItem[giftObj.tmpIndex].id));
					
					// The price and id are read through tmpIndex before RemoveAt, because after
					// removal tmpIndex points at the next item or past the end of the list.
					playerTools.money -= (giftObj.listItem[giftObj.tmpIndex].price);
					
					giftObj.listItem.RemoveAt(giftObj.tmpIndex);
					giftObj.itemCount = giftObj.itemCount -1;
					
					
					dialog.SetTextOnDialog(dialogXML.tThank+"\n"+dialogXML.tThankGift ,1);
					dialog.dialogEnabled  = true;
					soundManager.Play(sound,buySound);
					
					giftObj.SaveGift();
					
					//count 
					if(!PlayerPrefs.HasKey("CountGift"))
					{
						PlayerPrefs.SetInt("CountGift" , 1);
					} else {
						int count = PlayerPrefs.GetInt("CountGift");
						PlayerPrefs.SetInt("CountGift" , count+1);
					}
					
					
				} else{
					dialog.SetTextOnDialog(dialogXML.tNoMon,1);
					dialog.dialogEnabled  = true;
				}
			}
			
			}
			
			if(GUI.Button(new Rect(cancelPos.x, cancelPos.y, confirmWidth, confirmHeight), "" , buttonCancel))
					isBuy= false;
		}
	}
}
