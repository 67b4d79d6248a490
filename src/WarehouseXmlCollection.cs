/*
 * Stores a warehouse's bag size, item count, selected slot and item list, and saves or loads them
 * as one XML file through XmlSerializer. ReadWarehouseData is an instance method, but it returns a
 * new object and leaves this one unchanged, so callers must use its result.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

	[Serializable]
	[XmlRootAttribute("Warehouse")]
	public class WarehouseXmlCollection {
		public int bagSize;
		public int itemCount;
		public int selectSlot;
		
		[XmlArrayAttribute("WarehouseItems")]
		[XmlArrayItemAttribute("WarehouseItem")]
		public List<WarehouseObjectXml> BagItems;

		public WarehouseXmlCollection() {
			BagItems = new List<WarehouseObjectXml>();
		}

		public virtual void SaveWarehouseData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(WarehouseXmlCollection));
				TextWriter textWriter = null;

				try	{
					// A missing file does not make File.Delete throw; an IOException from any
					// other cause is only logged, so the write still goes ahead.
					File.Delete (path);
				}catch(IOException e){
					Debug.Log (("File not found at \"" + path) + "\"");
				}

				textWriter = new StreamWriter(path);
				serializer.Serialize(textWriter, this);
				textWriter.Close();
		}

		public virtual WarehouseXmlCollection ReadWarehouseData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(WarehouseXmlCollection));
				Stream stream = null;
				
				try {
					
					// Opening a reader first turns a missing file into an IOException, which the
					// catch below logs before returning null.
					StreamReader reader = new StreamReader(path);
					reader.Close();
					
					
					stream = new FileStream(path, FileMode.Open);
					WarehouseXmlCollection newCollection = serializer.Deserialize(stream) as WarehouseXmlCollection;
					stream.Close();
					
					return newCollection;
				} catch (IOException e) {
					Debug.Log (("Warehouse data file not found at \"" + path) + "\"");
					return null;
				} finally {
					if(stream != null)
						stream.Close();
				}
		}

	}
