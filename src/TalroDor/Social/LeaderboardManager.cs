/*
 * Wraps Play Games for one leaderboard: Init activates the platform, ShowLeaderboardUI opens the
 * board, and ReportScore submits a score, logging whether the platform accepted it when its
 * callback runs.
 */
using GooglePlayGames;
using UnityEngine;

namespace TalroDor.social
{
    /// <summary>
    /// The coin leaderboard on Play Games; the same id is read by GameService.LoadLeaderboardInfo.
    /// </summary>
    public static class LeaderboardManager
    {
        public const string LeaderboardId = "YOUR_LEADERBOARD_ID";

        public static void Init()
        {
            PlayGamesPlatform.Activate();
        }

        public static void ShowLeaderboardUI()
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardId);
        }

        public static void ReportScore(int score)
        {
            // Callers get no result back; a failure is only logged.
            PlayGamesPlatform.Instance.ReportScore(score, LeaderboardId, (bool success) =>
            {
                Debug.Log("Leaderboard score " + score + " reported: " + success);
            });
        }
    }
}
