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
    }

    [SerializeField]
    GameObject rewardScreen;

    public void ShowADS()
    {
        // On reaching zero watches, the timer moves forward by one day, 86400 seconds.
        if(GameManager.Stats.WatchCountForRubyRuby == 0)
            GameManager.Stats.DailyRubiesSecondTimer += secondsInDay;
        ADSManager.Instance.DailyRubyBonus();
    }
}
