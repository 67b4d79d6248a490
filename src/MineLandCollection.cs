using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

	[Serializable]
	[XmlRootAttribute("AllMineLand")]
	public class MineLandCollection {

		public int lastRandomDate;
		[XmlArrayItemAttribute("MineLand")]
		[XmlArrayAttribute("MineLands")]
		public List<MineLandXmlObject> MineLands;

		public MineLandCollection() {
			// -1 stands for a random date that has not been set yet.
			lastRandomDate = -1;
			MineLands = new List<MineLandXmlObject>();

		}

		/// <summary>
		/// Overwrites any existing file at path. Any IOException from the delete is logged and
		/// ignored, so the write below still runs.
		/// </summary>
		public virtual void Save(string path)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(MineLandCollection));
			TextWriter textWriter = null;

			try{
				File.Delete(path);
			}catch(IOException e){
				Debug.Log((("File not found at \"" + path) + "\""));
			}

			textWriter = new StreamWriter(path);
			serializer.Serialize(textWriter, this);
			textWriter.Close();

		}

		/// <summary>
		/// Returns null when the file cannot be opened. Errors in the XML itself are not caught
		/// here and reach the caller.
		/// </summary>
		public static MineLandCollection Read(string path) {
			XmlSerializer serializer = new XmlSerializer(typeof(MineLandCollection));
			Stream stream = null;

			try {
				// Try to open the file, it would crach is the file is not found
				// This is a little bit hacky and could be avoided but is just the
				// easiest code snippet to show it.
				StreamReader reader = new StreamReader(path);
				reader.Close();

				// There is the file so we open it
				stream = new FileStream(path, FileMode.Open);
				MineLandCollection newCollection = serializer.Deserialize(stream) as MineLandCollection;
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
		/// Looks up by landIndex, not by list position. Returns the first match, or null if there
		/// is none.
		/// </summary>
		public virtual MineLandXmlObject GetMineAt(int index){
			for(int i = 0; i < MineLands.Count; i++){
                if (MineLands[i].landIndex == index) {
				    return MineLands[i];
			    }
            }
            return null;
		}
	}
