// Stand-in for the Unity engine: the host's hooks for physics queries, social sign-in and billing (stand-in only).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static partial class Host
    {
        // Answers a ray (ray, maxDistance, layerMask) with a hit, or null for none. Unset: every query finds nothing.
        public static Func<Ray, float, int, RaycastHit?> Raycaster;
        // Answers Physics.OverlapSphere (center, radius, layerMask). Unset: nothing overlaps.
        public static Func<Vector3, float, int, Collider[]> Overlap;
        // Whether Social sign-in succeeds (false: the player cancels or is offline).
        public static bool SocialSignIn;
        // Achievement id -> progress, reported while signed in.
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        // Decides whether a purchase is paid. Unpaid unless a test says otherwise.
        public static Func<string, bool> PurchaseApprover = id => false;

        static partial void ResetPlatform()
        {
            Raycaster = null;
            Overlap = null;
            SocialSignIn = false;
            Achievements.Clear();
            PurchaseApprover = id => false;
            Social.Active = new Local();
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            AudioListener.Reset();
            RenderSettings.Reset();
            GUI.Reset();
            Gizmos.color = Color.white;
        }
    }
}
