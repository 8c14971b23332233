// Stand-in of the Unity engine: Social and UnityEngine.SocialPlatforms. No platform service here: the
// local user is never signed in and every request reports failure.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public string id { get { return ""; } }
        public string userName { get { return ""; } }
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
        public static void ShowAchievementsUI() { }
    }
}
