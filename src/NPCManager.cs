using UnityEngine;
using System.Collections.Generic;
using System.Xml;	// refer to XmlDocument

[System.Serializable]
public class NPCManager : MonoBehaviour {

	// Using Document to manipulate with xml file.
	private XmlDocument xmlDoc;
	
	// this variable is shared with all npcs. So load it eat.
	private List<int> heartValues;
	private int maxHeartValue;
	
	// *** LOGIC MANAGE ****/
	private GameLibery gameLibery;
	private ObjectLibery objectLibery;
	private TimeManager timeManager;	// manage date and time of whole game. (we need date logic to get and save NPCRelation's xml) 
	
	public NPCManager() {
		xmlDoc = new XmlDocument();
		heartValues = new List<int>();
	}
	
	public virtual void Awake() {
		if(!DataPath.isLoaded)		// Load all path
			DataPath.SetDataPath();
		// This runs before the tagged managers are looked up, so heartValues and maxHeartValue are
		// ready before any LoadNPC call.
		LoadShareNPCVariable();	// the content or NPCData.xml is shared with all NPC
		timeManager = (TimeManager)GameObject.FindGameObjectWithTag("TimeManager").GetComponent(typeof(TimeManager));
		gameLibery = (GameLibery) GameObject.FindGameObjectWithTag("GameLibery").GetComponent(typeof(GameLibery));	// Get GameLibery
		objectLibery = (ObjectLibery) GameObject.FindGameObjectWithTag("ObjectLibery").GetComponent(typeof(ObjectLibery));
	} 
	
	// Get Relation point, Last give date with each NPC
	// We read xml file to get value
	public virtual void getRelation (NPC npc)
	{
		
		// Load NPCRelation.xml and get all Element Node.
		try{
			xmlDoc.Load(DataPath.RelationPath);
			XmlNode relationRoot = xmlDoc.FirstChild;
			// The child order under each NPC node is fixed: [0] last give date, [1] last NPC give
			// date, [2] relation points, [3] IsMeet. SaveRelation writes the nodes in this same
			// order.
			for(int i = 0; i < relationRoot.ChildNodes.Count; i++){
				
				// NPCRelation have child nodes are NPC name.xml. We get it one by one.
				if(relationRoot.ChildNodes[i].Attributes["name"].Value == npc.aName){
			
					// each NPC name.xml has child node including lastDate gift to each npc, Value of relation.
					// today we already gave npc a gift => yesterday value should have changed, so we get info in 0,1 index
					
					// we get date info
					XmlNode dateNode = relationRoot.ChildNodes[i].ChildNodes[0];
					TimeDate date = new TimeDate(int.Parse(dateNode.Attributes["day"].Value), 
						dateNode.Attributes["season"].Value, int.Parse(dateNode.Attributes["year"].Value));
					npc.setLastGiveDate (date);
					
					dateNode = relationRoot.ChildNodes[i].ChildNodes[1];
					npc.setLastNPCGiveDate(new TimeDate(int.Parse(dateNode.Attributes["day"].Value), 
						dateNode.Attributes["season"].Value, int.Parse(dateNode.Attributes["year"].Value)));
					
					// we get Relation value.
					npc.setRelationPoint(int.Parse(relationRoot.ChildNodes[i].ChildNodes[2].InnerText));
					
					// get variable for determining the first time meet with npc
					npc.isMeet = relationRoot.ChildNodes[i].ChildNodes[3].InnerText.ToLower() == "true";
				}
			}
		}
		catch(System.Exception ex){
			//  -- In the case no NPCRelation.xml found, or it cannot be read --
			// An empty file is made only when there is none, so a saved one keeps every relation.
			// retart all variable
			
			xmlDoc = new XmlDocument();
			xmlDoc.LoadXml("<NPCRelation></NPCRelation>");
			if(!System.IO.File.Exists(DataPath.RelationPath))
				xmlDoc.Save(DataPath.RelationPath);
			npc.setRelationPoint (0);
			npc.setLastGiveDate (new TimeDate ());
			npc.setLastNPCGiveDate (new TimeDate());
			
		}
	}
	
	// SaveRelation() will save value into xml when player do new behavior.
	public virtual void SaveRelation (NPC npc)
	{
		npc.isMeet = true;
		// Throws if the relation file is missing. getRelation normally creates it first.
		xmlDoc.Load(DataPath.RelationPath);
		// Get NPC in xml file have name is npc.aName
		
		
		bool isFound = false;
		XmlNode node = xmlDoc.FirstChild;

		for(int i = 0; i < node.ChildNodes.Count; i++){
			string name = node.ChildNodes[i].Attributes["name"].Value;

			if(npc.aName == name){
				// find npc to save
				
				XmlNode npcNode = node.ChildNodes[i];
				TimeDate day = npc.getLastGiveDate ();
				
				// lastDate
				npcNode.ChildNodes[0].Attributes["day"].Value = day.getDay().ToString();
				npcNode.ChildNodes[0].Attributes["season"].Value = day.getSeason();
				npcNode.ChildNodes[0].Attributes["year"].Value = day.getYear().ToString();
				
				day = npc.getLastNPCGiveDate();
				npcNode.ChildNodes[1].Attributes["day"].Value = day.getDay().ToString();
				npcNode.ChildNodes[1].Attributes["season"].Value = day.getSeason();
				npcNode.ChildNodes[1].Attributes["year"].Value = day.getYear().ToString();
				
				// Relation value
				npcNode.ChildNodes[2].InnerText = npc.getRelationPoint().ToString();
				isFound = true;
			}
		}


		// =========== IN THE CASE HAVING NO XML ====================
		// if NO npc found (player meet npc in the first time) => add new node
		if(!isFound){

			XmlElement newNode = xmlDoc.CreateElement("NPC");
			newNode.SetAttribute("name", npc.aName);

			// lastgiveDate Node
			TimeDate date = npc.getLastGiveDate();
			Debug.Log(date.toString());
			XmlElement lastGiveDateNode = xmlDoc.CreateElement("LastGiveDate");
			lastGiveDateNode.SetAttribute("day", date.getDay().ToString());
			lastGiveDateNode.SetAttribute("season", date.getSeason());
			lastGiveDateNode.SetAttribute("year", date.getYear().ToString());
			
			date = npc.getLastNPCGiveDate();
			XmlElement lastNPCGiveDateNode = xmlDoc.CreateElement("lastNPCGiveDate");
			lastNPCGiveDateNode.SetAttribute("day", date.getDay().ToString());
			lastNPCGiveDateNode.SetAttribute("season", date.getSeason());
			lastNPCGiveDateNode.SetAttribute("year", date.getYear().ToString());
			
			// Relation node
			XmlElement RelationNode = xmlDoc.CreateElement("Relation");
			RelationNode.InnerText = npc.getRelationPoint().ToString();
			
			// Add Meeting variable 
			XmlElement MeetingNode = xmlDoc.CreateElement("IsMeet");
			MeetingNode.InnerText = npc.isMeet.ToString();
			
			// Create a new NPC
			newNode.AppendChild(lastGiveDateNode);
			newNode.AppendChild(lastNPCGiveDateNode);
			newNode.AppendChild(RelationNode);
			newNode.AppendChild(MeetingNode);
			
			node.AppendChild(newNode);	// Add it into root
		}
		
		
		xmlDoc.Save(DataPath.RelationPath);	
	}
	
	/// <summary>
	/// This is called once from Awake. A second call would append the heart values again, because
	/// the list is not cleared.
	/// </summary>
	public virtual void LoadShareNPCVariable ()
	{	
		// The xml file is in Resources folder
		TextAsset txtAsset = (TextAsset) Resources.Load(DataPath.NPCDataPath);
		
		xmlDoc.LoadXml(txtAsset.text);
		
		// ***XmlNode is NPCData ***
		XmlNode node = xmlDoc.FirstChild;
		XmlNode heartNode = null;
		for(int i = 0; i < node.ChildNodes.Count; i++){

			// heartValue node has all variable shared with all npc
			if(node.ChildNodes[i].Name == "heartValue"){
				
				heartNode = node.ChildNodes[i];
				
				for(int j = 0; j < heartNode.ChildNodes.Count; j++){
					heartValues.Add(int.Parse(heartNode.ChildNodes[j].InnerText));
				}
			}
			// getting max point of heart
			else if(node.ChildNodes[i].Name == "maxHeartValue"){
				maxHeartValue = int.Parse(node.ChildNodes[i].InnerText);
			}
		}
	}
	
	/// <summary>
	/// npcList is taken as the last child of the NPCData root. Each NPC's child order is: [0] name
	/// key, [1] likes, [2] image, [3] greetings, [4] thanks, [5] give, [6] reject, [7] first talk.
	/// </summary>
	public virtual void LoadNPC(NPC npc){
		TextAsset txtAsset = (TextAsset) Resources.Load(DataPath.NPCDataPath);
		xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(txtAsset.text);
		XmlNode first = xmlDoc.FirstChild;
		
		// ******* XmlNode is npcList ********
		XmlNode node = first.LastChild;	
		
		// find a npc with name "npc.aName"
		for(int i = 0; i < node.ChildNodes.Count; i++){
			
			if(node.ChildNodes[i].Attributes["name"].Value == npc.aName){
				npc.Name = Localization.getString("npc", npc.aName, int.Parse(node.ChildNodes[i].ChildNodes[0].InnerText));

				// like products
				XmlNode childNode = node.ChildNodes[i].ChildNodes[1];
				for(int j = 0; j < childNode.ChildNodes.Count; j++){
					npc.addLikeProduct(new LikeProduct(childNode.ChildNodes[j].InnerText, 
					                                   int.Parse(childNode.ChildNodes[j].Attributes["index"].Value),
					                                   	int.Parse(childNode.ChildNodes[j].Attributes["replationPoint"].Value)));
				}

				// npc image
				childNode = node.ChildNodes[i].ChildNodes[2];
				npc.setNPCItem(objectLibery.getObject(int.Parse(childNode.Attributes["imageIndex"].Value), 
				                                   GameLibery.convertToType (childNode.Attributes["objectType"].Value)));
				
				// greeting
				childNode = node.ChildNodes[i].ChildNodes[3];
				for(int j = 0; j < childNode.ChildNodes.Count; j++){
					npc.addTalkingText(Localization.getString("npc", npc.aName,
					int.Parse(childNode.ChildNodes[j].InnerText)));
				}
				
				// thank you
				childNode = node.ChildNodes[i].ChildNodes[4];
				for(int j = 0; j < childNode.ChildNodes.Count; j++){
					npc.addThankText(Localization.getString("npc", npc.aName,
					int.Parse(childNode.ChildNodes[j].InnerText)));
				}
				// give item
				npc.setGiveItemText(Localization.getString("npc", npc.aName,
				int.Parse(node.ChildNodes[i].ChildNodes[5].InnerText)));
				// give negative item
				npc.setRejectText(Localization.getString("npc", npc.aName,
				int.Parse(node.ChildNodes[i].ChildNodes[6].InnerText)));
				
				npc.setFirstTalk(Localization.getString("npc", npc.aName,
				int.Parse(node.ChildNodes[i].ChildNodes[7].InnerText)));
			}
		}
		// The relation file must be read after the static data, because it sets points and dates
		// on the same npc.
		getRelation(npc);
		npc.setHeartValues(getHeartValues());
		npc.setMaxHeartValue(maxHeartValue);
	}
	
	/// <summary>
	/// Returns the shared list itself, not a copy, so changes made through it reach every NPC.
	/// </summary>
	public virtual List<int> getHeartValues ()
	{
		return heartValues;
	}

	/// <summary>
	/// Lowers every NPC's relation points by day, with a floor of 0. For example, 5 points after 3
	/// days becomes 2, and after 7 days becomes 0.
	/// </summary>
	public virtual void GoFuture (int day){
		try{
			xmlDoc.Load (DataPath.RelationPath);
			XmlNode node = xmlDoc.FirstChild;
			for(int i = 0; i < node.ChildNodes.Count; i++){
				XmlNode npcNode = node.ChildNodes[i];
				int value = int.Parse (npcNode.ChildNodes[2].InnerText);
				int m = value - day;
				
				if(m > 0) npcNode.ChildNodes[2].InnerText = (value - day).ToString();
				else npcNode.ChildNodes[2].InnerText = "0";
			}
			xmlDoc.Save (DataPath.RelationPath);
			// The villagers in the scene take the lowered points.
			foreach (GameObject g in GameObject.FindGameObjectsWithTag ("NPC")) getRelation ((NPC)g.GetComponent (typeof(NPC)));
		}catch(System.Exception e){
			Debug.Log("Not find any npc relation.");
		}
	}
}
