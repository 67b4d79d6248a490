/*
 * Plays clips on given audio sources without cutting off one already playing, and sets the
 * background music on the object named BGM, either by season or for the shop.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoundManager : MonoBehaviour {
	public virtual IEnumerator Play (AudioSource audio,AudioClip clip,float time) {
		yield return new WaitForSeconds(time);
		if(!audio.isPlaying){
			audio.clip = clip;
			audio.Play();
		}
	}
	
	public virtual void Play(AudioSource audio , AudioClip clip){
		if(!audio.isPlaying){
			audio.clip = clip;
			audio.Play();
		}
	}
	
	/// <summary>
	/// Assigns the clip whatever the state, and starts playback only when the source is idle.
	/// </summary>
	public virtual void PlayLoop(AudioSource audio , AudioClip clip){
		audio.clip = clip;
		if(!audio.isPlaying)audio.Play();
	}
	
	/// <summary>
	/// Returns 0 when the Sound key was never stored.
	/// </summary>
	public static int VolumeSound () {
		return PlayerPrefs.GetInt("Sound");
	}
	
	/// <summary>
	/// Season 0, 1 or 2 picks the clip; any other value keeps the current clip and restarts it.
	/// </summary>
	public static void SetSoundBGM(AudioClip clip1, AudioClip clip2 , AudioClip clip3 , int season){
		AudioSource audioBGM = (AudioSource)GameObject.Find("BGM").GetComponent(typeof(AudioSource));
		switch(season){
			case 0 :
				audioBGM.clip = clip1;
				break;
			case 1 :
				audioBGM.clip = clip2;
				break;
			case 2 :
				audioBGM.clip = clip3;
				break;
		}
		audioBGM.Play();
	}
	
	public static void SetSoundBGMShop(AudioClip clip){
		AudioSource audioBGM = (AudioSource)GameObject.Find("BGM").GetComponent(typeof(AudioSource));
		audioBGM.clip = clip;
		audioBGM.Play();
	}
}
