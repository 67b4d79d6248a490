/*
 * Runs a full-screen transfer screen between a warehouse and the player's bag, drawn with Unity's
 * immediate-mode GUI. Awake lays out everything once in a virtual space whose x origin is the
 * screen centre and whose height is 768 units, and caches two 20-slot grids. Update slides the
 * panel in from above and scrolls the background while showTools is true. OnGUI redraws the
 * panels, page toggles and slots every frame. The drawButton helpers set the selection state (the
 * two onSelect flags, hoverItem and the tmpItem fields on PlayerBag and Warehouse), and OnGUI's
 * deposit, withdraw, sell and cancel branches read it.
 */
using System;

[System.Serializable]
public class PlayerWarehouse : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Page1 shows warehouse entries 0–19 and page2 shows entries from 20 on, both placed in the
	/// same 20 on-screen store positions.
	/// </summary>
	[System.Serializable]
	public enum page
	{
		page1 = 0, 
		page2 = 1, 
	}

	/// <summary>
	/// Read by the three warehouse drawing helpers to choose which slice of ItemInWarehouse to
	/// draw; changed only by the two toggle buttons in OnGUI.
	/// </summary>
	PlayerWarehouse.page storePage = PlayerWarehouse.page.page1;

	bool isStorePage1 = true;

	/// <summary>
	/// Number of slot positions in each grid and of warehouse entries per page; the grids are 5
	/// columns wide, so 20 slots make 4 rows.
	/// </summary>
	readonly int BAG_SIZE = 20;

	public bool showTools;

	public UnityEngine.Texture2D togglePage1;

	public UnityEngine.Texture2D togglePage2;

	public UnityEngine.Texture2D storeBG;

	public UnityEngine.Texture2D storeBG_light;

	public UnityEngine.Texture2D BagBG;

	public UnityEngine.Texture2D BagBG_light;

	public UnityEngine.Texture2D moneyBG;

	public UnityEngine.Texture2D buttonImage;

	public UnityEngine.Texture2D hoverImage;

	public UnityEngine.GUIStyle buttonOkStyle;

	public UnityEngine.GUIStyle buttonCancelStyle;

	public UnityEngine.GUIStyle buttonExitStyle;

	public UnityEngine.GUIStyle moneyStyle;

	/// <summary>
	/// Layout values from here down are in GUI units after the OnGUI matrix: x is measured from the
	/// screen centre and y from the top, scaled by ratio.
	/// </summary>
	float centerX_BG;

	float centerY_BG;

	float centerX_Store;

	float centerY_Store;

	float centerX_Bag;

	float centerY_Bag;

	float boxWidth;

	float boxPaddingWidth;

	float boxPaddingHeight;

	float inventoryStoreWidth;

	float inventoryStoreHeight;

	float inventoryWidth;

	float inventoryHeight;

	UnityEngine.Vector2 curBoxStorePosition;

	UnityEngine.Vector2 curBoxBagPosition;

	UnityEngine.Vector2[] boxStorePosition;

	UnityEngine.Vector2[] boxBagPosition;

	/// <summary>
	/// One position per page toggle, filled side by side in Awake.
	/// </summary>
	UnityEngine.Vector2[] toggleButtonPosition = new UnityEngine.Vector2[2];

	float toggleWidth;

	float toggleHeight;

	UnityEngine.Vector2 sellButtonPos;

	float sellButtonWidth;

	float sellButtonHeight;

	UnityEngine.Vector2 cancelButtonPos;

	float cancelButtonWidth;

	float cancelButtonHeight;

	/// <summary>
	/// Drawn under its own matrix scaled by screen width / 1024, not by ratio, so it scales
	/// differently from the panels.
	/// </summary>
	UnityEngine.Rect moneyBox = new UnityEngine.Rect();

	/// <summary>
	/// Selection modes: at most one of these is true, because the slot buttons set a flag only when
	/// both are false and Cancel clears both.
	/// </summary>
	bool onSelectBag;

	bool onSelectWarehouse;

	PlayerTools playerTools;

	PlayerBag playerBag;

	Warehouse warehouse;

	SellingItem selling;

	DialogBox dialog;

	public UnityEngine.GUIStyle warehouseAmountStyle;

	public UnityEngine.GUIStyle toggleStyle;

	float ratio;

	/// <summary>
	/// Index of the selected slot, or -1 for none; for warehouse page2 it holds the absolute entry
	/// index (slot + 20), and in bag mode it is a bag index.
	/// </summary>
	int hoverItem = -1;

	UnityEngine.Renderer bg;

	SoundManager soundManager;

	public UnityEngine.AudioSource sound;

	public UnityEngine.AudioClip quitSound;

	public virtual void Awake()
	{
		// Scales the panels to screen height, e.g. a 1080-pixel-high screen gives 1080 / 768 =
		// 1.40625.
		ratio = UnityEngine.Screen.height / 768f;
		// Each of these scene objects must exist by this exact name; GameObject.Find returns null
		// otherwise, and the GetComponent call then throws.
		bg = ((UnityEngine.Renderer)(UnityEngine.GameObject.Find("BGTile").GetComponent(typeof(UnityEngine.Renderer))));
		playerBag = ((PlayerBag)(UnityEngine.GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag))));
		playerTools = ((PlayerTools)(UnityEngine.GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools))));
		warehouse = ((Warehouse)(UnityEngine.GameObject.Find("Warehouse").GetComponent(typeof(Warehouse))));
		// SellingItem is taken from the same "Warehouse" object as the Warehouse component.
		selling = ((SellingItem)(UnityEngine.GameObject.Find("Warehouse").GetComponent(typeof(SellingItem))));
		dialog = ((DialogBox)(UnityEngine.GameObject.Find("DialogBox").GetComponent(typeof(DialogBox))));
		sound = ((UnityEngine.AudioSource)(UnityEngine.GameObject.Find("Sound").GetComponent(typeof(UnityEngine.AudioSource))));
		soundManager = ((SoundManager)(UnityEngine.GameObject.Find("SoundManager").GetComponent(typeof(SoundManager))));
		centerX_BG = 0;
		centerY_BG = 384f;
		centerX_Store = -227.55556f;
		centerY_Store = 374f;
		centerX_Bag = 256f;
		centerY_Bag = 384f;
		inventoryStoreWidth = 499.2f;
		inventoryStoreHeight = 499.2f;
		inventoryWidth = 460.8f;
		inventoryHeight = 460.8f;
		moneyBox.x = 312f;
		moneyBox.y = 10;
		moneyBox.width = 190f;
		moneyBox.height = 40f;
		// With inventoryWidth 460.8, each slot is 64.512 units square, each toggle is 165.888 ×
		// 55.296, and the sell and cancel buttons are 460.8 × 138.24.
		boxWidth = 0.14f * inventoryWidth;
		boxPaddingWidth = 0;
		boxPaddingHeight = 0;
		toggleWidth = 0.36f * inventoryWidth;
		toggleHeight = 0.12f * inventoryWidth;
		sellButtonWidth = inventoryWidth;
		sellButtonHeight = inventoryWidth * 0.3f;
		cancelButtonWidth = inventoryWidth;
		cancelButtonHeight = inventoryWidth * 0.3f;
		// First store slot: x = -227.56 - 230.4 + 64.512 ≈ -393.44 and y = 374 - 230.4 + 129.024 +
		// 5 = 277.624; it uses inventoryWidth rather than the larger inventoryStoreWidth.
		curBoxStorePosition = new UnityEngine.Vector2(centerX_Store - inventoryWidth / 2 + boxPaddingWidth + boxWidth, centerY_Store - inventoryHeight / 2 + boxPaddingHeight + boxWidth * 2 + 5);
		boxStorePosition = new UnityEngine.Vector2[BAG_SIZE];
		// First bag slot: x = 256 - 230.4 + 64.512 = 90.112 and y = 384 - 230.4 + 129.024 =
		// 282.624.
		curBoxBagPosition = new UnityEngine.Vector2(centerX_Bag - inventoryWidth / 2 + boxPaddingWidth + boxWidth, centerY_Bag - inventoryHeight / 2 + boxPaddingHeight + boxWidth * 2);
		boxBagPosition = new UnityEngine.Vector2[BAG_SIZE];
		sellButtonPos = new UnityEngine.Vector2(centerX_Store - sellButtonWidth / 2 + 15, centerY_Store + inventoryHeight / 2 + 7.5f + boxPaddingHeight);
		cancelButtonPos = new UnityEngine.Vector2(centerX_Bag - cancelButtonWidth / 2 + 10, centerY_Bag + inventoryHeight / 2 + boxPaddingHeight);
		for (int i = 0; i < toggleButtonPosition.Length; i++)
		{
			// Toggles sit one toggleWidth apart on the same row: y = 374 - 230.4 - 55.296 +
			// 143.21664 ≈ 231.52.
			toggleButtonPosition[i] = new UnityEngine.Vector2(centerX_Store - inventoryWidth / 2 + toggleWidth * i + boxWidth, centerY_Store - inventoryHeight / 2 - toggleHeight + boxWidth * 2.22f);
		}
		for (int j = 0; j < BAG_SIZE; j++)
		{
			boxStorePosition[j] = new UnityEngine.Vector2(curBoxStorePosition.x, curBoxStorePosition.y);
			// After every fifth slot (j = 4, 9, 14) x returns to the row start and y moves down
			// one row; store rows add an extra 5 units of gap.
			if ((j + 1) % 5 != 0)
			{
				curBoxStorePosition.x = curBoxStorePosition.x + (boxPaddingWidth + boxWidth);
			}
			else
			{
				curBoxStorePosition.x = centerX_Store - inventoryWidth / 2 + boxPaddingWidth + boxWidth;
				curBoxStorePosition.y = curBoxStorePosition.y + (boxWidth + boxPaddingHeight + 5);
			}
		}
		for (int j = 0; j < BAG_SIZE; j++)
		{
			boxBagPosition[j] = new UnityEngine.Vector2(curBoxBagPosition.x, curBoxBagPosition.y);
			if ((j + 1) % 5 != 0)
			{
				curBoxBagPosition.x = curBoxBagPosition.x + (boxPaddingWidth + boxWidth);
			}
			else
			{
				curBoxBagPosition.x = centerX_Bag - inventoryWidth / 2 + boxPaddingWidth + boxWidth;
				// Bag rows advance by exactly boxWidth, with no extra gap.
				curBoxBagPosition.y = curBoxBagPosition.y + (boxWidth + boxPaddingHeight);
			}
		}
		// The hidden position is one full screen height above the top, in screen pixels, because
		// posAllY goes straight into the GUI matrix translation.
		originAllY = -UnityEngine.Screen.height;
		posAllY = originAllY;
	}

	float posAllY;

	float originAllY;

	bool haveTitle = false;

	UnityEngine.GameObject instance;

	public virtual void Update()
	{
		// Eases toward 0 by a fraction deltaTime*10 per frame, about 0.17 of the remaining
		// distance per frame at 60 fps. Opening the sell dialog or hiding the screen snaps the
		// panel back and destroys the title object, so it is instantiated again later.
		if (showTools && !selling.isSell)
		{
			posAllY = UnityEngine.Mathf.Lerp(posAllY, 0, UnityEngine.Time.deltaTime * 10);
		}
		else
		{
			posAllY = originAllY;
			if (haveTitle)
			{
				haveTitle = false;
				UnityEngine.Object.Destroy(instance);
			}
		}
		if (showTools)
		{
			// Scrolls the background diagonally by one texture unit per second while the screen is
			// open.
			bg.material.mainTextureOffset = new UnityEngine.Vector2(bg.material.mainTextureOffset.x + UnityEngine.Time.deltaTime, bg.material.mainTextureOffset.y + UnityEngine.Time.deltaTime);
		}
	}

	public virtual void OnGUI()
	{
		if (showTools)
		{
			// The first matrix is used only for the money box: it centres x and scales by width /
			// 1024.
			UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(UnityEngine.Screen.width / 2f, 0, 0), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(UnityEngine.Screen.width / 1024f, UnityEngine.Screen.width / 1024f, 1));
			UnityEngine.GUI.DrawTexture(moneyBox, moneyBG);
			UnityEngine.GUI.Box(moneyBox, string.Empty + playerTools.money, moneyStyle);
			// The second matrix adds the slide offset posAllY and scales by ratio for everything
			// drawn after it.
			UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(UnityEngine.Screen.width / 2f, posAllY, 0), UnityEngine.Quaternion.identity, new UnityEngine.Vector3(ratio, ratio, 1));
			if (!bg.enabled)
			{
				bg.enabled = true;
			}
			// Creates the title object once per showing; Update resets haveTitle when the screen
			// hides or selling starts.
			if (!haveTitle)
			{
				instance = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("WarehouseTitle"));
				haveTitle = true;
			}
			// Keeps the dialog box's GUI hidden every frame while this screen is shown.
			if (dialog.GetShowGUI())
			{
				dialog.SetShowGUI(false);
			}
			// The whole panel, amounts included, is skipped while the sell dialog is open or a
			// dialog is enabled.
			if (!selling.isSell && !dialog.dialogEnabled)
			{
				if (onSelectWarehouse)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(centerX_Store - inventoryStoreWidth / 2, centerY_Store - inventoryStoreHeight / 2, inventoryStoreWidth, inventoryStoreHeight), storeBG_light);
				}
				else
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(centerX_Store - inventoryStoreWidth / 2, centerY_Store - inventoryStoreHeight / 2, inventoryStoreWidth, inventoryStoreHeight), storeBG);
				}
				if (onSelectBag)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(centerX_Bag - inventoryWidth / 2, centerY_Bag - inventoryHeight / 2, inventoryWidth, inventoryHeight), BagBG_light);
				}
				else
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(centerX_Bag - inventoryWidth / 2, centerY_Bag - inventoryHeight / 2, inventoryWidth, inventoryHeight), BagBG);
				}
				// The togglePage1 texture is always drawn on the button of the current page, and
				// togglePage2 on the other.
				if (storePage == PlayerWarehouse.page.page1)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(toggleButtonPosition[0].x, toggleButtonPosition[0].y, toggleWidth, toggleHeight), togglePage1);
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(toggleButtonPosition[1].x, toggleButtonPosition[1].y, toggleWidth, toggleHeight), togglePage2);
				}
				else
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(toggleButtonPosition[0].x, toggleButtonPosition[0].y, toggleWidth, toggleHeight), togglePage2);
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(toggleButtonPosition[1].x, toggleButtonPosition[1].y, toggleWidth, toggleHeight), togglePage1);
				}
				// The text buttons are drawn over the toggle textures so the clicks land on the
				// same rectangles.
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(toggleButtonPosition[0].x, toggleButtonPosition[0].y, toggleWidth, toggleHeight), "Page1", toggleStyle))
				{
					storePage = PlayerWarehouse.page.page1;
				}
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(toggleButtonPosition[1].x, toggleButtonPosition[1].y, toggleWidth, toggleHeight), "Page2", toggleStyle))
				{
					storePage = PlayerWarehouse.page.page2;
				}
				// All 20 store slot backgrounds are drawn, but bag backgrounds are drawn only up
				// to BagSize.
				for (int i = 0; i < BAG_SIZE; i++)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), buttonImage);
				}
				for (int i = 0; i < playerBag.BagSize; i++)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), buttonImage);
				}
				// Idle mode: the exit button plays the quit sound, hides the screen and saves the
				// warehouse, and both grids take clicks.
				if (!onSelectWarehouse && !onSelectBag)
				{
					if (UnityEngine.GUI.Button(new UnityEngine.Rect(cancelButtonPos.x, cancelButtonPos.y, cancelButtonWidth, cancelButtonHeight), string.Empty, buttonExitStyle))
					{
						soundManager.Play(sound, quitSound);
						showTools = false;
						bg.enabled = false;
						UnityEngine.Object.Destroy(instance);
						warehouse.SaveWarehouseItem();
					}
					drawButtonBag();
					drawButtonWarehouse();
				}
				else
				{
					// Selection mode: Cancel clears both modes, both held items and the highlight,
					// going back to idle.
					if (UnityEngine.GUI.Button(new UnityEngine.Rect(cancelButtonPos.x, cancelButtonPos.y, cancelButtonWidth, cancelButtonHeight), string.Empty, buttonCancelStyle))
					{
						onSelectWarehouse = false;
						onSelectBag = false;
						playerBag.tmpItem = null;
						warehouse.tmpItem = null;
						hoverItem = -1;
					}
					// Bag mode: warehouse items are drawn as labels that take no clicks, and the
					// whole store panel becomes an invisible button (empty GUIStyle) that acts as
					// the drop target.
					if (onSelectBag)
					{
						drawTextureWarehouse();
						drawButtonBag();
						if (UnityEngine.GUI.Button((new UnityEngine.Rect(centerX_Store - inventoryWidth / 2, centerY_Store - inventoryHeight / 2, inventoryWidth, inventoryHeight)), string.Empty, new UnityEngine.GUIStyle()))
						{
							if (playerBag.tmpItem != null)
							{
								// Values are read from tmpItem before SetSelectItem and
								// RemoveSelectItem run. The bag item moves as one new
								// WarehouseItem with amount 1 that keeps its price, sell value and
								// special flag.
								GameLibery.ObjectType objectType = playerBag.tmpItem.GetTypes();
								int _index = playerBag.tmpItem.ImageIndex;
								string _name = playerBag.tmpItem.GetName();
								playerBag.SetSelectItem();
								WarehouseItem item = new WarehouseItem(_index, objectType, 1, _name);
								item.SetPriceSell(playerBag.tmpItem.GetPrice(), playerBag.tmpItem.GetSell());
								item.setSpecial(playerBag.tmpItem.IsSpecial());
								warehouse.AddTool(item);
								playerBag.RemoveSelectItem();
							}
						}
					}
					else if (onSelectWarehouse)
					{
						if (warehouse.tmpItem != null)
						{
							// The sell button appears only after a warehouse item is picked;
							// setting isSell hides this panel on the next Update and OnGUI.
							if (UnityEngine.GUI.Button(new UnityEngine.Rect(sellButtonPos.x, sellButtonPos.y, sellButtonWidth, sellButtonHeight), string.Empty, buttonOkStyle))
							{
								selling.detail = Localization.getString("ItemDetail", warehouse.tmpItem.GetName().ToLower(), 1);
								selling.isSell = true;
								selling.productAmount = 1;
								warehouse.SetSelectItem();
							}
						}
						drawButtonWarehouse();
						drawTextureBag();
						// Warehouse mode: the bag panel is the drop target, and a withdrawal
						// happens only while itemCount < BagSize.
						if (UnityEngine.GUI.Button((new UnityEngine.Rect(centerX_Bag - inventoryWidth / 2, centerY_Bag - inventoryHeight / 2, inventoryWidth, inventoryHeight)), string.Empty, new UnityEngine.GUIStyle()))
						{
							if (warehouse.tmpItem != null && playerBag.itemCount < playerBag.BagSize)
							{
								GameLibery.ObjectType obj_type = warehouse.tmpItem.GetTypes();
								int _index = warehouse.tmpItem.ImageIndex;
								string _name = warehouse.tmpItem.GetName();
								int _amount = warehouse.tmpItem.GetAmount();
								warehouse.SetSelectItem();
								BagObjectItem item = new BagObjectItem(_index, obj_type, _name);
								item.SetPriceSell(warehouse.tmpItem.GetPrice(), warehouse.tmpItem.GetSell());
								item.setSpecial(warehouse.tmpItem.IsSpecial());
								playerBag.AddTool(item);
								// Moves one unit at a time: an entry with amount 3 drops to 2 and
								// one bag item is added; an entry with amount 1 is removed.
								if (_amount <= 1)
								{
									warehouse.RemoveSelectItem();
								}
								else
								{
									warehouse.tmpItem.SetAmount(_amount - 1);
								}
							}
						}
					}
				}
				// Amounts are drawn last so the counts sit on top of the slot icons.
				drawTextAmountWarehouse();
			}
		}
	}

	/// <summary>
	/// Page1 covers entries 0 to min(itemCount, 20) - 1. Page2 maps entry i + 20 to position i, so
	/// itemCount 27 shows entries 20–26 in positions 0–6. The highlight frames are drawn only while
	/// a warehouse item is held. A click enters warehouse mode only from idle; later clicks just
	/// change the selected entry.
	/// </summary>
	void drawButtonWarehouse()
	{
		int loops;
		if (storePage == PlayerWarehouse.page.page1)
		{
			isStorePage1 = true;
			loops = 0;
			if (warehouse.itemCount <= BAG_SIZE)
			{
				loops = warehouse.itemCount;
			}
			else
			{
				loops = BAG_SIZE;
			}
			for (int i = 0; i < loops; i++)
			{
				if (warehouse.tmpItem != null)
				{
					if (i == hoverItem)
					{
						UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), hoverImage);
					}
					else
					{
						UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), buttonImage);
					}
				}
				// The button draws the item image over the frame drawn just above, using the
				// warehouse's ButtonStyle.
				if (UnityEngine.GUI.Button(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), warehouse.ItemInWarehouse[i].GetImage(), warehouse.ButtonStyle))
				{
					if (!onSelectWarehouse && !onSelectBag)
					{
						onSelectBag = false;
						onSelectWarehouse = true;
					}
					hoverItem = i;
					warehouse.tmpItem = warehouse.ItemInWarehouse[i];
					warehouse.hoverItem = warehouse.tmpSelectSlot = i;
				}
			}
		}
		else
		{
			isStorePage1 = false;
			if (warehouse.itemCount > BAG_SIZE)
			{
				for (int i = 0; i < warehouse.itemCount - BAG_SIZE; i++)
				{
					if (warehouse.tmpItem != null)
					{
						if (i + BAG_SIZE == hoverItem)
						{
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), hoverImage);
						}
						else
						{
							UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), buttonImage);
						}
					}
					if (UnityEngine.GUI.Button(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), warehouse.ItemInWarehouse[i + BAG_SIZE].GetImage(), warehouse.ButtonStyle))
					{
						if (!onSelectWarehouse && !onSelectBag)
						{
							onSelectBag = false;
							onSelectWarehouse = true;
						}
						hoverItem = i + BAG_SIZE;
						warehouse.tmpItem = warehouse.ItemInWarehouse[i + BAG_SIZE];
						warehouse.hoverItem = warehouse.tmpSelectSlot = i + BAG_SIZE;
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same paging as drawButtonWarehouse but draws labels that take no clicks; it is used
	/// in bag mode so the store only shows its contents.
	/// </summary>
	void drawTextureWarehouse()
	{
		int loops;
		if (storePage == PlayerWarehouse.page.page1)
		{
			isStorePage1 = true;
			loops = 0;
			if (warehouse.itemCount <= BAG_SIZE)
			{
				loops = warehouse.itemCount;
			}
			else
			{
				loops = BAG_SIZE;
			}
			for (int i = 0; i < loops; i++)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), warehouse.ItemInWarehouse[i].GetImage(), warehouse.ButtonStyle);
			}
		}
		else
		{
			isStorePage1 = false;
			if (warehouse.itemCount > BAG_SIZE)
			{
				for (int i = 0; i < warehouse.itemCount - BAG_SIZE; i++)
				{
					UnityEngine.GUI.Label(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), warehouse.ItemInWarehouse[i + BAG_SIZE].GetImage(), warehouse.ButtonStyle);
				}
			}
		}
	}

	/// <summary>
	/// Uses the same paging again to overlay each entry's amount on its slot.
	/// </summary>
	void drawTextAmountWarehouse()
	{
		int loops;
		if (storePage == PlayerWarehouse.page.page1)
		{
			isStorePage1 = true;
			loops = 0;
			if (warehouse.itemCount <= BAG_SIZE)
			{
				loops = warehouse.itemCount;
			}
			else
			{
				loops = BAG_SIZE;
			}
			for (int i = 0; i < loops; i++)
			{
				UnityEngine.GUI.Label(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), string.Empty + warehouse.ItemInWarehouse[i].GetAmount(), warehouseAmountStyle);
			}
		}
		else
		{
			isStorePage1 = false;
			if (warehouse.itemCount > BAG_SIZE)
			{
				for (int i = 0; i < warehouse.itemCount - BAG_SIZE; i++)
				{
					UnityEngine.GUI.Label(new UnityEngine.Rect(boxStorePosition[i].x, boxStorePosition[i].y, boxWidth, boxWidth), string.Empty + warehouse.ItemInWarehouse[i + BAG_SIZE].GetAmount(), warehouseAmountStyle);
				}
			}
		}
	}

	/// <summary>
	/// Draws one button per bag item, starting at slot 0. The highlight is drawn only while a bag
	/// item is held. A click enters bag mode only from idle and then records the slot in hoverItem
	/// and in the bag's hoverItem and tmpSelectSlot.
	/// </summary>
	void drawButtonBag()
	{
		for (int i = 0; i < playerBag.itemCount; i++)
		{
			if (playerBag.tmpItem != null)
			{
				if (i == hoverItem)
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), hoverImage);
				}
				else
				{
					UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), buttonImage);
				}
			}
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), playerBag.ItemInBag[i].GetImage(), playerBag.ButtonStyle))
			{
				if (!onSelectWarehouse && !onSelectBag)
				{
					onSelectWarehouse = false;
					onSelectBag = true;
				}
				hoverItem = i;
				playerBag.tmpItem = playerBag.ItemInBag[i];
				playerBag.hoverItem = playerBag.tmpSelectSlot = i;
			}
		}
	}

	/// <summary>
	/// Draws bag items as labels that take no clicks; it is used in warehouse mode, where the bag
	/// panel only receives withdrawals.
	/// </summary>
	void drawTextureBag()
	{
		for (int i = 0; i < playerBag.itemCount; i++)
		{
			UnityEngine.GUI.Label(new UnityEngine.Rect(boxBagPosition[i].x, boxBagPosition[i].y, boxWidth, boxWidth), playerBag.ItemInBag[i].GetImage(), playerBag.ButtonStyle);
		}
	}
}
