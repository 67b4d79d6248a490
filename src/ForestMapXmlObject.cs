/*
 * Holds one forest map slot's stored state: a slot index, a placed object index, a random flag and
 * a last random date, with get and set accessors for each field.
 */
using UnityEngine;
using System;

[Serializable]
public class ForestMapXmlObject
{
	public int index;
	public int objectIndex;
	public bool isRandom;
	public int lastRandomDate;
	
		
	public ForestMapXmlObject()
	{
		
	}
	public ForestMapXmlObject(int posIndex, int oIndex, bool isRan, int lastDate)
	{
		index =posIndex;
		objectIndex=oIndex;
		isRandom = isRan;
		lastRandomDate = lastDate;
	}
	
	/// <summary>
	/// Copies a ForestDirtMap's current values, so later changes to that map do not show up here.
	/// </summary>
	public ForestMapXmlObject(ForestDirtMap dirt)
	{
		index =dirt.index;
		objectIndex=dirt.objectIndex;
		isRandom = dirt.IsRandom();
		lastRandomDate = dirt.GetLastRandomDate();
	}
	
	public int GetIndex()
	{
		return index;
	}
	
	public void SetIndex(int index)
	{
		this.index = index;
	}
	
	public int GetObjectIndex()
	{
		return objectIndex;
	}
	
	public void SetObjectIndex(int index)
	{
		objectIndex= index;
	}
	
	public void SetRandom(bool random)
	{
		isRandom = random;
	}
	
	public void SetLastRandomDate(int date)
	{
		lastRandomDate = date;
	}
	
	public int GetLastRandomDate()
	{
		return lastRandomDate;
	}
	
	public bool IsRandom()
	{
		return isRandom;
	}
}
