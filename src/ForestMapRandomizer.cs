/*
 * Places a random subset of forest plots at scene start, or replays a saved layout. LoadForestMap
 * must run before Start for the saved layout to be used: it restores each saved plot and sets
 * isLoaded, so Start calls Born on every plot instead of rolling. SaveForestMap writes the plots
 * still present to a per-randomizer XML file, and ClearAllRandomizerXml deletes those files for
 * every listed randomizer ID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ForestMapRandomizer : MonoBehaviour{
	public int randomizerID;
	public int randomCount;
	public int placeCount;
	public List<ForestDirtMap> forestDirts;
	
	private string storePath;
	private ForestMapXmlCollection forestCollection;
	private bool isLoaded;
	
	// Use this for initialization
	public virtual void Start (){
		ForestLibery forestLibery = (ForestLibery)GameObject.FindGameObjectWithTag("ForestLibery").GetComponent(typeof(ForestLibery));
		// The roll keeps exactly randomCount plots. When the plots left, counting this one, are no
		// more than the places still owed, the plot is placed outright. For example, with 5 plots,
		// randomCount 2 and no chance hits, plots 3 and 4 are forced, because 2 >= 5-3 and then 1
		// >= 5-4.
		if (isLoaded == false) {
			placeCount = randomCount;
			if (randomCount <= forestDirts.Count) {
				for (int i = 0; i < forestDirts.Count; i++) {
					forestDirts[i].SetIndex(i);
					if (placeCount >= forestDirts.Count - i) {
						placeCount--;
						forestDirts[i].SetIndex(i);
						forestDirts[i].doRandom(true);
						forestDirts[i].Born();
					} else if (Random.Range (-1, 2) > 0 && placeCount != 0) {
						// Reached when the chance roll passes: the int Range over -1 to 2 yields
						// -1, 0 or 1, so about one plot in three is taken while places remain.
						placeCount--;
						forestDirts[i].SetIndex(i);
						forestDirts[i].doRandom(true);
						forestDirts[i].Born();
					}
				}
			} else {
				Debug.LogError("Random count must be lower than forest dirt size." + "Random Count = " + randomCount + ", Dirt size = " + forestDirts.Count);
			}
		} else {
			for (int i = 0; i < forestDirts.Count; i++) {
				forestDirts[i].Born();
			}
		}
	}
	
	public virtual int GetRandomizerID() {
		return randomizerID;
	}
	
	//Clear all Randomizer XML Data
	public static void ClearAllRandomizerXml ()
	{
		TextAsset idMappingText = (TextAsset)Resources.Load (DataPath.LandIDMappingPath);
		System.Xml.XmlDocument mapperxml = new System.Xml.XmlDocument ();
		mapperxml.LoadXml (idMappingText.text);
		System.Xml.XmlNode idMapNode = mapperxml.FirstChild;
		for (int i = 0; i < idMapNode.ChildNodes.Count; i++) {
			if (idMapNode.ChildNodes[i].Name == "Randomizer")
			{
				idMapNode = idMapNode.ChildNodes[i];
				break;
			}
		}
		// Each child's text is parsed as a randomizer ID; a parse or delete failure is logged and
		// the loop moves on to the next ID.
		for (int i = 0; i < idMapNode.ChildNodes.Count; i++) {
			try
			{
				int randomizerIndex = int.Parse(idMapNode.ChildNodes[i].InnerText);
				string path = DataPath.ForestPath + "Randomizer-" + randomizerIndex + ".xml";
				System.IO.File.Delete(path);
			} catch (System.Exception e) {
				Debug.Log("ClearAllFarmXml() > " + e);
			}
		}
	}
	
	/// <summary>
	/// Save and load both call this first, so each save starts from an empty collection and never
	/// re-adds items from an earlier save.
	/// </summary>
	public virtual void SetLoadAttribute ()
	{
		storePath = DataPath.ForestPath + "Randomizer-" + GetRandomizerID() + ".xml";
		forestCollection = new ForestMapXmlCollection(GetRandomizerID());
	}
	
	public virtual void SaveForestMap(){
		
		SetLoadAttribute();
		
		for (int i = 0; i < forestDirts.Count; i++ ){
			// Plots whose objects were destroyed compare equal to null in Unity and are left out
			// of the file.
			if(forestDirts[i] != null)
				forestCollection.AddItem(new ForestMapXmlObject(forestDirts[i]));
		}
		forestCollection.SaveForestMap(storePath);
		Debug.Log("Save forest");
	}
	
	public virtual void LoadForestMap(){
		
		SetLoadAttribute();
		try { 
			// A null result or any thrown error, including a saved index past the end of
			// forestDirts, leaves isLoaded false, so Start rolls a fresh layout; items applied
			// before an error stay applied.
			forestCollection = ForestMapXmlCollection.LoadForestMap(storePath);
			if(forestCollection != null){
				// Saved items are matched to plots by their saved index, as a plot destroyed by Born
				// is left out of the save.
				for(int i = 0;i<forestCollection.Size();i++){
					ForestMapXmlObject forestObject = forestCollection.GetItem(i);
					forestDirts[forestObject.index].index = forestObject.index;
					forestDirts[forestObject.index].objectIndex = forestObject.objectIndex;
					forestDirts[forestObject.index].doRandom(forestObject.isRandom);
					forestDirts[forestObject.index].SetLastRandomDate( forestObject.GetLastRandomDate());
				}
				isLoaded = true;
				Debug.Log ("Load forest");
			}else{
				isLoaded = false;
			}
		}catch (System.Exception e) {
			Debug.Log (e);
			isLoaded = false;
		}
				
	}
}
