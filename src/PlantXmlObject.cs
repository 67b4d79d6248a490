/*
 * Serializable snapshot of a crop at a grid cell, copying growth time, fruit amount, unwatered
 * count, death flag and season from a Plant3D.
 */
using UnityEngine;

	[System.Serializable]
	public class PlantXmlObject : DefaultDirtXmlObject {
		public GameLibery.Season season; // is set to Be = 0
		public int curPlantTime; // is set to 0
		public int curFruitAmount; // is set to 0;
		public int UnwateringCount;
		public bool isDeath; // is set to false;

		public PlantXmlObject() {

		}
		
		public PlantXmlObject(Plant3D plant, int indexX, int indexY, int pIndex) {
			this.IndexX = indexX;
			this.IndexY = indexY;
			this.objectIndex = pIndex;
			this.curPlantTime = plant.curPlantTime;
			this.curFruitAmount = plant.fruitAmount;
			this.UnwateringCount = plant.UnwateringCount;
			this.isDeath = plant.isDeath;
			this.season = plant.season;
		}
		
		/// <summary>
		/// Both sides are lowercased, so the argument matches the season's enum name whatever its
		/// casing.
		/// </summary>
		public virtual bool canPlant(string season) {
			return season.ToLower() == this.season.ToString().ToLower();
		}
	}
