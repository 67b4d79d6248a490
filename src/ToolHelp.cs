/*
 * Loads tool help texts from an XML resource and looks them up by tool name. Load parses the
 * resource named by DataPath.ToolHelpPath. GetToolHelp matches names ignoring case and surrounding
 * spaces, and returns null when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class ToolHelp
{
	public List<ToolHelpMessage> toolHelps;
	public bool isLoaded;
	
	public ToolHelp() {
		toolHelps = new List<ToolHelpMessage> ();
	}

	public virtual void Load() {
		try {
			TextAsset txt = (TextAsset)Resources.Load (DataPath.ToolHelpPath);
			XmlDocument xmlDoc = new XmlDocument ();
			// This stops the parser from resolving external resources such as DTDs.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml (txt.text);
			XmlNode root = xmlDoc.ChildNodes [0];
			// Each child of the first node needs a name attribute and a first child whose text is
			// the message. Entries are appended, so a second Load adds duplicates, and GetToolHelp
			// still returns the first match.
			for (int i = 0; i < root.ChildNodes.Count; i++) {
				XmlNode node = root.ChildNodes [i];
				toolHelps.Add (new ToolHelpMessage (node.Attributes ["name"].Value, node.ChildNodes [0].InnerText));
			}
			isLoaded = true;
		} catch (System.IO.IOException) {
			isLoaded = false;
		}
	}
	
	public virtual bool IsLoaded() {
		return isLoaded;
	}

	public virtual ToolHelpMessage GetToolHelp(string toolName) {
		for (int i = 0; i < toolHelps.Count; i++) {
			if (toolHelps [i].getName ().ToLower ().Trim () == toolName.ToLower ().Trim ()) {
				return toolHelps [i];
			}
		}
		return null;
	}
}

[System.Serializable]
public class ToolHelpMessage
{
	public string toolName;
	public string message;
	
	public	ToolHelpMessage() {
		
	}
	
	public	ToolHelpMessage(string name, string message) {
		this.toolName = name;
		this.message = message;
	}
	
	public virtual string getMessage() {
		return message;
	}

	public virtual string getName() {
		return toolName;
	}
}
