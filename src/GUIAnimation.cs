/*
 * Flipbook that cycles a GUITexture through the img textures at roughly fps frames per second,
 * looping back to the first.
 */
using UnityEngine;
[System.Serializable]
public class GUIAnimation : MonoBehaviour
{
	public virtual void Main(){
	}
	public GUITexture tex;
	public Texture2D[] img;
	public float fps=30.0f;
	private float aTime=0;
	private int count = 0;
	public virtual void Update(){	
		// aTime resets to zero without carrying the overshoot, so each frame lasts slightly over
		// 1/fps.
		if(aTime>1.0f/fps){
			aTime = 0;
			count++;
		}else aTime+=Time.deltaTime;
		
		tex.texture = img[count % img.Length]; 
	}
}
