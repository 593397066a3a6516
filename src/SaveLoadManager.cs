using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads the stats at start or makes a new save, writes them on Save, and brings energy back over
/// time.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    const string fileName = "save.json";

    public static SaveLoadManager Instance;

    public int MinForRespawnEnergy;

    string filePath;

    void Awake()
    {
        Instance = this;
        filePath = Path.Combine(Application.persistentDataPath, fileName);
        if (File.Exists(filePath))
        {
            GameManager.Stats = JsonConvert.DeserializeObject<StatsManager>(File.ReadAllText(filePath));
            Language.Instance.SetLanguage(GameManager.Stats.LanguageCode);
        }
        else
        {
            newSave();
        }
        restoreEnergy();
        Save();
    }

    void newSave()
    {
        GameManager.Stats = new StatsManager();
        GameManager.Stats.Energy = GameManager.Stats.MaxEnergy;
        for (int i = 0; i < MissionManager.Instance.Locations.Count; i++)
        {
            GameManager.Stats.LevelProgress.Add(MissionManager.Instance.Locations[i].Name, new List<LevelSave>());
        }
        GameManager.Stats.LevelProgress[MissionManager.Instance.FirstLocationName].Add(new LevelSave { LevelNumber = 0 });
        Language.Instance.SetDefaultLanguage();
    }

    void Update()
    {
        if (restoreEnergy())
        {
            Save();
        }
    }

    /// <summary>
    /// While energy is full the interval starts now; below it, each whole interval since EnergyTime
    /// gives one point back. Returns whether any came back.
    /// </summary>
    bool restoreEnergy()
    {
        StatsManager stats = GameManager.Stats;
        if (stats.Energy >= stats.MaxEnergy)
        {
            stats.EnergyTime = DateTime.Now;
            return false;
        }
        bool restored = false;
        while (stats.Energy < stats.MaxEnergy && stats.TimeToRestoreEnergy <= TimeSpan.Zero)
        {
            stats.Energy++;
            stats.EnergyTime = stats.EnergyTime.AddMinutes(MinForRespawnEnergy);
            restored = true;
        }
        return restored;
    }

    public void Save()
    {
        File.WriteAllText(filePath, JsonConvert.SerializeObject(GameManager.Stats));
        UIManager.Instance.UpdateMainEnergy();
        UIManager.Instance.UpdateMainRubies();
    }
}
