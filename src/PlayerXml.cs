using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

	[Serializable]
	[XmlRootAttribute("PlayerXml")]
	public class PlayerXml {
		
		public int stamina;
		public int money;

		public PlayerXml() {
			
		}

		/// <summary>
		/// Overwrites the file at path. A failed delete is logged and the write still happens.
		/// </summary>
		public virtual void SavePlayerData(string path) {

				XmlSerializer serializer = new XmlSerializer(typeof(PlayerXml));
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
		/// This is an instance method, yet it returns a new object and leaves this one unchanged.
		/// It returns null when the file cannot be opened.
		/// </summary>
		public virtual PlayerXml ReadPlayerData(string path) {
				XmlSerializer serializer = new XmlSerializer(typeof(PlayerXml));
				Stream stream = null;
				
				try {
					// Try to open the file, it would crach is the file is not found
					// This is a little bit hacky and could be avoided but is just the
					// easiest code snippet to show it.
					StreamReader reader = new StreamReader(path);
					reader.Close();
					
					// There is the file so we open it
					stream = new FileStream(path, FileMode.Open);
					PlayerXml playerData = serializer.Deserialize(stream) as PlayerXml;
					stream.Close();
					
					return playerData;
				} catch (IOException e) {
					Debug.Log (("Plant data file not found at \"" + path) + "\"");
					return null;
				} finally {
					if(stream != null)
						stream.Close();
				}
		}

	}
