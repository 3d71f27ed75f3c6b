/*
 * Keeps one Ads object alive across scenes that holds a smart banner and two interstitial slots
 * loaded through the Google Mobile Ads API. Awake makes the first copy the static instance and
 * destroys later ones. Start then copies the Android unit ids into the active id fields, so those
 * fields are set only after Start has run. The banner is loaded and hidden at startup, while each
 * interstitial must be requested before its Show method, since its field stays null until then.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour 
{

	private bool testMode;
	private string gameId;
	private string admobAdsId;
    private string admobExtraAdsId;
    private string admobBannerAdsId;
    private InterstitialAd interstitial;
    private InterstitialAd extraInterstitial;
    private BannerView bannerView;
    public static Ads instance;
    private string androidAdmobId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    private string iosAdmobId = string.Empty;
    private string androidAdmobExtraId = "YOUR_ADMOB_EXTRA_INTERSTITIAL_AD_UNIT_ID";
    private string iosAdmobExtraId = string.Empty;
    private string androidBannerAds = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    private string iosBannerAds = string.Empty;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Surviving scene loads keeps the loaded banner and interstitials with the object.
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
			// A copy brought in by a later scene removes itself, so the static instance stays the
			// first one.
			Destroy (gameObject);
        }
    }


	void Start () 
	{
        admobAdsId = androidAdmobId;
        admobExtraAdsId = androidAdmobExtraId;
        admobBannerAdsId = androidBannerAds;
        // Loading the bottom banner and hiding it at once leaves it ready but off screen until
        // ShowBanner is called.
        RequestBanner(false);
        HideBanner();
    }

    #region Banner Ads
    private void RequestBanner(bool isTop)
    {
        if (isTop)
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Top);
        else
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
    public void HideBanner()
    {
        // bannerView is created in Start, so Hide and Show rely on Start having run first.
        bannerView.Hide();
    }
    public void ShowBanner()
    {
        bannerView.Show();
    }
    #endregion

    public void RequestInterstitial()
    {
        // Each request builds a new InterstitialAd and replaces the old reference, so an ad that
        // has been shown must be requested again before the next show.
        interstitial = new InterstitialAd(admobAdsId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
    public void ShowInterstitial()
    {
        // A call made before loading finishes does nothing, and nothing here retries it.
        if (interstitial.IsLoaded())
            interstitial.Show();
    }

    public void RequestExtraInterstitial()
    {
        // A separate unit id and field let this slot load while the main interstitial is also
        // loaded.
        extraInterstitial = new InterstitialAd(admobExtraAdsId);
        AdRequest request = new AdRequest.Builder().Build();
        extraInterstitial.LoadAd(request);
    }
    public void ShowExtraInterstitial()
    {
        if (extraInterstitial.IsLoaded())
            extraInterstitial.Show();
    }
}
