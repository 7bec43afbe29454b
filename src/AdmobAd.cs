using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobAd : MonoBehaviour {

	public static AdmobAd instance;		//singleton instance of AdmobAd

	public string interstitialId;		//ad unit id of interstitial
	private InterstitialAd interstitial;


	//get instance or destroy other
	void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
		}
	}


	//load an interstitial
	public void RequestInterstitial () {
		interstitial = new InterstitialAd (interstitialId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}


	//show the interstitial when loaded
	public void ShowAdmobAd () {
		if (interstitial != null && interstitial.IsLoaded ())
			interstitial.Show ();
	}
}
