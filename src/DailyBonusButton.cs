using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Daily ruby ad button. It is enabled only while watches remain and a rewarded ad is available.
/// </summary>
public class DailyBonusButton : MonoBehaviour
{
    public static DailyBonusButton Instance;
    [SerializeField]
    Button btn;

    int secondsInDay;
    int udpateTime;
    float currTime;
    public void RecalcAvailable()
    {
            btn.interactable = (GameManager.Stats.WatchCountForRubyRuby > 0) && ADSManager.Instance.RewardedAviable();
    }

    void Awake()
    {
        Instance = this;
        secondsInDay = 86400;    
        udpateTime = 1;
    }

    /// <summary>
    /// Once a second: when the watches are used up and the clock has passed the timer, they come
    /// back and the timer is set to now; the last watch in ShowADS moves it a day on.
    /// </summary>
    void Update()
    {
        if (currTime > 0)
        {
            currTime -= Time.deltaTime;
            return;
        }
        currTime = udpateTime;
        long now = System.DateTimeOffset.Now.ToUnixTimeSeconds();
        if (GameManager.Stats.WatchCountForRubyRuby == 0 && now >= GameManager.Stats.DailyRubiesSecondTimer)
        {
            GameManager.Stats.WatchCountForRubyRuby = ADSManager.Instance.MaxWatchAdsRuby;
            GameManager.Stats.DailyRubiesSecondTimer = now;
        }
        RecalcAvailable();
    }

    [SerializeField]
    GameObject rewardScreen;

    public void ShowADS()
    {
        // The last watch, which takes the count to zero, moves the timer forward by one day, 86400
        // seconds.
        if(GameManager.Stats.WatchCountForRubyRuby == 1)
            GameManager.Stats.DailyRubiesSecondTimer += secondsInDay;
        ADSManager.Instance.DailyRubyBonus();
    }
}
