using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

	[Serializable]
	[XmlRootAttribute("ToolItem")]
	public class ToolItemXmlCollection {
		public int bagSize;
		public int CurrentToolIndex;
		public int CurrentItemIndex;
		public PlayerTools.ToolMode toolMode;
		public int money;
		[XmlArrayItemAttribute("BagTool")]
		[XmlArrayAttribute("BagTools")]
		public List<AgriculturalXml> BagTools;
		public int water;
		[XmlArrayAttribute("BagItems")]
		[XmlArrayItemAttribute("BagItem")]
		public List<BagObjectItemXml> BagItems;

		public ToolItemXmlCollection() {
			BagTools = new List<AgriculturalXml>();
			BagItems = new List<BagObjectItemXml>();
		}

		/// <summary>
		/// This is empty and only exists as a method.
		/// </summary>
		public virtual void BagItemXml () {}

		public virtual void SaveBagItemData(string path) {

				XmlSerializer serializer = new XmlSerializer(typeof(ToolItemXmlCollection));
				TextWriter textWriter = null;

				try	{
			        File.Delete (path);
				}catch(IOException e){
					Debug.Log (("File not found at \"" + path) + "\"");
				}

				textWriter = new StreamWriter(path);
				serializer.Serialize(textWriter, this);
				textWriter.Close();
		}

		/// <summary>
		/// Returns a new collection, or null if the file cannot be opened.
		/// </summary>
		public virtual ToolItemXmlCollection ReadBagItemData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(ToolItemXmlCollection));
				Stream stream = null;
				
				try {
					// Try to open the file, it would crach is the file is not found
					// This is a little bit hacky and could be avoided but is just the
					// easiest code snippet to show it.
					StreamReader reader = new StreamReader(path);
					reader.Close();
					
					// There is the file so we open it
					stream = new FileStream(path, FileMode.Open);
					ToolItemXmlCollection newCollection = serializer.Deserialize(stream) as ToolItemXmlCollection;
					stream.Close();
					
					return newCollection;
				} catch (IOException	e) {
					Debug.Log (("Tool data file not found at \"" + path) + "\"");
					return null;
				} finally {
					if(stream != null)
						stream.Close();
				}
		}

	}
