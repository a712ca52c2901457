// Stand-in for the Unity engine: the Social API with a sign-in stand-in. Authentication answers Host.SocialSignIn
// (false: the player cancels or is offline); achievements reported while signed in are kept in Host.Achievements.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }
        public string userName { get { return authenticated ? "Player" : ""; } }
        public string id { get { return authenticated ? "1" : "0"; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Host.SocialSignIn;
            if (callback != null) callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) Host.Achievements[achievementID] = progress;
            if (callback != null) callback(authenticated);
        }

        public void ShowAchievementsUI() { }
    }
}
