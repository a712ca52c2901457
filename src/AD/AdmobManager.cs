/*
 * The AdMob ad provider: Setup creates it once, keeps it across scene loads and registers it as
 * AD.Singleton.instance. Banners and interstitials are kept per ad unit; an entry without an ad
 * unit does nothing. Cache loads an ad, and a cached banner stays hidden until shown. An
 * interstitial shows only when loaded, and a new one is loaded for the next show. With waitToShow
 * the show waits waitingTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

namespace AD
{
	public class AdmobManager : MonoBehaviour, AdInterface
	{
		private static AdmobManager instance;

		private Dictionary<string, BannerView> banners = new Dictionary<string, BannerView>();
		private Dictionary<string, InterstitialAd> interstitials = new Dictionary<string, InterstitialAd>();

		public static void Setup()
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AdmobManager");
				instance = go.AddComponent<AdmobManager>();
				DontDestroyOnLoad(go);
			}
			Singleton.instance = instance;
		}

		public void Cache(AdInfo adinfo)
		{
			if (string.IsNullOrEmpty(adinfo.GetAdUnit()))
				return;

			switch (adinfo.adType)
			{
				case AdInfo.AdType.BANNER:
					GetBanner(adinfo).Hide();
					break;
				case AdInfo.AdType.INTERSTITIAL:
					LoadInterstitial(adinfo);
					break;
			}
		}

		public void Show(AdInfo adinfo)
		{
			if (string.IsNullOrEmpty(adinfo.GetAdUnit()))
				return;

			if (adinfo.waitToShow)
				StartCoroutine(WaitAndShow(adinfo));
			else
				ShowNow(adinfo);
		}

		public void Hide(AdInfo adinfo)
		{
			BannerView banner;
			if (adinfo.adType == AdInfo.AdType.BANNER && !string.IsNullOrEmpty(adinfo.GetAdUnit()) && banners.TryGetValue(adinfo.GetAdUnit(), out banner))
			{
				banner.Hide();
			}
		}

		IEnumerator WaitAndShow(AdInfo adinfo)
		{
			yield return new WaitForSeconds(adinfo.waitingTime);

			ShowNow(adinfo);
		}

		void ShowNow(AdInfo adinfo)
		{
			switch (adinfo.adType)
			{
				case AdInfo.AdType.BANNER:
					Debug.Log("AdMob: showing banner " + adinfo.adName);
					GetBanner(adinfo).Show();
					break;
				case AdInfo.AdType.INTERSTITIAL:
					InterstitialAd interstitial;
					if (interstitials.TryGetValue(adinfo.GetAdUnit(), out interstitial) && interstitial.IsLoaded())
					{
						Debug.Log("AdMob: showing interstitial " + adinfo.adName);
						interstitial.Show();
						interstitials.Remove(adinfo.GetAdUnit());
					}
					LoadInterstitial(adinfo);
					break;
			}
		}

		BannerView GetBanner(AdInfo adinfo)
		{
			BannerView banner;
			if (!banners.TryGetValue(adinfo.GetAdUnit(), out banner))
			{
				banner = new BannerView(adinfo.GetAdUnit(), AdSize.Banner, (AdPosition)adinfo.position);
				banner.LoadAd(new AdRequest.Builder().Build());
				banners[adinfo.GetAdUnit()] = banner;
			}
			return banner;
		}

		void LoadInterstitial(AdInfo adinfo)
		{
			InterstitialAd interstitial;
			if (interstitials.TryGetValue(adinfo.GetAdUnit(), out interstitial))
			{
				if (interstitial.IsLoaded())
					return;
				interstitial.Destroy();
			}

			interstitial = new InterstitialAd(adinfo.GetAdUnit());
			interstitial.LoadAd(new AdRequest.Builder().Build());
			interstitials[adinfo.GetAdUnit()] = interstitial;
		}
	}
}
