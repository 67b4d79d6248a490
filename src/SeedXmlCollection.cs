using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

	[Serializable]
	[XmlRootAttribute("SeedXml")]
	public class SeedXmlCollection {
		
		[XmlArrayAttribute("Seeds")]
		[XmlArrayItemAttribute("Seed")]
		public List<SeedXmlObject> Seeds;
		public SeedXmlCollection() {
			             
			Seeds = new List<SeedXmlObject>();     
		}

		/// <summary>
		/// Replaces the file at path. An IOException from the delete is logged, not thrown.
		/// </summary>
		public virtual void SaveSeedsData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(SeedXmlCollection));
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
		/// Returns null when the file is absent. Deserialization errors reach the caller.
		/// </summary>
		public static SeedXmlCollection ReadSeedData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(SeedXmlCollection));
				Stream stream = null;
				
				try {
					// Try to open the file, it would crach is the file is not found
					// This is a little bit hacky and could be avoided but is just the
					// easiest code snippet to show it.
					StreamReader reader = new StreamReader(path);
					reader.Close();
					
					// There is the file so we open it
					stream = new FileStream(path, FileMode.Open);
					SeedXmlCollection newCollection = serializer.Deserialize(stream) as SeedXmlCollection;
					stream.Close();
					
					return newCollection;
				} catch (IOException e) {
					Debug.Log((("Seed data file not found at \"" + path) + "\""));
					return null;
				} finally {
					if(stream != null)
						stream.Close();
				}
		}

		/// <summary>
		/// Finds the first seed at cell (x, y), or returns null.
		/// </summary>
		public virtual SeedXmlObject GetSeedAt( int x, int y ) {
			
			for( var i = 0; i < Seeds.Count; i++ ){
				if( Seeds[i].IndexX == x && Seeds[i].IndexY == y ) {
					return Seeds[i];
				}
			}
			return null;
		}
	}
