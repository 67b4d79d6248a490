/*
 * Saves a grid of dirt tiles to XML and reads it back. DirtXmlCollection holds the grid layout and
 * one DirtXmlObject per tile: row, column, padding, plant type and the last loaded day. Each
 * DirtXmlObject records a DirtMap's position, mode, plant type, object type and special flag.
 * SaveDirtsData and ReadDirtsData write and read the whole collection, and GetDirtAt finds a tile
 * by its grid indices. DefaultDirtXmlObject is a separate record that stores two indices and an
 * object index as XML attributes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Timers;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class DefaultDirtXmlObject
{
	[XmlAttribute("IndexX")]
	public	int	IndexX;
	[XmlAttribute("IndexY")]
	public int IndexY;
	[XmlAttribute("ObjectIndex")]
	public int objectIndex;
	
	public DefaultDirtXmlObject() {
		
	}
	
	public DefaultDirtXmlObject(int indexX, int indexY, int oIndex) {
		this.IndexX =  indexX;
		this.IndexY = indexY;
		this.objectIndex = oIndex;
	}
}

[System.Serializable]
[XmlRoot("DirtGenerator")]
public class DirtXmlCollection
{
		public	int ID;
		public 	GameLibery.PlantType areaPlantType;
		public	int row;
		public	int column;
		public	float paddingLength;
		public	float paddingWidth;
		public	int lastLoadedDay;

		[XmlArrayItem("Dirt")]
		[XmlArray("Dirts")]
		public	List<DirtXmlObject> Dirts;
		
		public	DirtXmlCollection() {
				Dirts = new List<DirtXmlObject> ();
		}

		public	virtual void SaveDirtsData(string path) {

			XmlSerializer serializer = new XmlSerializer(typeof(DirtXmlCollection));
		 	TextWriter textWriter = null;
			try{
				// Any IOException while deleting is only logged, and the file is written anyway.
				File.Delete(path);
			}catch (IOException) {
				Debug.Log ("File not found at \""+path+"\"");
			}
						
			textWriter = new StreamWriter(path);
			serializer.Serialize(textWriter, this);
			textWriter.Close();
		}
		
		/// <summary>
		/// Returns null when the file is missing or malformed, so callers must handle null.
		/// </summary>
		public	static DirtXmlCollection ReadDirtsData(string path) {
			XmlSerializer serializer = new XmlSerializer(typeof(DirtXmlCollection));
			Stream stream = default(Stream) ;
			try{
				//Before Read, check the exist of the file.
				StreamReader reader = new StreamReader(path);
				reader.Close();
				//Ok,Then do Read Job
				stream = new FileStream(path, FileMode.Open);
				// XmlSerializer reports malformed content as InvalidOperationException, and the
				// second catch below turns that into null.
				DirtXmlCollection dirts = serializer.Deserialize(stream) as DirtXmlCollection;
				stream.Close();
				
				return dirts;
			}catch (IOException) {
				Debug.Log ("Dirt data file not found at \""+path+"\"");
				return null;
			}catch (InvalidOperationException) {
				return null;
			}finally {
				if(stream != null)
					stream.Close();
			}
		}
		
	public	virtual DirtXmlObject GetDirtAt(int x , int y) {
		// This is a linear scan. If two tiles have the same coordinates, the first one in list
		// order is returned, and null means no tile is at that position.
		for(int i = 0 ; i < Dirts.Count;i++) {	
			if(Dirts[i].IndexX == x	&& Dirts[i].IndexY == y)
				return Dirts[i];
		}
		return null;
	}
	
}

[System.Serializable]
public class DirtXmlObject
{
	[XmlAttribute("IndexX")]
	public 	int IndexX;
	[XmlAttribute("IndexY")]
	public	int IndexY;
	public	GameLibery.DirtMode DirtMode;
	public	GameLibery.PlantType PlantType;
	public	GameLibery.ObjectType ObjectType;
	public	bool IsSpecial;
	
	public	DirtXmlObject() {
			
	}
	
	/// <summary>
	/// Copies the DirtMap's current values, so later changes to the DirtMap do not show up here
	/// until a new object is built.
	/// </summary>
	public	DirtXmlObject(DirtMap dirt) {
		this.IndexX = dirt.indexX;
		this.IndexY = dirt.indexY;
		this.DirtMode = dirt.mode;
		this.PlantType = dirt.plantType;
		this.ObjectType = dirt.objectType;
		this.IsSpecial = dirt.IsSpecial;
	}
}
