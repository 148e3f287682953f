// Stand-in for the AdMob plugin (namespace admob) as src/AdManager.cs calls it: no network and no
// real ads; what would show is written through Debug.Log.
using UnityEngine;

namespace admob
{
    public enum AdSize
    {
        Banner
    }

    public enum AdPosition
    {
        BOTTOM_CENTER,
        TOP_CENTER
    }

    public class Admob
    {
        private static readonly Admob instance = new Admob();
        private string bannerID, fullID;
        private bool interstitialReady;

        public static Admob Instance()
        {
            return instance;
        }

        public void initAdmob(string bannerID, string fullID)
        {
            this.bannerID = bannerID;
            this.fullID = fullID;
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY)
        {
            Debug.Log("Ad: " + size + " " + bannerID + " at " + position + ", margin " + marginY);
        }

        // One load makes one interstitial ready.
        public void loadInterstitial()
        {
            interstitialReady = true;
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void showInterstitial()
        {
            if (interstitialReady)
            {
                interstitialReady = false;
                Debug.Log("Ad: interstitial " + fullID + " full screen");
            }
        }
    }
}
