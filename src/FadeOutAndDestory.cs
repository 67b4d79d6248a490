/*
 * Waits beforeFade seconds, then fades objectRenderer's material alpha from 1 to 0 over fadeTime
 * seconds. When alpha reaches zero it destroys destoryObject, or this GameObject if none is set.
 */
using UnityEngine;
[System.Serializable]
public class FadeOutAndDestory : MonoBehaviour
{
	public virtual void Main(){
	}
	public float fadeTime = 0.5f;
	public float beforeFade = 0.5f;
	private float curBeforeFade = 0;
	private float curFadeOut = 0;
	
	public GameObject objectRenderer;
	public GameObject destoryObject = null;
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if(curBeforeFade <= beforeFade)
			curBeforeFade += Time.deltaTime;
		else{
			if(curFadeOut <= fadeTime){
				curFadeOut += Time.deltaTime;
				// Mathf.Lerp clamps t at 1, so alpha reaches 0 once curFadeOut passes fadeTime;
				// for example, 0.25 of 0.5 seconds gives alpha 0.5.
				objectRenderer.renderer.material.color =  new Color (objectRenderer.renderer.material.color.r, objectRenderer.renderer.material.color.g, objectRenderer.renderer.material.color.b,Mathf.Lerp(1, 0, curFadeOut/fadeTime));
			
				if(objectRenderer.renderer.material.color.a <= 0){
					if(destoryObject==null)
						Destroy(gameObject);
					else Destroy(destoryObject);
				}
			}
		}
	}
}
