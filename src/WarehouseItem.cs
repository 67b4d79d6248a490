/*
 * Holds one warehouse stack: image index, object type, plant type and amount, next to the price,
 * sell, special flag and ID name set through ItemObject. The constructors make instances as data
 * carriers, and the same type is added as a component to the warehouse slot objects. SetItem
 * copies every field from one instance into another, and ClearData returns a slot to its empty
 * values. GetImage and GetDetailImage choose a texture from GameLibery by type and ImageIndex.
 */
using System;
using UnityEngine;

[Serializable]
public class WarehouseItem : ItemObject
{
    public GameLibery.ObjectType objectType;
    public GameLibery.PlantType plantType;
    public int amount;
    /// <summary>
    /// Guards the default block in each constructor.
    /// </summary>
    private bool initialized;

    public WarehouseItem(){}

    /// <summary>
    /// The block guarded by initialized sets the defaults: type None, plant type Perennial, amount 1. The
    /// arguments then overwrite them, so constructors without an amount give a stack of 1.
    /// </summary>
    public WarehouseItem(int imageIndex, GameLibery.ObjectType objectType, string nam)
    {
        if (!this.initialized)
        {
            this.objectType = GameLibery.ObjectType.None;
            this.plantType = GameLibery.PlantType.Perennial;
            this.amount = 1;
            this.initialized = true;
        }
        this.SetIndex(imageIndex);
        this.objectType = objectType;
        this.Name = nam;
    }

    /// <summary>
    /// Works like the first constructor and also sets the plant type; the amount stays 1.
    /// </summary>
    public WarehouseItem(int imageIndex, GameLibery.ObjectType objectType, GameLibery.PlantType plantType, string nam)
    {
        if (!this.initialized)
        {
            this.objectType = GameLibery.ObjectType.None;
            this.plantType = GameLibery.PlantType.Perennial;
            this.amount = 1;
            this.initialized = true;
        }
        this.SetIndex(imageIndex);
        this.objectType = objectType;
        this.plantType = plantType;
        this.Name = nam;
    }

    /// <summary>
    /// The given amount replaces the default of 1; the plant type stays Perennial.
    /// </summary>
    public WarehouseItem(int imageIndex, GameLibery.ObjectType objectType, int amount, string nam)
    {
        if (!this.initialized)
        {
            this.objectType = GameLibery.ObjectType.None;
            this.plantType = GameLibery.PlantType.Perennial;
            this.amount = 1;
            this.initialized = true;
        }
        this.SetIndex(imageIndex);
        this.objectType = objectType;
        this.amount = amount;
        this.Name = nam;
    }

    /// <summary>
    /// Sets every field from its arguments.
    /// </summary>
    public WarehouseItem(int imageIndex, GameLibery.ObjectType objectType, GameLibery.PlantType plantType, int amount, string nam)
    {
        if (!this.initialized)
        {
            this.objectType = GameLibery.ObjectType.None;
            this.plantType = GameLibery.PlantType.Perennial;
            this.amount = 1;
            this.initialized = true;
        }
        this.SetIndex(imageIndex);
        this.objectType = objectType;
        this.plantType = plantType;
        this.amount = amount;
        this.Name = nam;
    }

    /// <summary>
    /// Rebuilds an item from a saved record, also restoring price, sell and the special flag; the
    /// ID name is not part of this copy.
    /// </summary>
    public WarehouseItem(WarehouseObjectXml item)
    {
        if (!this.initialized)
        {
            this.objectType = GameLibery.ObjectType.None;
            this.plantType = GameLibery.PlantType.Perennial;
            this.amount = 1;
            this.initialized = true;
        }
        this.SetIndex(item.ImageIndex);
        this.objectType = item.objectType;
        this.plantType = item.plantType;
        this.amount = item.amount;
        this.Name = item.Name;
        this.SetPriceSell(item.price, item.sell);
        this.setSpecial(item.isSpecial);
    }

    /// <summary>
    /// Looks up the scene's GameLibery component by tag. The image getters repeat this lookup when
    /// Libery is still null, for example on an instance whose Awake has not run.
    /// </summary>
    public override void Awake()
    {
        this.Libery =
            (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");
    }

    public override GameLibery.ObjectType GetTypes()
    {
        return this.objectType;
    }

    public override GameLibery.PlantType GetPlantType()
    {
        return this.plantType;
    }

    public override int GetAmount()
    {
        return this.amount;
    }

    /// <summary>
    /// A special item always uses SpecialImages, whatever its type. Otherwise the type picks the
    /// array, and None or any other type gives null. Example: a Seed with ImageIndex 3 returns
    /// SeedImages[3], or SpecialImages[3] if it is special. ImageIndex must lie inside the chosen
    /// array.
    /// </summary>
    public override Texture2D GetImage()
    {
        if (this.Libery == null)
            this.Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");
        Texture2D result;
        if (!this.isSpecial)
        {
            switch (this.objectType)
            {
                case GameLibery.ObjectType.Product:
                    result = this.Libery.ProductImages[this.ImageIndex];
                    break;
                case GameLibery.ObjectType.Seed:
                    result = this.Libery.SeedImages[this.ImageIndex];
                    break;
                case GameLibery.ObjectType.Environment:
                    result = this.Libery.EnvironmentImages[this.ImageIndex];
                    break;
                case GameLibery.ObjectType.Special:
                    result = this.Libery.SpecialImages[this.ImageIndex];
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        result = this.Libery.SpecialImages[this.ImageIndex];
        return result;
    }

    /// <summary>
    /// Makes the same choice as GetImage, over the detail image arrays.
    /// </summary>
    public override Texture2D GetDetailImage()
    {
        if (this.Libery == null)
            this.Libery = (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent("GameLibery");
        Texture2D result;
        if (!this.isSpecial)
        {
            switch (this.objectType)
            {
                case GameLibery.ObjectType.Product:
                    result = this.Libery.ProductDetailImages[this.ImageIndex];
                    break;
                case GameLibery.ObjectType.Seed:
                    result = this.Libery.SeedDetailImages[this.ImageIndex];
                    break;
                case GameLibery.ObjectType.Environment:
                    result = this.Libery.EnvironmentDetailImages[this.ImageIndex];
                    break;
                case GameLibery.ObjectType.Special:
                    result = this.Libery.SpecialDetailImages[this.ImageIndex];
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        result = this.Libery.SpecialDetailImages[this.ImageIndex];
        return result;
    }

    public override void SetType(GameLibery.ObjectType type)
    {
        this.objectType = type;
    }

    public override void SetPlantType(GameLibery.PlantType type)
    {
        this.plantType = type;
    }

    public override void SetAmount(int amount)
    {
        this.amount = amount;
    }

    /// <summary>
    /// Copies through the setters, so this object keeps its identity while taking item's values;
    /// Warehouse uses this to fill slots and CurrentTool.
    /// </summary>
    public override void SetItem(WarehouseItem item)
    {
        this.SetIndex(item.ImageIndex);
        this.objectType = item.objectType;
        this.plantType = item.plantType;
        this.amount = item.amount;
        this.Name = item.Name;
        this.SetPrice(item.GetPrice());
        this.SetSell(item.GetSell());
        this.SetIDName(item.GetIDName());
        this.setSpecial(item.IsSpecial());
    }

    /// <summary>
    /// Empty-slot values; Warehouse tracks emptiness in isEmptySlot, not through these fields.
    /// </summary>
    public override void ClearData()
    {
        this.SetIndex(0);
        this.objectType = GameLibery.ObjectType.None;
        this.plantType = GameLibery.PlantType.Perennial;
        this.amount = 0;
        this.Name = string.Empty;
        this.SetPrice(0);
        this.SetSell(0);
        this.SetIDName(string.Empty);
        this.setSpecial(false);
    }
}
