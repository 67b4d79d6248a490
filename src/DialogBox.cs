/*
 * Queues dialog notifications by priority and draws the front entry in a box scaled to the screen
 * width. The box shows one confirm button, or cancel and end-day buttons when skip-day mode is
 * set. Each frame, Update copies the head entry's text into dialog. When the queue is empty,
 * Update disables the box, hides the portrait and heart level, and turns showGUI back on. Pressing
 * a button in OnGUI removes the head entry, so the next Update shows the entry after it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class DialogBox : MonoBehaviour
{
    public virtual void Main(){
	}
    public bool dialogEnabled;
    public Texture2D bg;
    public GUIStyle dialogStyle,buttonStyle,buttonCancelStyle,buttonYesStyle,buttonNoStyle,buttonConfirm;
	public Texture2D[] heart;
	public Texture2D[] NPC;
	public GUIStyle npcNameStyle;
    float ratio;
    Rect bgBox = new Rect();
    Rect box = new Rect();
    Rect button = new Rect();
    Rect button2 = new Rect();
	Rect heartBox = new Rect();
	Rect npcBox = new Rect();
	Rect npcNameBox = new Rect();
    string dialog;
    bool showGUI;
    private DialogNotification dialogObj;
	List<DialogNotification> listDialog = new List<DialogNotification>();
	bool showHeartLevel;
	int heartLevel;
	bool skipDay;
	TimeManager timeManager;
	bool showNPC;
	int NPCNum;
	public virtual void Start () {
		timeManager = (TimeManager)GameObject.Find("Time").GetComponent(typeof(TimeManager)); 
        dialogEnabled = false;
        // The layout is authored for a 768-unit-wide screen; on a 1536-pixel-wide screen ratio is
        // 2, which doubles every rect drawn in OnGUI.
        ratio = Screen.width * 1.0f / 768;
        bgBox.width = 716.8f;
        bgBox.height = 192;
        // Rects use coordinates relative to the bottom-centre origin set by GUI.matrix in OnGUI,
        // so a negative half-width centres the box horizontally.
        bgBox.x = -(bgBox.width / 2);
        
        box.width = 563.2f;
        box.height = 153.6f;
        box.x = -(box.width / 2);
        
        // The value is -204, so the background's bottom edge sits 12 units above the bottom of the
        // screen.
        bgBox.y = -bgBox.height-12;
        box.y = -bgBox.height+36;

        button.width = 100;
        button.height = 48;
        // This gives 234.4 (-358.4 + 716.8 - 100 - 24), right-aligning the button 24 units inside
        // the background.
        button.x = bgBox.x + bgBox.width - button.width - 24;
        button.y = bgBox.y + bgBox.height - button.height - 24; 
       
        button2.width = 100;
        button2.height = 48;
        // This sits 124 units left of the first button, leaving a 24-unit gap between the two
        // 100-wide buttons.
        button2.x = bgBox.x + bgBox.width - button2.width - 148;
        button2.y = bgBox.y + bgBox.height - button2.height - 24; 
		
		heartBox.width = 64;
		heartBox.height = 64;
		heartBox.x = -(bgBox.width / 2)+210;
		heartBox.y = -bgBox.height - 64;
		
		// The portrait sits above the background's left side, and the name label overlaps the
		// bottom 42 units of the portrait.
		npcBox = new Rect(-(bgBox.width / 2)+20, -bgBox.height - 210, 220, 220);
		npcNameBox = new Rect(npcBox.x,npcBox.y+npcBox.height-42,200,64);
    }
    public virtual void Update()
    {
		if(dialogEnabled){
			if(listDialog.Count > 0)
				dialog = listDialog[0].dialog;
			else
				dialogEnabled = false;
		}
		else
			dialog = string.Empty;
		// Runs every frame while the queue is empty, so these flags keep being reset until a new
		// entry arrives.
		if(listDialog.Count <= 0){
			dialogEnabled = false;
			if(showHeartLevel)
			 	showHeartLevel = false;
			setShowNPC(false);
			SetShowGUI(true);
		}
    }
    public virtual void OnGUI()
    {
        if (dialogEnabled&&dialog!=string.Empty)
        {
            // Moves the origin to the bottom-centre of the screen and scales by ratio, so the
            // fixed rects from Start fit any width.
            GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2, Screen.height, 0), Quaternion.identity, new Vector3(ratio, ratio, 1));
            GUI.DrawTexture(bgBox, bg);
            GUI.Label(box, dialog, dialogStyle);
            if(!skipDay){
	            if (GUI.Button(button, string.Empty, buttonStyle))
	            {
					// Dropping the head entry advances the queue, and Update picks up the next
					// entry's text on the following frame.
					listDialog.RemoveAt(0);
	            }
			}
			else{
	            // Cancel closes the box without ending the day; remaining entries stay queued but
	            // are hidden until dialogEnabled is set again.
	            if (GUI.Button(button, string.Empty, buttonCancelStyle)){
					dialogEnabled = false;
					SetShowGUI(true);
					skipDay = false;
					listDialog.RemoveAt(0);
				}
	            if (GUI.Button(button2, string.Empty, buttonStyle))
	            {
					skipDay = false;
					// Confirm in skip-day mode asks TimeManager to end the day and keeps the box
					// open for any remaining entries.
					timeManager.setEndDay(true);
					listDialog.RemoveAt(0);
	            }
			}
			if(showNPC)
			{	
				GUI.DrawTexture(npcBox, NPC[NPCNum]);
				Debug.Log(Localization.getString("NpcName","name",NPCNum));
				GUI.Label(npcNameBox,Localization.getString("NpcName","name",NPCNum),npcNameStyle);
			}
			if(showHeartLevel){
				// Integer division makes each texture cover five levels; for example, level 12
				// selects heart[2].
				GUI.DrawTexture(heartBox,heart[heartLevel/5]);
			}
        }
    }

	/// <summary>
	/// Removes entries whose text is empty; decrementing i re-checks the element that shifted into
	/// the removed slot.
	/// </summary>
	public virtual void CheckBlankDialog(){
		for(int i = 0;i<listDialog.Count; i++){
			if(listDialog[i].dialog==string.Empty){
				listDialog.RemoveAt(i);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Keeps the list in descending priority. A higher-priority entry goes before the first lower
	/// one. An equal-priority entry goes just after the first matching one. An entry lower than all
	/// others is appended at the end. For example, adding 3 to [5,3,1] gives [5,3,3,1], and adding
	/// 4 gives [5,4,3,1].
	/// </summary>
	public virtual void AddDialog(DialogNotification aDialog){
		bool flag = false;
		if(listDialog.Count>0){
			for(int i = 0;i<listDialog.Count;i++){
			    if (aDialog.priority > listDialog[i].priority){
					listDialog.Insert(i, aDialog);
					aDialog = null;
					flag = true;
					break;
				}else if(aDialog.priority == listDialog[i].priority){
					listDialog.Insert(i+1, aDialog);
					aDialog = null;
					flag = true;
					break;
				}
			}
			if(!flag){
				listDialog.Add(aDialog);
				aDialog = null;
				flag = true;	
			}
		}else{
			listDialog.Add(aDialog);
			aDialog = null;
		}
	}

    /// <summary>
    /// The new notification is also kept in dialogObj before being queued in priority order.
    /// </summary>
    public virtual void SetTextOnDialog(string text, int prority)
    {
        dialogObj = new DialogNotification(text, prority);
		AddDialog(dialogObj);
    }

    public virtual string GetTextDialog()
    {
        return dialog;
    }

    public virtual void SetShowGUI(bool flag)
    {
        showGUI = flag;
    }

    public virtual bool GetShowGUI()
    {
        return showGUI;
    }
	
	public virtual void SetShowHeartLevel(bool flag)
	{
		showHeartLevel = flag;
	}
	
	public virtual void SetHeartLevel(int level)
	{
		heartLevel = level;
	}
	
	public virtual void SetSkipDay(bool flag)
	{
		skipDay = flag;
	}
	
	public virtual bool GetSkipDay()
	{
		return skipDay;
	}
	
    /// <summary>
    /// Returns the live queue rather than a copy, so any changes a caller makes alter what is
    /// displayed.
    /// </summary>
    public virtual List<DialogNotification> getDialogList()
    {
        return listDialog;
    }

	public virtual void setShowNPC(bool flag){
		showNPC = flag;
	}
	
	public virtual void setNpcNum(int num){
		NPCNum = num;
	}
}
