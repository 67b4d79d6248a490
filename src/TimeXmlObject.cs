/*
 * Serializable game clock state, covering time of day, calendar fields, rain, mail and event
 * flags.
 */
using UnityEngine;

	
	[System.Serializable]
	public class TimeXmlObject {
		public float time;
		public bool startDay;
		public bool endDay;
		public int day;
		public int season;
		public int year;
		public float startEndTime;
		public bool changeDay;
		public int lostEventCoolDown;
		public bool isRaining;
		public string lastCheckStory;
		public int mail;
		
		/// <summary>
		/// Only day and year get starting values; every other field keeps its type default, such as
		/// 0 or false.
		/// </summary>
		public TimeXmlObject() {
			day = 1;
			year = 2012;
			
		}
	}
