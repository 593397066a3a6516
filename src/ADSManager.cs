/*
 * Wraps Unity Ads so that rewarded videos grant in-game rewards and plain videos appear at a fixed
 * call interval. A rewarded request passes its handler to Advertisement.Show, and the handler runs
 * only when the ad reports a result. Only a Finished result changes GameManager.Stats, and the
 * change is then saved through SaveLoadManager. AdsCount keeps a private counter and shows a plain
 * video each time the counter reaches countToAds.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class ADSManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it is null until this component wakes, and a later instance that wakes
    /// replaces it.
    /// </summary>
    public static ADSManager Instance;

    private const string rewardedVideo = "rewardedVideo";
    private const string video = "video";
    [SerializeField]
    private int countToAds;
    public int MaxWatchAdsRuby;

    private int adsCounter;

    private void Awake() {
        Instance = this;
    }

    public bool RewardedAviable() {
        return Advertisement.IsReady(rewardedVideo);
    }
    public bool LevelRespawnAviable() {
        return Advertisement.IsReady(rewardedVideo);
    }

    /// <summary>
    /// If no rewarded ad is ready, nothing is shown and the callback is never called, so callers
    /// get no Failed result in that case.
    /// </summary>
    public void ShowRewardedAd(System.Action<ShowResult> result) {
        if (Advertisement.IsReady(rewardedVideo)) {
            ShowOptions options = new ShowOptions() {
                resultCallback = result
            };
            Advertisement.Show(rewardedVideo, options);
        }
    }
    private void showVideo() {
        if (Advertisement.IsReady(video)) {
            Advertisement.Show(video);
        }
    }
    public void RestoreEnergy() {
        ShowRewardedAd(videoRewardRestoreEnergy);
    }
    public void DailyRubyBonus() {
        ShowRewardedAd(videoRewardDailyRuby);
    }

    /// <summary>
    /// Only a Finished view grants energy; skipped or failed views leave stats unchanged.
    /// </summary>
    private void videoRewardRestoreEnergy(ShowResult result) {
        switch (result) {
            case ShowResult.Failed:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Finished:
                GameManager.Stats.Energy += 2;
                SaveLoadManager.Instance.Save();
                break;
            default:
                break;
        }
    }
    private void videoRewardDailyRuby(ShowResult result) {
        switch (result) {
            case ShowResult.Failed:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Finished:
                GameManager.Stats.Ruby += 10;
                // Counts down the remaining ruby watches; the button recalculates its state before
                // saving, so the saved data already holds the reduced count.
                GameManager.Stats.WatchCountForRubyRuby--;
                DailyBonusButton.Instance.RecalcAvailable();
                SaveLoadManager.Instance.Save();
                break;
            default:
                break;
        }
    }


    public void AdsCount() {
        // The pre-increment means the first call makes the counter 1, and resetting to 0 restarts
        // the cycle.
        if (++adsCounter == countToAds) {
            adsCounter = 0;
            showVideo();
        }
    }
}
