/*
 * Loads tornado settings from the Tornados node of the lost-event XML at Start and rolls them on
 * request. TryTornado checks the cooldown shared with loss events in TimeManager, then tries each
 * tornado for the current season. On the first success, it turns the farm's farmed plots back to
 * dirt, destroys a percentage of the farm, sets the cooldown and opens the dialog. Start must run
 * first, because it sets timeM and dialogBox.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

[System.Serializable]
public class TornadoGenerator : MonoBehaviour {
	public string curSeason;
	private TimeManager timeM;
	private DialogBox dialogBox;
	public string tornadoText;
	private int tornadoHint;
	public List<Tornado> tornados;
	
	public TornadoGenerator(){
		tornados = new List<Tornado>();
	}
	
	// Use this for initialization
	public virtual void Start (){
		timeM = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
		dialogBox  = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		curSeason = timeM.getSeason();
		LoadTornadoSetting();
	}
	
	public virtual bool TryTornado(GameObject farm){
		string currentSeason = timeM.getSeason();
		curSeason = currentSeason;
		if(timeM.GetLostEventCooldown()==0){
			for(int i =0;i<tornados.Count;i++){
				Debug.Log(tornados[i].season.ToString().ToLower()+" : "+currentSeason.ToLower());
				// Season names are compared in lower case on both sides, so the enum name and
				// TimeManager's text need not match in letter case.
				if(tornados[i].season.ToString().ToLower()==currentSeason.ToLower()){
				
					// No tornado strikes while a dialog is open. A later tornado for the same
					// season is rolled only if the earlier ones fail, and the return below allows
					// at most one strike per call.
					if(canCast(tornados[i].chance)&&!dialogBox.dialogEnabled){
						FarmMapGeneratorTool farmMap = (FarmMapGeneratorTool)farm.GetComponent(typeof(FarmMapGeneratorTool));
						farmMap.SwitchAllTo(GameLibery.DirtMode.Farm, GameLibery.DirtMode.Dirt);
						farmMap.DestroyFarm(tornados[i].GetDestoryPercent());
						timeM.SetLostEventCooldown(tornados[i].tornadoDelay);
						tornadoText = Localization.getString("tornado",currentSeason,tornadoHint);
						dialogBox.SetTextOnDialog(tornadoText,GameLibery.WINDOW_BOUNDS);
						dialogBox.dialogEnabled = true;
						return true;
					}
				}
			}
		}
		return false;
	} 
	
	private bool canCast(int chance){
		// roll runs from 0 to 99, so a chance of 25 passes on 25 of 100 values.
		int roll = Random.Range(0,100);
		return roll<chance;
	}
	
	public virtual void LoadTornadoSetting(){
		if(!DataPath.isLoaded){
			DataPath.SetDataPath();
		}
		TextAsset settingAsset = (TextAsset)Resources.Load (DataPath.LostEventPath);
		System.Xml.XmlDocument settingXml = new System.Xml.XmlDocument();
		settingXml.LoadXml(settingAsset.text);
		System.Xml.XmlNode lostEventNode = settingXml.FirstChild;
		for(int index = 0; index < lostEventNode.ChildNodes.Count; index ++){
			System.Xml.XmlNode tornadosNode = lostEventNode.ChildNodes[index];
			if(tornadosNode.Name == "Tornados"){
				// Expects child 0 to hold the hint number and child 1 to hold the tornado list.
				// The text names the season at load time until TryTornado names the tornado's own.
				tornadoHint = int.Parse(tornadosNode.ChildNodes[0].InnerText);
				tornadoText = Localization.getString("tornado",curSeason,tornadoHint);
				for(int i = 0; i<tornadosNode.ChildNodes[1].ChildNodes.Count; i++){
					Tornado tornado = new Tornado();
					System.Xml.XmlNode tornadoNode = tornadosNode.ChildNodes[1].ChildNodes[i];
					// Each tornado element must carry a season attribute, which
					// GameLibery.convertSeason turns into the enum.
					tornado.setSeason(GameLibery.convertSeason(tornadoNode.Attributes["season"].Value));
					// Unknown child names are ignored, and missing fields keep zero values.
					for(int o = 0; o<tornadoNode.ChildNodes.Count;o++){
						string stype = tornadoNode.ChildNodes[o].Name;
						if(stype=="chance"){
							tornado.setChance(int.Parse(tornadoNode.ChildNodes[o].InnerText));
						}else if(stype=="destoryRange"){
							tornado.setDestoryRange(int.Parse(tornadoNode.ChildNodes[o].ChildNodes[0].InnerText)
							                        ,int.Parse(tornadoNode.ChildNodes[o].ChildNodes[1].InnerText));
						}else if(stype=="delay"){
							tornado.setTornadoDelay(int.Parse(tornadoNode.ChildNodes[o].InnerText));
						}
					}
					// Calling this again appends a second copy of every tornado.
					tornados.Add(tornado);
				}
			}
		}
	}
}
