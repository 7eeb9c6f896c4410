// Stand-in for Google Play Games (GooglePlayGames) and the engine's social API (UnityEngine.SocialPlatforms),
// written for this project. No sign-in service is reached: this machine's user is the signed-in player, and the
// scores it reports and its saved games are kept here, for this run.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }

    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Only the namespace is imported here; nothing calls it.</summary>
    public class GameCenterPlatform
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Social.Active stays null in this stub until PlayGamesPlatform.Activate sets it, so
        /// Social.LoadUsers throws before then; in Unity, Active starts as the platform's built-in
        /// social API and is never null.
        /// </summary>
        public static ISocialPlatform Active;

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => Active.LoadUsers(userIDs, callback);
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public,
        Social
    }

    public enum LeaderboardTimeSpan
    {
        AllTime
    }

    public enum LeaderboardStart
    {
        TopScores
    }

    public class LeaderboardScoreData
    {
        public IScore[] Scores;
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success,
        BadInputError
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
    }

    public class SavedGameClient
    {
        readonly Dictionary<string, byte[]> games = new Dictionary<string, byte[]>();

        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            callback(SavedGameRequestStatus.Success, new Metadata { Filename = filename });
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            games[metadata.Filename] = updatedBinaryData;
            callback(SavedGameRequestStatus.Success, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            bool found = games.TryGetValue(metadata.Filename, out byte[] data);
            completedCallback(found ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError, data);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class Player : IUserProfile, IScore
        {
            public string id => "local";
            public string userName => Environment.UserName;
            public string userID => id;
            public long value { get; set; }
        }

        readonly Player player = new Player();
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        public SavedGameClient SavedGame { get; } = new SavedGameClient();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>A leaderboard keeps a player's best score.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // The larger score is kept on every board and success is reported at once. A real Play
            // Games leaderboard can be set to rank smaller scores higher, and a report fails when
            // no player is signed in.
            bestScores[board] = Math.Max(score, bestScores.GetValueOrDefault(board, long.MinValue));
            callback(true);
        }

        /// <summary>The signed-in player has no friends here, so both collections hold only the player's own score.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            // Only the board name is used here, and the start, rowCount, collection and time span
            // are ignored. On Play Games these choose where the page starts, how many rows it has,
            // whether public or friends' scores are shown, and the period.
            bool has = bestScores.TryGetValue(leaderboardId, out long best);
            callback(new LeaderboardScoreData { Scores = has ? new IScore[] { new Player { value = best } } : new IScore[0] });
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(Array.IndexOf(userIDs, player.id) >= 0 ? new IUserProfile[] { player } : new IUserProfile[0]);
        }
    }
}
