// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): a sign-in
// stand-in, no service. The local user signs in a short while after Authenticate (so a "signing
// in" screen can show), reported scores and achievement progress are kept in readable lists and
// logged, and the leaderboard and achievement screens are logged as shown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    /// <summary>
    /// Unity's ILocalUser also declares friends, underage, LoadFriends and an Authenticate taking
    /// an Action&lt;bool, string&gt;; only Authenticate(Action&lt;bool&gt;) and authenticated are
    /// here.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    /// <summary>
    /// Unity's ISocialPlatform also declares loading and creating of scores, leaderboards and
    /// achievements, LoadUsers and an Authenticate taking a local user; only these five members
    /// exist here, so calls to the others do not compile against this stub.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    // The platform behind Social.Active.
    public sealed class LocalSocialPlatform : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Social.reportedScores.Add(new KeyValuePair<string, long>(board, score));
            Debug.Log("Social.ReportScore " + board + " " + score);
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.reportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
            Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
            if (callback != null)
            {
                callback(user.authenticated);
            }
        }

        public void ShowAchievementsUI()
        {
            Social.shownScreens.Add("Achievements");
            Debug.Log("Social.ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Social.shownScreens.Add("Leaderboard");
            Debug.Log("Social.ShowLeaderboardUI");
        }
    }

    public sealed class LocalUser : ILocalUser
    {
        bool signedIn;

        public string userName
        {
            get { return signedIn ? "Player" : string.Empty; }
        }

        public string id
        {
            get { return signedIn ? "local-player" : string.Empty; }
        }

        public bool authenticated
        {
            get { return signedIn; }
        }

        // Answers half a second later in unscaled player-loop time, with Social.signInSucceeds.
        public void Authenticate(Action<bool> callback)
        {
            float left = 0.5f;
            Action wait = null;
            wait = () =>
            {
                // A platform replaced meanwhile (a new launch) drops the answer.
                if (Social.Active.localUser != this)
                {
                    PlayerLoop.afterUpdate -= wait;
                    return;
                }
                left -= Time.unscaledDeltaTime;
                if (left > 0f)
                {
                    return;
                }
                PlayerLoop.afterUpdate -= wait;
                signedIn = Social.signInSucceeds;
                Debug.Log("Social.Authenticate " + (signedIn ? "signed in" : "failed"));
                if (callback != null)
                {
                    callback(signedIn);
                }
            };
            PlayerLoop.afterUpdate += wait;
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        // Whether sign-in succeeds.
        public static bool signInSucceeds = true;

        // What was reported and shown, in order: (leaderboard id, score), (achievement id, progress).
        public static readonly List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();
        public static readonly List<KeyValuePair<string, double>> reportedProgress = new List<KeyValuePair<string, double>>();
        public static readonly List<string> shownScreens = new List<string>();

        static ISocialPlatform active;

        /// <summary>
        /// Get-only here, and a LocalSocialPlatform is made on first use; Unity's Social.Active
        /// also has a setter.
        /// </summary>
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new LocalSocialPlatform()); }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
