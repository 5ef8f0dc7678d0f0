/*
 * Default ad interface in which every method does nothing and rewardVideoEnable reports false, so
 * code holding a plain instance shows no ads. AdmobAndroidSDK overrides each member to call the
 * Android activity.
 */
namespace SDK
{
    public class AdmobSDK
    {
        public virtual void InitializeSDK() { }

        public virtual void Dispose() { }

        public virtual void loadADInterstitialStatic() { }

        public virtual void loadADInterstitialVideo() { }

        public virtual void loadADRewardVideo() { }

        public virtual void ShowInterstitial() { }

        public virtual bool rewardVideoEnable() {
            return false;
        }

        /// <summary>
        /// addouble defaults to None; the Android override uses it to pick the combined analytics
        /// key.
        /// </summary>
        public virtual void ShowVideo(System.Action CallBack, AdvertisementType adtype,AdvertisementType addouble = AdvertisementType.None) { }

        public virtual void UIThread_AdmobRewardVideoClose() { }

        public virtual void UIThread_AdmobRewardVideoonRewarded() { }
        public virtual void UIThread_AdmobRewardVideoPlayStart() { }
    }
}
