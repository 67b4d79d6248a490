/*
 * Loads item stats from an XML text resource into five category lists. ReadStatData walks the
 * root's child elements and picks a list by the section name: Products, Seeds, Tools, Environments
 * or Specials. It turns every entry element in that section into one StatusObject. AddTool and
 * AddProduct append entries built in code. The constructor creates the lists empty and nothing
 * here clears them, so each read adds to what is already there.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

[Serializable]
public class StatusXml
{
	public List<StatusObject> Products;
	public List<StatusObject>Seeds;
	public List<StatusObject>Environments;
	public List<StatusObject> Tools;
	public List<StatusObject>Specials;
	
	public StatusXml()
	{
		Products = new List<StatusObject>();
		Seeds = new List<StatusObject>();
		Environments = new List<StatusObject>();
		Tools = new List<StatusObject>();
		Specials = new List<StatusObject>();
	}
	
	public void ReadStatData(string path)
	{
		// Resources.Load takes a path without file extension; if nothing is found the cast yields
		// null and textAsset.text throws.
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(textAsset.text);
		// The root is the document's first child node, so the file must begin with its root
		// element. An XML declaration or comment placed first would be taken as the root and yield
		// no entries.
		XmlNode root = doc.ChildNodes[0];
		for(int i = 0; i< root.ChildNodes.Count; i++)
		{	
			XmlNode firstleaf = root.ChildNodes[i];
			// Section names are matched case-sensitively. Unknown sections are skipped, and a
			// repeated section appends its entries again.
			if(firstleaf.Name == "Products")
			{
				for(int j = 0; j< firstleaf.ChildNodes.Count; j++)
				{
					StatusObject tmpstat = new StatusObject();
					// Fields are read by child element name. Missing ones keep their defaults
					// (null text, 0 for price or sell), and unknown names are ignored.
					for(int k =0; k< firstleaf.ChildNodes[j].ChildNodes.Count; k++)
					{
						XmlNode secondleaf = firstleaf.ChildNodes[j].ChildNodes[k];
						switch(secondleaf.Name)
						{
						case "ObjectName":
							tmpstat.objectName = secondleaf.InnerText;
							break;
						case "Name":
							tmpstat.Name = secondleaf.InnerText;
							break;
						case "price":
							// int.Parse throws on empty or non-integer text such as "12.5". That
							// ends the load, and the entries added so far stay in the lists.
							tmpstat.price = int.Parse(secondleaf.InnerText);
							break;
						case "sell":
							tmpstat.sell = int.Parse(secondleaf.InnerText);
							break;
						}
	
					}
					Products.Add(tmpstat);
				}
			}
			if(firstleaf.Name == "Seeds")
			{
				for(int j = 0; j< firstleaf.ChildNodes.Count; j++)
				{
					StatusObject tmpstat = new StatusObject();
					for(int k =0; k< firstleaf.ChildNodes[j].ChildNodes.Count; k++)
					{
						XmlNode secondleaf = firstleaf.ChildNodes[j].ChildNodes[k];
						switch(secondleaf.Name)
						{
						case "ObjectName":
							tmpstat.objectName = secondleaf.InnerText;
							break;
						case "Name":
							tmpstat.Name = secondleaf.InnerText;
							break;
						case "price":
							tmpstat.price = int.Parse(secondleaf.InnerText);
							break;
						case "sell":
							tmpstat.sell = int.Parse(secondleaf.InnerText);
							break;
						}
					}
					Seeds.Add(tmpstat);
				}
			}
			if(firstleaf.Name == "Tools")
			{
				for(int j = 0; j< firstleaf.ChildNodes.Count; j++)
				{
					StatusObject tmpstat = new StatusObject();
					for(int k =0; k< firstleaf.ChildNodes[j].ChildNodes.Count; k++)
					{
						XmlNode secondleaf = firstleaf.ChildNodes[j].ChildNodes[k];
						switch(secondleaf.Name)
						{
						case "ObjectName":
							tmpstat.objectName = secondleaf.InnerText;
							break;
						case "Name":
							tmpstat.Name = secondleaf.InnerText;
							break;
						case "price":
							tmpstat.price = int.Parse(secondleaf.InnerText);
							break;
						case "sell":
							tmpstat.sell = int.Parse(secondleaf.InnerText);
							break;
						}
					}
					Tools.Add(tmpstat);
				}
			}
			if(firstleaf.Name == "Environments")
			{
				// Logs the section and each entry index as it is read.
				Debug.Log("Found environment data!");
				for(int j = 0; j< firstleaf.ChildNodes.Count; j++)
				{
					Debug.Log("eg = " + j);
					StatusObject tmpstat = new StatusObject();
					for(int k =0; k< firstleaf.ChildNodes[j].ChildNodes.Count; k++)
					{
						XmlNode secondleaf = firstleaf.ChildNodes[j].ChildNodes[k];
						switch(secondleaf.Name)
						{
						case "ObjectName":
							tmpstat.objectName = secondleaf.InnerText;
							break;
						case "Name":
							tmpstat.Name = secondleaf.InnerText;
							break;
						case "price":
							tmpstat.price = int.Parse(secondleaf.InnerText);
							break;
						case "sell":
							tmpstat.sell = int.Parse(secondleaf.InnerText);
							break;
						}
					}
					Environments.Add(tmpstat);
				}
			}
			if(firstleaf.Name == "Specials")
			{
				for(int j = 0; j< firstleaf.ChildNodes.Count; j++)
				{
					StatusObject tmpstat = new StatusObject();
					for(int k =0; k< firstleaf.ChildNodes[j].ChildNodes.Count; k++)
					{
						XmlNode secondleaf = firstleaf.ChildNodes[j].ChildNodes[k];
						switch(secondleaf.Name)
						{
						case "ObjectName":
							tmpstat.objectName = secondleaf.InnerText;
							break;
						case "Name":
							tmpstat.Name = secondleaf.InnerText;
							break;
						case "price":
							tmpstat.price = int.Parse(secondleaf.InnerText);
							break;
						case "sell":
							tmpstat.sell = int.Parse(secondleaf.InnerText);
							break;
						}
					}
					Specials.Add(tmpstat);
				}
			}
		}
	}

	public void AddTool(StatusObject stat)
	{
		Tools.Add(stat);
	}

	public void AddProduct(StatusObject stat)
	{
		Products.Add(stat);
	}
}

/// <summary>
/// One stat row: the ObjectName and Name texts plus integer price and sell values.
/// </summary>
[Serializable]
public class StatusObject
{
	public string objectName;
	public string Name;
	public int price;
	public int sell;
	public StatusObject(){}
	/// <summary>
	/// This form leaves objectName null; use the four-argument form when the object name is needed.
	/// </summary>
	public StatusObject(string name, int price, int sell)
	{
		Name = name;
		this.price = price;
		this.sell = sell;
	}
	public StatusObject(string objectName, string name, int price, int sell)
	{
		this.objectName = objectName;
		Name = name;
		this.price = price;
		this.sell = sell;
	}
}
