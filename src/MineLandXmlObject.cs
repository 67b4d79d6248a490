/*
 * Serializable record of one mine land: its index, whether it is dug, and whether it is
 * returnable.
 */
using UnityEngine;

	[System.Serializable]
	public class MineLandXmlObject {

		public int landIndex;
		public bool dig;
		public bool returnable;

		public MineLandXmlObject() {

		}

		public MineLandXmlObject(int landIndex, bool dig, bool returnable) {
			this.landIndex = landIndex;
			this.dig = dig;
			this.returnable = returnable;
		}
	}
