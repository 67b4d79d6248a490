/*
 * Keeps one Tapjoy object alive across scenes, starts the SDK once and forwards point balance
 * results to the callback stored by GetPoint.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TapJoyCL : MonoBehaviour {
	private Boo.Lang.ICallable callbackGetPoint;
	
	void Awake() {
		// A second copy destroys itself, so Init runs only on the first.
		if(GameObject.FindObjectsOfType(this.GetType()).Length>1)
			GameObject.DestroyImmediate(this.gameObject);
		else {
			GameObject.DontDestroyOnLoad(this.transform.gameObject);
			Init();
		}
	}
	
	public virtual void Init() {
		TapjoyAndroid.init("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", true);
		TapjoyAndroidManager.getUpdatePointsEvent += UpdatePointEvent;
	}
	
	public virtual void ShowOffer() {
		TapjoyAndroid.showOffers();
	}
	
	public virtual void ShowFullScreenAd() {
		TapjoyAndroid.showFullScreenAd();
	}
	
	public virtual void GetPoint(Boo.Lang.ICallable callback) {
		callbackGetPoint = callback;
		TapjoyAndroid.getTapPoints();
	}
	
	public virtual void SpendPoint(int val) {
		TapjoyAndroid.spendTapPoints(val);
	}
	
	/// <summary>
	/// GetPoint must have stored a callback before this event fires; only the latest one is kept.
	/// </summary>
	void UpdatePointEvent (int point) {
		callbackGetPoint.Call(new object[]{point});	
	}
}
