using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The player's saved progress and the values of the current run. The run values are not saved.
/// </summary>
public class StatsManager
{
    public int Energy;
    public int MaxEnergy = 5;
    public int Ruby;
    public int BrokenRuby;
    public int Record;
    public bool RateUs;
    public bool SpecialOfferMissionExit;
    public bool TutorialCompleted;
    public string LanguageCode;
    public Dictionary<string, List<LevelSave>> LevelProgress = new Dictionary<string, List<LevelSave>>();
    public int WatchCountForRubyRuby;
    /// <summary>
    /// Unix time in seconds at which the daily ruby watches come back.
    /// </summary>
    public long DailyRubiesSecondTimer;
    public int LastAndroidNotificationId;
    public int DailyBonusDay;
    public DateTime NextChestTime;
    /// <summary>
    /// Start of the interval after which the next energy point comes back.
    /// </summary>
    public DateTime EnergyTime;
    public DateTime UnlimEnergyTime;

    [JsonIgnore]
    public int Points;
    [JsonIgnore]
    public int CurrentRuby;
    [JsonIgnore]
    public int CurrentBrokenRuby;

    [JsonIgnore]
    public TimeSpan TimeToNextChest
    {
        get
        {
            return NextChestTime - DateTime.Now;
        }
    }

    [JsonIgnore]
    public TimeSpan TimeToRestoreEnergy
    {
        get
        {
            return EnergyTime.AddMinutes(SaveLoadManager.Instance.MinForRespawnEnergy) - DateTime.Now;
        }
    }

    public bool CheckUnlimEnergy()
    {
        return UnlimEnergyTime > DateTime.Now;
    }
}
