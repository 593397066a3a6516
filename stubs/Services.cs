// Stand-ins for outside services that are not here: the ad service (UnityEngine.Advertisements),
// the Play Games sign-in platform (GooglePlayGames) and the device's local notifications
// (LocalNotification). They keep what they are asked and print it; nothing goes to a network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Every placement is ready; a shown video reports Result (Finished unless a test sets
    /// another) to its callback.</summary>
    public static class Advertisement
    {
        public static ShowResult Result = ShowResult.Finished;
        public static readonly List<string> Shown = new List<string>();

        internal static void Reset()
        {
            Result = ShowResult.Finished;
            Shown.Clear();
        }

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions options)
        {
            Shown.Add(placementId);
            Console.WriteLine("Ad " + placementId + ": " + Result);
            if (options != null && options.resultCallback != null) options.resultCallback(Result);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public string LeaderboardShown;

        public static void Activate() { Instance = new PlayGamesPlatform(); }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            LeaderboardShown = leaderboardId;
            Console.WriteLine("Leaderboard " + leaderboardId + " shown");
        }
    }
}

/// <summary>The device's notification scheduler: notifications are kept by id until cancelled; each
/// one set and each pending one cancelled prints a line.</summary>
public static class LocalNotification
{
    public enum NotificationExecuteMode { Inexact, Exact, ExactAndAllowWhileIdle }

    public static readonly Dictionary<int, string> Pending = new Dictionary<int, string>();

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, string bigIcon, bool sound, bool vibrate, bool lights, NotificationExecuteMode executeMode)
    {
        Pending[id] = string.Format("{0}: {1} (in {2} s)", title, message, delay);
        Console.WriteLine("Reminder " + id + ": " + Pending[id]);
    }

    public static void CancelNotification(int id)
    {
        if (Pending.Remove(id)) Console.WriteLine("Reminder " + id + " cancelled");
    }
}
