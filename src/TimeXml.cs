using UnityEngine;

using System;
using System.Xml.Serialization;
using System.IO;

	[Serializable]
    [XmlRootAttribute("TimeManager")]
	public class TimeXml {
		public TimeXmlObject TimeObject;
		public TimeXml (){
			TimeObject = new TimeXmlObject();
		}
		
		public virtual void SaveTimeData(string path) {

				XmlSerializer serializer = new XmlSerializer(typeof(TimeXml));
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
		/// Returns a new TimeXml, or null if the file cannot be opened. This instance is not
		/// changed.
		/// </summary>
		public virtual TimeXml ReadTimeData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(TimeXml));
				Stream stream = null;
				
				try {
					// Try to open the file, it would crach is the file is not found
					// This is a little bit hacky and could be avoided but is just the
					// easiest code snippet to show it.
					StreamReader reader = new StreamReader(path);
					reader.Close();
					
					// There is the file so we open it
					stream = new FileStream(path, FileMode.Open);
					TimeXml timeData = serializer.Deserialize(stream) as TimeXml;
					stream.Close();
					
					return timeData;
				} catch (IOException e) {
					Debug.Log (("Plant data file not found at \"" + path) + "\"");
					return null;
				} finally {
					if(stream != null)
						stream.Close();
				}
		}

	}
