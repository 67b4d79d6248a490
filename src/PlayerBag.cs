/*
 * Keeps the player's inventory as a fixed number of slot components parented under this object,
 * with filled slots packed at the front so itemCount also marks the first free index. AddItem and
 * AddTool fill slots, and RemoveSelectItem empties the selected slot, compacts the rest and saves.
 * While showTools is on, OnGUI draws a five-column grid, and a click copies that slot into
 * CurrentTool and raises flags on the player's CharacterAction. If LoadBagItem succeeds before
 * Start, it rebuilds the slots from the saved collection and Start skips building an empty bag;
 * both paths end in setWindowBag, which lays out the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameLibery;

[System.Serializable]
public class PlayerBag: MonoBehaviour{
	public BagObjectItem CurrentTool;
	/// <summary>
	/// Index of the slot copied into CurrentTool, or -1 when none is selected; SetCurrectTool sets
	/// it from tmpSelectSlot.
	/// </summary>
	public int selectSlot = -1;
	/// <summary>
	/// Slot chosen but not yet applied; it must be set before SetSelectItem runs, since
	/// SetCurrectTool copies it into selectSlot.
	/// </summary>
	public int tmpSelectSlot = -1;
	public int hoverItem = -1;
	public List<BagObjectItem> ItemInBag;
	public BagObjectItem tmpItem;
	
	public bool showTools = false;
	public GUIStyle ButtonStyle;
	public GUIStyle closeStyle;

	public Texture2D ButtonImage;
	public Texture2D SelectedImage;
	public Texture2D ToolBg;
	public int BagSize;
	/// <summary>
	/// One flag per slot, true when the slot holds no item; setWindowBag resizes it to BagSize.
	/// </summary>
	public bool[] isEmptySlot;
	/// <summary>
	/// Number of filled slots; because items are kept packed, slots 0 to itemCount-1 are the filled
	/// ones.
	/// </summary>
	public int itemCount = 0;
	
	float ratio;
	// GUI
	float widthRes = 1024;
	float heightRes = 768;
	float centerX,centerY;
	float WindowWidth, WindowHeight, BoxWidth;
	float BoxPaddingWidth;
	float BoxPaddingHeight;
	Vector2 curBoxPosition;
	Vector2[] BoxPosition;
	Rect closeBox;
	BagItemXmlCollection bagXml;
	string storePath;
	// For Load
	bool isLoaded;
	
	// Character Action
	CharacterAction charAct;

	public PlayerBag(){
		widthRes = 1024;
		heightRes = 768;
	}

	public virtual void Awake () {
		
		// Needs a GameObject named Player with a CharacterAction; OnGUI and CarryNewItem set flags
		// on it.
		if(charAct == null)
			charAct = ((CharacterAction)(GameObject.Find("Player").GetComponent(typeof(CharacterAction))));
	}
	// Use this for initialization
	public virtual void Start ()
	{
		// Skipped when LoadBagItem already succeeded, so the loaded slots are not replaced by
		// empty ones.
		if(isLoaded == false) {
			Debug.Log("Load player bag false!!!!");
			ItemInBag = new List<BagObjectItem>();
			isEmptySlot = new bool[BagSize];
			for (int i = 0; i < BagSize; i++)
				isEmptySlot [i] = true;
			bagXml = new BagItemXmlCollection ();
			
			for (int i = 0; i < BagSize; i++) {
				GameObject newItem = new GameObject ("boi" + i);
				newItem.transform.parent = transform;
				BagObjectItem item = ((BagObjectItem)(newItem.AddComponent (typeof(BagObjectItem))));
				ItemInBag.Add (item);
			}
		}
		setWindowBag ();
	}
	
	public virtual void OnGUI ()
	{
		// Origin at screen centre, scaled by ratio. All rects are in 1024x768 reference units
		// around (0,0), which is why centerX/centerY are 0 and positions are negative. The scale
		// is from the 768-pixel reference height, e.g. a 1080-pixel screen gives 1.40625.
		ratio = Screen.height/768.0f;
		GUI.matrix = Matrix4x4.TRS (new Vector3 (Screen.width / 2, Screen.height / 2, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1));
		

		if( showTools ) {
			GUI.DrawTexture(new Rect(centerX-WindowWidth/2, centerY - WindowHeight/2, WindowWidth, WindowHeight), ToolBg);
			if( GUI.Button(closeBox, "", closeStyle) ) {
				showTools = false;
			}
			
			// Draw bg box
			for(int i = 0; i < BagSize; ++i) {
				if(i == hoverItem) GUI.DrawTexture(new Rect(BoxPosition[i].x, BoxPosition[i].y, BoxWidth, BoxWidth), SelectedImage);
				else GUI.DrawTexture(new Rect(BoxPosition[i].x, BoxPosition[i].y, BoxWidth, BoxWidth), ButtonImage);
			}
			
			// Draw selection button
			for(int i = 0; i < itemCount; ++i) {
				
				// Only the first itemCount slots get buttons, which relies on SortItem keeping the
				// items packed at the front.
				if(GUI.Button(new Rect(BoxPosition[i].x, BoxPosition[i].y, BoxWidth, BoxWidth), ItemInBag[i].GetImage(), ButtonStyle)) {
					
					tmpItem = ItemInBag[i];
					
					// tmpSelectSlot is set before SetSelectItem because SetCurrectTool copies it
					// into selectSlot.
					hoverItem = tmpSelectSlot = i;
					SetSelectItem();
					showTools = false;
					charAct.getSelectedBag = true;
				}
			}
			
		}
		
		
	}
	
	public virtual void CarryNewItem (BagObjectItem item)
	{
		// Selects whatever tmpItem already holds; the item argument is not read here.
		SetSelectItem();
		showTools = false;
		charAct.getNewItem = true;
		charAct.getSelectedBag = true;
	}
	
	public virtual void ShowTools (bool show)
	{
		showTools = show;
		// Opening the bag highlights the current selection, or no slot when selectSlot is -1.
		hoverItem = selectSlot;
	}
	
	
	public virtual bool AddTool (BagObjectItem item)
	{
		
		// Fills the lowest-index empty slot through that slot's SetItem.
		if( itemCount < BagSize) {
			for (int i = 0; i < BagSize; i++)
				if( isEmptySlot[i] ) {
					ItemInBag[i].SetItem(item);
					isEmptySlot[i] = false;
					itemCount++;
					break;
				}	
			return true;
		}
		Debug.Log("Bag is full!");
		return false;
		
	}
	
	public virtual void RemoveSelectItem()
	{
		if(selectSlot != -1){
			
			// A selectSlot at or beyond itemCount matches no index, so nothing is cleared, but the
			// bag is still saved.
			for (int i = 0; i < itemCount; i++)
			if (i == selectSlot) {
					Debug.Log("Hit at: " + i);
					CurrentTool = null;
					
					ItemInBag [i].ClearData ();
					isEmptySlot [i] = true;
				
					selectSlot = tmpSelectSlot = -1;
					// itemCount drops before SortItem runs, which lets SortItem's inner loop reach
					// the old last filled index.
					itemCount--;
					tmpItem = null;
					this.SortItem ();
				break;
			}
			SaveBagItem();
		}		
	}

	void SortItem() {
		// Pulls the next filled slot into each empty one. Example: slots 0 to 2 are filled and
		// slot 0 is removed, so itemCount is 2. Slot 1 moves to 0, then slot 2 moves to 1, leaving
		// slots 0 and 1 filled.
		for(int i = 0; i < itemCount; ++i) {
			if(isEmptySlot[i] && i != BagSize-1) {
				for(int j = i+1; j <= itemCount; ++j)
				if(!isEmptySlot[j]) {
					ItemInBag [i].SetItem (ItemInBag[j]);
					isEmptySlot [i] = false;
					isEmptySlot [j] = true;
					break;
				}
			}
		}
	}
	
	public virtual bool AddItem (GameObject item)
	{
		BagObjectItem addedBag;
		// The tag picks which component supplies the image index, price, sell value and special
		// flag; any other tag returns false.
		if(item.tag == "Product") {
			Product product = item.GetComponent("Product") as Product;
			addedBag = new BagObjectItem(product.ImageIndex, ObjectType.Product, item.name);
			addedBag.SetPriceSell(product.GetPrice(), product.GetSell());
			addedBag.setSpecial(product.IsSpecial());
			return AddTool (addedBag);
		} 
		if ( item.tag == "Environment" ) {
			Environment3D env = item.GetComponent("Environment3D") as Environment3D;
			addedBag = new BagObjectItem(env.ImageIndex, ObjectType.Environment, item.name);
			addedBag.SetPriceSell(env.GetPrice(), env.GetSell());
			addedBag.setSpecial(env.IsSpecial());
			return AddTool (addedBag);
		}
		return false;
	}
	
	public virtual void SetSelectItem ()
	{
		SetCurrectTool (tmpItem);
	}
	
	public virtual BagObjectItem GetCurrentTool () {
		return CurrentTool;
	}
	
	public virtual void SetCurrectTool (BagObjectItem item)
	{
		// The first selection creates a child object named CurrentTool to hold the item; later
		// selections reuse it.
		if(CurrentTool == null) {
			GameObject myObj = new GameObject("CurrentTool");
			myObj.transform.parent = transform;
			BagObjectItem myItem = ((BagObjectItem)(myObj.AddComponent(typeof(BagObjectItem))));
			myItem.SetItem(item);
			CurrentTool = myItem;
		} else {
			CurrentTool.SetItem (item);
		}
		selectSlot = tmpSelectSlot;
	}
	
	public virtual void setWindowBag ()
	{
		// Slots bought since the bag was built are added empty.
		for (int i = ItemInBag.Count; i < BagSize; i++) {
			GameObject newItem = new GameObject ("boi" + i);
			newItem.transform.parent = transform;
			ItemInBag.Add ((BagObjectItem)newItem.AddComponent (typeof(BagObjectItem)));
		}
		bool[] slots = new bool[BagSize];
		for (int i = 0; i < BagSize; i++)
			slots [i] = i >= isEmptySlot.Length || isEmptySlot [i];
		isEmptySlot = slots;
		centerX = 0;
		centerY = 0;
		// With the 768 reference height the window is 691.2 units square and each box is 96.768
		// units wide.
		WindowWidth = 0.9f*heightRes;
		WindowHeight = 0.9f*heightRes;
		BoxWidth = 0.14f*WindowWidth;
		float BoxContentWidth =  BoxWidth*5;
		// Initial position of boxes
		BoxPaddingWidth = 0;
		BoxPaddingHeight = 0;
		// Half of five boxes plus a 1% margin gives 241.92 + 6.912 = 248.832, so the first column
		// starts at x = -248.832 and the first row at y = -345.6 + 193.536 = -152.064.
		float curBoxX = BoxContentWidth*0.5f+BoxPaddingWidth*0.5f*5 + WindowWidth *0.01f;
		curBoxPosition = new Vector2 ( centerX - curBoxX, centerY - WindowHeight / 2 + WindowHeight * 0.28f );
		BoxPosition = new Vector2[BagSize];
		
		// Places a 64-unit close button near the window's top right, at (197.6, -297.6) for the
		// 691.2 window.
		closeBox = new Rect(WindowWidth / 2 - 128 - 20,-WindowHeight/2 + 32 + 16,64, 64);
		
		for(int i = 0; i < BagSize; ++i) {
			BoxPosition[i] = new Vector2(curBoxPosition.x, curBoxPosition.y);
			// Five boxes per row: after every fifth box, x returns to the first column and y moves
			// down one box width.
			if((i+1)%5 != 0 ) 
				curBoxPosition.x += (BoxPaddingWidth + BoxWidth);
			else {
				curBoxPosition.x = centerX - curBoxX;
				curBoxPosition.y += BoxWidth + BoxPaddingHeight;
			}
		}
		
	}
	
	void SetLoadAttribute ()
	{
		storePath = DataPath.PlayerBagPath;
		// Resets to an empty list and all-empty flags sized by the current BagSize.
		ItemInBag = new List<BagObjectItem> ();
		if( bagXml == null )
			bagXml = new BagItemXmlCollection ();
		isEmptySlot = new bool[BagSize];
		for (int i = 0; i < BagSize; i++)
			isEmptySlot [i] = true;
	}
	
	
	public virtual void SaveBagItem ()
	{
		storePath = DataPath.PlayerBagPath;
		
		bagXml.bagSize = BagSize;
		bagXml.itemCount = itemCount;
		bagXml.selectSlot = selectSlot;
		bagXml.BagItems = new List<BagObjectItemXml>();
		
		// Writes only the first itemCount slots, which depends on the packed layout.
		for(int i = 0; i < itemCount; ++i) {
			
			BagObjectItemXml item = new BagObjectItemXml(ItemInBag[i]);
			bagXml.BagItems.Add(item);
		}
		
		bagXml.SaveBagItemData(storePath);
	}
	
	public virtual bool LoadBagItem ()
	{
		// Runs first so that bagXml exists for ReadBagItemData to be called on.
		SetLoadAttribute ();
		storePath = DataPath.PlayerBagPath;
		bagXml = bagXml.ReadBagItemData(storePath);
		
		if ( bagXml != null) {
			BagSize = bagXml.bagSize;
			// The slots are made again for the saved size, which a bought bag has raised.
			SetLoadAttribute ();
			for(int i = 0; i < BagSize; ++i) {
				GameObject newItem = new GameObject ("boi" + i);
				newItem.transform.parent = transform;
				BagObjectItem item = ((BagObjectItem)(newItem.AddComponent (typeof(BagObjectItem))));
				ItemInBag.Add (item);
			}
			int numItem = bagXml.itemCount;
			selectSlot = bagXml.selectSlot;
			for(int i = 0; i < numItem; ++i) {
				// AddTool puts each saved item in the next empty slot and increments itemCount, so
				// the saved order is kept.
				AddTool(new BagObjectItem(bagXml.BagItems[i]));
			}
			isLoaded = true;
			return true;
		}
		return false; 
	}
	
	public virtual BagItemXmlCollection GetBagCollection ()
	{
		return bagXml;
	}
}
