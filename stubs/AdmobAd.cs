// Stand-in for the AdMob ad service plug-in: it shows nothing, keeps what would be shown for the host to read and logs each call.
using UnityEngine;

public class AdmobAd {
	public enum BannerAdType { SmartBanner, SmartBannerLandscape }
	public enum AdLayout { BottomRight }

	static AdmobAd instance = new AdmobAd();

	public string banner;
	public bool interstitial;

	public static AdmobAd Instance () {
		return instance;
	}

	public void Init (string id) {
		Debug.Log("AdmobAd.Init " + id);
	}

	public void LoadBannerAd (BannerAdType type, AdLayout layout, bool option) {
		banner = type.ToString();
		Debug.Log("AdmobAd.LoadBannerAd " + type + " " + layout + " " + option);
	}

	public void DestroyBannerAd () {
		banner = null;
		Debug.Log("AdmobAd.DestroyBannerAd");
	}

	public void LoadInterstitialAd () {
		interstitial = true;
		Debug.Log("AdmobAd.LoadInterstitialAd");
	}
}
