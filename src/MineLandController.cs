using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MineLandController : MonoBehaviour{

	public int randomNumber;
	public MineLand[] mineLands;
	
	private int lastRandomDate;
	private MineLandCollection mineLandCollection;
	private TimeManager timeM;
	private bool isLoaded;
	private List<int> selectLand;
	
	public MineLandController(){
		selectLand = new List<int>();
	}
	
	// Use this for initialization
	public virtual void Start (){
		timeM = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
		// Re-rolls the mine plots at most once per game day.
		if(lastRandomDate != timeM.getDay()){
			RandomLand();
			lastRandomDate = timeM.getDay();
		}
	}
	
	public virtual void RandomLand (){
	    foreach (MineLand mineLand in mineLands) {
	        mineLand.Refresh();
	    }
		// Requires randomNumber <= mineLands.Length, or the loop below goes out of range.
		mineLands = Shuffle(mineLands);
		for(int i = 0;i<randomNumber;i++){
			mineLands[i].setReturnable(true);
		}
	}
	
	private MineLand[] Shuffle(MineLand[] arrayx){
		for (int i = arrayx.Length - 1; i > 0; i--) {
			// Fisher–Yates shuffle; the int Range leaves out its maximum, so n is at most i.
			int n = Random.Range(0, i + 1);
			MineLand temp = arrayx[i];
			arrayx[i] = arrayx[n];
			arrayx[n] = temp;
		}
		return arrayx;	
	}
	
	//-----------------
	//XML
	//-----------------
	public virtual void CreateStartXML ()
	{
		TextAsset resTreeStart = (TextAsset)Resources.Load ("XML/GameSetting/MineLandStart");
		System.Xml.XmlDocument mapperxml = new System.Xml.XmlDocument ();
		mapperxml.LoadXml (resTreeStart.text);
		mapperxml.Save (DataPath.MineLandPath);
	}
	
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
		mineLandCollection = new MineLandCollection();
		if(!System.IO.File.Exists(DataPath.MineLandPath)){
			CreateStartXML();
		}
		mineLandCollection = MineLandCollection.Read(DataPath.MineLandPath);
		
        foreach (MineLand mineLand in mineLands) {
            // Pairs each plot with its saved entry by landIndex, not by array position.
            MineLandXmlObject mineLandFromXML = mineLandCollection.GetMineAt(mineLand.landIndex);
            mineLand.setDig(mineLandFromXML.dig);
            mineLand.setReturnable(mineLandFromXML.returnable);
        }
        lastRandomDate = mineLandCollection.lastRandomDate;
	}
	
	public virtual void Save (){
		// Replaces the collection so entries are never doubled on repeated saves.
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
