/*
 * Keeps the scene's object arrays by category, along with status lists read from the stat data
 * file. On Start, Load copies each status list, and for each stored object whose name matches a
 * status entry's objectName (ignoring case) it writes that entry's display name, prices and ID
 * name into the object's item component. IndexOf and IndexOfSpecial turn a name into an array
 * position, and getObject turns a position and category back into an object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ObjectLibery : MonoBehaviour
{
	public GameObject[] Plants;
	public GameObject[] Environments;
	public GameObject[] Seeds;
	public GameObject[] Products;
	public GameObject[] Tools;
	public GameObject[] Specials;
	
	public List<StatusObject> SeedStat = new List<StatusObject>();
	public List<StatusObject> ProductStat = new List<StatusObject>();
	public List<StatusObject> EnvironmentStat = new List<StatusObject>();
	public List<StatusObject> ToolStat = new List<StatusObject>();
	public List<StatusObject> SpecialStat = new List<StatusObject>();
	
	private StatusXml statXml = new StatusXml();
	
	private bool isLoaded = false;
	
	public virtual int IndexOf(GameLibery.ObjectType type, String Name)
	{
		// Switches on the enum's name text; only Plant, Environment and Seed are searched, and
		// every other category returns -1, the same as a miss.
		switch (type.ToString()) {
		case "Plant": {
				for (int i = 0; i < Plants.Length; i ++) {
					// Comparison ignores case, so "corn" finds an object named "Corn"; the first
					// match wins and null slots are skipped.
					if (Plants[i] != null && Plants[i].name.ToLower() == Name.ToLower()) {
						return i;
					}
				}
				return -1;
			}
		case "Environment": {
				for (int i = 0; i < Environments.Length; i ++) {
					if (Environments[i] != null && Environments[i].name.ToLower() == Name.ToLower()) {
						return i;
					}
				}
				return -1;
			}
		case "Seed": {
				for (int i = 0; i < Seeds.Length; i ++) {
					if (Seeds[i] != null && Seeds[i].name.ToLower() == Name.ToLower()) {
						return i;
					}
				}
				return -1;
			}
		default: {
				return -1;
			}
		}
	}
	public virtual int IndexOfSpecial (String Name)
	{
		for (int i = 0; i < Specials.Length; i++) {
			// Unlike IndexOf, this compares names with exact case, so "gift" does not find an
			// object named "Gift".
			if (Specials[i] != null && Name == Specials[i].name) {
				return i;
			}
		}
		return -1;
	}
	
	
	public virtual GameObject getObject(int imageIndex, GameLibery.ObjectType type)
	{
		// The enum name is lowercased before matching, so each label matches the member whose name
		// differs only in case; an unmatched category returns null and an index outside the chosen
		// array throws IndexOutOfRangeException.
		switch (type.ToString().ToLower()) {
		case "plant":
			return Plants[imageIndex];
		case "product":
			return Products[imageIndex];
		case "environment":
			return Environments[imageIndex];
		case "tools":
			return Tools[imageIndex];
		case "seed":
			return Seeds[imageIndex];
		case "special":
			return Specials[imageIndex];
		default:
			return null;
		}
	}
	
	
	
	public virtual void Start()
	{
		Load();
	}
	
	public virtual void Load()
	{
		// Reads the stat file into statXml; the lists below are then shared by reference with the
		// public Stat fields, not copied.
		this.statXml.ReadStatData(DataPath.StatMapPath);
		
		if (statXml != null)
		{
			this.ProductStat = statXml.Products;
			this.EnvironmentStat = statXml.Environments;
			this.SeedStat = statXml.Seeds;
			this.ToolStat = statXml.Tools;
			this.SpecialStat = statXml.Specials;

			// SET SEEDS NAME AND PRICE
			for (int i = 0; i < Seeds.Length; i ++)
			{
				// Every status entry is checked against every object, so an object matching
				// several entries ends up with the values of the last one.
				for (int j = 0; j < SeedStat.Count; j ++)
				{
					if (Seeds[i] != null && Seeds[i].name.ToLower() == SeedStat[j].objectName.ToLower())
					{
						GameObject go = Seeds[i];
						// The component is edited in place on the stored object, so writing go
						// back into Seeds[i] stores the same reference again.
						Seed s = (Seed)go.GetComponent(typeof(Seed));
						s.SetName(SeedStat[j].Name);
						s.SetPriceSell(SeedStat[j].price,SeedStat[j].sell);
						s.SetIDName(SeedStat[j].objectName);
						Seeds[i] = go;
					}
				}
			}
			// SET PRODUCTS NAME AND PRICE
			for (int i = 0; i < Products.Length; i ++)
			{
				for (int j = 0; j < ProductStat.Count; j ++)
				{
					// Same matching as for seeds, filling the Product component.
					if (Products[i] != null && Products[i].name.ToLower() == ProductStat[j].objectName.ToLower())
					{
						GameObject go = Products[i];
						Product s = (Product)go.GetComponent(typeof(Product));
						s.SetName(ProductStat[j].Name);
						s.SetPriceSell(ProductStat[j].price,ProductStat[j].sell);
						s.SetIDName(ProductStat[j].objectName);
						Products[i] = go;
					}
				}
			}
			// SET ENVIRONMENT NAME AND PRICE
			for (int i = 0; i < Environments.Length; i ++)
			{
				for (int j = 0; j < this.EnvironmentStat.Count; j ++)
				{
					if (Environments[i] != null && Environments[i].name.ToLower() == EnvironmentStat[j].objectName.ToLower())
					{
						GameObject go = Environments[i];
						// Environments are filled through Environment3D and tools through
						// Agricultural; each matched object must carry that component, or
						// GetComponent returns null and the next call throws.
						Environment3D s = (Environment3D)go.GetComponent(typeof(Environment3D));
						s.SetName(EnvironmentStat[j].Name);
						s.SetPriceSell(EnvironmentStat[j].price,EnvironmentStat[j].sell);
						s.SetIDName(EnvironmentStat[j].objectName);
						Environments[i] = go;
					}
				}
			}
			// SET TOOL NAME AND PRICE
			for (int i = 0; i < Tools.Length; i ++)
			{
				for (int j = 0; j < ToolStat.Count; j ++)
				{
					if (Tools[i] != null && Tools[i].name.ToLower() == ToolStat[j].objectName.ToLower())
					{
						GameObject go = Tools[i];
						Agricultural a = (Agricultural)go.GetComponent(typeof(Agricultural));
						a.SetName(ToolStat[j].Name);
						a.SetPriceSell(ToolStat[j].price,ToolStat[j].sell);
						a.SetIDName(ToolStat[j].objectName);
						Tools[i] = go;
					}
				}
			}
			
			// SET SPECIAL NAME AND PRICE
			for (int i = 0; i < Specials.Length; i ++)
			{
				for (int j = 0; j < SpecialStat.Count; j ++)
				{
					if (Specials[i] != null && Specials[i].name.ToLower() == SpecialStat[j].objectName.ToLower())
					{
						GameObject go = Specials[i];
						// A special object can be of any kind, so its tag picks the component to
						// fill; an untagged object or one with any other tag is matched but left
						// unchanged.
						switch (go.tag)
						{
							case "Environment":
							{
								Environment3D s = (Environment3D)go.GetComponent(typeof(Environment3D));
								s.SetName(SpecialStat[j].Name);
								// Special environments take only the sell value and keep their
								// existing price, unlike the other three special kinds, which take
								// both.
								s.SetSell(SpecialStat[j].sell);
								s.SetIDName(SpecialStat[j].objectName);
								break;
							}
							case "Product":
							{
								Product s = (Product)go.GetComponent(typeof(Product));
								s.SetName(SpecialStat[j].Name);
								s.SetPriceSell(SpecialStat[j].price,SpecialStat[j].sell);
								s.SetIDName(SpecialStat[j].objectName);
								break;
							}
							case "Seed":
							{
								Seed s = (Seed)go.GetComponent(typeof(Seed));
								s.SetName(SpecialStat[j].Name);
								s.SetPriceSell(SpecialStat[j].price,SpecialStat[j].sell);
								s.SetIDName(SpecialStat[j].objectName);
								break;
							}
							case "Tool":
							{
								Agricultural a = (Agricultural)go.GetComponent(typeof(Agricultural));
								a.SetName(SpecialStat[j].Name);
								a.SetPriceSell(SpecialStat[j].price,SpecialStat[j].sell);
								a.SetIDName(SpecialStat[j].objectName);
								break;
							}
						}
						Specials[i] = go;
					}
				}
			}
			
			
			this.isLoaded = true;
		}
		else
		{
			this.isLoaded = false;
		}
	}
}
