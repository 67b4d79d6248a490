/*
 * Rerolls the mine tiles once per game day. All tiles are reset, shuffled, and the first
 * randomNumber of them are marked returnable. Load and Save keep each tile's dug and returnable
 * flags, keyed by landIndex, along with the day of the last roll, in an XML file. lastRandomDate
 * comes only from Load, so if Load has not run before Start, a day already rolled is rolled again.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MineLandController : MonoBehaviour{

	public int randomNumber;
	public MineLand[] mineLands;
	
	private int lastRandomDate;
	private MineLandCollection mineLandCollection;
	private TimeManager timeM;
	
	// Use this for initialization
	public virtual void Start (){
		timeM = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
		if(lastRandomDate != timeM.getDay()){
			RandomLand();
			lastRandomDate = timeM.getDay();
		}
	}
	
	public virtual void RandomLand (){
	    foreach (MineLand mineLand in mineLands) {
	        mineLand.Refresh();
	    }
		mineLands = Shuffle(mineLands);
		// randomNumber must not exceed the number of tiles, or the index runs past the array.
		for(int i = 0;i<randomNumber;i++){
			mineLands[i].setReturnable(true);
		}
	}
	
	/// <summary>
	/// Shuffles the given array in place and returns that same array, so mineLands is reordered.
	/// Save and Load match tiles by landIndex, so the new order does not matter.
	/// </summary>
	private MineLand[] Shuffle(MineLand[] lands){
		for (int i = lands.Length - 1; i > 0; i--) {
			// Fisher–Yates shuffle; the int Range leaves out its maximum, so n is at most i.
			int n = Random.Range(0, i + 1);
			MineLand temp = lands[i];
			lands[i] = lands[n];
			lands[n] = temp;
		}
		return lands;	
	}
	
	//-----------------
	//XML
	//-----------------
	public virtual void CreateStartXML ()
	{
		TextAsset startText = (TextAsset)Resources.Load ("XML/GameSetting/MineLandStart");
		System.Xml.XmlDocument startXml = new System.Xml.XmlDocument ();
		startXml.LoadXml (startText.text);
		startXml.Save (DataPath.MineLandPath);
	}
	
	/// <summary>
	/// Every tile is reset on each Reload, even when the day is unchanged and no new payouts are
	/// rolled.
	/// </summary>
	public virtual void Reload ()
	{

        //Clear All mineLands
        foreach (MineLand mineLand in mineLands) {
            mineLand.Refresh();
        }

        //Random Pass Date
        if(lastRandomDate != timeM.getDay()){
			RandomLand();
			lastRandomDate = timeM.getDay();
		}
	}
	
	public virtual void Load (){
		// With no save file yet, a bundled start file is copied to the data path first, so Read
		// always has a file.
		if(!System.IO.File.Exists(DataPath.MineLandPath)){
			CreateStartXML();
		}
		mineLandCollection = MineLandCollection.Read(DataPath.MineLandPath);
		
        foreach (MineLand mineLand in mineLands) {
            MineLandXmlObject mineLandFromXML = mineLandCollection.GetMineAt(mineLand.landIndex);
            mineLand.setDig(mineLandFromXML.dig);
            mineLand.setReturnable(mineLandFromXML.returnable);
        }
        lastRandomDate = mineLandCollection.lastRandomDate;
	}
	
	public virtual void Save (){
		// A new collection is built on each save, so the file holds one entry per tile with no
		// leftovers.
		mineLandCollection = new MineLandCollection();
		mineLandCollection.lastRandomDate = lastRandomDate;
		foreach (MineLand mineLand in mineLands) {
			mineLandCollection.MineLands.Add(new MineLandXmlObject(
                mineLand.landIndex,
				mineLand.IsDig(),
				mineLand.IsReturnable()
			));
		}
		mineLandCollection.Save(DataPath.MineLandPath);
	}
}
