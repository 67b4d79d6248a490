/*
 * Serializable snapshot of a seed at a grid cell; the cell and object index go to the base
 * constructor, and growth time, season and plant day are copied from the seed.
 */
using UnityEngine;
using System;

	[Serializable]
	public class SeedXmlObject : DefaultDirtXmlObject {
		public int curPlantTime; // is set to 0
		public GameLibery.Season season;
		public int plantDay;

		public SeedXmlObject() {

		}

		public SeedXmlObject(Seed seed, int indexX, int indexY, int oIndex) : base(indexX, indexY, oIndex){
			this.curPlantTime = seed.curPlantTime;
			this.season = seed.season;
			this.plantDay = seed.plantDay;
		}
		
		public virtual bool canPlant(string season) {
			return season.ToLower() == this.season.ToString ().ToLower();
		}
	}
