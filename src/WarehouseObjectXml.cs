/*
 * Converts a warehouse item to and from a serializable form. The constructor copies its fields and
 * reads price, sell and the special flag through accessors. CreateWarehouseObject builds a new
 * item, then sets price, sell and the special flag with setter calls.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

	[Serializable]
	public class WarehouseObjectXml {

		/// <summary>
		/// Name is written as an ObjectName XML attribute rather than as a child element.
		/// </summary>
		[XmlAttributeAttribute("ObjectName")]
		public string Name;
		public int ImageIndex;
		public GameLibery.ObjectType objectType;
		public GameLibery.PlantType plantType;
		public int amount;
		public int price;
		public int sell;
		public bool isSpecial;

		public WarehouseObjectXml() {
			
		}
		
		public WarehouseObjectXml(WarehouseItem item) {
			this.ImageIndex = item.ImageIndex;
			this.Name = item.Name;
			this.objectType = item.objectType;
			this.plantType = item.plantType;
			this.amount = item.amount;
			this.price = item.GetPrice ();
			this.sell = item.GetSell();
			this.isSpecial = item.IsSpecial();
		}
		
		public static WarehouseItem CreateWarehouseObject(WarehouseObjectXml bagXml) {
			WarehouseItem wItem = new WarehouseItem(bagXml.ImageIndex, bagXml.objectType, bagXml.plantType, bagXml.amount, bagXml.Name);
			wItem.SetPriceSell(bagXml.price, bagXml.sell);
			wItem.setSpecial(bagXml.isSpecial);
			return wItem;
		}
	}
