/*
 * Handles AdMob ads for a scene according to loadtype. Values 0 and 3 remove the banner, 1 loads a
 * bottom-right smart banner sized for the device's natural orientation, and any other value loads
 * an interstitial. The natural orientation is read through JNI from Android's display rotation and
 * configuration orientation, and the Java objects are cached after the first query. For loadtype 0
 * on a naturally portrait device, Update also schedules a delayed banner removal.
 */
using UnityEngine;
using System.Collections;

public class advertisement : MonoBehaviour {
	/// <summary>
	/// Same values as Android Configuration.ORIENTATION_PORTRAIT and ORIENTATION_LANDSCAPE, which
	/// the configuration's orientation field is compared with.
	/// </summary>
	public static int ORIENTATION_PORTRAIT = 1; 
	public static int ORIENTATION_LANDSCAPE = 2;

	//  this is sorted like in androuid.view.Surface 
	public static int ROTATION_0 = 0; 
	public static int ROTATION_90 = 1; 
	public static int ROTATION_180 = 2;    
	public static int ROTATION_270 = 3; 
	
	// new constants for device orientation
	public static int ORIENTATION_UNDEFINED = 0; 
	
	/// <summary>
	/// Results of GetDeviceDefaultOrientation; only LANDSCAPE (2) and PORTRAIT (0) are ever
	/// returned.
	/// </summary>
	public static int PORTRAIT_UPSIDEDOWN = 1; 
	public static int LANDSCAPE = 2; 
	public static int LANDSCAPE_LEFT = 3; 
	public static int PORTRAIT = 0; 
	
	public int loadtype;
	public static int loadagain = -1;
	
	private AndroidJavaObject mConfig; 
	private AndroidJavaObject mWindowManager; 

	// Use this for initialization
	void Start () {
		
		print ("ad counted");
		
		
		
		loadagain++;
		
		print ("ad loaded");
		
		AdmobAd.Instance().Init ("YOUR_ADMOB_AD_UNIT_ID");
		
		if(loadtype == 0){
			AdmobAd.Instance().DestroyBannerAd();
		}
		else if (loadtype == 1){
			
			// A result above 0 means the device is naturally landscape, so it gets the landscape
			// smart banner.
			if(GetDeviceDefaultOrientation() > 0){
				AdmobAd.Instance().LoadBannerAd (AdmobAd.BannerAdType.SmartBannerLandscape, AdmobAd.AdLayout.BottomRight, false);
			}else{
				AdmobAd.Instance().LoadBannerAd (AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.BottomRight, false);	
			}
			
		}
		else if(loadtype == 3){
			AdmobAd.Instance().DestroyBannerAd();
		}
		else{
			AdmobAd.Instance().Init ("YOUR_ADMOB_AD_UNIT_ID");
			AdmobAd.Instance().LoadInterstitialAd ();
		}
		
		loadagain = 0;
	}
	
	void Update(){
		if(loadtype == 0){
			if(GetDeviceDefaultOrientation() == PORTRAIT){
				StartCoroutine(DestroyBannerLater(8.0f));
			}
		}
	}

	/// <summary>
	/// Waits delay seconds, then initialises and loads an interstitial just as Start's last branch
	/// does.
	/// </summary>
	IEnumerator loadsecad(float delay) {
		yield return new WaitForSeconds(delay);
		AdmobAd.Instance().Init ("YOUR_ADMOB_AD_UNIT_ID");
		AdmobAd.Instance().LoadInterstitialAd ();
	}

	IEnumerator DestroyBannerLater(float delay) {
		yield return new WaitForSeconds(delay);
		AdmobAd.Instance().DestroyBannerAd();
	}
	
	public int GetDeviceDefaultOrientation() {
		// The JNI lookups run on the first call only; later calls reuse the cached Java objects.
		if(mWindowManager == null || mConfig == null) { 
			using(AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")) {             
				mWindowManager = activity.Call<AndroidJavaObject>("getSystemService", "window"); 
				mConfig = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration"); 
			} 
		} 
		
		var windowManagerOrientation = mWindowManager.Call<AndroidJavaObject>("getDefaultDisplay").Call<int>("getRotation"); 
		var configOrientation = mConfig.Get<int>("orientation"); 
		
		
		// A device is naturally landscape if it reports landscape while unrotated (0 or 180) or
		// portrait while turned 90 or 270. Example: a tablet at rotation 0 with orientation 2
		// returns LANDSCAPE.
		if(((windowManagerOrientation == ROTATION_0) || (windowManagerOrientation == ROTATION_180)) && (configOrientation == ORIENTATION_LANDSCAPE) || (((windowManagerOrientation == ROTATION_90) || (windowManagerOrientation == ROTATION_270)) && (configOrientation == ORIENTATION_PORTRAIT))) { 
			// Portrait.. that means default is landscape
			return LANDSCAPE;
		} 
		
		return PORTRAIT; 
		
	}
}
