/*
 * Holds a name and a relation point count in private fields, reached only through virtual getters
 * and setters.
 */
using UnityEngine;

[System.Serializable]
public class Relation  {
	
	private string Name;
	private int RelationPoint;

	public Relation(string name, int relationPoint){
		this.Name = name;
		this.RelationPoint = relationPoint;
	}
	
	public virtual string getName ()
	{
		return this.Name;
	}

	public virtual void setName (string Name)
	{
		this.Name = Name;
	}

	public virtual int getRelationPoint ()
	{
		return this.RelationPoint;
	}
	
	public virtual void setRelationPoint (int RelationPoint)
	{
		this.RelationPoint = RelationPoint;
	}

}
