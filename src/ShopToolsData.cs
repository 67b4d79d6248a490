/*
 * Keeps the purchase state of the one-time shop items and fills the shop list with the ones not
 * yet bought. Awake finds GameLibery and PlayerBag, then Load copies the saved flags and bag level
 * from the XML file, or from the friend data source while viewing a friend. Start runs after that
 * and adds an Agricultural entry, priced through GetPrice, for each flag still false, and for the
 * bag while bagLevel is below 4. Save writes the flags back through ShopToolsDataXml, and
 * SetCurrectTool tracks which list entry is chosen.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ShopToolsData : MonoBehaviour
{
    private Agricultural CurrentTool;
    private int CurrentToolIndex;
    public List<Agricultural> ToolsInShop;
    public int hoverItem;
    public Agricultural tmpTools;
    public int tmpIndex;
    private string[] ToolsName;

    public int BagSize;
    public int toolsCount;
    public GameLibery Libery;

    public GUIStyle ButtonStyle;
    public bool haveBuyScareCrow;
    public bool haveBuyDogHouse;
    public bool haveBuyFlower1;
    public bool haveBuyFlower2;
    public bool haveBuyHayStack;
    public bool haveBuyCart;
    public bool havebuyWindMill;

    public int bagLevel;

    private ShopToolsDataXml shopData;
    private PlayerBag playerBag;

    /// <summary>
    /// hoverItem and tmpIndex start at -1, and a bag level of 1 matches ShopToolsDataXml's default.
    /// </summary>
    public ShopToolsData()
    {
        hoverItem = -1;
        tmpIndex = -1;
        ToolsName = new[] { "Scarecrow", "DogHouse" };
        bagLevel = 1;
        shopData = new ShopToolsDataXml();
    }

    public virtual void Awake()
    {
        Libery =
            (GameLibery)GameObject.FindGameObjectWithTag("GameLibery").GetComponent(typeof(GameLibery));
        playerBag = (PlayerBag)GameObject.Find("PlayerBag").GetComponent(typeof(PlayerBag));
        toolsCount = 0;
        tmpIndex = -1;
        // The data path must be set before Load reads DataPath.ShopToolDataPath.
        if (!DataPath.isLoaded)
            DataPath.SetDataPath();
        // Load runs here in Awake, so the flags are in place before Start builds the shop list.
        Load();
    }

    public virtual void Start()
    {
        Agricultural agricultural;
        if (!haveBuyScareCrow)
        {
            agricultural = new Agricultural(7, 1, "Scarecrow");
            agricultural.SetPriceSell(GetPrice("Scarecrow"), 0);
            // AddTool returns false once ToolsInShop holds BagSize entries, and the result is not
            // checked here; starting from an empty list with BagSize 3 and nothing bought, only
            // Scarecrow, DogHouse and Bag are listed.
            AddTool(agricultural);
        }
        if (!haveBuyDogHouse)
        {
            agricultural = new Agricultural(8, 1, "DogHouse");
            agricultural.SetPriceSell(GetPrice("DogHouse"), 0);
            AddTool(agricultural);
        }
        // Levels 1 to 3 keep the bag on sale and set PlayerBag.BagSize to 5, 10 or 15; at level 4
        // or more the item is not added and BagSize is left as it is.
        if (bagLevel < 4)
        {
            agricultural = new Agricultural(9, 1, "Bag");
            agricultural.SetPriceSell(GetPrice("Bag"), 0);
            AddTool(agricultural);
            switch (bagLevel)
            {
                case 1:
                    playerBag.BagSize = 5;
                    break;
                case 2:
                    playerBag.BagSize = 10;
                    break;
                case 3:
                    playerBag.BagSize = 15;
                    break;
            }
        }
        if (!haveBuyFlower1)
        {
            agricultural = new Agricultural(10, 1, "Flower1");
            agricultural.SetPriceSell(GetPrice("Flower1"), 0);
            AddTool(agricultural);
        }
        if (!haveBuyFlower2)
        {
            agricultural = new Agricultural(11, 1, "Flower2");
            agricultural.SetPriceSell(GetPrice("Flower2"), 0);
            AddTool(agricultural);
        }
        if (!haveBuyHayStack)
        {
            agricultural = new Agricultural(12, 1, "HayStack");
            agricultural.SetPriceSell(GetPrice("HayStack"), 0);
            AddTool(agricultural);
        }
        if (!haveBuyCart)
        {
            agricultural = new Agricultural(13, 1, "Cart");
            agricultural.SetPriceSell(GetPrice("Cart"), 0);
            AddTool(agricultural);
        }
        if (!havebuyWindMill)
        {
            agricultural = new Agricultural(14, 1, "WindMill");
            agricultural.SetPriceSell(GetPrice("WindMill"), 0);
            AddTool(agricultural);
        }
    }

    /// <summary>
    /// Reloads and parses the Resources text asset XML/GameSetting/ObjectStat on every call. It
    /// scans each tools element under the document's first node, and inside each tool element it
    /// marks a match when an objectname child equals aName, ignoring case. The first price child
    /// after that match is parsed and returned. A price placed before objectname in the same tool
    /// is not seen, and -1 is returned when nothing matches.
    /// </summary>
    public virtual int GetPrice(string aName)
    {
        int result;
        var asset = (TextAsset)Resources.Load("XML/GameSetting/ObjectStat");
        var xmlDocument = new XmlDocument();
        // A null resolver keeps the parser from fetching external resources.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(asset.text);
        var xmlNode = xmlDocument.FirstChild;
        bool tools = false;
        bool nameMatched = false;
        for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
        {
            if (string.Equals(xmlNode.ChildNodes[i].Name, "tools", StringComparison.OrdinalIgnoreCase))
            {
                tools = true;
                for (int j = 0; j < xmlNode.ChildNodes[i].ChildNodes.Count; j++)
                {
                    if (string.Equals(xmlNode.ChildNodes[i].ChildNodes[j].Name, "tool", StringComparison.OrdinalIgnoreCase))
                    {
                        for (int k = 0; k < xmlNode.ChildNodes[i].ChildNodes[j].ChildNodes.Count; k++)
                        {
                            if (string.Equals(xmlNode.ChildNodes[i].ChildNodes[j].ChildNodes[k].Name, "objectname", StringComparison.OrdinalIgnoreCase) &&
                                string.Equals(xmlNode.ChildNodes[i].ChildNodes[j].ChildNodes[k].InnerText, aName, StringComparison.OrdinalIgnoreCase))
                                nameMatched = true;
                            if (string.Equals(xmlNode.ChildNodes[i].ChildNodes[j].ChildNodes[k].Name, "price", StringComparison.OrdinalIgnoreCase) && nameMatched)
                            {
                                // int.Parse throws FormatException on non-numeric text, and
                                // nothing here catches it.
                                result = int.Parse(xmlNode.ChildNodes[i].ChildNodes[j].ChildNodes[k].InnerText);
                                return result;
                            }
                        }
                        // Reset for each tool, so a name match never carries over to the next
                        // tool's price.
                        nameMatched = false;
                    }
                }
            }
            else if (tools)
            {
                tools = false;
            }
        }
        result = -1;
        return result;
    }

    public virtual bool AddTool(Agricultural tool)
    {
        bool result;
        // Capacity is this component's BagSize field, not PlayerBag.BagSize.
        if (this.ToolsInShop.Count < this.BagSize)
        {
            this.ToolsInShop.Add(tool);
            this.toolsCount++;
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public virtual void RemoveTool(string toolName)
    {
        // Names are compared ignoring case, and toolsCount drops by one for each entry removed.
        for (int i = 0; i < this.ToolsInShop.Count; i++)
        {
            if (string.Equals(this.ToolsInShop[i].Name, toolName, StringComparison.OrdinalIgnoreCase))
            {
                this.ToolsInShop.RemoveAt(i);
                this.toolsCount--;
            }
        }
    }

    public virtual void SetSelectItem()
    {
        // tmpIndex must already point into ToolsInShop; its starting value of -1 makes the list
        // indexer throw ArgumentOutOfRangeException.
        this.SetCurrectTool(this.tmpIndex);
    }

    public virtual int GetCurrentTool()
    {
        return this.CurrentToolIndex;
    }

    public virtual void SetCurrectTool(int index)
    {
        // hoverItem follows the selection, so after this call the hovered entry and the chosen one
        // are the same.
        this.CurrentTool = this.ToolsInShop[index];
        this.CurrentToolIndex = index;
        this.hoverItem = index;
    }

    public virtual void Save()
    {
        // Friend data is never written to the local save file.
        if (DataManager.IsViewFriend)
            return;
        this.shopData = new ShopToolsDataXml();
        this.shopData.haveBuyScareCrow = this.haveBuyScareCrow;
        this.shopData.haveBuyDogHouse = this.haveBuyDogHouse;
        this.shopData.bagLevel = this.bagLevel;
        this.shopData.haveBuyFlower1 = this.haveBuyFlower1;
        this.shopData.haveBuyFlower2 = this.haveBuyFlower2;
        this.shopData.haveBuyHayStack = this.haveBuyHayStack;
        this.shopData.haveBuyCart = this.haveBuyCart;
        this.shopData.havebuyWindMill = this.havebuyWindMill;
        this.shopData.Save(DataPath.ShopToolDataPath);
    }

    public virtual bool Load()
    {
        bool result;
        try
        {
            // While viewing a friend, the record comes from DataManagerInter's dataSource and the
            // local file is not read. This branch returns false whether or not the copy succeeds.
            if (DataManager.IsViewFriend)
            {
                this.Load(((DataManagerInter)GameObject.Find("DataManagerInter")
                    .GetComponent(typeof(DataManagerInter))).dataSource["ShopToolDataPath"] as ShopToolsDataXml);
                result = default(bool);
            }
            else
            {
                this.shopData = ShopToolsDataXml.Read(DataPath.ShopToolDataPath);
                // A null from Read, returned when the file cannot be opened, leaves the current
                // fields unchanged.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.shopData, null))
                {
                    Debug.Log("Load tool data false");
                    result = false;
                }
                else
                {
                    this.haveBuyScareCrow = this.shopData.haveBuyScareCrow;
                    this.haveBuyDogHouse = this.shopData.haveBuyDogHouse;
                    this.bagLevel = this.shopData.bagLevel;
                    this.haveBuyFlower1 = this.shopData.haveBuyFlower1;
                    this.haveBuyFlower2 = this.shopData.haveBuyFlower2;
                    this.haveBuyHayStack = this.shopData.haveBuyHayStack;
                    this.haveBuyCart = this.shopData.haveBuyCart;
                    this.havebuyWindMill = this.shopData.havebuyWindMill;
                    result = true;
                }
            }
        }
        catch (Exception)
        {
            // Any exception from either branch, such as a missing DataManagerInter object or a
            // null record, becomes false.
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Copies the same fields as the file branch of Load(); a null argument throws
    /// NullReferenceException at the first line.
    /// </summary>
    public virtual void Load(ShopToolsDataXml shopData)
    {
        this.haveBuyScareCrow = shopData.haveBuyScareCrow;
        this.haveBuyDogHouse = shopData.haveBuyDogHouse;
        this.bagLevel = shopData.bagLevel;
        this.haveBuyFlower1 = shopData.haveBuyFlower1;
        this.haveBuyFlower2 = shopData.haveBuyFlower2;
        this.haveBuyHayStack = shopData.haveBuyHayStack;
        this.haveBuyCart = shopData.haveBuyCart;
        this.havebuyWindMill = shopData.havebuyWindMill;
    }
}
