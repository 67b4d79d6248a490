/*
 * Represents an item held in the bag: a category, a plant kind and an amount, on top of the base
 * item's name, image index, prices and special flag. It can be built from arguments or from a
 * BagObjectItemXml record, copied from another bag item with SetItem, and reset with ClearData.
 * The image getters find the GameLibery component through its tag and pick a texture array by
 * category. A special item always reads the special arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class BagObjectItem : ItemObject
{
	public GameLibery.ObjectType objectType;
	public GameLibery.PlantType plantType;
	public int amount;
	
	/// <summary>
	/// initialized is always false when a constructor begins, so each constructor first writes the defaults
	/// None, Perennial and amount 1, then overwrites what its arguments supply.
	/// </summary>
	private bool initialized = false;
	
	public BagObjectItem()
	{
		if (!initialized)
		{
			objectType = GameLibery.ObjectType.None;
			plantType = GameLibery.PlantType.Perennial;
			amount = 1;
			initialized = true;
		}
	}
	
	public BagObjectItem (int imageIndex, GameLibery.ObjectType objectType, String nam)
	{
		if (!initialized)
		{
			this.objectType = GameLibery.ObjectType.None;
			plantType = GameLibery.PlantType.Perennial;
			amount = 1;
			initialized = true;
		}
		this.SetIndex(imageIndex);
		this.objectType = objectType;
		this.Name = nam;
	}
	public BagObjectItem (int imageIndex, GameLibery.ObjectType objectType, GameLibery.PlantType plantType, String nam)
	{
		if (!initialized)
		{
			this.objectType = GameLibery.ObjectType.None;
			this.plantType = GameLibery.PlantType.Perennial;
			amount = 1;
			initialized = true;
		}
		this.SetIndex(imageIndex);
		this.objectType = objectType;
		this.plantType = plantType;
		this.Name = nam;
	}
	public BagObjectItem (int imageIndex, GameLibery.ObjectType objectType, GameLibery.PlantType plantType, int amount, String nam)
	{
		if (!initialized)
		{
			this.objectType = GameLibery.ObjectType.None;
			this.plantType = GameLibery.PlantType.Perennial;
			this.amount = 1;
			initialized = true;
		}
		this.SetIndex(imageIndex);
		this.objectType = objectType;
		this.plantType = plantType;
		this.amount = amount;
		this.Name = nam;
	}
	public BagObjectItem (BagObjectItemXml bagXml)
	{
		if (!initialized)
		{
			objectType = GameLibery.ObjectType.None;
			plantType = GameLibery.PlantType.Perennial;
			amount = 1;
			initialized = true;
		}
		// ImageIndex is assigned directly rather than through SetIndex, and only this constructor
		// sets price, sell and the special flag; the argument constructors leave them untouched.
		this.ImageIndex = bagXml.ImageIndex;
		this.objectType = bagXml.objectType;
		this.plantType = bagXml.plantType;
		this.amount = bagXml.amount;
		this.Name = bagXml.Name;
		this.SetPriceSell(bagXml.price, bagXml.sell);
		this.setSpecial(bagXml.isSpecial);
	}
	
	public override void Awake ()
	{
		// Caches the GameLibery component found by tag; GetImage and GetDetailImage repeat this
		// lookup while the field is still null, for example when they run before Awake.
		this.Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");
	}
	
	public override GameLibery.ObjectType GetTypes ()
	{
		return objectType;
	}
	
	public override GameLibery.PlantType GetPlantType ()
	{
		return this.plantType;
	}
	
	public override int GetAmount ()
	{
		return this.amount;
	}
	
	public override Texture2D GetImage ()
	{
		Texture2D texture;
		if (this.Libery == null) {
			this.Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");
		}
		// A special item reads SpecialImages at ImageIndex whatever its objectType; otherwise the
		// category picks the array, e.g. Seed with index 3 gives SeedImages[3], and None or any
		// unlisted category gives null.
		if (!this.isSpecial) {
			switch (objectType) {
			case GameLibery.ObjectType.Product:
				texture = this.Libery.ProductImages [ImageIndex];
				break;
			case GameLibery.ObjectType.Environment:
				texture = this.Libery.EnvironmentImages [ImageIndex];
				break;
			case GameLibery.ObjectType.Seed:
				texture = this.Libery.SeedImages [ImageIndex];
				break;
			case GameLibery.ObjectType.Special:
				texture = this.Libery.SpecialImages [ImageIndex];
				break;
			default:
				texture = null;
				break;
			}
		} else {
			texture = this.Libery.SpecialImages [ImageIndex];
		}
		return texture;
	}
	
	public override Texture2D GetDetailImage ()
	{
		Texture2D texture;
		if (this.Libery == null) {
			this.Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");
		}
		// Mirrors the selection in GetImage over the detail texture arrays, with the special flag
		// again overriding objectType.
		if (!this.isSpecial) {
			switch (objectType) {
			case GameLibery.ObjectType.Product:
				texture = this.Libery.ProductDetailImages [ImageIndex];
				break;
			case GameLibery.ObjectType.Environment:
				texture = this.Libery.EnvironmentDetailImages [ImageIndex];
				break;
			case GameLibery.ObjectType.Seed:
				texture = this.Libery.SeedDetailImages [ImageIndex];
				break;
			case GameLibery.ObjectType.Special:
				texture = this.Libery.SpecialDetailImages [ImageIndex];
				break;
			default:
				texture = null;
				break;
			}
		} else {
			texture = this.Libery.SpecialDetailImages [ImageIndex];
		}
		return texture;
	}
	
	public override void SetType (GameLibery.ObjectType type)
	{
		this.objectType = type;
	}
	
	public override void SetPlantType (GameLibery.PlantType type)
	{
		this.plantType = type;
	}
	public override void SetAmount (int amount)
	{
		this.amount = amount;
	}
	
	/// <summary>
	/// Copies index, both categories, amount, name, price, sell, special flag and ID name from
	/// item, so this object becomes a value copy; no reference to item is kept.
	/// </summary>
	public override void SetItem (BagObjectItem item)
	{
		this.SetIndex(item.ImageIndex);
		this.objectType = item.objectType;
		this.plantType = item.plantType;
		this.amount = item.amount;
		this.Name = item.Name;
		this.SetPrice(item.GetPrice());
		this.SetSell(item.GetSell());
		this.setSpecial(item.IsSpecial());
		this.SetIDName(item.GetIDName());
	}
	
	/// <summary>
	/// Resets to the same starting values the constructors write (None, Perennial, amount 1) and
	/// also clears index, name, prices, ID name and the special flag.
	/// </summary>
	public override void ClearData ()
	{
		this.SetIndex(0);
		this.objectType = GameLibery.ObjectType.None;
		this.plantType = GameLibery.PlantType.Perennial;
		this.amount = 1;
		this.Name = string.Empty;
		this.SetPrice(0);
		this.SetSell(0);
		this.SetIDName(string.Empty);
		this.setSpecial(false);
	}
}
