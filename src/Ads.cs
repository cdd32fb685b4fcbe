/*
 * Keeps one Google Mobile Ads banner and one interstitial behind the static Inst singleton. Start
 * loads a smart banner at the bottom of the screen and hides it at once, so ShowBanner and
 * HideBanner only toggle that existing view. An interstitial is created and loaded by
 * RequestInter0, after which IsInterAds0_Available reports whether it has loaded and ShowInter0
 * displays it.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour
{
    private InterstitialAd interstitial0;

    private InterstitialAd interstitial1;

    private BannerView bannerView;

    public static Ads Inst;

    private bool testMode = false;

    private string gameId;

    private string androidAdmobId0 = "ca-app-pub-0000000000000000/0000000000";

    private string iosAdmobId = string.Empty;

    private string admobAdsId0;

    private string admobAdsId1;

    private string androidBannerAds = "ca-app-pub-0000000000000000/0000000000";

    private string iosBannerAds = string.Empty;

    private string admobBannerAdsId;

    /// <summary>
    /// The first instance survives scene loads and later copies are destroyed, so Inst keeps
    /// pointing at the same object.
    /// </summary>
    private void Awake()
    {
        if (Inst == null)
        {
            Inst = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Inst != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        #region admob
        admobAdsId0 = androidAdmobId0;
        admobBannerAdsId = androidBannerAds;
        #endregion

        // HideBanner and ShowBanner rely on this call, since bannerView is only assigned in
        // RequestBanner.
        RequestBanner(false);
        HideBanner();
    }

    #region admin
    private void RequestBanner(bool isTop)
    {
        if (isTop)
        {
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            bannerView = new BannerView(admobBannerAdsId, AdSize.SmartBanner, AdPosition.Bottom);
        }

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void RequestInter0()
    {
        // Each call replaces any earlier interstitial with a new one and a fresh load request.
        interstitial0 = new InterstitialAd(admobAdsId0);
        AdRequest req = new AdRequest.Builder().Build();

        interstitial0.LoadAd(req);
    }

    public void ShowInter0()
    {
        if (interstitial0.IsLoaded())
        {
            interstitial0.Show();
        }
    }

    public bool IsInterAds0_Available()
    {
        // A null interstitial means RequestInter0 has not been called yet.
        if (interstitial0 == null)
        {
            return false;
        }
        else
        {
            return interstitial0.IsLoaded();
        }

    }
    #endregion

}
