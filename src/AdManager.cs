using UnityEngine;

/// <summary>
/// Singleton that owns the AdMob calls; other scenes reach it through Instance, so it must exist
/// before their Start runs.
/// </summary>
public class AdManager : MonoBehaviour
{
    public string bannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    public string fullID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
    public static AdManager Instance { get; set; } //making an instance of the class

    // Awake runs before any Start, so Instance is set before other scripts call it.
    void Awake()
    {
        // A menu scene loaded again brings a second manager; the first one stays.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // Kept across scene loads so Instance stays valid when the menu and game scenes call it.
        DontDestroyOnLoad(gameObject);
        admob.Admob.Instance().initAdmob(bannerID, fullID);
        // Preloads the interstitial so ShowVideo can find it ready later.
        admob.Admob.Instance().loadInterstitial();
    }

    

    public void ShowBanner() //show banner at bottom
    {
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0);
        Debug.Log("ShowBanner Started");
    }

    public void ShowBannerTop() //show banner at top
    {
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0);
        Debug.Log("ShowBanner Started");
    }

    public void ShowVideo()
    {
        
        // Shows nothing if no interstitial has loaded yet.
        if (admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            // Loads the next one so a later ShowVideo shows an ad too.
            admob.Admob.Instance().loadInterstitial();
        }

    }

    
}
