// Stand-in for Google Play Games services: no server is reached. Sign-in succeeds on a later frame,
// scores and achievements are kept by id and listed by the two UI calls, and saved games are files
// in the folder "cloud" of the data folder, which stands for the cloud, each with its played time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

    public class PlayGamesClientConfiguration
    {
        internal bool SavedGames;

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { SavedGames = savedGames };
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public string Description { get; private set; }
        public TimeSpan PlayedTime { get; private set; }

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                update.PlayedTime = playedTime;
                return this;
            }

            public Builder WithUpdatedDescription(string description)
            {
                update.Description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() => update;
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        static PlayGamesClientConfiguration configuration;

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static void InitializeInstance(PlayGamesClientConfiguration config) => configuration = config;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public ISavedGameClient SavedGame => configuration != null && configuration.SavedGames ? new SavedGameClient() : null;

        // A board keeps the player's best score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // The higher score is always kept, whatever order the board ranks by; the real service
            // can rank lower scores as the better ones.
            scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
            Debug.Log("[PlayGames] score " + score + " on " + board);
            // Success is reported even before sign-in, which the real platform refuses.
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!achievements.TryGetValue(achievementID, out double was) || was < progress)
            {
                achievements[achievementID] = progress;
                Debug.Log("[PlayGames] achievement " + achievementID + " at " + progress + "%");
            }
            callback?.Invoke(true);
        }

        /// <summary>
        /// Writes the stored bests to the log; the real call opens the leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI() => Debug.Log("[PlayGames] leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));

        /// <summary>
        /// Lists in the log the achievements whose progress reached 100; the real call opens the
        /// achievements screen.
        /// </summary>
        public void ShowAchievementsUI() => Debug.Log("[PlayGames] achievements: " + string.Join(", ", achievements.Where(a => a.Value >= 100).Select(a => a.Key)));

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            /// <summary>
            /// Sign-in never fails and shows no UI here; the real one can fail or be cancelled.
            /// </summary>
            public void Authenticate(Action<bool> callback) => StandIn.Later(() =>
            {
                authenticated = true;
                Debug.Log("[PlayGames] signed in");
                callback(true);
            });
        }

        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public TimeSpan TotalTimePlayed { get; set; }
        }

        class SavedGameClient : ISavedGameClient
        {
            static string PathOf(ISavedGameMetadata metadata) => Path.Combine(Application.persistentDataPath, "cloud", metadata.Filename);

            // The played time of a saved game is kept beside it, in seconds.
            static string PlayedPathOf(ISavedGameMetadata metadata) => PathOf(metadata) + ".played";

            /// <summary>
            /// The source and conflict strategy are ignored and the callback runs before the call
            /// returns; the real client reads asynchronously and can report errors.
            /// </summary>
            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                Metadata metadata = new Metadata { Filename = filename };
                if (File.Exists(PlayedPathOf(metadata))) metadata.TotalTimePlayed = TimeSpan.FromSeconds(double.Parse(File.ReadAllText(PlayedPathOf(metadata)), CultureInfo.InvariantCulture));
                callback(SavedGameRequestStatus.Success, metadata);
            }

            // A saved game that was never written reads as empty.
            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback) =>
                completedCallback(SavedGameRequestStatus.Success, File.Exists(PathOf(metadata)) ? File.ReadAllBytes(PathOf(metadata)) : new byte[0]);

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PathOf(metadata)));
                File.WriteAllBytes(PathOf(metadata), updatedBinaryData);
                File.WriteAllText(PlayedPathOf(metadata), updateForMetadata.PlayedTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
                Debug.Log("[PlayGames] saved game " + metadata.Filename + " written: " + updateForMetadata.Description);
                // Hands back the metadata it was given, whose played time is still the one read
                // when the game was opened; the real client passes the updated metadata.
                callback(SavedGameRequestStatus.Success, metadata);
            }
        }
    }
}
