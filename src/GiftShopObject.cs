/*
 * Keeps the gift shop's item list in an XML file under the data path. On first run, Start copies a
 * bundled default file there if none exists. Update then calls LoadGift once, which turns each
 * item element into a GiftItem component on this object, and SaveGift rewrites the file from
 * listItem. Because Start runs before the first Update, the file exists by the time LoadGift reads
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

[System.Serializable]
public class GiftItem : MonoBehaviour{
	public int id;
	public string Name;
	public int price;
	public string detailTH;
	public string detailEN;

	
	public GiftItem(){}
	public GiftItem(int aID, int aPrice, string aName, string aDetailTH, string aDetailEN)
	{
		this.id=aID; this.Name=aName; this.price=aPrice; this.detailTH=aDetailTH; this.detailEN=aDetailEN;
	}
}

[System.Serializable]
public class GiftShopObject : MonoBehaviour{
	public Texture2D[] imageItem;
	public Texture2D[] imageItemDetail;
	public int itemCount;
	public int tmpIndex;
	public int nID;
	public string nName;
	public int nPrice;
	public string nDetailTH;
	public string nDetailEN;
	public GiftItem giftItem;
	public List<GiftItem> listItem;
	/// <summary>
	/// Unity does not serialize this flag, so every instance starts false and loads on its first
	/// Update.
	/// </summary>
	[System.NonSerialized]
	public bool isLoad;

	public GiftShopObject(){
		listItem = new List<GiftItem>();
	}

	public virtual void Start (){
		if(!System.IO.File.Exists(DataPath.GiftItemPath)){
			TextAsset defaultItems = (TextAsset)Resources.Load ("XML/GameSetting/GiftShopItem");
			System.Xml.XmlDocument itemsXml = new System.Xml.XmlDocument ();
			itemsXml.LoadXml (defaultItems.text);
			itemsXml.Save (DataPath.GiftItemPath);
		}
	}
	
	public virtual void Update (){
		if(!isLoad){
			LoadGift();
		}	
	}
	
	public virtual void SaveGift(){
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(DataPath.GiftItemPath);
		
		XmlElement rootElement = xmlDocument.DocumentElement;
		// Clears the root's children and attributes, so the file ends up holding only what
		// listItem holds now.
		rootElement.RemoveAll();
		
		for(int i = 0;i<listItem.Count;i++){
			XmlElement item = xmlDocument.CreateElement("item");
			item.SetAttribute("id", listItem[i].id.ToString());
			
			XmlElement name = xmlDocument.CreateElement("name");
			name.InnerText = listItem[i].Name;
			
			XmlElement price = xmlDocument.CreateElement("price");
			price.InnerText = listItem[i].price.ToString();
			
			// Each item gets two description elements told apart by a lang attribute, TH then EN,
			// which LoadGift matches by that attribute.
			XmlElement descriptionTH = xmlDocument.CreateElement("description");
			
			descriptionTH.InnerText = listItem[i].detailTH;
			descriptionTH.SetAttribute("lang", "TH");
			XmlElement descriptionEN = xmlDocument.CreateElement("description");
			descriptionEN.InnerText = listItem[i].detailEN;
			descriptionEN.SetAttribute("lang", "EN");
			
			item.AppendChild(name);
			item.AppendChild(price);
			item.AppendChild(descriptionTH);
			item.AppendChild(descriptionEN);
			
			rootElement.AppendChild(item);

		}
		xmlDocument.Save(DataPath.GiftItemPath);
	}
	
	public virtual void LoadGift(){
		XmlDocument xmlDocument = new XmlDocument();
		XmlNode rootElement = null;
		xmlDocument.Load(DataPath.GiftItemPath);
		rootElement = xmlDocument.FirstChild;
		for(int i = 0; i<rootElement.ChildNodes.Count; i++){
			// Only elements named item, in any letter case, with an id above zero become gifts; a
			// missing or non-numeric id throws.
			if(rootElement.ChildNodes[i].Name.ToLower() == "item" && int.Parse(rootElement.ChildNodes[i].Attributes["id"].Value)>0){
				// Each gift is a new component on this object, and it is added to listItem and
				// counted in itemCount.
				GiftItem gItem = (GiftItem)gameObject.AddComponent(typeof(GiftItem));
				gItem.id = int.Parse(rootElement.ChildNodes[i].Attributes["id"].Value);
				for(int j = 0;j<rootElement.ChildNodes[i].ChildNodes.Count;j++){
					if(rootElement.ChildNodes[i].ChildNodes[j].Name.ToLower() == "name"){
						Debug.Log(rootElement.ChildNodes[i].ChildNodes[j].InnerText);
						gItem.Name = rootElement.ChildNodes[i].ChildNodes[j].InnerText;
					}
					if(rootElement.ChildNodes[i].ChildNodes[j].Name.ToLower() == "price"){
						gItem.price = int.Parse(rootElement.ChildNodes[i].ChildNodes[j].InnerText);
					}
					// Element names are compared in lower case, but the lang values must match TH
					// or EN exactly.
					if(rootElement.ChildNodes[i].ChildNodes[j].Name.ToLower() == "description"
						&& rootElement.ChildNodes[i].ChildNodes[j].Attributes["lang"].Value == "TH"){
						gItem.detailTH = rootElement.ChildNodes[i].ChildNodes[j].InnerText;
					}
					if(rootElement.ChildNodes[i].ChildNodes[j].Name.ToLower() == "description"
						&& rootElement.ChildNodes[i].ChildNodes[j].Attributes["lang"].Value == "EN"){
						gItem.detailEN = rootElement.ChildNodes[i].ChildNodes[j].InnerText;
					}
				}
				listItem.Add(gItem);
				itemCount++;
			}
		}
		// Set after the whole list is read, so Update does not load again and add every item a
		// second time.
		isLoad = true;
	}

	/// <summary>
	/// Turns the two-character sequences backslash-n and backslash-t into real newline and tab
	/// characters, so the text a\nb is split into two lines.
	/// </summary>
	public virtual string ConvertTextXML(string text){
		string txt;
		txt = text.Replace("\\n", "\n");
		txt = txt.Replace("\\t", "\t");
		return txt;
	}

}
