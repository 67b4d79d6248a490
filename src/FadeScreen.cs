/*
 * Static helpers that shift a GUITexture's alpha by the frame's deltaTime, optionally multiplied
 * by speed. fadeIn lowers alpha and fadeOut raises it, so each must be called every frame.
 */
using UnityEngine;
[System.Serializable]
public class FadeScreen : MonoBehaviour
{
	public virtual void Main(){
	}
	public static void fadeIn(GUITexture img)
	{
		img.color = new Color (img.color.r, img.color.g, img.color.b, img.color.a - (Time.deltaTime));
	}
	public static void fadeOut(GUITexture img)
	{
		img.color = new Color (img.color.r, img.color.g, img.color.b, img.color.a + (Time.deltaTime));
	}
	
	/// <summary>
	/// Nothing here clamps alpha; with speed 2 at 60 fps, alpha drops by about 0.033 per call.
	/// </summary>
	public static void fadeIn(GUITexture img, float speed){
		img.color = new Color (img.color.r, img.color.g, img.color.b, img.color.a - (Time.deltaTime*speed));
	}

	public static void fadeOut(GUITexture img, float speed){
		img.color = new Color (img.color.r, img.color.g, img.color.b, img.color.a + (Time.deltaTime*speed));
	}
}
