/*
 * Runs the daily chest. At Start, if the saved chest time has passed, it opens the bonus screen
 * and labels each day's item with its ruby reward. Only the current day's item can be pressed.
 * Pressing it locks that button and plays the chest animation. ActivateReward then pays that day's
 * rubies and energy, moves to the next day, sets the next chest one day from now, shows the reward
 * and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Daily chest: when the chest is ready at start, the daily bonus screen shows its days, the day's
/// item opens the chest, and the chest's animation event pays that day's reward.
/// </summary>
public class DailyBonusManager : MonoBehaviour
{
    public static DailyBonusManager Instance;

    [SerializeField]
    GameObject dailyBonusScreen;
    [SerializeField]
    DailyItem[] dailyItems;
    [SerializeField]
    int[] rubyRewards;
    [SerializeField]
    int[] energyRewards;
    [SerializeField]
    Animation chest;

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < dailyItems.Length; i++)
        {
            dailyItems[i].Btn = dailyItems[i].GetComponent<Button>();
            dailyItems[i].Img = dailyItems[i].GetComponent<Image>();
            dailyItems[i].TextToDay = dailyItems[i].GetComponentInChildren<Text>();
        }
    }

    void Start()
    {
        if (GameManager.Stats.TimeToNextChest <= TimeSpan.Zero)
        {
            showChest();
        }
    }

    void showChest()
    {
        dailyBonusScreen.SetActive(true);
        for (int i = 0; i < dailyItems.Length; i++)
        {
            dailyItems[i].TextToDay.text = rubyRewards[i].ToString();
            // Only the saved day's item is interactable. rubyRewards needs at least as many
            // entries as dailyItems.
            dailyItems[i].Btn.interactable = i == GameManager.Stats.DailyBonusDay;
            // Clearing first stops openChest from being added twice if the screen is shown again.
            dailyItems[i].Btn.onClick.RemoveAllListeners();
            dailyItems[i].Btn.onClick.AddListener(openChest);
        }
    }

    void openChest()
    {
        dailyItems[GameManager.Stats.DailyBonusDay].Btn.interactable = false;
        chest.Play();
    }

    public void ActivateReward()
    {
        int day = GameManager.Stats.DailyBonusDay;
        GameManager.Stats.Ruby += rubyRewards[day];
        GameManager.Stats.Energy += energyRewards[day];
        // The day wraps around the item count: with 7 items, day 6 goes back to day 0.
        GameManager.Stats.DailyBonusDay = (day + 1) % dailyItems.Length;
        GameManager.Stats.NextChestTime = DateTime.Now.AddDays(1);
        UIManager.Instance.ShowReward(rubyRewards[day], energyRewards[day]);
        SaveLoadManager.Instance.Save();
    }
}
