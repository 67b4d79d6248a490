/*
 * Keeps a list of integer mail indices backed by an XML file at DataPath.GiftListMailPath. Awake
 * seeds that file from the bundled ListMailGift resource when it is absent. LoadList appends
 * listmail entries with id 1 to list, and AddListXML writes a new entry to the file. SetIndexMail
 * changes only the in-memory list. DeletedXML empties the file's root element and destroys this
 * object.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GiftMailList : MonoBehaviour
{
	public virtual void Main(){
	}
	public List<int> list;
	public GiftMailList(){
		list = new List<int>();
	}
	
	public virtual void Awake(){
		// Copies the resource only when no file exists, so previously saved entries are never
		// overwritten.
		if(!System.IO.File.Exists(DataPath.GiftListMailPath)){
			TextAsset textAsset = (TextAsset)Resources.Load("XML/GameSetting/ListMailGift");
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(textAsset.text);
			doc.Save(DataPath.GiftListMailPath);
		}
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void LoadList(){
		if(System.IO.File.Exists(DataPath.GiftListMailPath)){
			Debug.Log("Load");
			XmlDocument doc = new XmlDocument();
			// A null resolver keeps the load from fetching external DTDs or entities.
			doc.XmlResolver = null;
			doc.Load(DataPath.GiftListMailPath);
			
			XmlNode rootNode = doc.FirstChild;//Root
			bool flag = false;
			for(int i=0; i<rootNode.ChildNodes.Count;i++) 
			{ 
				// The element name is compared case-insensitively; matching entries with id "1"
				// have their inner text parsed, and int.Parse throws on non-numeric text.
				if(rootNode.ChildNodes[i].Name.ToLower() == "listmail")
				{
					flag = true;
					if(rootNode.ChildNodes[i].Name != "#comment"&& rootNode.ChildNodes[i].Attributes["id"].Value.ToLower()=="1"){
						list.Add(int.Parse(rootNode.ChildNodes[i].InnerText));
					}
				}else{
					if(flag)
						flag = false;
					continue;
				}
			}
		}
	}
	
	public virtual void AddListXML(string index){
		if(System.IO.File.Exists(DataPath.GiftListMailPath)){
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(DataPath.GiftListMailPath);
			
			XmlElement root = doc.DocumentElement;
			XmlElement entry = doc.CreateElement("listmail");
			entry.SetAttribute("id", "1");
			// The index string is written as given, and LoadList later parses it as an int.
			entry.InnerText = index;
			root.AppendChild(entry);
			doc.Save(DataPath.GiftListMailPath);
		}
	}
	public virtual void SetIndexMail(int index){
		list.Add(index);
	}
	
	public virtual void DeletedXML(){
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(DataPath.GiftListMailPath);
		
		XmlElement root = doc.DocumentElement;
		// RemoveAll clears the root's children and attributes but keeps the element, so a later
		// LoadList adds nothing.
		root.RemoveAll();
		doc.Save(DataPath.GiftListMailPath);
		Destroy(gameObject);
	}
}
