/*
 * Optionally plays a named animation at start. While play is true, it waits beforeFade seconds,
 * then fades the alpha of objectRenderer's material from 1 to 0 over fadeTime and destroys its own
 * GameObject once alpha reaches zero.
 */
using UnityEngine;

[System.Serializable]
public class AniFadeOutAndDestory : MonoBehaviour {
	
	public GameObject animationObject;
	public GameObject objectRenderer;
	public string animationName;
	
	public float fadeTime = 0.5f;
	public float beforeFade = 0.5f;
	
	public bool play = true;
	
	float curBeforeFade;
	float curFadeOut;
	
	void Start () {
		
		if(play){
			if(animationObject != null)
				animationObject.animation.Play(animationName);
			else
				transform.animation.Play(animationName);
		}
	}
	
	public void Play(bool play){
		this.play = play;
	}
	
	void Update () {
		if (play) {
			if(curBeforeFade <= beforeFade)
			{
				curBeforeFade+= Time.deltaTime;
			}
			
			else if(curFadeOut <= fadeTime)
			{
				curFadeOut += Time.deltaTime;
				
				// Example: fadeTime 0.5 and curFadeOut 0.25 give alpha 0.5. Lerp clamps the ratio,
				// so alpha becomes 0 once curFadeOut passes fadeTime.
				float a = Mathf.Lerp(1,0, curFadeOut/fadeTime);
				var tempColor = objectRenderer.renderer.material.color;
				
				objectRenderer.renderer.material.color = new Color(tempColor.r, tempColor.g, tempColor.b, a);
				
				if(objectRenderer.renderer.material.color.a <= 0)
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
