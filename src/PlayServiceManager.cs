/*
 * Wraps Google Play Games: Awake activates the platform, keeps this object across scene loads and
 * makes it the static instance, so other scripts reach it through instance once the Loading scene
 * has built it. Leaderboard reads ask for the top 100 scores of LeaderboardId and hand them to the
 * caller's callback; score posts ignore the result.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

/// <summary>
/// Google Play Games for the lobby and the game: the XP leaderboard and the saved game. Kept across scenes.
/// </summary>
public class PlayServiceManager : MonoBehaviour
{
    public static PlayServiceManager instance;
    public string LeaderboardId = "leaderboard_xp";
    public string SavedGameName = "PlayerXp";

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        PlayGamesPlatform.Activate();
    }

    public void GetLeaderboardUsers(LeaderboardCollection Collection, LeaderboardTimeSpan TimeSpan, Action<LeaderboardScoreData> Callback)
    {
        PlayGamesPlatform.Instance.LoadScores(LeaderboardId, LeaderboardStart.TopScores, 100, Collection, TimeSpan, Callback);
    }

    public void PostScoreToLeaderboard(long Score)
    {
        PlayGamesPlatform.Instance.ReportScore(Score, LeaderboardId, Success => { });
    }

    public void SaveGameData()
    {
        // Conflicting copies of the save are settled by longest playtime, and DataSaver's XP bytes
        // are written only when opening succeeds; the commit's own result is not checked.
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SavedGameName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (Status, Game) =>
        {
            if (Status == SavedGameRequestStatus.Success)
                PlayGamesPlatform.Instance.SavedGame.CommitUpdate(Game, new SavedGameMetadataUpdate(), DataSaver.GetXpBytes(), (CommitStatus, Saved) => { });
        });
    }
}
