/*
 * Holds a list of forest map entries and an integer written as the RandomizerID attribute, and
 * saves or loads the whole set as one XML file through XmlSerializer. SaveForestMap deletes any
 * old file, serializes this object and returns true, or logs the error and returns false.
 * LoadForestMap returns a new instance, or null after logging. The list accessors index straight
 * into data, so an out-of-range index throws.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

	[Serializable]
	[XmlRootAttribute("ForestMapXml")]
	public class ForestMapXmlCollection {	
		
		[XmlAttributeAttribute("RandomizerID")]
		public int generatorIndex;
		[XmlArrayAttribute("RandomLands")]
		[XmlArrayItemAttribute("RandomLand")]
		public List<ForestMapXmlObject> data;
		/// <summary>
		/// init is false on every new object, so both constructors always create the list.
		/// </summary>
		private bool init;
		public ForestMapXmlCollection() {
			if(init)
				return;
			data = new List<ForestMapXmlObject>();    
			init = true;
		}

		public ForestMapXmlCollection(int genId){

			if(!init){
				data = new List<ForestMapXmlObject> ();
				init = true;
			}
			this.generatorIndex = genId;
		}
		

		public virtual void SetRandomizerID (int index) {
			this.generatorIndex = index;
		}
		public virtual int GetRandomizerID () {
			return this.generatorIndex;
		}

		public virtual void AddItem (ForestMapXmlObject forLand) {
			data.Add (forLand);
		}
		public virtual ForestMapXmlObject GetItem(int index){
			return data [index];
		}
		public virtual int Size () {
			return data.Count;
		}
		public virtual void Remove (int index) {
			data.RemoveAt (index);
		}

		public virtual bool SaveForestMap(string path) {
			try{
				XmlSerializer serializer = new XmlSerializer(typeof(ForestMapXmlCollection));
				TextWriter textWriter = null;

				try	{
					// File.Delete does not throw when only the file is missing; an IOException
					// here, such as a file in use or a missing folder, is just logged so the write
					// is still tried.
					File.Delete (path);
				}catch(IOException e){
					Debug.Log (("File not found at \"" + path) + "\"");
				}
				textWriter = new StreamWriter(path);
				try {
					serializer.Serialize(textWriter, this);
				} finally {
					textWriter.Close();
				}
				// Any exception from opening the writer or serializing reaches the outer catch,
				// which logs it and returns false instead of throwing.
				return true;
			}catch(Exception e){
				Debug.LogError(e);
				return false;
			}
		}


		public static ForestMapXmlCollection LoadForestMap(string path) {
			try{
				XmlSerializer serializer = new XmlSerializer(typeof(ForestMapXmlCollection));
				Stream stream = null;
				
				try {


					// Opening and closing a reader first makes a missing file throw
					// FileNotFoundException, an IOException, so the inner catch logs it and
					// returns null.
					StreamReader reader = new StreamReader(path);
					reader.Close();
					

					stream = new FileStream(path, FileMode.Open);
					ForestMapXmlCollection newCollection = serializer.Deserialize(stream) as ForestMapXmlCollection;
					stream.Close();
					
					return newCollection;
				} catch (IOException e) {
					Debug.Log (("File not found at \"" + path) + "\"");
					return null;
				} finally {
					if(stream != null)
						stream.Close();
				}
			}catch(Exception e){
				// Failures that are not IOExceptions, such as malformed XML, are logged as errors
				// and also give null.
				Debug.LogError(e);
				return null;
			}
		}

	}
