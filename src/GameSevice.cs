/*
 * Activates Google Play Games when the scene starts and tries to sign the player in. The
 * leaderboard and achievement screens open only for a signed-in user; otherwise the call makes
 * another sign-in attempt. Scores from a player who is not signed in are dropped, and every
 * callback ignores its result.
 */
using UnityEngine;

public class GameSevice : MonoBehaviour {
    public static GameSevice Instance;
    private string _scoreboardID = "YOUR_LEADERBOARD_ID";

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        GooglePlayGames.PlayGamesPlatform.Activate();
        tryAuthenticate();
    }

    public void ShowScores() {
        if (Social.localUser.authenticated) {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(_scoreboardID);
        } else {
            tryAuthenticate();
        }
    }
    public void ShowAchievement() {
        if (Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
            tryAuthenticate();
        }
    }

    public void SendScores(int score) {
        if (Social.localUser.authenticated) {
            // The callback is empty, so a failed report goes unnoticed.
            Social.ReportScore(score, _scoreboardID, (b) => { });
        }
    }

    private void tryAuthenticate() {
        Social.localUser.Authenticate((bool s) => { });
    }
}
