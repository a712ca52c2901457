/*
 * Keeps one ad controller alive, starts the mobile ads SDK with the app id, sets up AdMob and
 * spawns a promotion message prefab. Ad entries flagged executeAtEnd run their cache, hide or show
 * action when this object is destroyed, and the others run at start. The start pass is skipped
 * when the no-ads purchase is owned.
 */
using UnityEngine;

namespace AD
{
	public class AdBehaviour : MonoBehaviour
    {
		private static AdBehaviour instance;
		public AdInfo[] ads;

		public AdInfo appId;

		private bool admob;

		public GameObject adMessagePref;
		public GameObject spcmMessagePref;
		public GameObject androidMessagePref;
		public bool usePlatformSpecific;
		
		public static AdBehaviour Instance {
			get { return instance; }
		}
		
		void Awake() {
			if (instance != null) {
				Destroy(gameObject);
				return;
			}

			instance = this;
		}

		void Start () {
			GoogleMobileAds.Api.MobileAds.Initialize(appId.GetAdUnit());

			AdmobManager.Setup();
			admob = true;
			
			CreateAdMessage();

			// This returns before the start-time actions, but the executeAtEnd entries still run
			// in OnDestroy.
			if(WeldaNoIAP.HasNoADS()){
				Debug.Log("Player brought no ads item");
				return;
			}

			if (ads != null && ads.Length > 0 && Singleton.instance != null) {
				AdInterface adInterface = Singleton.instance;
				for (int i = 0; i < ads.Length; i++) {
					if (!ads[i].executeAtEnd) {
						switch(ads[i].adAction){
							case AdInfo.AdAction.CACHE:
								adInterface.Cache(ads[i]);
								break;
							case AdInfo.AdAction.HIDE:
								adInterface.Hide(ads[i]);
								break;
							case AdInfo.AdAction.SHOW:
								adInterface.Show(ads[i]);
								break;
						}
					}
				}
			}
		}

		void CreateAdMessage()
		{
			// usePlatformSpecific picks the Android message prefab over the generic one. A prefab
			// left unassigned spawns nothing.
			if(usePlatformSpecific)
			{
				if (androidMessagePref)
					Instantiate(androidMessagePref);
			}
			else
			{
				if (spcmMessagePref)
					Instantiate(spcmMessagePref);
			}
		}

		void OnDestroy()
        {
			if (instance == this && ads != null && ads.Length > 0 && Singleton.instance != null) {
				AdInterface adInterface = Singleton.instance;
				for (int i = 0; i < ads.Length; i++) {
					if (ads[i].executeAtEnd) {
						switch(ads[i].adAction){
							case AdInfo.AdAction.CACHE:
								adInterface.Cache(ads[i]);
								break;
							case AdInfo.AdAction.HIDE:
								adInterface.Hide(ads[i]);
								break;
							case AdInfo.AdAction.SHOW:
								adInterface.Show(ads[i]);
								break;
						}
					}
				}
			}
        }
	}
}
