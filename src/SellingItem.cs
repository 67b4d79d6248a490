/*
 * Shows a sale panel for the warehouse's currently chosen item (warehouse.tmpItem), where the
 * player picks a quantity and then confirms or cancels. Awake finds the shared scene objects and
 * lays out every rectangle once, in a 768-pixel-high reference space whose x axis is centred on
 * zero. Update slides the panel down from above the screen while isSell is true. OnGUI draws the
 * panel and handles its buttons. Confirming adds money, updates a stored sales total and stock,
 * opens the dialog box and clears isSell.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SellingItem : MonoBehaviour {
	public Texture2D sellBG;
	public Texture2D detailBG;
	public Texture2D pictureBG;
	public Texture2D priceBG;
	public Texture2D pieceBG;

	public GUIStyle buttonConfirm;
	public GUIStyle buttonCancel;

	public GUIStyle buttonUp;
	public GUIStyle buttonDown;

	private Vector2 sellBGPos;
	private float sellCenterX;
	private float sellCenterY;

	private float sellWidth;
	private float sellHeight;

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

	private Vector2 buttonUpPos;
	private float buttonUpCenterX;
	private float buttonUpCenterY;

	private Vector2 buttonDownPos;
	private float buttonDownCenterX;
	private float buttonDownCenterY;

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

	/// <summary>
	/// Scale from the 768-pixel reference height to the real screen, e.g. 1536 / 768 = 2. It is
	/// read once in Awake.
	/// </summary>
	private float ratio;

	private PlayerTools playerTools;
	private Warehouse warehouse;

	private DialogBox dialog;
	private ReadDialogTextXML dialogXML;

	/// <summary>
	/// When another component sets this flag, the panel is shown and slides in. Confirm and Cancel
	/// clear it.
	/// </summary>
	public bool isSell;
	/// <summary>
	/// Chosen sale quantity, kept between 1 and tmpItem.amount by the up and down buttons.
	/// </summary>
	public int productAmount = 1;

	public string detail;

	private SoundManager soundManager;
	public AudioSource sound;
	public AudioClip sellSound;
	
	private GameObject gcChecker;
	private AchievementChecker achievementChecker;

	/// <summary>
	/// Vertical screen offset of the whole panel. It starts at -Screen.height, which is fully above
	/// the view, and is lerped towards 0.
	/// </summary>
	private float posAllY;
	private float originAllY;

	// Use this for initialization
	public virtual void Awake () {
		playerTools = (PlayerTools)GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools));
		warehouse = (Warehouse)GameObject.Find("Warehouse").GetComponent(typeof(Warehouse));
		dialog = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		dialogXML = (ReadDialogTextXML)GameObject.Find("DialogBox").GetComponent(typeof(ReadDialogTextXML));
		
		sound = (AudioSource)GameObject.Find("Sound").GetComponent(typeof(AudioSource));
		soundManager = (SoundManager)GameObject.Find("SoundManager").GetComponent(typeof(SoundManager));
		gcChecker = GameObject.Find("GameCenterChecker");
		achievementChecker = (AchievementChecker)gcChecker.GetComponent(typeof(AchievementChecker));

		ratio = Screen.height / 768f;

		sellCenterX = 0;
		sellCenterY = 384f;
		sellWidth = 768f;
		sellHeight = 614.4f;
		// Centre (0, 384) with size 768 × 614.4 gives a top-left of (-384, 76.8).
		sellBGPos = new Vector2(sellCenterX - (sellWidth / 2), sellCenterY - (sellHeight / 2));

		imageCenterX = sellCenterX - sellWidth / 4;
		imageCenterY = sellCenterY - sellHeight / 4 + 20;
		imageWidth = sellHeight * 0.4f;
		imageHeight = sellHeight * 0.4f;
		// The centre is (-192, 250.4) and each side is 614.4 × 0.4 = 245.76, so the top-left is
		// (-314.88, 127.52).
		imagePos = new Vector2(imageCenterX - (imageWidth / 2), imageCenterY - (imageHeight / 2));

		detailCenterX = sellCenterX - sellWidth / 4;
		detailCenterY = sellCenterY + sellHeight / 4 - 20;
		detailWidth = sellHeight * 0.4f;
		detailHeight = sellHeight * 0.4f;
		// Same column and size as the picture, with the centre at y 517.6, so the top-left is
		// (-314.88, 394.72).
		detailPos = new Vector2(detailCenterX - (detailWidth / 2), detailCenterY - (detailHeight / 2));

		amountCenterX = sellCenterX - 50;
		amountCenterY = 153.6f;
		amountWidth = 192;
		amountHeight = 76.8f;
		// Unlike the picture and detail boxes, these values are used directly as the top-left
		// corner. The box therefore starts at (-50, 153.6).
		amountPos = new Vector2(amountCenterX, amountCenterY);
		
		priceCenterX = sellCenterX - 50;
		priceCenterY = 268.8f;
		priceWidth = 192;
		priceHeight = 76.8f;
		pricePos = new Vector2(priceCenterX, priceCenterY);
		
		buttonWidth = 153.6f;
		buttonHeight = 76.8f;

		// 768 / 3.8 ≈ 202.1, so both arrow buttons start at x ≈ 152.1. They sit level with the
		// quantity box and the price box.
		buttonUpCenterX = sellCenterX + sellWidth / 3.8f - 50;
		buttonUpCenterY = amountCenterY;
		buttonDownCenterX = sellCenterX + sellWidth / 3.8f - 50;
		buttonDownCenterY = priceCenterY;
		buttonUpPos = new Vector2(buttonUpCenterX, buttonUpCenterY);
		buttonDownPos = new Vector2(buttonDownCenterX, buttonDownCenterY);

		confirmWidth = 153.6f;
		confirmHeight = 76.8f;

		confirmCenterX = sellCenterX + sellWidth / 10 - 30;
		confirmCenterY = 460.8f;
		// The centre is (46.8, 460.8), so the top-left is (-30, 422.4).
		confirmPos = new Vector2(confirmCenterX - (confirmWidth / 2), confirmCenterY - (confirmHeight / 2));
		
		cancelCenterX = sellCenterX + sellWidth / 3 - 30;
		cancelCenterY = 460.8f;
		// Cancel reuses the confirm size. Its centre is (226, 460.8), so its top-left is (149.2,
		// 422.4).
		cancelPos = new Vector2(cancelCenterX - (confirmWidth / 2), cancelCenterY - (confirmHeight / 2));
		
		originAllY = -Screen.height;
		posAllY = originAllY;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (isSell) {
			// Each frame closes a Time.deltaTime × 10 share of the remaining gap. At 60 fps that
			// is about a sixth, so the panel eases to rest.
			posAllY = Mathf.Lerp (posAllY, 0, Time.deltaTime * 10);
		} else {
			// Snapping back above the screen while hidden makes the slide-in replay every time the
			// panel opens.
			posAllY = originAllY;
		}
	}
	
	public virtual void CheckAndReportAchievement(String id) {
		if (GameCenterBinding.isPlayerAuthenticated()) {
			
			if (GameCenterBinding.isPlayerAuthenticated()) {
				// The achievement is reported and posted only when the checker says it has not yet
				// been completed.
				if (!achievementChecker.CheckAchievementWasCompleted(id)) {
					achievementChecker.ReportedAchievement(id);
					achievementChecker.PostAchievementToFB(id);
				}
			}
		}
	}

	public virtual void OnGUI () {
		// The panel is also hidden while the dialog box is open. Confirm opens that box, so the
		// panel disappears at once.
		if (isSell && !dialog.dialogEnabled) {
			// The origin moves to the horizontal screen centre and the animated posAllY, then
			// everything is scaled by ratio. Reference coordinates such as x = -384 therefore land
			// to the left of centre.
			GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2f, posAllY, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1f));
			
			GUI.DrawTexture (new Rect (sellBGPos.x, sellBGPos.y, sellWidth, sellHeight), sellBG);
			
			GUI.DrawTexture (new Rect (imagePos.x, imagePos.y, imageWidth, imageHeight), pictureBG);
			GUI.DrawTexture (new Rect (detailPos.x, detailPos.y, detailWidth, detailHeight), detailBG);
			
			GUI.DrawTexture (new Rect (amountPos.x, amountPos.y, amountWidth, amountHeight), pieceBG);
			GUI.DrawTexture (new Rect (pricePos.x, pricePos.y, priceWidth, priceHeight), priceBG);
			
			// The item's detail image is drawn on top of the pictureBG frame, in the same
			// rectangle.
			GUI.DrawTexture (new Rect (imagePos.x, imagePos.y, imageWidth, imageHeight), warehouse.tmpItem.GetDetailImage());
			GUI.Box (new Rect (detailPos.x, detailPos.y, detailWidth, detailHeight), detail, detailStyle);
			GUI.Box (new Rect (amountPos.x, amountPos.y, amountWidth, amountHeight), "  " + productAmount, textStyle);
			// Shows the total proceeds. For example, a Sell value of 40 with 3 pieces shows 120.
			GUI.Box (new Rect (pricePos.x, pricePos.y, priceWidth, priceHeight), "  " + warehouse.tmpItem.Sell * productAmount, textStyle);
			
			if (GUI.Button (new Rect (buttonUpPos.x, buttonUpPos.y, buttonWidth, buttonHeight), "", buttonUp)) {
				if (productAmount < warehouse.tmpItem.amount) {
					productAmount++;
				}
			}
			
			if (GUI.Button (new Rect (buttonDownPos.x, buttonDownPos.y, buttonWidth, buttonHeight), "", buttonDown)) {
				if (productAmount > 1) {
					productAmount--;
				}
			}
			
			if (GUI.Button (new Rect (confirmPos.x, confirmPos.y, confirmWidth, confirmHeight), "", buttonConfirm)) {
				// SellerAmount is a running total of pieces sold, kept across sessions in
				// PlayerPrefs. The achievement is checked against SystemLib.selling.
				int soldAmount = PlayerPrefs.GetInt("SellerAmount");
				PlayerPrefs.SetInt("SellerAmount", soldAmount + productAmount);

				if(PlayerPrefs.GetInt("SellerAmount") >= SystemLib.selling){
					CheckAndReportAchievement("th.co.dralano.countrylife.sellermaster");
				}
				// Money and the dialog text read tmpItem before the stock is updated below.
				playerTools.money = playerTools.money + productAmount * warehouse.tmpItem.Sell;
				
				var txt = Localization.getString("product", warehouse.tmpItem.GetName().ToLower(), 1);
				dialog.SetTextOnDialog(dialogXML.tSell + txt, 1);

				dialog.dialogEnabled = true;
				
				// A partial sale lowers the stored amount, for example 5 − 2 = 3. Selling the
				// whole stack removes the item through the warehouse instead.
				if (productAmount < warehouse.tmpItem.amount) {
					int temp = warehouse.tmpItem.amount - productAmount;
					warehouse.tmpItem.SetAmount(temp);
				} else {
					warehouse.RemoveSelectItem();
				}
				
				isSell = false;
				soundManager.Play(sound, sellSound);
			}
			
			// Cancel only hides the panel. Money, stock and productAmount are left unchanged.
			if (GUI.Button (new Rect (cancelPos.x, cancelPos.y, confirmWidth, confirmHeight), "", buttonCancel)) {
				isSell = false;
			}		
		}
	}
}
