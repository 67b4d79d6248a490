/*
 * Stores gathered products and environment objects in a fixed number of slots. Each slot is a
 * child object carrying a WarehouseItem in ItemInWarehouse; isEmptySlot marks the free ones and
 * itemCount counts the used ones, which SortItem keeps packed at the front after each removal.
 * Items with the same name stack by amount. SetLoadAttribute builds the slots, from Start or from
 * LoadWarehouseItem after it reads the saved size, and SaveWarehouseItem writes the first
 * itemCount slots back.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Warehouse : MonoBehaviour
{
    /// <summary>
    /// A copy held on its own child object, not one of the slots; see SetCurrectTool.
    /// </summary>
    public WarehouseItem CurrentTool;
    public int selectSlot;
    public int tmpSelectSlot;
    public int hoverItem;
    public List<WarehouseItem> ItemInWarehouse;
    public WarehouseItem tmpItem;
    public bool showTools;
    public Texture2D ButtonImage;
    public Texture2D SelectedImage;
    public GUIStyle ButtonStyle;
    public int BagSize;

    public bool[] isEmptySlot;
    public int itemCount;

    private WarehouseXmlCollection bagXml;
    private string storePath;
    private bool isLoaded;

    public Warehouse()
    {
        selectSlot = -1;
        tmpSelectSlot = -1;
        hoverItem = -1;
    }

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        // When LoadWarehouseItem has already built and filled the slots they are kept; otherwise
        // empty slots are built from the current BagSize.
        if (!isLoaded)
            SetLoadAttribute();
    }

    public virtual void ShowTools(bool show)
    {
        showTools = show;
        hoverItem = selectSlot;
    }

    /// <summary>
    /// Returns the amount in the first of the first BagSize slots whose name is goldenegg, ignoring
    /// case, or 0 when there is none.
    /// </summary>
    public virtual int CheckGodenEgg()
    {
        bool haveGodenEgg = false;
        int numGodenEgg = 0;
        for (int i = 0; i < BagSize; i++)
        {
            if (ItemInWarehouse[i].GetName().ToLower() == "goldenegg")
            {
                numGodenEgg = ItemInWarehouse[i].GetAmount();
                haveGodenEgg = true;
                break;
            }
        }
        if (!haveGodenEgg)
            numGodenEgg = 0;
        return numGodenEgg;
    }

    /// <summary>
    /// While slots remain, the scan stops at the first used slot with the same name and adds
    /// item.amount to it, or at the first empty slot, which takes a copy; both return true. With
    /// every slot used, a same-named stack grows by 1 whatever item.amount is, and the result is
    /// false. Example: BagSize 2 holding Egg x3 and Milk x1; adding Egg x5 returns false and leaves
    /// Egg x4.
    /// </summary>
    public virtual bool AddTool(WarehouseItem item)
    {
        bool result;
        int index = 0;
        if (this.itemCount < this.BagSize)
        {
            index = 0;
            while (index < this.BagSize)
            {
                if (!this.isEmptySlot[index])
                {
                    if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(item.Name, this.ItemInWarehouse[index].GetName()))
                    {
                        int tmpAmount = this.ItemInWarehouse[index].GetAmount();
                        this.ItemInWarehouse[index].SetAmount(tmpAmount + item.amount);
                        break;
                    }
                }
                else if (this.isEmptySlot[index])
                {
                    // SetItem copies the fields, so later changes to item do not reach the slot.
                    this.ItemInWarehouse[index].SetItem(item);
                    this.isEmptySlot[index] = false;
                    this.itemCount++;
                    break;
                }
                index++;
            }
            result = true;
        }
        else
        {
            if (this.itemCount == this.BagSize)
            {
                for (int i = 0; i < this.BagSize; i++)
                {
                    if (!this.isEmptySlot[i] &&
                        Boo.Lang.Runtime.RuntimeServices.EqualityOperator(item.Name, this.ItemInWarehouse[i].GetName()))
                    {
                        int tmpAmount2 = this.ItemInWarehouse[i].GetAmount();
                        this.ItemInWarehouse[i].SetAmount(tmpAmount2 + 1);
                        break;
                    }
                }
            }
            else
            {
                // Reached only when itemCount exceeds BagSize.
                Debug.Log("Bag is full!");
            }
            result = false;
        }
        return result;
    }

    public virtual void RemoveSelectItem()
    {
        if (this.selectSlot != -1)
        {
            // Because selectSlot is matched inside this loop, a selected slot at or past itemCount
            // is left alone.
            for (int i = 0; i < this.itemCount; i++)
            {
                if (i == this.selectSlot)
                {
                    Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Hit at: ", i));
                    this.CurrentTool = null;
                    this.ItemInWarehouse[i].ClearData();
                    this.isEmptySlot[i] = true;
                    this.selectSlot = -1;
                    this.tmpSelectSlot = -1;
                    this.itemCount--;
                    this.tmpItem = null;
                    this.SortItem();
                    return;
                }
            }
        }
        else
        {
            Debug.LogError("No item is select.");
        }
    }

    /// <summary>
    /// Clears like RemoveSelectItem but leaves selectSlot and tmpSelectSlot unchanged; an index
    /// outside 0 to itemCount-1 does nothing.
    /// </summary>
    public virtual void RemoveItem(int index)
    {
        for (int i = 0; i < this.itemCount; i++)
        {
            if (i == index)
            {
                Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Hit at: ", i));
                this.CurrentTool = null;
                this.ItemInWarehouse[i].ClearData();
                this.isEmptySlot[i] = true;
                this.itemCount--;
                this.tmpItem = null;
                this.SortItem();
                return;
            }
        }
    }

    /// <summary>
    /// Moves the first used slot after a gap into it, copying its data and swapping the flags.
    /// Example: slots 0, 1 and 2 are used and slot 1 is removed, so itemCount is 2; at i = 1 the
    /// loop finds slot 2 used, copies it into slot 1 and marks slot 2 empty.
    /// </summary>
    private void SortItem()
    {
        for (int i = 0; i < this.itemCount; i++)
        {
            if (this.isEmptySlot[i] && i != this.BagSize - 1)
            {
                for (int j = i + 1; j <= this.itemCount; j++)
                {
                    if (!this.isEmptySlot[j])
                    {
                        this.ItemInWarehouse[i].SetItem(this.ItemInWarehouse[j]);
                        this.isEmptySlot[i] = false;
                        this.isEmptySlot[j] = true;
                        break;
                    }
                }
            }
        }
    }

    public virtual bool AddItem(GameObject item)
    {
        string itemTag = item.tag;
        bool result;
        // Only objects tagged Product or Environment are stored; any other tag returns false with
        // no change.
        if (itemTag == "Product")
        {
            Product product = item.GetComponent("Product") as Product;
            // The GameObject's name becomes the stored name, which AddTool uses for stacking.
            WarehouseItem stored = new WarehouseItem(product.ImageIndex, GameLibery.ObjectType.Product, item.name);
            stored.SetPriceSell(product.GetPrice(), product.GetSell());
            stored.setSpecial(product.IsSpecial());
            result = this.AddTool(stored);
        }
        else if (itemTag == "Environment")
        {
            Environment3D env = item.GetComponent("Environment3D") as Environment3D;
            WarehouseItem stored = new WarehouseItem(env.ImageIndex, GameLibery.ObjectType.Environment, item.name);
            stored.SetPriceSell(env.GetPrice(), env.GetSell());
            stored.setSpecial(env.IsSpecial());
            result = this.AddTool(stored);
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Subtracts val from each slot whose name matches, ignoring case, and empties a slot once its
    /// amount is 0 or less; RemoveItem then repacks the slots.
    /// </summary>
    public virtual void ReductItem(string Name, int val)
    {
        for (int i = 0; i < this.itemCount; i++)
        {
            if (this.ItemInWarehouse[i].Name.ToLower() == Name.ToLower())
            {
                this.ItemInWarehouse[i].SetAmount(this.ItemInWarehouse[i].GetAmount() - val);
                if (this.ItemInWarehouse[i].GetAmount() <= 0)
                {
                    this.RemoveItem(i);
                }
            }
        }
    }

    public virtual void SetSelectItem()
    {
        this.SetCurrectTool(this.tmpItem);
    }

    public virtual WarehouseItem GetCurrentTool()
    {
        return this.CurrentTool;
    }

    /// <summary>
    /// The first call makes a CurrentTool child object with its own WarehouseItem, and later calls
    /// copy into it. selectSlot takes tmpSelectSlot, so the caller sets tmpItem and tmpSelectSlot
    /// first.
    /// </summary>
    public virtual void SetCurrectTool(WarehouseItem item)
    {
        if (this.CurrentTool == null)
        {
            var holder = new GameObject("CurrentTool");
            holder.transform.parent = this.transform;
            WarehouseItem copy = (WarehouseItem)holder.AddComponent(typeof(WarehouseItem));
            copy.SetItem(item);
            this.CurrentTool = copy;
        }
        else
        {
            this.CurrentTool.SetItem(item);
        }
        this.selectSlot = this.tmpSelectSlot;
    }

    /// <summary>
    /// Searches only the used slots, ignoring case, and returns the slot component itself, so
    /// changing it changes the stored item.
    /// </summary>
    public virtual WarehouseItem getItem(string Name)
    {
        int i = 0;
        WarehouseItem result;
        while (i < this.itemCount)
        {
            if (this.ItemInWarehouse[i].Name.ToLower() == Name.ToLower())
            {
                result = this.ItemInWarehouse[i];
                return result;
            }
            i++;
        }
        result = null;
        return result;
    }

    /// <summary>
    /// Builds one child object per slot, all marked empty, in place of any built before.
    /// ItemInWarehouse length equals the BagSize current at this call.
    /// </summary>
    public virtual void SetLoadAttribute()
    {
        foreach (WarehouseItem slot in this.ItemInWarehouse)
            Destroy(slot.gameObject);
        this.ItemInWarehouse = new List<WarehouseItem>();
        this.isEmptySlot = new bool[this.BagSize];
        for (int i = 0; i < this.BagSize; i++)
            this.isEmptySlot[i] = true;
        for (int j = 0; j < this.BagSize; j++)
        {
            GameObject newItem = new GameObject(Boo.Lang.Runtime.RuntimeServices.op_Addition("boi", j));
            newItem.transform.parent = this.transform;
            WarehouseItem item = (WarehouseItem)newItem.AddComponent(typeof(WarehouseItem));
            this.ItemInWarehouse.Add(item);
        }
        this.bagXml = new WarehouseXmlCollection();
        this.storePath = DataPath.WarehousePath;
    }

    /// <summary>
    /// Uses bagXml and storePath, which exist only after SetLoadAttribute; with the slots packed,
    /// the first itemCount slots hold all the items.
    /// </summary>
    public virtual void SaveWarehouseItem()
    {
        bagXml.bagSize = this.BagSize;
        bagXml.selectSlot = this.selectSlot;
        bagXml.itemCount = this.itemCount;
        bagXml.BagItems = new List<WarehouseObjectXml>();
        for (int i = 0; i < this.itemCount; i++)
        {
            var slot = (WarehouseItem)this.ItemInWarehouse[i].GetComponent(typeof(WarehouseItem));
            bagXml.BagItems.Add(new WarehouseObjectXml(slot));
        }
        bagXml.SaveWarehouseData(storePath);
    }

    public virtual void LoadWarehouseItem()
    {
        try
        {
            // The saved size is read first, so the slots are built for it.
            WarehouseXmlCollection saved = new WarehouseXmlCollection().ReadWarehouseData(DataPath.WarehousePath);
            BagSize = saved.bagSize;
            this.SetLoadAttribute();
            selectSlot = saved.selectSlot;
            // Each saved record goes through AddTool, so records with the same name are stacked in
            // one slot.
            for (int i = 0; i < saved.itemCount; i++)
                this.AddTool(new WarehouseItem(saved.BagItems[i]));
            // isLoaded is set only when every step succeeds; any exception leaves it false, and
            // Start then rebuilds empty slots.
            isLoaded = true;
        }
        catch (Exception)
        {
        }
    }
}
