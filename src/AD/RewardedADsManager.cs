/*
 * Wraps the Google Mobile Ads rewarded video in a lazily created singleton that survives scene
 * loads. RewardedADsStarter calls Setup, which stores the ad info and subscribes to the ad's
 * events once, and then calls Load; Setup must run before Load or Show. After a failed load or a
 * granted reward, a coroutine reloads after 3 seconds, and closing the ad reloads at once, so an
 * ad is normally ready for the next Show. Subscribers to OnGotReward receive a whole reward count.
 */
using System;
using UnityEngine;
using System.Collections;
using AD;

namespace AD
{
	public class RewardedADsManager : MonoBehaviour 
	{
		#region singleton
		/// <summary>
		/// 广告管理器实例
		/// </summary>
		private static RewardedADsManager instance;
		/// <summary>
		/// 广告管理器实例
		/// </summary>
		public static RewardedADsManager Instance
		{
			// First access creates a GameObject carrying the component and marks it not to be
			// destroyed on scene change.
			get
			{
				if (instance == null) 
				{
					GameObject go = new GameObject("RewardManager");
					instance = go.AddComponent<RewardedADsManager>();
					DontDestroyOnLoad(go);
				}
				return instance;
			}
		}
		#endregion

		public bool loadNewWhenClosed = true;
		
		private AdInfo adinfo;

		public event Action<int> OnGotReward;

		delegate void Callback ();

		public void Setup (AdInfo adinfo)
		{
			rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

			RegisterEvents ();
			
			this.adinfo = adinfo;
		}

		void RequestAdMobVW ()
		{
			Debug.Log ("RALVEVAN: Requesting video");
			
			GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
			
			rewardBasedVideo.LoadAd(request, adinfo.GetAdUnit());
		}
		
		
		
		public void Load()
		{
			
			RequestAdMobVW();
			
		}
		
		public void Show ()
		{
			
			Debug.Log ("RALVEVAN: showing video");

			rewardBasedVideo.Show();
			
		}
		
		public bool IsLoaded()
		{
			
			// Before Setup there is no ad object, so this reports not loaded instead of failing.
			if (rewardBasedVideo == null)
			{
				return false;
			}
			return rewardBasedVideo.IsLoaded();
		}

		void WaitAndLoad (float time)
		{
			// The coroutine is started by name and receives the delay as its argument.
			StartCoroutine ("WaitingToLoad", time);
		}

		IEnumerator WaitingToLoad (float time)
		{
			yield return new WaitForSeconds (time);

			Load ();
		}


		private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;

		private bool rewardBasedEventHandlersSet;
		
		private void RegisterEvents ()
		{

			// The flag keeps repeated Setup calls from subscribing the handlers twice, which would
			// duplicate rewards and reloads.
			if (!this.rewardBasedEventHandlersSet) 
			{
				
				//监听广告状态

				// Called when an ad request has successfully loaded.
				rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
				// Called when an ad request failed to load.
				rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
				// Called when an ad is shown.
				rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
				// Called when the ad starts to play.
				rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
				// Called when the user should be rewarded for watching a video.
				rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
				// Called when the ad is closed.
				rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
				// Called when the ad click caused the user to leave the application.
				rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;


				this.rewardBasedEventHandlersSet = true;

			}

		}


		///回调方法
		public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
		{
			Debug.Log("HandleRewardBasedVideoLoaded event received");
		}
		
		public void HandleRewardBasedVideoFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
		{
			Debug.Log("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
			
			// Retries three seconds later, so a load that keeps failing is retried every 3
			// seconds.
			WaitAndLoad(3f);
		}
		
		public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
		{
			Debug.Log("HandleRewardBasedVideoOpened event received");
		}
		
		public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
		{
			Debug.Log("HandleRewardBasedVideoStarted event received");
		}
		
		public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
		{
			Debug.Log("HandleRewardBasedVideoClosed event received");
			
			Load ();
		}
		
		public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
		{
			string type = args.Type;
			double amount = args.Amount;
			Debug.Log("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
			
			// With no subscribers the reward is dropped, but the reload below still runs.
			if (OnGotReward != null)
			{
				// The amount is truncated and raised to at least 1: 2.9 gives 2 and 0.5 gives 1.
				int count = (int)amount;
				
				if (count <= 0)
					count = 1;
				
				OnGotReward(count);
			}
			
			WaitAndLoad(3f);
		}
		
		public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
		{
			Debug.Log("HandleRewardBasedVideoLeftApplication event received");
		}


	}

	public class RewardedADsStarter : MonoBehaviour
	{
		public AdInfo adinfo;

		/// <summary>
		/// Runs in Awake so the ad starts loading as soon as the scene containing this component
		/// loads.
		/// </summary>
		void Awake ()
		{
			RewardedADsManager.Instance.Setup(adinfo);
			RewardedADsManager.Instance.Load();
		}
	}
}
