/*
 * Looks up letters in a per-language XML resource kept in static state. Initialize loads the
 * document, and each getter then walks the children of the document's first node for an events
 * element whose random attribute matches, ignoring case. Inside that element it looks for a letter
 * whose id attribute matches exactly, then reads one part of that letter. Only the first matching
 * events group is searched, and a miss returns null, or false from checkMailEvent. Initialize must
 * run before any lookup, because every getter reads xmlDoc.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class EventMailBox : MonoBehaviour
{
	/// <summary>
	/// Shared by every lookup and null until Initialize runs; root is reset to the document's first
	/// node on each call.
	/// </summary>
	[System.NonSerialized]
	public static XmlDocument xmlDoc;
	[System.NonSerialized]
	public static XmlNode root;

	public static void Initialize ()
	{
		if (!DataPath.isLoaded)
			DataPath.SetDataPath ();

		// The language name is appended, so each language needs its own resource at this path;
		// Resources.Load returns null when none exists, and reading its text then throws.
		string path = DataPath.MailBoxPath + Localization.language;
		TextAsset readText = (TextAsset)Resources.Load (path);

		xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (readText.text);
	}

	public static string getString (string random, string id)
	{
		// Expected layout: events children carrying random, each holding letters with an id and
		// message, sender and effect children. Example: getString("Yes", "3") matches <events
		// random="yes">, finds the letter with id "3" and returns its message text after
		// calculateSymbol.
		root = xmlDoc.FirstChild;
		bool reached = false;
		
		for (int i = 0; i < root.ChildNodes.Count; i++) {
			// Matching events elements must have a random attribute, since its Value is read
			// without a null check; inside the chosen group every child must carry id for the same
			// reason.
			if (root.ChildNodes [i].Name.ToLower () == "events" && root.ChildNodes [i].Attributes ["random"].Value.ToLower () == random.ToLower ()) {
				reached = true;
				if (root.ChildNodes [i].Name != "#comment") {
					for (int j = 0; j < root.ChildNodes [i].ChildNodes.Count; j++) {
						if (root.ChildNodes [i].ChildNodes [j].Attributes ["id"].Value == id) {
							for (int k = 0; k < root.ChildNodes [i].ChildNodes [j].ChildNodes.Count; k++) {
								if (root.ChildNodes [i].ChildNodes [j].ChildNodes [k].Name == "message") {
									return Localization.calculateSymbol (root.ChildNodes [i].ChildNodes [j].ChildNodes [k].InnerText);
								}
							}
						}
					}
					// Leaves after the first matching group whether or not the id was found, so a
					// later group with the same random value is never searched.
					break;
				}
			} else if (reached) {
				reached = false;
				return null;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the effect attribute of the letter's effect node, such as "increase-money".
	/// </summary>
	public static string getEffectEvent (string random, string id)
	{
		root = xmlDoc.FirstChild;
		bool reached = false;
		
		for (int i = 0; i < root.ChildNodes.Count; i++) {
			if (root.ChildNodes [i].Name.ToLower () == "events") {
				if (root.ChildNodes [i].Name != "#comment" && root.ChildNodes [i].Attributes ["random"].Value.ToLower () == random.ToLower ()) {
					reached = true;
					for (int j = 0; j < root.ChildNodes [i].ChildNodes.Count; j++) {
						if (root.ChildNodes [i].ChildNodes [j].Attributes ["id"].Value == id) {
							for (int k = 0; k < root.ChildNodes [i].ChildNodes [j].ChildNodes.Count; k++) {
								if (root.ChildNodes [i].ChildNodes [j].ChildNodes [k].Name == "effect") {
									// Reads the effect attribute, not the node's text;
									// getEffectPointEvent reads the text of the same node.
									return root.ChildNodes [i].ChildNodes [j].ChildNodes [k].Attributes ["effect"].Value;
								}
							}
						}
					}
					break;
				}
			} else if (reached) {
				reached = false;
				return null;
			}
		}
		
		return null;
	}


	/// <summary>
	/// Returns the effect node's text, which MailBox passes to int.Parse as the amount for random
	/// letters, so there it must be a whole number.
	/// </summary>
	public static string getEffectPointEvent (string random, string id)
	{
		root = xmlDoc.FirstChild;
		bool reached = false;
		
		for (int i = 0; i < root.ChildNodes.Count; i++) {
			if (root.ChildNodes [i].Name.ToLower () == "events") {
				if (root.ChildNodes [i].Name != "#comment" && root.ChildNodes [i].Attributes ["random"].Value.ToLower () == random.ToLower ()) {
					reached = true;
					for (int j = 0; j < root.ChildNodes [i].ChildNodes.Count; j++) {
						if (root.ChildNodes [i].ChildNodes [j].Attributes ["id"].Value == id) {
							for (int k = 0; k < root.ChildNodes [i].ChildNodes [j].ChildNodes.Count; k++) {
								if (root.ChildNodes [i].ChildNodes [j].ChildNodes [k].Name == "effect") {
									return Localization.calculateSymbol(root.ChildNodes [i].ChildNodes [j].ChildNodes [k].InnerText);
								}
							}
						}
					}
					break;
				}
			} else if (reached) {
				reached = false;
				return null;
			}
		}
		
		return null;
	}


	public static string getSender (string random, string id)
	{
		root = xmlDoc.FirstChild;
		bool reached = false;
		
		for (int i = 0; i < root.ChildNodes.Count; i++) {
			if (root.ChildNodes [i].Name.ToLower () == "events") {
				if (root.ChildNodes [i].Name != "#comment" && root.ChildNodes [i].Attributes ["random"].Value.ToLower () == random.ToLower ()) {
					reached = true;
					for (int j = 0; j < root.ChildNodes [i].ChildNodes.Count; j++) {
						if (root.ChildNodes [i].ChildNodes [j].Attributes ["id"].Value == id) {
							for (int k = 0; k < root.ChildNodes [i].ChildNodes [j].ChildNodes.Count; k++) {
								if (root.ChildNodes [i].ChildNodes [j].ChildNodes [k].Name == "sender") {
									return Localization.calculateSymbol (root.ChildNodes [i].ChildNodes [j].ChildNodes [k].InnerText);
								}
							}
						}
					}
					break;
				}
			} else if (reached) {
				reached = false;
				return null;
			}
		}
		
		return null;
	}

	public static string getSenderID (string random, string id)
	{
		root = xmlDoc.FirstChild;
		bool reached = false;
		
		for (int i = 0; i < root.ChildNodes.Count; i++) {
			if (root.ChildNodes [i].Name.ToLower () == "events") {
				if (root.ChildNodes [i].Name != "#comment" && root.ChildNodes [i].Attributes ["random"].Value.ToLower () == random.ToLower ()) {
					reached = true;
					for (int j = 0; j < root.ChildNodes [i].ChildNodes.Count; j++) {
						if (root.ChildNodes [i].ChildNodes [j].Attributes ["id"].Value == id) {
							for (int k = 0; k < root.ChildNodes [i].ChildNodes [j].ChildNodes.Count; k++) {
								if (root.ChildNodes [i].ChildNodes [j].ChildNodes [k].Name == "sender") {
									// The name attribute is the id MailBox maps to a profile
									// picture and, for relation effects, to an NPC record; the
									// node's text is the displayed sender.
									return root.ChildNodes [i].ChildNodes [j].ChildNodes [k].Attributes ["name"].Value;
								}
							}
						}
					}
					break;
				}
			} else if (reached) {
				reached = false;
				return null;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Only tests that a letter with this id exists in the non-random group; MailBox builds the id
	/// from day, season and year.
	/// </summary>
	public static bool checkMailEvent (string date)
	{
		root = xmlDoc.FirstChild;
		bool reached = false;
		
		for (int i = 0; i < root.ChildNodes.Count; i++) {
			if (root.ChildNodes [i].Name.ToLower () == "events") {
				// Fixed to the group whose random is "no" in any case; the yes group is never
				// searched here.
				if (root.ChildNodes [i].Name != "#comment" && root.ChildNodes [i].Attributes ["random"].Value.ToLower () == "no") {
					reached = true;
					for (int j = 0; j < root.ChildNodes [i].ChildNodes.Count; j++) {
						if (root.ChildNodes [i].ChildNodes [j].Attributes ["id"].Value == date) {
							return true;
						}
					}
					break;
				}
			} else if (reached) {
				reached = false;
				return false;
			}
		}
		
		return false;
	}
}
