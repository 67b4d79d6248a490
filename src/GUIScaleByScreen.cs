/*
 * Rescales the attached GUITexture's pixel inset once, from a 480x320 reference layout to the
 * current screen.
 */
using UnityEngine;
[System.Serializable]
public class GUIScaleByScreen : MonoBehaviour
{
	public virtual void Main(){
	}
	private float xx,yy,ww,hh;
	public bool baseOnWidth = true;
	public virtual void Awake(){
		float scale = 0.0f;
		// On a 960-pixel-wide screen the scale is 2, which doubles position and size; with
		// baseOnWidth false, height over 320 is used.
		if(baseOnWidth)
			scale = Screen.width/480.0f;
		else scale = Screen.height/320.0f;
		xx = guiTexture.pixelInset.x*scale;
		yy = guiTexture.pixelInset.y*scale;
		ww = guiTexture.pixelInset.width*scale;
		hh = guiTexture.pixelInset.height*scale;
		guiTexture.pixelInset = new Rect(xx,yy,ww,hh);
	}
	
	public virtual void Update(){
	
	}
}
