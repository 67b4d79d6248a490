using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

	[Serializable]
	[XmlRootAttribute("PlantInDirt")]
	public class PlantXmlCollection {		
		
		[XmlArrayAttribute("Plants")]
		[XmlArrayItemAttribute("Plant")]
		public List<PlantXmlObject> Plants;
		

		public PlantXmlCollection() {
			             
			Plants = new List<PlantXmlObject>();     
		}

		/// <summary>
		/// Deletes then rewrites the file. IOException from the delete is ignored.
		/// </summary>
		public virtual void SavePlantsData(string path) {

				XmlSerializer serializer = new XmlSerializer(typeof(PlantXmlCollection));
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
		/// Returns null if the file cannot be opened. Malformed XML is not caught and reaches the
		/// caller.
		/// </summary>
		public static PlantXmlCollection ReadPlantData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(PlantXmlCollection));
				Stream stream = null;
				
				try {
					// Try to open the file, it would crach is the file is not found
					// This is a little bit hacky and could be avoided but is just the
					// easiest code snippet to show it.
					StreamReader reader = new StreamReader(path);
					reader.Close();
					
					// There is the file so we open it
					stream = new FileStream(path, FileMode.Open);
					PlantXmlCollection newCollection = serializer.Deserialize(stream) as PlantXmlCollection;
					stream.Close();
					
					return newCollection;
				} catch (IOException e) {
					Debug.Log((("Plant data file not found at \"" + path) + "\""));

					return null;
				} finally {
					if(stream != null)
						stream.Close();
				}
		}

		/// <summary>
		/// Linear search by grid cell. Returns the first match, or null if the cell has no plant.
		/// </summary>
		public virtual PlantXmlObject GetPlantAt( int x, int y ) {
			
			for( var i = 0; i < Plants.Count; i++ ){
				if( Plants[i].IndexX == x && Plants[i].IndexY == y ) {
					return Plants[i];
				}
			}
			return null;
		}
	}
