// Stand-in for Unity's Social API (UnityEngine.Social) over a sign-in service that is not here:
// sign-in always succeeds, reported scores are kept by leaderboard and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        public static int AchievementsShown;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            Console.WriteLine("Score " + score + " reported to " + board);
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            AchievementsShown++;
            Console.WriteLine("Achievements shown");
        }

        internal static void Reset()
        {
            localUser = new LocalUser();
            Scores.Clear();
            AchievementsShown = 0;
        }
    }
}
