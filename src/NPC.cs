/*
 * Holds one villager's dialogue, gift preferences and friendship score, and answers the player's
 * interactions. Start finds the scene managers by object name and hands this component to
 * NPCManager.LoadNPC; later changes go back through SaveRelation. Talking and gift methods turn
 * the NPC to face the player, and Update restores the starting rotation whenever the dialog box is
 * closed. Gifts raise relationPoint up to maxHeartValue, and heartValues thresholds pick talk
 * lines and gate the NPC's own gift. TimeManager dates limit both kinds of gift to once per day.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class NPC : MonoBehaviour
{
	public string aName = "NPC001";
	public string Name;
	public int relationPoint;
	public List<LikeProduct> likeProducts = new List<LikeProduct>();
	public List<string> talkTexts = new List<string>();
	public List<string> thankTexts = new List<string>();
	public string giveItemText;
	public string rejectText;
	public string firstTalk;
	public List<int> heartValues = new List<int>();
	public int maxHeartValue;
	public bool isMeet;
	public TimeDate lastGiveDate = new TimeDate();
	public TimeDate lastNPCGiveDate = new TimeDate();
	public GameObject npcItem;
	
	private Quaternion startRotation;
	
	private NPCManager npcManager;
	private TimeManager timeManager;
	private DialogBox dialogBox;
	
	private GameObject gcChecker;
	private AchievementChecker achievementChecker;
	
	public virtual void Start()
	{
		gcChecker = GameObject.Find("GameCenterChecker");
		achievementChecker = (AchievementChecker)gcChecker.GetComponent(typeof(AchievementChecker));
		npcManager = (NPCManager)GameObject.Find("DataManager").GetComponent(typeof(NPCManager));
		timeManager = (TimeManager)GameObject.FindGameObjectWithTag("TimeManager").GetComponent(typeof(TimeManager));
		dialogBox = (DialogBox)GameObject.Find("DialogBox").GetComponent(typeof(DialogBox));
		NPC npc = (NPC)gameObject.GetComponent(typeof(NPC));
		npcManager.LoadNPC(npc);
		
		// Update snaps back to this orientation whenever the dialog box is not showing.
		startRotation = new Quaternion(transform.rotation.x,transform.rotation.y,transform.rotation.z,transform.rotation.w);
	}
	public virtual void Update()
	{
		if(!dialogBox.dialogEnabled)
			transform.rotation = startRotation;
	}
	public virtual string responseTalk()
	{
		LookAtPlayer();
		string talk;
		// talkTexts is indexed by heart level here, so it needs an entry for each heartValues
		// threshold.
		if(isMeet){
			int idx = getResponseIndex(relationPoint);
			talk = talkTexts[idx];
		}
		else{
			npcManager.SaveRelation((NPC)gameObject.GetComponent(typeof(NPC)));
			talk = firstTalk;
		}
		return talk;
	}
	public virtual string responseTalkTida()
	{
		LookAtPlayer();
		// The index is 0 to 9, so talkTexts must hold at least ten lines on this path.
		int talkIndex = (Random.Range(0,100)%10);
		return talkTexts[talkIndex];
	}
	public virtual string responseThank(string productName)
	{
		LookAtPlayer();
		// This is stamped before the match check, so even an unliked gift uses up today's gift for
		// canGive.
		lastGiveDate = timeManager.AsTimeDate();
		for(int i = 0; i < likeProducts.Count; i++){
			// Names compare case-insensitively, and the first matching entry wins; its thank index
			// picks the line.
			if(productName.ToLower() == likeProducts[i].getProductName().ToLower()){
				UpRelation(productName);
				npcManager.SaveRelation((NPC)gameObject.GetComponent(typeof(NPC)));
				return thankTexts[likeProducts[i].getThankIndex()];
			}
		}
		// Any gift not on the liked list gets the first thank line.
		return thankTexts[0];
	}
	public virtual void UpRelation(string productName)
	{
		for(int i = 0; i < likeProducts.Count; i++){
			// Points are only added while still below maxHeartValue, and the check below caps the total,
			// so it never exceeds the cap. With cap 100, 95 plus a gift worth 10 becomes 100.
			if(productName.ToLower() == likeProducts[i].getProductName().ToLower() && relationPoint < maxHeartValue){
				relationPoint = relationPoint + likeProducts[i].getPoint();
				if(relationPoint >= maxHeartValue){
					relationPoint = maxHeartValue;
					CheckForReportFriendlyAchievement();					
				}
			}
		}
		npcManager.SaveRelation((NPC)gameObject.GetComponent(typeof(NPC)));
	}
	
	/// <summary>
	/// This marks a per-NPC flag only for the three known aName values. The achievement fires once
	/// all three flags are set, which can span sessions because they live in PlayerPrefs.
	/// </summary>
	public virtual void CheckForReportFriendlyAchievement()
	{
		if(aName == "NPC001"){
			PlayerPrefs.SetInt("NPCRelation1",1);
		}else if(aName == "NPC002"){
			PlayerPrefs.SetInt("NPCRelation2",1);
		}else if(aName == "NPC003"){
			PlayerPrefs.SetInt("NPCRelation3",1);
		}

		if(PlayerPrefs.GetInt("NPCRelation1") == 1 
		    && PlayerPrefs.GetInt("NPCRelation2") == 1 
		    && PlayerPrefs.GetInt("NPCRelation3") == 1)
		{
			CheckAndReportAchievement("th.co.dralano.countrylife.friendly");
		}
	}
	
	public virtual void CheckAndReportAchievement(string id)
	{
		// The achievement is reported and posted only for an authenticated player and only if it
		// is not yet completed.
		if(GameCenterBinding.isPlayerAuthenticated())
		{
			if(!achievementChecker.CheckAchievementWasCompleted(id))
			{
				achievementChecker.ReportedAchievement(id);
				achievementChecker.PostAchievementToFB(id);
			}
		}
	}
	
	private int getResponseIndex(int val)
	{
		// Scans the thresholds from highest down and returns the first one reached; with
		// thresholds 0, 30, 60 and 45 points, the result is 1. Below every threshold, or with an
		// empty list, it returns 0.
		for(int i = heartValues.Count-1; i >= 0; i--){
			if(heartValues[i] <= val)
				return i;
		}
		return 0;
	}
	public virtual bool canGive()
	{
		// True only when nothing was given today and the NPC has already been met.
		bool flag = !lastGiveDate.IsEquals(timeManager.AsTimeDate());
		if(flag){
			flag = isMeet;
		}
		return flag;
	}
	public virtual bool canGiveYouItem()
	{
		bool flag = false;
		// Requires the top heart threshold to be reached and no item handed out today; heartValues
		// must not be empty.
		if(relationPoint >= heartValues[heartValues.Count-1] && !lastNPCGiveDate.IsEquals(timeManager.AsTimeDate()))
			flag = true;
		return flag;
	}
	
	public virtual GameObject GiveNPCItem()
	{
		// Recording today's date blocks canGiveYouItem until the date changes.
		lastNPCGiveDate = timeManager.AsTimeDate();
		npcManager.SaveRelation((NPC)gameObject.GetComponent(typeof(NPC)));
		return npcItem;
	}
	
	public virtual void LookAtPlayer()
	{
		// The object named Player is looked up again on each call.
		Quaternion rot = Quaternion.LookRotation(GameObject.Find("Player").transform.position - transform.position);
		// Clearing x and z keeps only the turn about the vertical axis, so the NPC does not tilt
		// toward the player.
		rot.x = 0;
		rot.z = 0;
		transform.rotation = rot;
	}
	
	public virtual string getName()
	{
		return Name;
	}
	
	public virtual int getRelationPoint()
	{
		return relationPoint;
	}
	
	public virtual void setRelationPoint(int RelationPoint)
	{
		relationPoint = RelationPoint;
	}
	
	public virtual TimeDate getLastGiveDate()
	{
		return lastGiveDate;
	}
	public virtual void setLastGiveDate(TimeDate date)
	{
		lastGiveDate = date;
	}
	
	public virtual List<string> getTalkText()
	{
		return talkTexts;
	}
	public virtual void setTalkText(List<string> TalkText)
	{
		talkTexts = TalkText;
	}
	public virtual void setRejectText(string reject)
	{
		rejectText = reject;
	}
	public virtual void addTalkingText(string text)
	{
		talkTexts.Add(text);
	}
	public virtual void addThankText(string text)
	{
		thankTexts.Add(text);
	}
	
	public virtual void addLikeProduct(LikeProduct lp)
	{
		likeProducts.Add(lp);
	}
	public virtual void setLastNPCGiveDate(TimeDate last)
	{
		lastNPCGiveDate = last;
	}
	public virtual TimeDate getLastNPCGiveDate()
	{
		return lastNPCGiveDate;
	}
	
	public virtual void setHeartValues(List<int> val)
	{
		heartValues = val;
	}
	
	public virtual void setNPCItem(GameObject item)
	{
		npcItem = item;
	}
	
	public virtual GameObject getNPCItem()
	{
		return npcItem;
	}
	public virtual void setName(string npcName)
	{
		Name = npcName;
	}
	public virtual void setGiveItemText(string txt)
	{
		giveItemText = txt;
	}
	
	/// <summary>
	/// Like getRejectText and getFirstTalk, this turns the NPC toward the player as a side effect.
	/// </summary>
	public virtual string getGiveItemText()
	{
		LookAtPlayer();
		return giveItemText;
	}
	public virtual string getRejectText()
	{
		LookAtPlayer();
		return rejectText;
	}
	public virtual int getMaxHeartValue()
	{
		return maxHeartValue;
	}
	public virtual void setMaxHeartValue(int val)
	{
		maxHeartValue = val;
	}
	
	public virtual void setFirstTalk(string firstTalk)
	{
		this.firstTalk = firstTalk;
	}
	
	public virtual string getFirstTalk()
	{
		LookAtPlayer();
		return firstTalk;
	}
}
