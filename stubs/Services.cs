// Stand-ins for the outside services the game calls, which print what they would show a player:
// Unity Analytics, sign-in and Google Play Games leaderboards and achievements through Unity's
// Social API, SmartLocalization's language files, and the native store-review request.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string name) => Debug.Log("Analytics: " + name);

        public static void CustomEvent(string name, IDictionary<string, object> data) =>
            Debug.Log("Analytics: " + name + " " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));
    }
}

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
        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) => callback(true);
        }

        static readonly Dictionary<string, long> best = new Dictionary<string, long>();
        static readonly List<string> achievements = new List<string>();
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.ContainsKey(board) || best[board] < score) best[board] = score;
            callback(true);
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            // The progress value is ignored and any report lists the id as unlocked, unlike
            // Unity's Social API, which passes the percentage on to the platform.
            if (!achievements.Contains(id)) achievements.Add(id);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log(best.Count == 0 ? "Leaderboards: none posted yet" : "Leaderboards:");
            foreach (var p in best) Debug.Log("Leaderboard " + p.Key + ": " + p.Value);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log(achievements.Count == 0 ? "Achievements: none unlocked yet" : "Achievements:");
            foreach (var a in achievements) Debug.Log("Achievement " + a);
        }
    }
}

namespace SmartLocalization
{
    public class LanguageManager
    {
        Dictionary<string, string> texts;
        public static LanguageManager Instance { get; } = new LanguageManager();

        public string GetTextValue(string key)
        {
            texts ??= ((UnityEngine.TextAsset)UnityEngine.Resources.Load("Language.en")).text.Split('\n')
                .Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1).Trim());
            return texts.TryGetValue(key, out string text) ? text : null;
        }
    }
}

public static class NativeReviewRequest
{
    public static void RequestReview() => UnityEngine.Debug.Log("Store review dialog requested");
}
