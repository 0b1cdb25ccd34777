// Stand-in for Google Play Games (GooglePlayGames, .BasicApi): a local sign-in and leaderboards kept in memory for the process.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; }
        /// <summary>
        /// Every call succeeds at once as the user Player, with no sign-in screen or network,
        /// unlike Play Games.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            userName = "Player";
            callback?.Invoke(true);
        }
    }

    public class PlayGamesScore : IScore
    {
        public string userID { get; internal set; }
        public long value { get; internal set; }
        public int rank { get; internal set; }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        // Leaderboard id -> best score of each user.
        readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            if (!boards.TryGetValue(board, out var scores)) boards[board] = scores = new Dictionary<string, long>();
            if (!scores.TryGetValue(user.userName, out var best) || score > best) scores[user.userName] = score;
            callback?.Invoke(true);
        }

        List<PlayGamesScore> Ranked(string board) =>
            (boards.TryGetValue(board, out var scores) ? scores : new Dictionary<string, long>())
            .OrderByDescending(s => s.Value)
            .Select((s, i) => new PlayGamesScore { userID = s.Key, value = s.Value, rank = i + 1 }).ToList();

        /// <summary>
        /// Scores come from the in-memory boards and the callback runs before this returns, where
        /// Play Games loads them from its servers.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            var all = Ranked(leaderboardId);
            var mine = user.authenticated ? all.Find(s => s.userID == user.userName) : null;
            int from = start == LeaderboardStart.PlayerCentered && mine != null
                ? Math.Max(0, Math.Min(mine.rank - 1 - rowCount / 2, all.Count - rowCount)) : 0;
            callback?.Invoke(new LeaderboardScoreData
            {
                Id = leaderboardId,
                Valid = user.authenticated,
                PlayerScore = mine,
                Scores = all.Skip(from).Take(rowCount).ToArray<IScore>()
            });
        }

        /// <summary>
        /// Prints the ranks on standard output instead of opening the Play Games leaderboard
        /// screen; when signed out it only prints a notice.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!user.authenticated) { Console.WriteLine("[leaderboard " + leaderboardId + "] not signed in"); return; }
            var rows = Ranked(leaderboardId);
            if (rows.Count == 0) Console.WriteLine("[leaderboard " + leaderboardId + "] no scores");
            foreach (var s in rows) Console.WriteLine("[leaderboard " + leaderboardId + "] " + s.rank + ". " + s.userID + " " + s.value);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public string Id;
        public bool Valid;
        public IScore PlayerScore;
        public IScore[] Scores;
    }
}

// Imported by the game but not used: a type each, since a namespace without types does not reach the game's assembly.
namespace GooglePlayGames.BasicApi.SavedGame { internal static class Unused { } }
namespace GooglePlayGames.BasicApi.Multiplayer { internal static class Unused { } }
