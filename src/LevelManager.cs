/*
 * Lays out and recycles level pieces along the negative z axis for the menu, freerun and missions.
 * Each new piece is placed at the previous piece's z minus its length, so pieces join end to end.
 * Freerun pieces are taken at random from per-difficulty pools by PopLevel and returned in the
 * same order by PushLevel through a queue, while menu pieces rotate through MenuLevels by index.
 * Missions use the fixed start piece, optionally the tutorial piece, and then the mission level,
 * and CurrentProgress measures the score against that mission's length.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    /// <summary>
    /// Set only by StartMission, as the mission level's length plus startOffset.
    /// </summary>
    private int currentLenght;

    [HideInInspector]
    public string CurrLocation;
    [HideInInspector]
    public int CurrLevelNumber;
    [HideInInspector]
    public List<Level>[] Levels;
    private int currMenuLvlIndex;

    [SerializeField]
    private int startOffset;

    [HideInInspector]
    public Level StartLevel;

    [HideInInspector]
    public Level TutorialLevel;

    [HideInInspector]
    public List<Level> MenuLevels = new List<Level>();
    /// <summary>
    /// Holds the freerun pieces in the order they were taken out, so PushLevel returns the oldest
    /// first.
    /// </summary>
    private readonly Queue<Level> activatedLevel = new Queue<Level>(30);

    [HideInInspector]
    public Dictionary<string, List<Level>> MissionLevels = new Dictionary<string, List<Level>>();

    public IReActivableTile TileForReactivableAfterSave
    {
        get;
        set;
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Takes a random piece from difficulty pool lvl, puts it right after level, and removes it
    /// from the pool until PushLevel returns it.
    /// </summary>
    public Level PopLevel(Level level,int lvl)
    {
        int removeLevelId = Random.Range(0, Levels[lvl].Count);
        Level currLevel = Levels[lvl][removeLevelId];
        currLevel.Transform.position = new Vector3(level.Transform.position.x, level.Transform.position.y, level.Transform.position.z - level.Length);
        currLevel.gameObject.SetActive(true);
        currLevel.ReActive();
        Levels[lvl].RemoveAt(removeLevelId);
        activatedLevel.Enqueue(currLevel);
        return currLevel;
    }

    public void PushLevel()
    {
        Level currLevel = activatedLevel.Dequeue();
        Levels[(int)currLevel.Lvl].Add(currLevel);
        currLevel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The count is read before the loop because each PushLevel dequeues and shrinks the queue.
    /// </summary>
    public void ResetLevels()
    {
         int tmp = activatedLevel.Count;
        for (int i = 0; i < tmp; i++)
        {
            PushLevel();
        }
        if (MissionLevels.ContainsKey(CurrLocation) && MissionLevels[CurrLocation][CurrLevelNumber]!=null)
        {
            MissionLevels[CurrLocation][CurrLevelNumber].gameObject.SetActive(false);
        }
        StartLevel.gameObject.SetActive(false);
        TutorialLevel.gameObject.SetActive(false);
        TileForReactivableAfterSave = null;
    }

    /// <summary>
    /// Shows the current menu piece at the start position, then chains three more after it, so four
    /// menu pieces are visible.
    /// </summary>
    public void StartMenu()
    {
        Level tmp = MenuLevels[currMenuLvlIndex];
        tmp.Transform.position = StartLevel.Transform.position;
        tmp.gameObject.SetActive(true);
        tmp.ReActive();
        for (int i = 0; i < 3; i++)
        {
            PopMenuLvl();
        }
    }

    public void PopMenuLvl()
    {
        Level tmp = MenuLevels[currMenuLvlIndex];
        // Advances the index and wraps to 0 after the last piece, then places that piece after the
        // one just passed.
        currMenuLvlIndex = (currMenuLvlIndex < MenuLevels.Count-1) ? ++currMenuLvlIndex : 0;
        MenuLevels[currMenuLvlIndex].Transform.position = new Vector3(tmp.Transform.position.x, tmp.Transform.position.y, tmp.Transform.position.z - tmp.Length);
        MenuLevels[currMenuLvlIndex].gameObject.SetActive(true);
        MenuLevels[currMenuLvlIndex].ReActive();
    }

    public void HideMenuLvl()
    {
        for (int i = 0; i < MenuLevels.Count; i++)
        {
            MenuLevels[i].gameObject.SetActive(false);
        }
    }

    public void StartFreerun()
    {
        HideMenuLvl();
        StartLevel.gameObject.SetActive(true);
        // In tutorial mode the tutorial piece sits between the start piece and the first random
        // piece.
        if (GameManager.Instance.TutorialMode)
        {
            TutorialLevel.Transform.position = new Vector3(StartLevel.Transform.position.x, StartLevel.Transform.position.y, StartLevel.Transform.position.z - StartLevel.Length);
            TutorialLevel.gameObject.SetActive(true);
            TutorialLevel.ReActive();
            PopLevel(TutorialLevel, (int)DifficultyLevel.Light);
        }
        else
        PopLevel(StartLevel, (int)DifficultyLevel.Light);
    }

    public void StartMission(bool next)
    {
        StartMission(CurrLocation, next ? CurrLevelNumber + 1 : CurrLevelNumber);
    }

    public void StartMission(string location, int mission)
    {
        HideMenuLvl();
        StartLevel.gameObject.SetActive(true);
        Level currMissionLevel = MissionLevels[location][mission];
        CurrLocation = location;
        CurrLevelNumber = mission;
        // Mission 0 forces tutorial mode and puts the tutorial piece between the start piece and
        // the mission level.
        if (mission == 0)
        {
            GameManager.Instance.TutorialMode = true;
            TutorialLevel.Transform.position = new Vector3(StartLevel.Transform.position.x, StartLevel.Transform.position.y, StartLevel.Transform.position.z - StartLevel.Length);
            TutorialLevel.gameObject.SetActive(true);
            TutorialLevel.ReActive();
            currMissionLevel.Transform.position = new Vector3(TutorialLevel.Transform.position.x, TutorialLevel.Transform.position.y, TutorialLevel.Transform.position.z - TutorialLevel.Length);
        }
        else
        {
            currMissionLevel.Transform.position = new Vector3(StartLevel.Transform.position.x, StartLevel.Transform.position.y, StartLevel.Transform.position.z - StartLevel.Length);
        }
        currMissionLevel.gameObject.SetActive(true);
        currMissionLevel.ReActive();
        currentLenght = currMissionLevel.Length+ startOffset;
    }

    /// <summary>
    /// True while a higher index exists: with 5 levels, level 3 gives 4 &gt; 3, true, and level 4
    /// gives false.
    /// </summary>
    public bool HasNextLvl()
    {
        return MissionLevels[CurrLocation].Count - 1 > CurrLevelNumber;
    }

    /// <summary>
    /// With a mission length of 200, startOffset 20 and 110 points this returns 0.5; the float cast
    /// keeps the fraction.
    /// </summary>
    public float CurrentProgress()
    {
        return (float)GameManager.Stats.Points / currentLenght;
    }

    /// <summary>
    /// Spawns the tile recorded for re-activation, once, and forgets it.
    /// </summary>
    public void ReactivateMissionTile()
    {
        if (TileForReactivableAfterSave!=null)
        {
            TileForReactivableAfterSave.Spawn();
            TileForReactivableAfterSave = null;
        }
    }       
}
