/*
 * Saves the player's bag to an XML file and reads it back. BagItemXmlCollection holds the bag
 * size, item count, selected slot and a list of BagObjectItemXml rows. SaveBagItemData writes the
 * whole object with XmlSerializer. ReadBagItemData returns a newly deserialized collection and
 * does not fill the current one. BagObjectItemXml copies a BagObjectItem into plain fields, and
 * CreateBagObjectItem builds a live item from such a row.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;


[System.Serializable]
[XmlRoot("PlayerBag")]
public class BagItemXmlCollection
{
	public 	int	bagSize;
	public 	int itemCount;
	public	int selectSlot;

	[XmlArray("BagItems")]
	[XmlArrayItem("BagItem")]
	public 	List<BagObjectItemXml> BagItems;
	
	public	BagItemXmlCollection() {
		// The list is created here so that items can be added to a new bag before any load.
		BagItems = new List<BagObjectItemXml> ();
	}
	
	public	virtual void BagItemXml() {
	}
	
	public	virtual void SaveBagItemData(string path) {

		XmlSerializer serializer = new XmlSerializer (typeof(BagItemXmlCollection));
	 	TextWriter textWriter = null;
		try{
			// An IOException while deleting is only logged, and the write below still runs.
			File.Delete(path);
		}catch (IOException) {
			Debug.Log ("File not found at \""+path+"\"");
		}
					
		textWriter = new StreamWriter(path);
		serializer.Serialize(textWriter, this);
		textWriter.Close();
	}
		
	public virtual BagItemXmlCollection ReadBagItemData(string path) {
		XmlSerializer serializer = new XmlSerializer(typeof(BagItemXmlCollection));
		Stream stream = default(Stream) ;
		try{
			//Before Read, check the exist of the file.
			StreamReader reader = new StreamReader(path);
			reader.Close();
			//Ok,Then do Read Job
			stream = new FileStream(path, FileMode.Open);
			BagItemXmlCollection bag = serializer.Deserialize(stream) as BagItemXmlCollection;
			stream.Close();
			
			return bag;
		}catch (IOException) {
			Debug.Log ("Bag data file not found at \""+path+"\"");
			return null;
		}finally {
			// This also closes the stream when Deserialize throws. A second Close after the
			// earlier one has no further effect.
			if(stream != null)
				stream.Close();
		}
	}
			
}

[System.Serializable]
public class BagObjectItemXml
{

	[XmlAttribute("Name")]
	public string Name;
	public int ImageIndex;
	public GameLibery.ObjectType objectType;
	public GameLibery.PlantType plantType;
	public int amount;
	public int price;
	public int sell;
	public bool isSpecial;
	
	public BagObjectItemXml() {
	}
		
	public BagObjectItemXml(BagObjectItem item) {
		ImageIndex = item.ImageIndex;
		Name = item.Name;
		objectType = item.objectType;
		plantType = item.plantType;
		amount = item.amount;
		price = item.GetPrice();
		sell = item.GetSell ();
		isSpecial = item.IsSpecial ();
	}
		
	public static BagObjectItem CreateBagObjectItem(BagObjectItemXml bagXml) {
		BagObjectItem item= new BagObjectItem(bagXml.ImageIndex,
		                              bagXml.objectType, 
		                              bagXml.plantType, 
		                              bagXml.amount, 
		                              bagXml.Name);
		// Price, sell and the special flag are not constructor arguments, so they are set after
		// construction.
		item.SetPriceSell(bagXml.price,bagXml.sell );
		item.setSpecial(bagXml.isSpecial);
		return item;
	}
}
