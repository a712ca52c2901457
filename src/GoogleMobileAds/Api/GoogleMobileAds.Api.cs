/*
 * Enums for the ad library's screen positions, a user gender value and native ad types, where
 * custom templates are the only type.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
    
}

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }

}
