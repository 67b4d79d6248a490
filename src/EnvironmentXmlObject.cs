/*
 * Saves environment objects placed on a grid and reads them back. The collection has no XmlRoot
 * attribute, so the file's root element takes the class name. Each EnvironmentXmlObject inherits
 * IndexX, IndexY and ObjectIndex from DefaultDirtXmlObject, which writes them as XML attributes.
 * Save replaces the file. Read returns a new collection, or null when the file cannot be opened.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Timers;
using System.Xml.Serialization;

[System.Serializable]
public class EnvironmentXmlCollection
{

	public	List<EnvironmentXmlObject> Environments;
	
	public	EnvironmentXmlCollection() {	
		Environments = new List<EnvironmentXmlObject> ();
	}
	
	public	virtual void SaveEnvironmentsData(string path) {
		
		XmlSerializer serializer = new XmlSerializer(typeof(EnvironmentXmlCollection));
	 	TextWriter textWriter = null;
		try{
			File.Delete(path);
		}catch (IOException) {
			Debug.Log ("File not found at \""+path+"\"");
		}
					
		textWriter = new StreamWriter(path);
		serializer.Serialize(textWriter, this);
		textWriter.Close();
	}
		
	public	static EnvironmentXmlCollection ReadEnvironmentsData(string path) {
		
		XmlSerializer serializer = new XmlSerializer(typeof(EnvironmentXmlCollection));
		
		Stream stream = default(Stream) ;
		try{
			//Before Read, check the exist of the file.	
			StreamReader reader = new StreamReader(path);
			reader.Close();
			//Ok,Then do Read Job
			stream = new FileStream(path, FileMode.Open);
			EnvironmentXmlCollection environments = serializer.Deserialize(stream) as EnvironmentXmlCollection;
			stream.Close();

			return environments;
		}catch (IOException) {
			Debug.Log ("Environment data file not found at \""+path+"\"");
			return null;
		}finally {
			if(stream != null)
				stream.Close();
		}
	}
	
		
	public	virtual EnvironmentXmlObject GetEnvironmentAt(int x , int y) {
		
		// Returns the first entry whose indices match, or null when none match.
		for(int i = 0 ; i < Environments.Count;i++) {
			
			if(Environments[i].IndexX == x
					&& Environments[i].IndexY == y)
				return Environments[i];
		}
		return null;
	}
}

[System.Serializable]
public class EnvironmentXmlObject : DefaultDirtXmlObject
{
		
	public 	EnvironmentXmlObject() {
	}
	
	public	EnvironmentXmlObject(Environment3D envi,int indexX, int indexY ,int oIndex) : base(indexX, indexY,oIndex) {
	}
}
