// Stand-in for Google Mobile Ads for Unity (GoogleMobileAds.Api): no ad network, it serves the
// ads that the host puts in AdLoader.Queue and answers "No fill" when the queue is empty.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds
{
    /// <summary>The scripts name this namespace only in using lines.</summary>
    public static class GoogleMobileAdsNamespace { }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here, while the SDK starts up with the app ID.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdLoader
    {
        /// <summary>The host's part: the ads that the next loads hand out, in order.</summary>
        public static readonly Queue<UnifiedNativeAd> Queue = new Queue<UnifiedNativeAd>();

        public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            // The result event fires before LoadAd returns, unlike the SDK, where it arrives later
            // after a network request.
            if (Queue.Count == 0)
            {
                if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
            else
            {
                UnifiedNativeAd ad = Queue.Dequeue();
                if (OnUnifiedNativeAdLoaded != null) OnUnifiedNativeAdLoaded(this, new UnifiedNativeAdEventArgs { nativeAd = ad });
            }
        }

        public class Builder
        {
            /// <summary>
            /// The ad unit ID is ignored here, while the SDK loads ads for that unit.
            /// </summary>
            public Builder(string adUnitId) { }
            public Builder ForUnifiedNativeAd() { return this; }
            public AdLoader Build() { return new AdLoader(); }
        }
    }

    public class UnifiedNativeAdEventArgs : EventArgs
    {
        public UnifiedNativeAd nativeAd;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class UnifiedNativeAd
    {
        readonly string headline, body, callToAction;
        readonly Texture2D icon;
        readonly List<Texture2D> images;

        public UnifiedNativeAd(string headline, string body, string callToAction, Texture2D icon, List<Texture2D> images)
        {
            this.headline = headline;
            this.body = body;
            this.callToAction = callToAction;
            this.icon = icon;
            this.images = images;
        }

        /// <summary>The host's part: the objects registered for clicks.</summary>
        public GameObject CallToActionObject, IconObject, AdChoicesObject;

        public string GetHeadlineText() { return headline; }
        public string GetBodyText() { return body; }
        public string GetCallToActionText() { return callToAction; }
        public Texture2D GetIconTexture() { return icon; }
        public List<Texture2D> GetImageTextures() { return images; }

        public bool RegisterCallToActionGameObject(GameObject gameObject) { CallToActionObject = gameObject; return gameObject != null; }
        public bool RegisterIconImageGameObject(GameObject gameObject) { IconObject = gameObject; return gameObject != null; }
        public bool RegisterAdChoicesLogoGameObject(GameObject gameObject) { AdChoicesObject = gameObject; return gameObject != null; }
    }
}
