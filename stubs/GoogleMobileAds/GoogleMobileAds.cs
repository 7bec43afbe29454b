// Plain stand-in for the Google Mobile Ads service: an interstitial loads at once and showing it logs so.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded;
        public InterstitialAd(string adUnitId) { id = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() => UnityEngine.Debug.Log("Interstitial shown: " + id);
    }
}
