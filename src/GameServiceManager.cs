/*
 * Connects the game to Google Play Games. It configures and activates the platform with saved
 * games enabled, signs in, and reads the cloud save once sign-in succeeds. It also posts
 * leaderboard scores, unlocks achievements and opens the leaderboard and achievement screens. Save
 * and load use one fixed saved-game name and open it with automatic conflict resolution before
 * writing or reading. Saving writes GameManager.gameData as UTF-8 JSON; loading keeps the cloud
 * copy only when its SavedTime is newer. LoadedGameData starts false and is set true when sign-in
 * fails or when the cloud open or read finishes, whether it succeeded or not.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GameServiceManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Saved-game access used by the Save_Load region is enabled in this configuration, which
        // must reach InitializeInstance before Activate makes Play Games the active Social
        // platform.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // Reset before sign-in so code waiting on the flag sees false until the load chain reports
        // that it has finished.
        GameServiceManager.LoadedGameData = false;
        SignIn();
    }

    /// <summary>
    /// Marks that loading has finished, not that it succeeded: failures also set it true, so true
    /// may mean the local data was kept.
    /// </summary>
    public static bool LoadedGameData = false;

    public void SignIn()
    {
		// Authentication is asynchronous. Success starts the cloud read; on failure there is
		// nothing to load, so the flag is set at once.
		Social.localUser.Authenticate (success => {
			if (success) {
				Debug.Log ("StartLoad");
                LoadFromCloud ();
            }
            else
            {
                GameServiceManager.LoadedGameData = true;
            }
		});
    }
	
    public void ReportScore(int score,int stage)
    {
        String leaderboardID;
        // Stage 0 posts to the first leaderboard; every other stage value, not only 1, posts to
        // the second.
        if (stage == 0)
            leaderboardID = "LEADERBOARD_ID_STAGE_1";
        else
            leaderboardID = "LEADERBOARD_ID_STAGE_2";

        PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, success =>
        {
            if (success)
            {

            }
        });
    }
    public void UnlockAchievement(string code)
    {
        // Each known code reports 100 percent progress, which unlocks the achievement; an
        // unrecognised code matches no case and does nothing.
        switch (code)
        {
            case "Defense": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_DEFENSE", 100f, null); break;
            case "Fast": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_FAST", 100f, null); break;
            case "Money": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_MONEY", 100f, null); break;
            case "Touchdown": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_TOUCHDOWN", 100f, null); break;
            case "Deliver": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_DELIVER", 100f, null); break;
            case "Precise": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PRECISE", 100f, null); break;
            case "Did": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_DID", 100f, null); break;
            case "Awesome": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_AWESOME", 100f, null); break;
            case "Extreme": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_EXTREME", 100f, null); break;
            case "Style": PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_STYLE", 100f, null); break;
        }

    }

    public void ShowLeaderboardUI()
    {
		// When not signed in, the screen opens only after a successful authentication; a failed
		// sign-in shows nothing.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate (success => {

				if (success) {
					Social.ShowLeaderboardUI();
				} else {
					
				}
			});
		} else {
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
    }

    public void ShowAchievementUI()
    {

		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate (success => {

				if (success) {
					Social.ShowAchievementsUI();
				} else {

				}
			});
			
		} else {
			Social.ShowAchievementsUI();
		}
    }



    /// <summary>
    /// SaveToCloud and LoadFromCloud return silently when this is false, so neither does anything
    /// before sign-in.
    /// </summary>
    public static bool CheckLogin()
    {
        return Social.localUser.authenticated;
    }

    #region Save_Load
    // realtimeSinceStartup at the last save, so each save adds only the time played since then.
    static float SavedPlayTime;
    /// <summary>
    /// Saving takes two steps: open the named slot, then write in the open callback. The name must
    /// match the one LoadFromCloud uses.
    /// </summary>
    public static void SaveToCloud()
    {
        if (!CheckLogin()) { return; }
        OpenSavedGame("SodaPOPSavedFile", true);
    }
    /// <summary>
    /// bSave chooses which callback runs once the open finishes. Both keep the conflicting copy
    /// with the longest recorded playtime, so saves must keep TotalTimePlayed growing.
    /// </summary>
    static void OpenSavedGame(string filename, bool bSave)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if(bSave)
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToSave);
        else
            savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpenedToRead);


    }

    static void OnSavedGameOpenedToSave(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if(status == SavedGameRequestStatus.Success)
        {
            Debug.Log("StartLoadDone");
            //저장 진행
            byte[] data = Encoding.UTF8.GetBytes(JsonUtility.ToJson(GameManager.gameData));
            // Playtime is the slot's stored total plus the seconds since the last save: 10 minutes
            // stored, realtimeSinceStartup 300 and SavedPlayTime 120 give 10 minutes plus 180
            // seconds.
            SaveGame(game, data, game.TotalTimePlayed + TimeSpan.FromSeconds(Time.realtimeSinceStartup - SavedPlayTime));
            // Moved forward only after a successful open, so time from a failed save attempt is
            // counted by the next save.
            SavedPlayTime = Time.realtimeSinceStartup;
        }
        else
        {
        }
    }
    //데이터 저장
    static void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription("Saved game at " + DateTime.Now);


        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        // Writes the data and metadata together; the result arrives asynchronously in
        // OnSavedGameWritten.
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }
    static void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if(status == SavedGameRequestStatus.Success)
        {
            //저장성공
        }

    }

    public static void LoadFromCloud()
    {
        if (!CheckLogin()) { return; }
        OpenSavedGame("SodaPOPSavedFile", false);
    }

    static void OnSavedGameOpenedToRead(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if(status == SavedGameRequestStatus.Success)
        {
            //데이터 불러오기
            LoadGameData(game);
        }
        else
        {
            // A failed open still marks loading as finished, so code waiting on the flag is not
            // left waiting.
            GameServiceManager.LoadedGameData = true;
        }

    }

    static void LoadGameData(ISavedGameMetadata game)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // A second asynchronous call; the bytes arrive in OnSavedGameDataRead.
        savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
    }

    static void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        // A saved game that was never written reads as empty, and empty data is no JSON.
        if(status == SavedGameRequestStatus.Success && data.Length > 0)
        {
            GameManager.UserData newData = JsonUtility.FromJson<GameManager.UserData>(Encoding.UTF8.GetString(data));
            // The cloud copy replaces local data only when strictly newer; when SavedTime is
            // equal, the local copy stays.
            if (newData.SavedTime > GameManager.gameData.SavedTime)
                GameManager.gameData = newData;
            GameServiceManager.LoadedGameData = true;
        }
        else
        {
            GameServiceManager.LoadedGameData = true;
        }

    }


    #endregion
}
