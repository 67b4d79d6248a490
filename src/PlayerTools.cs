/*
 * The player's bag holds a list of tools and a list of stackable items, drawn by OnGUI in a
 * five-column grid with two side tabs to switch between them. Clicking a slot stores it in
 * tmpIndex and commits it through SetSelectItem as the current tool or current item, which exclude
 * each other, then closes the window. ShowTools resyncs the highlighted slots to that committed
 * choice. SaveTools and LoadTools move the bag, money, water and selection to and from the XML at
 * DataPath.PlayerToolPath. A successful load before Start keeps the default tools from being
 * added.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PlayerTools : MonoBehaviour {

	private Agricultural CurrentTool;
	private int CurrentToolIndex;
	
	
	
	private BagObjectItem CurrentToolItem;
	private int CurrentItemIndex = -1;
	
	public List<Agricultural> ToolsInBag;
	public List<BagObjectItem> ItemInBag;
	private BagObjectItem tmpItemBag;
	
	/// <summary>
	/// In both this and tmpIndex, slot 0 refers to ToolsInBag and slot 1 to ItemInBag, with -1
	/// meaning no entry; tmpIndex is the clicked slot that SetSelectItem commits.
	/// </summary>
	public int[] hoverItem = new int[2];
	public int[] tmpIndex = new int[2];
	/// <summary>
	/// toolMode only says which tab the window shows. isToolsMode says whether the committed choice
	/// is a tool or an item, and changes only when a slot is picked or a save is loaded.
	/// </summary>
	public ToolMode toolMode = ToolMode.Tools;
	public bool isToolsMode = true;

	public GameLibery Libery;
	public ObjectLibery OLibery;

	private string[] ToolsName = new string[]{"None", "Axe", "Hammer", "Sickle", "Hoe", "Watering pot", "Mattock", "Scarecrow", "DogHouse", "WaterShower"};
	public int toolShow = 6;
	public bool showTools = false;

	private bool toolClickable = true;
	private bool toolItemClickable = false;
	[Serializable]
	public enum ToolMode{ 
		Tools,
		ItemTools
		};

	private GUIStyle diableStyle;
	
	
	public GUIStyle AmountStyle;
	public GUIStyle ButtonStyle;
	public GUIStyle HelpStyle;
	public GUIStyle closeStyle;
	
	public Texture2D ButtonImage;
	public Texture2D SelectedImage;
	public Texture2D ToolBg;
	public Texture2D ToolMenuBG;
	public Texture2D ToolSelectedMenuBG;
	public Texture2D ToolItemMenuBG;
	public Texture2D ToolItemSelectedMenuBG;
	public Texture2D HelpButtonInactive;
	
	public int BagSize;
	
	float ratio;
	float widthRes = 1024f;
	float heightRes = 768f;
	float centerX = 0;
	float centerY = 0;
	
	float WindowWidth;
	float WindowHeight;
	
	float BoxWidth;
	
	float BoxPaddingWidth;
	float BoxPaddingHeight;
	
	Vector2 curBoxPosition;
	Vector2[] BoxPosition;
	Vector2[] ToggleButtonPosition = new Vector2[2];
	
	float ToggleWidth;
	float ToggleHeight;
	
	float UpSizeToggle;
	
	Vector2 HelpPos;
	float HelpWidth;
	
	Rect closeBox;

	private float helpCooldown;
	private string message;
	private ToolItemXmlCollection toolXml;
	private string storePath;
	private bool isLoaded;
	private ToolHelp toolHelp;
	public int money = 100;
	private CharacterAction charAct;
	private DialogBox dialogBox;
	private bool selectedTool = true;

	public void  Awake (){
		
		Libery = GameObject.FindGameObjectWithTag("GameLibery").GetComponent(typeof(GameLibery)) as GameLibery;
		OLibery = GameObject.FindGameObjectWithTag("ObjectLibery").GetComponent(typeof(ObjectLibery)) as ObjectLibery;
		
		if(charAct == null)
			charAct = GameObject.Find("Player").GetComponent(typeof(CharacterAction)) as CharacterAction;
		
		dialogBox = GameObject.Find("DialogBox").GetComponent(typeof(DialogBox)) as DialogBox;
		
		//Calculate Position of
		//Window
		
		toolHelp = new ToolHelp();
		toolHelp.Load();
		
		centerX = 0;
		centerY = 0;

		// Layout uses a 768-high reference space centered on the screen, matching the GUI.matrix
		// set in OnGUI. Example: WindowWidth is 691.2, so BoxWidth is about 96.77 and tmpHalfWidth
		// is 5*96.77/2 plus 6.91, about 248.8, which puts the first column's left edge near
		// -248.8.
		WindowWidth = 0.9f*heightRes;
		WindowHeight = 0.9f*heightRes;
		
		BoxWidth = 0.14f*WindowWidth;
		BoxPaddingWidth = 0*WindowWidth;
		BoxPaddingHeight = 0*WindowWidth;
		
		
		
		float tmpHalfWidth = (BoxWidth*5)+(BoxPaddingWidth*5);
		tmpHalfWidth /= 2;
		
		float toggleStartPaddingX = (WindowWidth*0.01f);
		tmpHalfWidth += toggleStartPaddingX;
		
	
		
		
		float StartPaddingY = (WindowHeight*0.01f);
		
		float halfHeight2box = (WindowHeight*0.251f); 
				
		ToggleWidth = 0.077f*WindowWidth;
		ToggleHeight = ToggleWidth*4.0f;
		UpSizeToggle = 35;
		
		

		
		curBoxPosition  =new Vector2((centerX-(tmpHalfWidth)), 
		(centerY-((WindowHeight/2))+(WindowHeight*0.28f))
		);
		
		// BoxPosition is sized from BagSize as it stands in Awake, and the grid loops in OnGUI
		// index it by list position, so both lists must stay within that count.
		BoxPosition = new Vector2[BagSize];
		
		closeBox = new Rect((WindowWidth/2)-148, -(WindowHeight/2)+48,64,64);
		
		HelpWidth = 0.1f*WindowWidth;
		
		HelpPos = new Vector2(-(WindowWidth/2)*0.68f ,-(WindowWidth/2)*0.83f );

		
		//Calculate BoxPosition
		for(var i=0; i<ToggleButtonPosition.Length;i++)
		{
			ToggleButtonPosition[i] = new Vector2(
			centerX-tmpHalfWidth-StartPaddingY-ToggleWidth,
			centerY-halfHeight2box+(ToggleHeight*i)
			);
		}
		
		// The grid fills row by row. After every fifth box, when (j+1)%5 == 0, x returns to the
		// left edge and y moves down one box, so j=5 starts the second row.
		for(var j =0; j<BagSize; j++)
		{
			BoxPosition[j] = new Vector2(curBoxPosition.x,curBoxPosition.y);
		
			if((j+1)%5 != 0)
				curBoxPosition.x = curBoxPosition.x+(BoxPaddingWidth+BoxWidth);
			else{
				curBoxPosition.x = centerX-(tmpHalfWidth);
				curBoxPosition.y = curBoxPosition.y+(BoxWidth+BoxPaddingHeight);
				
			}
		}
		
		
		// Disabled buttons keep the normal padding but have no background, so icons stay in place
		// while a dialog is open.
		diableStyle = new GUIStyle();
		diableStyle.padding = this.ButtonStyle.padding;
		
		tmpIndex = new int[2];
		tmpIndex[0] = 0;
		hoverItem[0] = 0;
		
		tmpIndex[1] = -1;
		hoverItem[1] = -1;
		
	}

	public void  Start (){

		// Defaults are added only when LoadTools has not already filled the bag. They go straight
		// into ToolsInBag without the BagSize check, followed by one CornSeed stack.
		if(isLoaded == false)
		{
		for(var k=0; k<7;k++){
			ToolsInBag.Add( new Agricultural(k, 1, ToolsName[k]) );
				
		}
		
		
		
		AddTool(new BagObjectItem(1,GameLibery.ObjectType.Seed, GameLibery.PlantType.Annual,10,"CornSeed"));
		}
		
	}

	public void  OnGUI (){
		
		//Matrix Control
		ratio = Screen.height / (768.0f);
		GUI.matrix = Matrix4x4.TRS (new Vector3(Screen.width/2, Screen.height/2, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1));
		
	
		
		if(showTools){
			
	
			GUI.DrawTexture(new Rect(centerX-WindowWidth/2, centerY-WindowHeight/2, WindowWidth, WindowHeight), ToolBg);
			
			
			// Closing sets the tab highlight back to the committed mode, since the tabs may have
			// been switched without picking a slot.
			if(GUI.Button(closeBox, string.Empty, closeStyle))
			{
			  	showTools = false;
				
				if(isToolsMode)
					selectedTool = true;
				else
					selectedTool = false;
				
			}
			

			
			for (var i = 0; i< BagSize; i++)
			{
				
				if(toolMode == ToolMode.Tools)
				{
					if(i==hoverItem[0] )
						GUI.DrawTexture(new Rect(BoxPosition[i].x, BoxPosition[i].y, BoxWidth, BoxWidth), SelectedImage);
					else
						GUI.DrawTexture(new Rect(BoxPosition[i].x, BoxPosition[i].y, BoxWidth, BoxWidth), ButtonImage);
				
				}else
				{
					if(i==hoverItem[1])
						GUI.DrawTexture(new Rect(BoxPosition[i].x, BoxPosition[i].y, BoxWidth, BoxWidth), SelectedImage);
					else
						GUI.DrawTexture(new Rect(BoxPosition[i].x, BoxPosition[i].y, BoxWidth, BoxWidth), ButtonImage);
				
				}
				
				
			}
			
			
			
			
			
			
			if(toolMode == ToolMode.Tools)
			{
			    for(var j=0; j<ToolsInBag.Count; j++)
			    {
					// Clicks are ignored while a dialog is open. A click commits the tool, closes
					// the window and sets getSelectedTools on the character.
					if(GUI.Button(new Rect(BoxPosition[j].x, BoxPosition[j].y, BoxWidth, BoxWidth), Libery.ToolImages[ToolsInBag[j].ImageIndex] , !dialogBox.dialogEnabled?this.ButtonStyle:diableStyle))
					{
						if(!dialogBox.dialogEnabled){
						isToolsMode = true;
						
						tmpIndex[0] = j;
						hoverItem[0] = j;
						
						SetSelectItem();
						showTools = false;
						
						charAct.getSelectedTools = true;
						}
					}
			    	
			    }
			
			}else
			{
				for(var k=0; k < ItemInBag.Count; k++)
				{
					
					if(GUI.Button(new Rect(BoxPosition[k].x, BoxPosition[k].y, BoxWidth, BoxWidth), ItemInBag[k].GetImage() ,!dialogBox.dialogEnabled?this.ButtonStyle:diableStyle))
					{
						
						if(!dialogBox.dialogEnabled){
						isToolsMode = false;
						
						tmpIndex[1] = k;
						hoverItem[1] = tmpIndex[1];
						
						SetSelectItem();
						
						
						showTools = false;
						
						charAct.getSelectedTools = true;
						}
					}
					
					GUI.Label(new Rect(BoxPosition[k].x, BoxPosition[k].y, BoxWidth, BoxWidth), "" + ItemInBag[k].amount,AmountStyle);
				}
				
			}
			
			GUI.DrawTexture(new Rect(ToggleButtonPosition[0].x, ToggleButtonPosition[0].y,ToggleWidth, ToggleHeight), selectedTool?ToolSelectedMenuBG:ToolMenuBG);
			GUI.DrawTexture(new Rect(ToggleButtonPosition[1].x, ToggleButtonPosition[1].y,ToggleWidth, ToggleHeight), selectedTool?ToolItemMenuBG:ToolItemSelectedMenuBG);
			
			
		
			// Invisible toggles, widened to the left by UpSizeToggle, act as the tab buttons. They
			// change only toolMode and selectedTool, not the committed selection.
			if(GUI.Toggle(new Rect(ToggleButtonPosition[0].x-UpSizeToggle, ToggleButtonPosition[0].y,ToggleWidth+UpSizeToggle, ToggleHeight), selectedTool,  string.Empty, new GUIStyle()))
			{
				toolMode = ToolMode.Tools;
				
				selectedTool = true;
			}
			if(GUI.Toggle(new Rect(ToggleButtonPosition[1].x-UpSizeToggle, ToggleButtonPosition[1].y,ToggleWidth+UpSizeToggle, ToggleHeight), !selectedTool,  string.Empty, new GUIStyle()))
			{
				toolMode = ToolMode.ItemTools;
			 	
				selectedTool = false;
			}
	
		}

	}

	/// <summary>
	/// Resets highlights and pending indexes to the committed tool and item, so the window opens on
	/// what is actually in hand.
	/// </summary>
	public void  ShowTools ( bool show  )
	{
		showTools = show;
		
		
		
		hoverItem[0] = CurrentToolIndex;
		hoverItem[1] = CurrentItemIndex;
		
		if(tmpIndex[0] != CurrentToolIndex)
			tmpIndex[0] = CurrentToolIndex;
		
		if(tmpIndex[1] != CurrentItemIndex)
			tmpIndex[1] = CurrentItemIndex;

	}

	/// <summary>
	/// Does nothing while a dialog is open. For a tool, the help entry found by tool name holds
	/// text that int.Parse turns into the localization index, so non-numeric text throws. For an
	/// item, the seed prefab at the item's ImageIndex supplies the message.
	/// </summary>
	public void ShowHelp(){
		
			if(!dialogBox.dialogEnabled){
				ToolHelpMessage msg = null;
			
				
				if(isToolsMode && (tmpIndex[0] != -1)){
					
					//ShowToolsHelp
					msg = toolHelp.GetToolHelp( ToolsInBag[tmpIndex[0]].Name);
					message =  Localization.getString("tool",  msg.getName() , int.Parse( msg.getMessage()) );
					
					dialogBox.SetTextOnDialog(message,0);
					dialogBox.dialogEnabled = true;
				}else if( !isToolsMode  && (tmpIndex[1] != -1)){
					
					
					BagObjectItem item = ItemInBag[ tmpIndex[1] ];
					
					Seed seed = OLibery.getObject(item.ImageIndex, GameLibery.ObjectType.Seed).GetComponent(typeof(Seed)) as Seed;
		
					string seedMessage = Seed.createSeedMessage(seed);
					
					dialogBox.SetTextOnDialog(seedMessage,0);
					
					
					dialogBox.dialogEnabled = true;
				}
			}
	}

	/// <summary>
	/// Refuses and returns false once the tools list holds BagSize entries.
	/// </summary>
	public bool  AddTool ( Agricultural tool  ){
		if( ToolsInBag.Count < BagSize)
		{
			ToolsInBag.Add(tool);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The name match ignores case. After a removal the pending tool index resets to the first tool
	/// and SetSelectItem runs, which commits it only in tools mode.
	/// </summary>
	public void RemoveTool(string toolName){
		for(var i=0; i<ToolsInBag.Count; i++)
		{
			if(ToolsInBag[i].Name.ToLower() == toolName.ToLower() )
			{
				ToolsInBag.RemoveAt(i);
				
				tmpIndex[0] = 0;
				
				SetSelectItem();
			}
		}
	}
	
	public bool  AddTool ( BagObjectItem item  ){
	
		if( ItemInBag.Count < BagSize)
		{
			ItemInBag.Add(item);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The name match is case-sensitive. The committed index keeps pointing at the same stack: with
	/// current index 3, removing index 1 makes it 2, and removing the current stack clears it to
	/// -1.
	/// </summary>
	public void RemoveItem(string itemName){
		for(var i=0; i<ItemInBag.Count; i++)
		{
			if(ItemInBag[i].Name == itemName)
			{
				ItemInBag.RemoveAt(i);
				
				if(i == CurrentItemIndex)
				{
					CurrentToolItem = null;
					CurrentItemIndex = -1;
				}
				else if(i < CurrentItemIndex)
					CurrentItemIndex--;
				tmpIndex[1] = hoverItem[1] = CurrentItemIndex;
			}
		}
	}

	/// <summary>
	/// Allowed when there is room or a stack of the same name exists. An existing stack grows by
	/// itemAmount and the passed item is dropped, so 10 CornSeed plus 5 gives 15. Otherwise the
	/// item is appended with its own amount.
	/// </summary>
	public bool  AddTool ( BagObjectItem item, int itemAmount  ){
		
		
		if( ItemInBag.Count < BagSize || ItemInBag.Exists(b => b.GetName() == item.Name))
		{
			
			bool should_be_break = false;
			for(var i=0; i<ItemInBag.Count; i++)
			{
				Debug.Log(ItemInBag[i].GetName());
				if(item.Name == ItemInBag[i].GetName() )
				{
					
					int tmpVal = ItemInBag[i].GetAmount();
					ItemInBag[i].SetAmount(tmpVal+itemAmount);
					should_be_break = true;
					break;
					
				}
				
			}
			
			if(!should_be_break)
				ItemInBag.Add(item);
			
			
			return true;
		}
		return false;
		
		
		
		
	}
	
	/// <summary>
	/// Works only in item mode: it removes the stack at the pending item index and clears both the
	/// current tool and the current item. In tools mode it only logs an error.
	/// </summary>
	public void RemoveSelectItem(){
		
		if(!isToolsMode)
		{
			for(var i=0; i<ItemInBag.Count; i++)
			{
				if(i==tmpIndex[1])
				{
					CurrentTool = null;
					ItemInBag.RemoveAt(i);
					
					tmpItemBag = null;
					CurrentToolItem = null;
					
					
					
					CurrentItemIndex = -1;
					tmpIndex[1] = -1;
					
					break;
				}
			}
		}else
		{
			Debug.LogError("No item is select.");
		}
	}

	/// <summary>
	/// Commits the pending index for the active mode; in item mode nothing happens while no item is
	/// pending (-1).
	/// </summary>
	public void  SetSelectItem (){
		
		if(isToolsMode)
		{
			//SET SELECT TOOL
			SetCurrectTool(tmpIndex[0]);
		}else if(tmpIndex[1] != -1){
			//SET SELECT ITEM
			SetCurrectItem(tmpIndex[1]);
		}
	}
	
	public int GetCurrentTool(){
		return CurrentToolIndex;
	}
	
	public BagObjectItem GetCurrentItem(){
		return CurrentToolItem;
	}
	
	public int GetCurrentItemIndex(){
		return CurrentItemIndex; 
	}

	public Agricultural GetCurrentToolObject(){
		return ToolsInBag[GetCurrentTool()];
	}

	/// <summary>
	/// Selecting a tool clears the item selection and its highlight, and SetCurrectItem does the
	/// reverse, so at most one of them is current.
	/// </summary>
	public void SetCurrectTool(int index){
		CurrentTool = ToolsInBag[index];
		CurrentToolIndex = index;
		
		hoverItem[0] = index;
		hoverItem[1] = -1;
		
		
		
		CurrentToolItem = null;
		CurrentItemIndex = -1;
		
	}
	
	public void SetCurrectItem(int index){
		
		CurrentToolItem = ItemInBag[index];
		CurrentItemIndex = index;
		
		hoverItem[1] = index;
		
		CurrentTool = null;
		CurrentToolIndex = -1;
		hoverItem[0] = -1;
		
	}

	public void AdjustMoney(int val){
		money+=val;
	}

	/// <summary>
	/// Creates the XML holder on first use; LoadTools needs it because ReadBagItemData is called on
	/// an existing instance.
	/// </summary>
	private void SetLoadAttribute(){
		storePath = DataPath.PlayerToolPath;
		if(toolXml == null)
			toolXml = new ToolItemXmlCollection();
	}

	/// <summary>
	/// Writes a fresh snapshot of bag size, selection indexes, tab, the character's water, money,
	/// tools and items to the player tool path.
	/// </summary>
	public void SaveTools(){
		SetLoadAttribute();
		
		storePath = DataPath.PlayerToolPath;
		toolXml = new ToolItemXmlCollection();
		
		toolXml.bagSize = BagSize;
		
		toolXml.CurrentToolIndex = CurrentToolIndex;
		toolXml.CurrentItemIndex =  CurrentItemIndex; 
		toolXml.toolMode = toolMode;
		
		
		toolXml.water= charAct.getWater();
		
		toolXml.money = money;
		
		toolXml.BagTools = new List<AgriculturalXml>();
		for(var i=0; i<ToolsInBag.Count; i++)
		{
			toolXml.BagTools.Add( new AgriculturalXml(ToolsInBag[i]) );
		}
		
		toolXml.BagItems = new List<BagObjectItemXml>();
		for(var i=0; i<ItemInBag.Count; i++)
		{
			toolXml.BagItems.Add( new BagObjectItemXml(ItemInBag[i]) );
		}
		
		
		
		toolXml.SaveBagItemData(storePath);
		
	}

	/// <summary>
	/// Tools and items are re-added through AddTool, so they are appended after any current list
	/// contents and capped by the loaded BagSize. Setting isLoaded makes Start skip the defaults,
	/// so this must run before Start. Any exception is logged and returns false.
	/// </summary>
	public bool  LoadTools (){
		SetLoadAttribute();
		
		try{
			storePath = DataPath.PlayerToolPath;
		
			toolXml = toolXml.ReadBagItemData(storePath);
			
			if(toolXml != null)
			{
				BagSize = toolXml.bagSize;
				
				CurrentToolIndex = toolXml.CurrentToolIndex;
				CurrentItemIndex = toolXml.CurrentItemIndex; 
				toolMode = toolXml.toolMode;
				
				charAct = GameObject.Find("Player").GetComponent(typeof(CharacterAction)) as CharacterAction;
				charAct.setWater(toolXml.water);
				
				
				if(toolXml.toolMode == ToolMode.Tools)
				{
					isToolsMode = true;
					selectedTool = true;
				}else
				{
					isToolsMode = false;
					selectedTool = false;
				}
				
				money = toolXml.money;
				
				for(var i=0; i < toolXml.BagTools.Count; i++)
				{
					Agricultural tmp = AgriculturalXml.CreateAgricultural(toolXml.BagTools[i]);
					
					AddTool(tmp);
					
				}
				
				
				for(var i=0; i < toolXml.BagItems.Count; i++)
				{
					BagObjectItem tmp = BagObjectItemXml.CreateBagObjectItem(toolXml.BagItems[i]);
					
					AddTool(tmp);
					
				}
				
				
				
				isLoaded = true;
				return true;
			}
			
			return false;
		}catch(Exception e)
		{
			Debug.LogError(e.Message);
			return false;
		}
		
	}

	public ToolItemXmlCollection GetToolCollection(){
		return toolXml;
	}

}
