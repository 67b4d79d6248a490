/*
 * Holds the data for one inventory or shop entry: its kind, plant type, stack amount, name and
 * image index, plus price and sell values from the base class. Its images are looked up in the
 * GameLibery object's per-kind arrays. SetItem copies every field from another entry, and
 * ClearData resets them, so containers can reuse fixed instances instead of replacing them.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem : ItemObject {
	public GameLibery.ObjectType objectType;
	public GameLibery.PlantType plantType;
	public int amount;
	
	private bool initialized = false;
	
	/// <summary>
	/// Defaults are no kind (None), Perennial and an amount of 1. The other constructors set the
	/// same defaults first and then overwrite them with their arguments.
	/// </summary>
	public ShopItem() {
		if (initialized) return;
		objectType = GameLibery.ObjectType.None;
		plantType = GameLibery.PlantType.Perennial;
		amount = 1;
		initialized = true;
	}
	
	public ShopItem(int imageIndex, GameLibery.ObjectType objectType, string nam) {
		if (!initialized) {
			this.objectType = GameLibery.ObjectType.None;
			plantType = GameLibery.PlantType.Perennial;
			amount = 1;
			initialized = true;
		}
		SetIndex(imageIndex);
		this.objectType = objectType;
		this.Name = nam;
	}
	
	public ShopItem(int imageIndex, GameLibery.ObjectType objectType, GameLibery.PlantType plantType, string nam) {
		if (!initialized) {
			this.objectType = GameLibery.ObjectType.None;
			this.plantType = GameLibery.PlantType.Perennial;
			amount = 1;
			initialized = true;
		}
		SetIndex(imageIndex);
		this.objectType = objectType;
		this.plantType = plantType;
		this.Name = nam;
	}
	
	/// <summary>
	/// This is the only constructor that sets the stack amount. The others leave it at 1.
	/// </summary>
	public ShopItem(int imageIndex, GameLibery.ObjectType objectType, GameLibery.PlantType plantType, int amount, string nam) {
		if (!initialized) {
			this.objectType = GameLibery.ObjectType.None;
			this.plantType = GameLibery.PlantType.Perennial;
			this.amount = 1;
			initialized = true;
		}
		SetIndex(imageIndex);
		this.objectType = objectType;
		this.plantType = plantType;
		this.amount = amount;
		this.Name = nam;
	}
	
	public override void Awake () {
		Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");
	}
	
	public override GameLibery.ObjectType GetTypes () {
		return objectType;
	}
	
	public override GameLibery.PlantType GetPlantType () {
		return plantType;
	}
	
	public override int GetAmount () {
		return amount;
	}
	
	public override Texture2D GetImage () {
		// The library is looked up here again when it is missing, in case Awake has not run.
		// Entries built with new are one such case.
		if (Libery == null) Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");

		// ImageIndex indexes the array that matches objectType. None and any other kind return
		// null.
		switch(objectType) {
		case GameLibery.ObjectType.Product:
			return Libery.ProductImages[ImageIndex];
		case GameLibery.ObjectType.Environment:
			return Libery.EnvironmentImages[ImageIndex];
		case GameLibery.ObjectType.Seed:
			return Libery.SeedImages[ImageIndex];
		default:
			return null;
		}
	}
	
	public override Texture2D GetDetailImage () {
		if (Libery == null) Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");

		switch(objectType) {
		case GameLibery.ObjectType.Product:
			return Libery.ProductDetailImages[ImageIndex];
		case GameLibery.ObjectType.Environment:
			return Libery.EnvironmentDetailImages[ImageIndex];
		case GameLibery.ObjectType.Seed:
			return Libery.SeedDetailImages[ImageIndex];
		default:
			return null;
		}
	}
	
	public override void SetType (GameLibery.ObjectType type) {
		objectType = type;
	}
	
	public override void SetPlantType (GameLibery.PlantType type) {
		plantType = type;
	}
	
	public override void SetAmount (int amount) {
		this.amount = amount;
	}
	
	/// <summary>
	/// The image index, kind, plant type, amount, name, price and sell value are all copied, so
	/// this instance becomes a full copy of item.
	/// </summary>
	public override void SetItem (ShopItem item) {
		SetIndex(item.ImageIndex);
		objectType = item.objectType;
		plantType = item.plantType;
		amount = item.amount;
		Name = item.Name;
		SetPrice(item.GetPrice());
		SetSell(item.GetSell());
	}
	
	/// <summary>
	/// Resets to the constructor defaults and also clears the name, the index and both prices.
	/// </summary>
	public override void ClearData () {
		SetIndex(0);
		objectType = GameLibery.ObjectType.None;
		plantType = GameLibery.PlantType.Perennial;
		amount = 1;
		Name = "";
		SetPrice(0);
		SetSell(0);
	}
}
