/*
 * Loads loss events from every FarmLost node of the lost-event XML at Start and rolls them on
 * request. TryLostEvent picks one event at random, rolls its chance, and damages farms that lack
 * its solve object. The cooldown it checks and sets lives in TimeManager and is shared with
 * TornadoGenerator, so a tornado also blocks these events until it counts down to zero. Awake must
 * find the Time and DialogBox objects before any roll.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LostEventCreator : MonoBehaviour {
	
	private DialogBox dialogBox;
	private TimeManager timeM;
	private int curEventIndex;
	private LostEvent currentLostEvent;
	public List<LostEvent> lostEvents;
	
	public LostEventCreator(){
	    lostEvents = new List<LostEvent>();
	}
	
	public virtual void Awake(){
	    timeM = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager));
	    dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
	}
	
	public virtual void Start(){
	    Load();
	}
	
	/// <summary>
	/// Rolls one random event while the shared cooldown is zero. Each farm without the event's
	/// solve object is damaged; the cooldown and dialog are set if any such farm reported damage.
	/// </summary>
	public virtual bool TryLostEvent(){
	    if (canChance()) {
	        // Cleared only when a roll is allowed, so hasEvent and GetCurrentEvent report this
	        // roll's event, even one that damaged no farm.
	        currentLostEvent = null;
	        LostEvent tryLostEvent = RandomLoseEvent();
	        bool anyFarmDamaged = false;
	        if (tryLostEvent.IsOccur()) {
	            currentLostEvent = tryLostEvent;
	            GameObject[] farms = GameObject.FindGameObjectsWithTag("GridMapGenerator");
	            for (int i = 0; i < farms.Length; i++) {
	                FarmMapGeneratorTool fmg = (FarmMapGeneratorTool)farms[i].GetComponent(typeof(FarmMapGeneratorTool));
	                if (!fmg.hasBlockOfLost(tryLostEvent.solveObjectName)) {
	                    // The non-short-circuit |= still runs DestroyFarm on every unprotected
	                    // farm after one has already reported damage.
	                    anyFarmDamaged |= fmg.DestroyFarm(currentLostEvent.GetDestoryPercent());
	                }
	            }

	            if (anyFarmDamaged) {
	                timeM.SetLostEventCooldown(tryLostEvent.timeDelay);
	                // The hint text is parsed as an int, so the event's hint must be numeric.
	                dialogBox.SetTextOnDialog(Localization.getString("lostEvent", currentLostEvent.getLEName(), int.Parse(currentLostEvent.getLEHint())), GameLibery.DIALOG_BOUNDS);
	                Debug.Log(currentLostEvent.getLEName());
	                dialogBox.dialogEnabled = true;
	            }else
	                Debug.Log("Has a block item or no plant in that farm..");
	        }
	        return anyFarmDamaged;
	    }
	    return false;
	}
	
	
	public virtual LostEvent RandomLoseEvent(){
	    // The int Range leaves out Count, so the index runs from 0 to Count-1; an empty list
	    // throws on index 0.
	    return lostEvents[Random.Range(0, lostEvents.Count)];
	}
	
	public virtual bool canChance(){
	    return timeM.GetLostEventCooldown() == 0;
	}
	public virtual bool hasEvent(){
	    return !(currentLostEvent == null);
	}
	
	public virtual LostEvent GetCurrentEvent(){
	    return currentLostEvent;
	}
	
	public virtual void Load(){
	    // The data path is set up once here if nothing has set it yet, because
	    // DataPath.LostEventPath must be set before the resource is loaded.
	    if (!DataPath.isLoaded) {
	        DataPath.SetDataPath();
	    }
	    TextAsset settingAsset = (TextAsset)Resources.Load(DataPath.LostEventPath);
	    System.Xml.XmlDocument settingXml = new System.Xml.XmlDocument();
	    settingXml.LoadXml(settingAsset.text);
	    System.Xml.XmlNode lostEventNode = settingXml.FirstChild;
	    for (int i = 0; i < lostEventNode.ChildNodes.Count; i++) {
	        System.Xml.XmlNode farmLostNode = lostEventNode.ChildNodes[i];
	        if (farmLostNode.Name == "FarmLost") {
	            // Each child of a FarmLost node becomes one event. Calling Load again appends a
	            // second copy of every event.
	            for (int o = 0; o < farmLostNode.ChildNodes.Count; o++)
	                this.lostEvents.Add(createLostEvent(farmLostNode.ChildNodes[o]));
	        }
	    }
	}
	
	private LostEvent createLostEvent(System.Xml.XmlNode lostNode){
	    LostEvent lostEvent = new LostEvent();

	    // Unknown child names are ignored. A missing field keeps its default: null text, zero
	    // chance and delay, and a damage range of 0 to 0.
	    for (int i=0; i<lostNode.ChildNodes.Count; i++) {
	        switch (lostNode.ChildNodes[i].Name) {
	        case "name":
	            lostEvent.setLEName(lostNode.ChildNodes[i].InnerText);
	            break;
	        case "hint":
	            lostEvent.setLEHint(lostNode.ChildNodes[i].InnerText);
	            break;
	        case "chance":
	            lostEvent.setOccurChance(int.Parse(lostNode.ChildNodes[i].InnerText));
	            break;
	        case "destoryRange":
	            // destoryRange needs two child elements, the minimum first and the maximum second.
	            lostEvent.setDestoryRange(int.Parse(lostNode.ChildNodes[i].ChildNodes[0].InnerText),int.Parse(lostNode.ChildNodes[i].ChildNodes[1].InnerText));
	            break;
	        case "delay":
	            lostEvent.setTimeDelay(int.Parse(lostNode.ChildNodes[i].InnerText));
	            break;
	        case "solveObjectName":
	            lostEvent.setSolveObjectName(lostNode.ChildNodes[i].InnerText);
	             break;
	        }
	    }
	    return lostEvent;
	}
	
}
