using UnityEngine;
using System;

namespace AD
{
    [System.Serializable]
    public struct AdInfo
    {
        public AdInfo.AdType adType;
        public AdInfo.AdAction adAction;
        public AdInfo.AdPosition position;
        public bool executeAtEnd;
        public bool waitToShow;
        public float waitingTime;
        public string adName;
        public string adUnitFreeAnd;
        public string adUnitStdFreeAnd;
        public string adUnitSpcmAnd;
        public string adUnitFreeIOS;
        public string adUnitStdFreeIOS;
        public string adUnitSpcmIOS;
        public string testAdUnit;

        public string GetAdUnit()
        {
#if UNITY_IOS
            return adUnitSpcmIOS;
#else
            return adUnitSpcmAnd;
#endif
        }

        #region Enums

        public enum AdAction
        {
            SHOW, HIDE, CACHE
        }
        public enum AdPosition
        {
            Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight
        }
        public enum AdType
        {
            INTERSTITIAL, BANNER, REWARDED_VIDEO
        }
        #endregion
    }

    public class Singleton
    {
        public static AdInterface instance = null;
    }
}
