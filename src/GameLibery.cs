/*
 * Shared lookup data for the game: season, break, plant, dirt and object-type enums, and per-type
 * image tables that other components index by an object's image index. Static helpers turn names,
 * ignoring case, into enum values or indexes.
 */
using UnityEngine;
using System;

[Serializable]
public class GameLibery : MonoBehaviour {
	
	[Serializable]
	public enum Season
	{
		Summer,
		Winter,
		Rainy
	};
	
	
	[Serializable]
	public enum BreakType
	{
		Breakable,
		Unbreakable
	}

	[Serializable]
	public enum PlantType
	{
		Perennial,
		Annual	
	}
	
	[Serializable]
	public enum DirtMode
	{
		Grass,
		Dirt,
		Farm
	};
	
	[Serializable]
	public enum ObjectType{
		None,
		Plant,
		Product,
		Environment,
		Tools,
		Seed,
		Special
	};
	
	
	public Season season;
	
	//DialogBox priorities (higher shows first) of the lost-event and tornado alerts: above the
	//shop and order texts (1, 2), below the end-of-day question (10)
	public const int DIALOG_BOUNDS = 5;
	public const int WINDOW_BOUNDS = 5;
	


	
	//Images of all types

	public Texture2D[] ProductImages;
	public Texture2D[] EnvironmentImages;
	public Texture2D[] ToolImages;
	public Texture2D[] SeedImages;
	public Texture2D[] SpecialImages;

	//Text/Detail Images of all types
	
	public Texture2D[] ProductDetailImages;
	public Texture2D[] EnvironmentDetailImages;
	public Texture2D[] ToolDetailImages;
	public Texture2D[] SeedDetailImages;
	public Texture2D[] SpecialDetailImages;
	
	
	//Icon of all Character
	public Texture2D[] CharacterImg;	
	public Texture2D[] TidaImg;
	
	
	
	/// <summary>
	/// Unknown names yield (Season)(-1), which is outside the three named members, so callers must
	/// check for it rather than expect a default season.
	/// </summary>
	public static Season convertSeason(string season)
	{
		string tStr = season.ToLower();
		if(tStr == "summer")
			return Season.Summer;
		
		if(tStr == "winter")
			return Season.Winter;
		
		if(tStr == "rainy")
			return Season.Rainy;
		
		return (Season)(-1);
	}
	
	
	//Return index of season
	public static int IndexOfSeason(string season)
	{
		string tStr = season.ToLower();
		if(tStr == "summer")
			return 0;
		
		if(tStr == "rainy")
			return 1;
		
		if(tStr == "winter")
			return 2;
		
		return -1;
	}
	
	/// <summary>
	/// "tools" is plural while the other names are singular; any unmatched text returns
	/// ObjectType.None.
	/// </summary>
	public static ObjectType convertToType(string type)
	{
		string tStr = type.ToLower();
		
		if(tStr == "plant"){
			
			
			return ObjectType.Plant;
			
		}else if(tStr == "product"){
			
			return ObjectType.Product;
			
		}else if(tStr == "environment"){
			
			return ObjectType.Environment;
			
		}else if(tStr == "tools"){
			
			return ObjectType.Tools;
		}else if(tStr == "seed"){
			
			return ObjectType.Seed;
		}else if(tStr == "special"){
			
			
			return ObjectType.Special;
		}
		
		
		
		return ObjectType.None;
	}
}
