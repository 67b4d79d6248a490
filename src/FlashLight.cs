/*
 * A flash overlay that fades its GUITexture and destroys itself 0.75 seconds after Awake.
 */
using UnityEngine;
[System.Serializable]
public class FlashLight : MonoBehaviour
{
	public virtual void Main(){
	}
	public GUITexture flash;
	public virtual void Awake(){
		Destroy(gameObject,0.75f);
	}
	public virtual void Update(){
		// Lerping toward -0.5 instead of 0 lets alpha actually pass zero instead of only
		// approaching it.
		flash.color = new Color(flash.color.r,flash.color.g,flash.color.b, Mathf.Lerp(flash.color.a,-0.5f,Time.deltaTime*1.5f));
	}
}
