// Stand-in for UnityEngine.Social (the platform's sign-in, achievements) and its local user
// (UnityEngine.SocialPlatforms.ILocalUser): the player is never signed in. Authenticate and
// ReportProgress answer false; ShowAchievementsUI does nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser _localUser = new LocalUser();

        public static ILocalUser localUser { get { return _localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void ShowAchievementsUI()
        {
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
