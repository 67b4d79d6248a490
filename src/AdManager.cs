/*
 * Shows and hides a banner and an interstitial through AdMob and Chartboost, with every member
 * static. ShowAd initializes both networks on first use, then, unless the "FullStory" preference
 * key exists, creates a top banner and shows one interstitial. HideAd destroys the banner and
 * requests new interstitials for the next ShowAd. The showing flag makes HideAd do nothing unless
 * ShowAd ran since the last hide.
 */
using UnityEngine;

public static class AdManager {
	
	public static bool showing = false;
	static bool haveInit = false;
	
	static string adMobBannerID = "ADMOB_BANNER_ID";
	static string adMobInterstitialID = "ADMOB_INTERSTITIAL_ID";
	
	static string[] adMobTestDevices = new string[] {"TEST_DEVICE_ID"};
	
	static string chartBoostID = "CHARTBOOST_APP_ID";
    static string chartBoostKey = "CHARTBOOST_APP_SIGNATURE"; 
	
	public static void Init () {
		
		AdMobAndroid.init(adMobBannerID);
		AdMobAndroid.requestInterstital( adMobInterstitialID );//id ของ interstitial
		ChartboostAndroid.init(chartBoostID, chartBoostKey,true);
		ChartboostAndroid.cacheInterstitial(null);
		
		ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		ChartboostAndroidManager.didFailToCacheInterstitialEvent  += didFailToCacheInterstitialEvent;
		
		haveInit = true;
	}
	
	public static void ShowAd(){
		
		
		
		Debug.Log("ShowAd");
		showing = true;
		if(!haveInit) {
			Init();
			haveInit = true;
		}
		
		if(!PlayerPrefs.HasKey("FullStory"))
		{
		AdMobAndroid.createBanner(AdMobAndroidAd.SMART_BANNER,AdMobAdPlacement.TOP_CENTER);

		// Chartboost shows whenever it has a cached interstitial, and also when AdMob's is not
		// ready. AdMob shows only when Chartboost has none cached and AdMob's is ready.
		if(ChartboostAndroid.hasCachedInterstitial(null) || !AdMobAndroid.isInterstitalReady()){
			ChartboostAndroid.showInterstitial(null);
		}
		
		else{
 			AdMobAndroid.displayInterstital();
		}
		}
	}
	
	public static void HideAd(){
		Debug.Log("HideAd");
		if(!showing)
			return;
		showing = false;
			
		AdMobAndroid.destroyBanner();
		if(!ChartboostAndroid.hasCachedInterstitial(null))
			ChartboostAndroid.cacheInterstitial(null);
		
		if(!AdMobAndroid.isInterstitalReady())
			AdMobAndroid.requestInterstital( adMobInterstitialID );
	}
  static public void didCacheInterstitialEvent( string location )
	{
		Debug.Log( "didCacheInterstitialEvent: " + location );
	}
	
	static public void didFailToCacheInterstitialEvent( string location )
	{
		Debug.Log( "didFailToLoadInterstitialEvent: " + location );
	}
}
