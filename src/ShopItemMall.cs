/*
 * Holds a fixed number of shop slots plus a separate current-tool entry. Awake creates BagSize
 * blank slots, and Start stocks nine seed entries through AddTool. AddTool either stacks an item
 * onto an occupied slot with the same name or copies it into the first free slot. SetCurrectTool
 * copies an entry into a lazily created child ShopItem and records the pending slot as selected.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ShopItemMall : MonoBehaviour {
	public ShopItem CurrentTool;
	/// <summary>
	/// -1 means no slot is selected. The value is copied from tmpSelectSlot whenever a tool is set.
	/// </summary>
	public int selectSlot = -1;
	public int tmpSelectSlot = -1;
	public int hoverItem = -1;
	public List<ShopItem> ItemInShop;
	public ShopItem tmpItem;
	
	public bool showTools = false;
	
	public GUIStyle ButtonStyle;
	public Texture2D ButtonImage;
	public Texture2D SelectedImage;
	
	public int BagSize;
	/// <summary>
	/// Parallel to ItemInShop: entry i is true while slot i holds no item.
	/// </summary>
	public bool[] isEmptySlot;
	public int itemCount = 0;
	
	private WarehouseXmlCollection bagXml;
	private string storePath;
	private bool isLoaded = false;
	
	// Use this for initialization
	public virtual void Awake () {
		ItemInShop = new List<ShopItem>();
		isEmptySlot = new bool[BagSize];
		
		for(int i = 0; i < BagSize; i++) {
			isEmptySlot[i] = true;
			// Placeholder entries are filled in by SetItem, so slot objects are reused rather than
			// replaced.
			ItemInShop.Add(new ShopItem());
		}
	}

	public virtual void Start() {
		ShopItem item;

		// Each seed uses image index 1–9 and has a sell value of 0. With a BagSize of 12,
		// itemCount is 9 after Start.
		item = new ShopItem(1, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "CornSeed");
		item.SetPriceSell(150, 0);
		AddTool (item);
		
		item = new ShopItem(2, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "LongBeanSeed");
		item.SetPriceSell(75, 0);
		AddTool (item);
		
		item = new ShopItem(3, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "CalabashSeed");
		item.SetPriceSell(200, 0);
		AddTool (item);

		item = new ShopItem(4, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "KaleSeed");
		item.SetPriceSell(200, 0);
		AddTool (item);

		item = new ShopItem(5, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "ChilliSeed");
		item.SetPriceSell(100, 0);
		AddTool (item);
		
		item = new ShopItem(6, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "EggplantSeed");
		item.SetPriceSell(150, 0);
		AddTool (item);
		
		item = new ShopItem(7, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "LettuceSeed");
		item.SetPriceSell(150, 0);
		AddTool (item);

		item = new ShopItem(8, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "TomatoSeed");
		item.SetPriceSell(300, 0);
		AddTool (item);
		
		item = new ShopItem(9, GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual, "CarrotSeed");
		item.SetPriceSell(200, 0);
		AddTool (item);
	}

	public virtual void ShowTools (bool show) {
		showTools = show;
		hoverItem = selectSlot;
	}
	
	public virtual bool AddTool (ShopItem item) {
		// When itemCount has reached BagSize, this returns false before any name check, so even a
		// stackable item is refused.
		if (itemCount < BagSize) {
			for(int i = 0; i < BagSize; i++) {
				// Slots are scanned in order, and the scan stops at the first empty slot. A
				// matching name in an occupied slot after a gap is therefore not found.
				if (!isEmptySlot[i]) {
					if (item.Name == ItemInShop[i].GetName()) {
						int temp = ItemInShop[i].GetAmount();
						// Stacking adds exactly one, whatever amount the incoming item carries.
						ItemInShop[i].SetAmount(temp + 1);
						break;
					}
				} else if (isEmptySlot[i]) {
					ItemInShop[i].SetItem(item);
					isEmptySlot[i] = false;
					itemCount++;
					break;
				}
			}
			// True is also returned when stacking happened, and in that case itemCount is
			// unchanged.
			return true;
		}
		Debug.Log("Bag is full!");
		return false;
	}
	
	public virtual bool AddItem (GameObject item) {
		// Only objects tagged Product or Environment are accepted. Each one becomes a single-piece
		// entry named after the GameObject.
		switch (item.tag) {
		case "Product" :
			Product p = item.GetComponent("Product") as Product;
			return AddTool(new ShopItem(p.ImageIndex, GameLibery.ObjectType.Product, item.name));
		case "Environment" :
			Environment3D e = item.GetComponent("Environment3D") as Environment3D;
			return AddTool(new ShopItem(e.ImageIndex, GameLibery.ObjectType.Environment, item.name));
		}
		return false;
	}

	// -------------------------------------------CHANGE SHOPITEM TO CURRENTTOOL--------------------------------------
	
	public virtual void SetSelectItem () {
		SetCurrectTool(tmpItem);
	}
	
	public virtual ShopItem GetCurrentTool () {
		return CurrentTool;
	}

	public virtual void SetCurrectTool (ShopItem item) {
		// The current tool is created once, as a ShopItem on a child object. Later calls only copy
		// new data into it.
		if (CurrentTool == null) {
			GameObject temp = new GameObject("CurrentTool");
			temp.transform.parent = transform;
			CurrentTool = (ShopItem) temp.AddComponent(typeof(ShopItem));
			CurrentTool.SetItem(item);
		} else {
			CurrentTool.SetItem(item);
		}
		// This records the pending slot as selected, so tmpSelectSlot must be set before this
		// call.
		selectSlot = tmpSelectSlot;
	}
}
