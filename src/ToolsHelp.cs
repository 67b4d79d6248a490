/*
 * Shows a help panel for whatever is in the player's hand, drawn while isEnabled is true. Update
 * builds the message once per opening, guarded by setText, from the tool help table or the seed's
 * description. OnGUI draws the panel, the matching detail image and the text. Its close button
 * clears both flags, so the next opening rebuilds the text.
 */
using UnityEngine;

using System;

[Serializable]
public class ToolsHelp : MonoBehaviour {

	public Texture2D img;
	public Texture2D bg;
	public Texture2D bgDetail;
	public Texture2D frameImg;
	
	public GUIStyle detailStyle;
	public GUIStyle buttonStyle;
	
	float ratio;
	
	private Rect mainBox;
	private Rect imgBox; 
	private Rect imgFrameBox;
	private Rect detailBox;
	private Rect buttonBox;
	
	public bool isEnabled = false;
	
	public GameLibery Libery;
	public ObjectLibery OLibery;
	private PlayerTools playerTools;
	
	private ToolHelp toolHelp;
	private string message;
	
	private bool setText;
	
	
	public void Awake ()
	{
		
		Libery = GameObject.FindGameObjectWithTag("GameLibery").GetComponent(typeof(GameLibery)) as GameLibery;
		OLibery = GameObject.FindGameObjectWithTag("ObjectLibery").GetComponent(typeof(ObjectLibery)) as ObjectLibery;
		
		playerTools = GameObject.Find("PlayerTools").GetComponent(typeof(PlayerTools)) as PlayerTools;
		
		toolHelp = new ToolHelp();
		toolHelp.Load();
		
		
		
	}

	public void Start ()
	{
		// The rectangles are in the same 768-high, screen-centered reference space as PlayerTools;
		// ratio is computed once here, not on each call.
		ratio = Screen.height / (768.0f);
		
		//Calculate Position
		mainBox = new Rect(-0.45f*768, -0.45f*768, 0.9f*768, 0.9f*768);
		
		imgBox = new Rect(-301.6f, -301.6f, 120, 120);
		imgFrameBox = new Rect(-305.6f, -305.6f, 128, 128);
		
		detailBox = new Rect(-315f, -177.6f, 630f, 383.2f);
		buttonBox = new Rect(105.6f, 235.6f, 200f, 80f);
		
		
		
	}


	public void OnGUI()
	{
		
		
		if(isEnabled)
		{
			
			//Matrix Control
			GUI.matrix = Matrix4x4.TRS (new Vector3(Screen.width/2f, Screen.height/2f, 0), Quaternion.identity, new Vector3 (ratio, ratio, 1));
		
			GUI.DrawTexture(mainBox, bg);
			GUI.DrawTexture(detailBox, bgDetail);
			
			
			if(playerTools.isToolsMode)
			{
				// The first seven tools use the detail image at their own index, and -1 falls back
				// to 0. Later tools get image 7 for Scarecrow and 8 for DogHouse, and any other
				// name draws no image.
				if(playerTools.GetCurrentTool() < 7)
					GUI.DrawTexture(imgBox, playerTools.Libery.ToolDetailImages[(playerTools.GetCurrentTool() != -1) ? playerTools.GetCurrentTool() : 0]);
				else{
					if( playerTools.GetCurrentToolObject().GetName() == "Scarecrow")
						GUI.DrawTexture(imgBox, playerTools.Libery.ToolDetailImages[7]);
					if( playerTools.GetCurrentToolObject().GetName() == "DogHouse")
						GUI.DrawTexture(imgBox, playerTools.Libery.ToolDetailImages[8]);
				}
			}else if(playerTools.GetCurrentItemIndex() != -1){
				// Items use the seed detail image at the stack's ImageIndex.
				GUI.DrawTexture(imgBox, playerTools.Libery.SeedDetailImages[playerTools.ItemInBag[playerTools.GetCurrentItemIndex()].ImageIndex]);
			}
			
		
			GUI.DrawTexture(imgFrameBox, frameImg);
				
			
			
			
			GUI.Label(detailBox, message, detailStyle);
			
			
			if(GUI.Button(buttonBox, string.Empty, buttonStyle))
			{
				isEnabled = false;
				setText = false;
			}
		}
	}

	public void Update ()
	{
		if(isEnabled && !setText)
		{
			//SETTTEXT
			ToolHelpMessage msg = null;
			// These are the same cases as the image choice in OnGUI, and the help entry's message
			// must be integer text for int.Parse. For Scarecrow and DogHouse the localization name
			// is fixed rather than taken from the entry.
			if(playerTools.isToolsMode && (playerTools.GetCurrentTool() != -1) && playerTools.GetCurrentTool() < 7){
				
				//ShowToolsHelp
				msg = toolHelp.GetToolHelp( playerTools.ToolsInBag[ playerTools.GetCurrentTool() ].Name);
				message =  Localization.getString("tool",  msg.getName() , int.Parse( msg.getMessage()) );
				
				
			}else if( playerTools.isToolsMode == true && playerTools.GetCurrentTool() >= 7)
			{
				if( playerTools.GetCurrentToolObject().GetName() == "Scarecrow"){
					//ShowToolsHelp
					msg = toolHelp.GetToolHelp( playerTools.ToolsInBag[playerTools.GetCurrentTool() ].Name);
					message =  Localization.getString("tool",  "Scarecrow" , int.Parse( msg.getMessage()) );
				}
				
				if( playerTools.GetCurrentToolObject().GetName() == "DogHouse"){
					//ShowToolsHelp
					msg = toolHelp.GetToolHelp( playerTools.ToolsInBag[playerTools.GetCurrentTool() ].Name);
					message =  Localization.getString("tool",  "DogHouse" , int.Parse( msg.getMessage()) );
				}
			}
			
			
			else if( ( playerTools.isToolsMode == false && playerTools.GetCurrentItemIndex() != -1) ){
				
				
				
				BagObjectItem item = playerTools.ItemInBag[ playerTools.GetCurrentItemIndex() ];
				
				Seed seed = OLibery.getObject(item.ImageIndex, GameLibery.ObjectType.Seed).GetComponent(typeof(Seed)) as Seed;
				message = Seed.createSeedMessage(seed);
				
				
			}
			// Set even when no case matched, so the text stays as it was until the panel is
			// closed.
			setText = true;
		}
		
	}
}
