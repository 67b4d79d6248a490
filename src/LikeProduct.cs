/*
 * Pairs a product name with a point value and an index into thank-you text, each read and written
 * through its own getter and setter.
 */
using UnityEngine;

[System.Serializable]
public class LikeProduct {
	public string productName;
	public int thankIndex;	// index is Thank text
	public int point;

	public LikeProduct(string name, int thankIndex, int point) {
		this.thankIndex = thankIndex;
		this.productName = name;
		this.point = point;
	}
	
	/// <summary>
	/// This overload leaves thankIndex at its default of 0.
	/// </summary>
	public LikeProduct(string name, int point){
		this.productName = name;
		this.point = point;
	}
	
	public virtual string getProductName () {
		return this.productName;
	}
	
	public virtual void setProductName (string productName) {
		this.productName = productName;
	}
	
	public virtual int getPoint () {
		return this.point;
	}
	
	public virtual void setPoint (int point) {
		this.point = point;
	}
	
	public virtual int getThankIndex ()
	{
		return this.thankIndex;
	}
	
	public virtual void setThankIndex (int index)
	{
		this.thankIndex = index;
	}
}
