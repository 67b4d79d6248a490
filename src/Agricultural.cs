/*
 * Holds a tool item's level and name beside the base item's image index, and copies those values
 * from another tool, from raw arguments, or into a new scene object.
 */
using UnityEngine;
using System;

[Serializable]
public class Agricultural : ItemObject 
{
	public int level;
	
	public Agricultural()
	{
		
	}
	public Agricultural (int imageIndex, int lvl,String nam)
		:base(imageIndex)
	{
		this.level = lvl;
		this.Name = nam;
	}
	
	
	public override void SetAgricultural (Agricultural tool)
	{
		this.SetIndex(tool.ImageIndex);
		this.level = tool.level;
		this.Name = tool.Name;
	}
	
	public override void SetAgricultural (int imageIndex, int lvl, String nam)
	{
		this.SetIndex(imageIndex);
		this.level = lvl;
		this.Name = nam;
	}
	
	public override void SetLevel (int lvl)
	{
		this.level = lvl;
	}
	
	public override int GetLevel ()
	{
		return this.level;
	}
	
	public override GameObject AsGameObject()
	{
		// The object's name is "Tools-" joined to Name; SetAgricultural then copies index, level
		// and name into the added component.
		GameObject go = new GameObject("Tools-"+this.Name);
		Agricultural tool = (Agricultural)go.AddComponent(typeof(Agricultural));
		tool.SetAgricultural(this);
		return go;
	}
}
