/*
 * Loads one language's text resource as XML and answers lookups against it, so Initialize must run
 * before any lookup. Each lookup scans the top-level children of the document's first node for
 * elements whose tag matches a section type, picks the one whose name attribute matches, and then
 * searches its children by id attribute. Type and name match case-insensitively, ids exactly.
 * Sections of one type are expected to be contiguous: once a run of matching tags is followed by
 * any other sibling, such as an XML comment, the scan stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;


[System.Serializable]
public class Localization : MonoBehaviour {
	
	[System.NonSerialized]
	public static XmlDocument xmlDoc;
	[System.NonSerialized]
	public static XmlNode root;
	[System.NonSerialized]
	public static string language = "TH";
	
	public Localization ()
	{

	}
	
	public static void Initialize ()
	{
		if (!DataPath.isLoaded){
			DataPath.SetDataPath();
		}
		// The resource path is the configured text folder followed by the language code.
		System.String localpath = (DataPath.LanguageTextPath) + ( language);
		TextAsset txtAsset = (TextAsset)Resources.Load(localpath);
		xmlDoc = new XmlDocument() ;
		// A null resolver stops the parser from fetching external DTDs or entities.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(txtAsset.text);
	}
	
	/// <summary>
	/// Returns the text of the child whose id equals id.ToString(), so 3 matches id="3", passed
	/// through calculateSymbol; null when the type, name or id is not found.
	/// </summary>
	public static string getString (string type, string name, int id)
	{
		// root is a shared static that every lookup overwrites.
		root = xmlDoc.FirstChild;
		bool inTypeRun = false;
		
		for(int i = 0; i < root.ChildNodes.Count; i++){				
			if(root.ChildNodes[i].Name.ToLower() == type.ToLower()){
				inTypeRun = true;
				if(root.ChildNodes[i].Name != "#comment" && root.ChildNodes[i].Attributes["name"].Value.ToLower() == name.ToLower()){	
					for (int j = 0;j<root.ChildNodes [i].ChildNodes.Count;j++){

						if(root.ChildNodes[i].ChildNodes[j].Attributes["id"].Value == id.ToString ()){
							string	s =   calculateSymbol(root.ChildNodes[i].ChildNodes[j].InnerText);						
							return (s);
						}
					}
				}			
			}else if (inTypeRun == true){
				inTypeRun = false;
				
				return null;
			}
		}
		
		
		return null;	
	}

	public static string getString (string type, string name, string id)
	{
		root = xmlDoc.FirstChild;
		bool inTypeRun = false;
		
		for(int i = 0; i < root.ChildNodes.Count; i++){				
			if(root.ChildNodes[i].Name.ToLower() == type.ToLower()){
				inTypeRun = true;
				if(root.ChildNodes[i].Name != "#comment" && root.ChildNodes[i].Attributes["name"].Value.ToLower() == name.ToLower()){	
					for (int j = 0;j<root.ChildNodes [i].ChildNodes.Count;j++){
						
						if(root.ChildNodes[i].ChildNodes[j].Attributes["id"].Value == id){
							string	s =   calculateSymbol(root.ChildNodes[i].ChildNodes[j].InnerText);						
							return (s);
						}
					}
				}			
			}else if (inTypeRun == true){
				inTypeRun = false;
				
				return null;
			}
		}
		
		
		return null;	
	}

	/// <summary>
	/// childNode is compared with the lower-cased tag as given, so callers must pass it in lower
	/// case.
	/// </summary>
	public static string getString (string type, string name, string childNode , string id)
	{
		root = xmlDoc.FirstChild;
		bool inTypeRun = false;
		
		for(int i = 0; i < root.ChildNodes.Count; i++){				
			if(root.ChildNodes[i].Name.ToLower() == type.ToLower()){
				inTypeRun = true;
				if(root.ChildNodes[i].Name != "#comment" && root.ChildNodes[i].Attributes["name"].Value.ToLower() == name.ToLower()){	
					for (int j = 0;j<root.ChildNodes [i].ChildNodes.Count;j++){
						
						if(root.ChildNodes[i].ChildNodes[j].Attributes["id"].Value == id && root.ChildNodes[i].ChildNodes[j].Name.ToLower () == childNode){
							string	s =   calculateSymbol(root.ChildNodes[i].ChildNodes[j].InnerText);						
							return (s);
						}
					}
				}			
			}else if (inTypeRun == true){
				inTypeRun = false;
				
				return null;
			}
		}
		
		
		return null;	
	}

	/// <summary>
	/// Returns the matching entry's child count, 0 if the run of that type ends without a match,
	/// and -1 if the scan reaches the end first.
	/// </summary>
	public static int getChildNodeCount (string type, string name)
	{
		root = xmlDoc.FirstChild;
		bool inTypeRun = false;
		
		for(int i = 0; i < root.ChildNodes.Count; i++){				
			if(root.ChildNodes[i].Name.ToLower() == type.ToLower()){
				inTypeRun = true;
				if(root.ChildNodes[i].Name != "#comment" && root.ChildNodes[i].Attributes["name"].Value.ToLower() == name.ToLower()){	
					return root.ChildNodes[i].ChildNodes.Count;
				}			
			}else if (inTypeRun == true){
				inTypeRun = false;
				
				return 0;
			}
		}
		return -1;	
	}	

	/// <summary>
	/// Evaluates an XPath relative to the document element and logs the match count before
	/// returning it.
	/// </summary>
	public static int getSpecificChildNodeCount (string path)
	{
		XmlNodeList nodeList = null;
		root = xmlDoc.DocumentElement;	
		nodeList = root.SelectNodes (path);
		Debug.Log (nodeList.Count);
		return nodeList.Count;
	}	

	/// <summary>
	/// Looks for a bgm child whose id is "music" plus id, so 2 gives music2; the text is returned
	/// without calculateSymbol.
	/// </summary>
	public static string getStringBGM (string type, string name, int id)
	{
		root = xmlDoc.FirstChild;
		bool inTypeRun = false;
		
		for(int i = 0; i < root.ChildNodes.Count; i++){				
			if(root.ChildNodes[i].Name.ToLower() == type.ToLower()){
				inTypeRun = true;
				if(root.ChildNodes[i].Name != "#comment" && root.ChildNodes[i].Attributes["name"].Value.ToLower() == name.ToLower()){	
					for (int j = 0;j<root.ChildNodes [i].ChildNodes.Count;j++){
						
						if(root.ChildNodes[i].ChildNodes[j].Name.ToLower() == "bgm" && root.ChildNodes[i].ChildNodes[j].Attributes["id"].Value == ("music" + id)){
							string	s = root.ChildNodes[i].ChildNodes[j].InnerText;						
							return (s);
						}
					}
				}			
			}else if (inTypeRun == true){
				inTypeRun = false;
				
				return null;
			}
		}
		
		
		return null;	
	}

	/// <summary>
	/// Appends the id attribute of every child tagged childNode to ids; every path returns null, so
	/// results arrive only through the list.
	/// </summary>
	public static System.Object getID (string type, string name, string childNode , List<string> ids)
	{
		root = xmlDoc.FirstChild;
		bool inTypeRun = false;
		
		for(int i = 0; i < root.ChildNodes.Count; i++){				
			if(root.ChildNodes[i].Name.ToLower() == type.ToLower()){
				inTypeRun = true;
				if(root.ChildNodes[i].Name != "#comment" && root.ChildNodes[i].Attributes["name"].Value.ToLower() == name.ToLower()){	
					for (int j = 0;j< root.ChildNodes [i].ChildNodes.Count ; j++)
						if (root.ChildNodes [i].ChildNodes [j].Name.ToLower () == childNode)
							ids.Add (root.ChildNodes [i].ChildNodes [j].Attributes ["id"].Value);
				}			
			}else if (inTypeRun == true){
				inTypeRun = false;			
				return null;
			}
		}		
		return null;	
	}
	
	/// <summary>
	/// Turns the two-character sequences backslash-n and backslash-t into a real newline and tab,
	/// so a\nb stored in the file shows as two lines.
	/// </summary>
	public static string calculateSymbol(string text){
		string txt = text.Replace ("\\n", "\n");
		txt = txt.Replace ("\\t", "\t");
		return txt;
	}

}
