/*
 * Mirrors an Agricultural tool's image index, name and level in public fields so it can be
 * serialized, and builds a new tool back from them.
 */
using UnityEngine;

	[System.Serializable]
	public class AgriculturalXml {
		public int ImageIndex;
		public string Name;
		public int Level;
		public AgriculturalXml() {

		}
		
		public AgriculturalXml(Agricultural tool) {
			this.ImageIndex = tool.ImageIndex;
			this.Name = tool.Name;
			this.Level = tool.level;
		}
		
		public static Agricultural CreateAgricultural(AgriculturalXml tool) {
			return new Agricultural(tool.ImageIndex, tool.Level, tool.Name);
		}
	}
