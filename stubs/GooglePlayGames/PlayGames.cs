// Stand-in for the Google Play Games plugin: a plain local sign-in service. It keeps achievements
// and scores in memory and prints each report it takes and each screen it is asked to show.
using System;
using System.Collections.Generic;
using System.Globalization;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public readonly bool savedGames;

        PlayGamesClientConfiguration(bool savedGames)
        {
            this.savedGames = savedGames;
        }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(savedGames);
            }
        }
    }

    public class CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        static PlayGamesClientConfiguration configuration;

        bool signedIn;
        readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>(StringComparer.Ordinal);
        readonly SortedDictionary<string, List<long>> scores = new SortedDictionary<string, List<long>>(StringComparer.Ordinal);

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        /// <summary>
        /// Only keeps the configuration, whose sole effect is the saved-games note printed at
        /// sign-in; the real plugin sets up its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            configuration = config;
        }

        // Social now routes to this platform.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get { return signedIn; } }

        /// <summary>
        /// Sign-in always succeeds at once, with no account or network, and the callback always
        /// gets true; the real plugin can fail and pass false.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!signedIn)
            {
                signedIn = true;
                Console.WriteLine("play games: signed in" + (configuration != null && configuration.savedGames ? " (saved games enabled)" : ""));
            }
            callback(true);
        }

        // Incremental achievements: steps never go down.
        public void SetStepsAtLeast(string achievementID, int steps, Action<bool> callback)
        {
            if (!signedIn)
            {
                callback(false);
                return;
            }
            achievements.TryGetValue(achievementID, out double held);
            achievements[achievementID] = Math.Max(held, steps);
            Console.WriteLine("play games: achievement " + achievementID + " steps " + Format(achievements[achievementID]));
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!signedIn)
            {
                callback(false);
                return;
            }
            achievements.TryGetValue(achievementID, out double held);
            achievements[achievementID] = Math.Max(held, progress);
            Console.WriteLine("play games: achievement " + achievementID + " " + Format(progress) + "%");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!signedIn)
            {
                callback(false);
                return;
            }
            if (!scores.ContainsKey(board))
            {
                scores[board] = new List<long>();
            }
            scores[board].Add(score);
            Console.WriteLine("play games: score " + score + " on " + board);
            callback(true);
        }

        /// <summary>
        /// Prints the stored achievements to the console where the real plugin opens its own
        /// achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Console.WriteLine("play games: achievements screen (" + achievements.Count + ")");
            foreach (KeyValuePair<string, double> a in achievements)
            {
                Console.WriteLine("  " + a.Key + " " + Format(a.Value));
            }
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("play games: leaderboards screen (" + scores.Count + ")");
            foreach (string board in scores.Keys)
            {
                PrintBoard(board);
            }
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("play games: leaderboard screen " + leaderboardId);
            PrintBoard(leaderboardId);
        }

        void PrintBoard(string board)
        {
            Console.WriteLine("  " + board + ": " + (scores.ContainsKey(board) ? string.Join(", ", scores[board]) : "no scores"));
        }

        static string Format(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}

// Types that the game's binding files name and nothing calls.
namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<T>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
