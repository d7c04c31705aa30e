// Stand-in for UnityEngine's Social and UnityEngine.SocialPlatforms (sign-in service, not here): a local player
// signs in at once; the leaderboard and score reports are printed (Debug.Log) instead of sent.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        /// How often the leaderboard was opened.
        public static int LeaderboardsShown { get; private set; }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Score " + score + " reported to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            LeaderboardsShown++;
            Debug.Log("Leaderboard opened");
        }

        sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}
