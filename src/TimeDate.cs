/*
 * Holds a game date as a day, a season name and a year. It can be built empty, from the three
 * values, or as a field copy of another instance. IsEquals matches all three fields, comparing the
 * season by string value.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TimeDate 
{
	protected int day;
	protected string season;
	protected int year;
	
	public TimeDate() {
	}

	public TimeDate(int day, string season, int year) {
		this.day = day;
		this.season = season;
		this.year = year;
	}

	public TimeDate(TimeDate time) {
		day = time.day;
		season = time.season;
		year = time.year;
	}

	public virtual void setDay(int day){
		this.day = day;
	}

	public virtual void setYear(int year){
		this.year = year;
	}

	public virtual void setSeason(string season){
		this.season = season;
	}

	public virtual int getDay(){
		return day;
	}

	public virtual int getYear(){
		return year;
	}

	public virtual string getSeason(){
		return season;
	}

	public virtual bool IsEquals(TimeDate t) {
		if (day == t.getDay() && season == t.getSeason() && year == t.getYear())
			return true;
		return false;
	}

	public virtual string toString()
	{
		// For example, day 5, season Spring and year 2 give "5 : Spring : 2".
		return day + " : " + season + " : " + year;
	}
}
