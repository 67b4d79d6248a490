/*
 * Holds the game's file and resource locations. Fields with fixed values are relative resource
 * paths, such as the one ToolHelp passes to Resources.Load. The other fields stay null until
 * SetDataPath fills them with absolute paths under Application.persistentDataPath and creates the
 * save folders. SetDataPath then sets isLoaded, so callers can check it before using the save
 * paths.
 */
using UnityEngine;
using System;
using System.Timers;


public static class DataPath
{	
	[NonSerialized]
	public static string PathHeader;
	[NonSerialized]
	public static string ToolHelpPath = "XML/GameSetting/ToolHelpText";
	[NonSerialized]
	public static string StatMapPath = "XML/GameSetting/ObjectStat";
	[NonSerialized]
	public static string LandIDMappingPath = "XML/GameSetting/LandIDMapping";
	[NonSerialized]
	public static string TimePath;
	[NonSerialized]
	public static string FarmPath;
	[NonSerialized]
	public static string ForestPath;
	[NonSerialized]
	public static string ForestStatPath = "XML/GameSetting/ForestStat";
	[NonSerialized]
	public static string PlayerBagPath;
	[NonSerialized]
	public static string PlayerToolPath;
	[NonSerialized]
	public static string WarehousePath;
	[NonSerialized]
	public static string PlayerOrderPath;
	[NonSerialized]
	public static string ShopToolDataPath;
	[NonSerialized]
	public static string StoryEventPath = "XML/GameSetting/StoryEvents";
	/// <summary>
	/// Ends in a slash, so it names a folder of images rather than a single resource.
	/// </summary>
	[NonSerialized]
	public static string StoryEventImagePath = "Images/Story/";
	[NonSerialized]
	public static string RelationPath;
	[NonSerialized]
	public static string GiftItemPath;
	[NonSerialized]
	public static string EndGameConditionPath = "XML/GameSetting/EndGameCondition";
	[NonSerialized]
	public static string EndGameImagesPath = "Images/EndGame/";
	[NonSerialized]
	public static string EndGameImageMappingPath = "XML/GameSetting/EndGameStory";
	[NonSerialized]
	public static string OrdersPath = "XML/GameSetting/Orders";
	[NonSerialized]
	public static string OrderMessagePath = "XML/GameSetting/OrderMessage";
	[NonSerialized]
	public static string NPCDataPath = "XML/GameSetting/NPCData";
	[NonSerialized]
	public static string LostEventPath = "XML/GameSetting/LostEventSetting";
	[NonSerialized]
	public static string GiftListMailPath;
	[NonSerialized]
	public static string MineLandPath;
	/// <summary>
	/// This path and MailBoxPath end in an underscore, so each is a prefix rather than a complete
	/// resource name.
	/// </summary>
	[NonSerialized]
	public static string LanguageTextPath = "XML/GameSetting/Lang/Language_";
	[NonSerialized]
	public static string MailBoxPath = "XML/GameSetting/Lang/MailBox_" ;
	
	[NonSerialized]
	public static string FriendMetPath;
	[NonSerialized]
	public static string FriendXmlStorePath;
	[NonSerialized]
	public static string FriendXMLHeader;
	
	[NonSerialized]
	public static	bool isLoaded = false;

	public static void SetDataPath () {	
		// The nested checks run only when Resources is missing. If Resources already exists, XML
		// and FriendXML are neither checked nor created here. CreateDirectory also creates any
		// missing parent folders.
		if(!System.IO.Directory.Exists(Application.persistentDataPath + "/Resources")) {
			System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Resources");

			if(!System.IO.Directory.Exists(Application.persistentDataPath + "/Resources/XML"))
				{
				System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Resources/XML");
			
				if(!System.IO.Directory.Exists(Application.persistentDataPath + "/Resources/XML/FriendXML/"))
					System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Resources/XML/FriendXML/");
				}
			}
		FriendXMLHeader = Application.persistentDataPath + "/Resources/XML/FriendXML/";
		PathHeader = Application.persistentDataPath + "/Resources/XML/";
		TimePath = Application.persistentDataPath + "/Resources/XML/TimeManager.xml";
		// FarmPath and ForestPath are folder prefixes that equal PathHeader, not file names.
		FarmPath = Application.persistentDataPath + "/Resources/XML/";	
		ForestPath = Application.persistentDataPath + "/Resources/XML/";
		PlayerBagPath = Application.persistentDataPath + "/Resources/XML/PlayerBag.xml";
		PlayerToolPath = Application.persistentDataPath + "/Resources/XML/PlayerTools.xml";
		WarehousePath = Application.persistentDataPath + "/Resources/XML/WarehouseItem.xml";
		PlayerOrderPath = Application.persistentDataPath + "/Resources/XML/PlayerOrders.xml";
		ShopToolDataPath = Application.persistentDataPath + "/Resources/XML/ShopToolDataPath.xml";
		RelationPath = Application.persistentDataPath + "/Resources/XML/NPCRelation.xml";
		GiftItemPath = Application.persistentDataPath + "/Resources/XML/GiftItem.xml";
		GiftListMailPath = Application.persistentDataPath + "/Resources/XML/GiftListMail.xml";
		MineLandPath = Application.persistentDataPath + "/Resources/XML/MineLand.xml";
		// This file is under Resources/TXT, and SetDataPath does not create that folder.
		FriendMetPath = Application.persistentDataPath + "/Resources/TXT/FriendMet.txt";
		FriendXmlStorePath = Application.persistentDataPath + "/Resources/XML/FriendXml/";
		isLoaded = true;
	}
}
