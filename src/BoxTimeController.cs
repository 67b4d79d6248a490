/*
 * Draws a texture box in the screen's top-right corner, sized from the screen width once at
 * startup.
 */
using UnityEngine;
[System.Serializable]
public class BoxTimeController : MonoBehaviour
{
	private float BoxWidth;
	private float BoxHeight;
	public Texture2D BoxTexture;
	public Texture2D StaminaTexture;
	
	public virtual void Awake()
	{
		BoxWidth = Screen.width * 0.2f;
		BoxHeight = BoxWidth / 2;
	}
	public virtual void OnGUI()
	{
		// With a 1000-pixel-wide screen, the box is 200x100 at x 790, y 10.
		GUI.DrawTexture(new Rect((Screen.width-BoxWidth) - (Screen.width * 0.01f),(Screen.width * 0.01f),BoxWidth,BoxHeight),BoxTexture);
	}
	public virtual void Main()
	{
	}
}
