// Stand-in for the Unity engine's services (Time, Input, PlayerPrefs, Application, Debug,
// Resources, JsonUtility, SceneManager, Social): written from the scripts' calls, not from Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame here lasts a fixed 0.02 s times timeScale, unlike Unity, where deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => StandIn.FrameTime * timeScale;
        public static float fixedDeltaTime => StandIn.FrameTime;
        public static float time => (float)StandIn.Time;
        public static float realtimeSinceStartup => (float)StandIn.Realtime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // What the player does in the coming frame; the example and the tests set it.
        public static List<Touch> Touches = new List<Touch>();
        public static HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static int touchCount => Touches.Count;
        public static Touch GetTouch(int index) => Touches[index];
        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
    }

    // Kept in one file in the data folder, so they outlive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values => values ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
            : new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) ? Convert.ToInt32(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) ? Convert.ToString(v) : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        /// <summary>
        /// This stub always reports LinuxPlayer, unlike Unity, which reports the platform the
        /// player runs on, so code paths for iOS or Android are never taken.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void Quit() => StandIn.Quit();
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// This stub gives a fixed 1080 by 1920, unlike Unity, which gives the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        // A release build, so GameManager's debug branch never turns the paid no-ads flag on.
        public static bool isDebugBuild => false;
        public static void Log(object message) => StandIn.Out.WriteLine(message);
        public static void LogError(object message) => Log("Error: " + message);
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // The prefabs and art that the player holds under Resources/.
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        // Art that nobody registered is a blank placeholder named after its path.
        public static T Load<T>(string path) where T : Object
        {
            if (Load(path) is T asset) return asset;
            // Unity's Load gives null for any path with no asset, but this stub does so only for
            // GameObject and makes and registers a blank instance for any other type.
            if (typeof(T) == typeof(GameObject)) return null;
            var placeholder = (T)Activator.CreateInstance(typeof(T));
            placeholder.name = path;
            Register(path, placeholder);
            return placeholder;
        }

        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
    }

    // Public fields only, and no multidimensional arrays, as Unity's serializer has it.
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            /// <summary>
            /// Unity's serializer also writes private fields marked SerializeField, but this stub
            /// takes public instance fields only.
            /// </summary>
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                    .Where(f => !f.FieldType.IsArray || f.FieldType.GetArrayRank() == 1).Cast<System.Reflection.MemberInfo>().ToList();
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, settings);
    }

    public class AsyncOperation
    {
        internal string Name;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }

    // Hands each call on to the platform that was activated (PlayGamesPlatform.Activate).
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => StandIn.RequestScene(sceneName, false);
        public static AsyncOperation LoadSceneAsync(string sceneName) => StandIn.RequestScene(sceneName, true);
    }
}
