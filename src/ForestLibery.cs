/*
 * Holds each season's product prefabs and, at Start, fills their Product components from the
 * forest stat XML read from DataPath.ForestStatPath. Load pairs each prefab with the XML entries
 * whose objectName equals the prefab's name, ignoring case, and records every matched entry in
 * that season's stat list. Save later joins those lists back into the shared StatusXml. GetProduct
 * hands out prefabs by season name and slot.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

[Serializable]
public class ForestLibery : MonoBehaviour {
	
	//Collection of Season Objects
	
	public GameObject [] SummerProducts;
	public GameObject [] WinterProducts;
	public GameObject [] RainyProducts;
	
	
	//Collection of Season data
	
	public  List<StatusObject> SummerStat;
	public  List<StatusObject>  WinterStat;
	public  List<StatusObject>  RainyStat;
	
	/// <summary>
	/// Creates empty stat lists and the StatusXml reader so that Load can append to them and call
	/// ReadStatData without null checks.
	/// </summary>
	public ForestLibery(){
	
		SummerStat = new List<StatusObject>();
		WinterStat = new List<StatusObject>();
		RainyStat = new List<StatusObject>();
		statXml = new StatusXml();
		
	}
	
	//Get a Products
	public GameObject GetProduct(string season, int index){
		
		try{
			
			string tStr = season.ToLower();
			if(tStr == "summer")
				return SummerProducts[index];
			
			if(tStr == "winter")
				return WinterProducts[index];
			
			if(tStr == "rainy")
				return RainyProducts[index];
			
			return null;
			
		}catch(IndexOutOfRangeException)
		{
			Debug.LogError("Product that you want is unavailable. Season = "+season+", Index = "+index);
			
			return null;
		}
		
	}
	
	public void Start(){
		if( !Load() )
			Debug.Log("Load forest data false!!") ;
	}
	
	private StatusXml statXml;
	/// <summary>
	/// Each prefab is checked against the whole XML list, so an entry listed twice is applied twice
	/// and added twice to the stat list. The stat lists are not cleared here, so a second Load call
	/// appends again. Returns true once reading and matching are done.
	/// </summary>
	public bool Load(){
		
		statXml.ReadStatData( DataPath.ForestStatPath );
		
		if(statXml != null)
		{
			Product tmp_prod = null;
			
			GameObject tmp_Obj = null;
			
			for(var i=0; i < SummerProducts.Length; i++)
			{
				
				tmp_Obj = SummerProducts[i];
				
				for(var j=0; j < statXml.Products.Count; j++)
				{
					if((tmp_Obj.name.ToLower() == statXml.Products[j].objectName.ToLower() ) )
					{
						
						tmp_prod = tmp_Obj.GetComponent(typeof(Product)) as Product;
						
						tmp_prod.SetName(   statXml.Products[j].Name  );
						
						tmp_prod.SetPriceSell(   statXml.Products[j].price, statXml.Products[j].sell  );
						
						tmp_prod.SetIDName(statXml.Products[j].objectName);
						
						SummerProducts[i] = tmp_Obj;
						
						SummerStat.Add(statXml.Products[j]);
						
					}
				}
			}
			
			
			
			tmp_Obj = null;
			//-----------------------------
			
			for(var i=0; i < WinterProducts.Length; i++)
			{
				
				tmp_Obj = WinterProducts[i];
				
				for(var j=0; j < statXml.Products.Count; j++)
				{
					if((tmp_Obj.name.ToLower() == statXml.Products[j].objectName.ToLower() ) )
					{
						
						tmp_prod = tmp_Obj.GetComponent(typeof(Product)) as Product;
						
						tmp_prod.SetName(   statXml.Products[j].Name  );
						
						tmp_prod.SetPriceSell(   statXml.Products[j].price, statXml.Products[j].sell  );
						
						tmp_prod.SetIDName(statXml.Products[j].objectName);
						
						WinterProducts[i] = tmp_Obj;
						
						
						WinterStat.Add(statXml.Products[j]);
						
					}
				}
			}
			
			//-----------------------------
			tmp_Obj = null;
			
			for(var i=0; i < RainyProducts.Length; i++)
			{
				
				tmp_Obj = RainyProducts[i];
				
				for(var j=0; j < statXml.Products.Count; j++)
				{
					if((tmp_Obj.name.ToLower() == statXml.Products[j].objectName.ToLower() ) )
					{
						
						tmp_prod = tmp_Obj.GetComponent(typeof(Product)) as Product;
						
						tmp_prod.SetName(   statXml.Products[j].Name  );
						
						tmp_prod.SetPriceSell(   statXml.Products[j].price, statXml.Products[j].sell  );
						
						tmp_prod.SetIDName(statXml.Products[j].objectName);
						
						RainyProducts[i] = tmp_Obj;
						
						
						
						RainyStat.Add(statXml.Products[j]);
						
					}
				}
			}
			
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Rebuilds statXml.Products from the season lists in summer, winter, rainy order, and replaces
	/// Seeds and Tools with empty lists.
	/// </summary>
	public void Save(){
		
		List<StatusObject> tmpList = new List<StatusObject>();
		
		for(var i=0; i<SummerStat.Count; i++)
			tmpList.Add( SummerStat[i] );
		
		for(var i=0; i<WinterStat.Count; i++)
			tmpList.Add( WinterStat[i] );

		for(var i=0; i<RainyStat.Count; i++)
			tmpList.Add( RainyStat[i] );
		
		
		statXml.Products = tmpList;
		statXml.Seeds = new List<StatusObject>();
		statXml.Tools = new List<StatusObject>();
	}

}
