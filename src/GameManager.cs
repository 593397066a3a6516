/*
 * Runs the game's session flow as a scene-wide singleton: it starts, restarts and ends freerun and
 * mission runs, handles death and the paid-respawn offer, and scores finished missions into the
 * shared StatsManager. A run starts through a Start or Next method that spends energy via
 * checkEnergy, then tells LevelManager, UIManager, audio, animation and the camera to set up. On
 * death RunOver waits in a coroutine, then either opens the save window or ends the run through
 * EndFreerun or GameOver. Restarts call checkRateUs first, while IsGame still holds the finished
 * mode, and resetAfterRun returns pooled levels and objects before the new run is laid out.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach the manager only after this object has woken.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// Shared by all scripts through the class, so the values live as long as the program.
    /// </summary>
    public static StatsManager Stats = new StatsManager();
    [HideInInspector]
    public GameState IsGame;
    [HideInInspector]
    public bool TutorialMode;
    [HideInInspector]
    public bool IsPause;
    [HideInInspector]
    public int CurrentRespawnCost;
    [SerializeField]
    private int respawnCost;

    /// <summary>
    /// Set by EndFreerun when a new record beats an earlier nonzero record and the player has not
    /// rated yet; checkRateUs shows the prompt on the next freerun restart and clears it.
    /// </summary>
    private bool freerunRateUsBool;

    /// <summary>
    /// Kept so GameOver can stop a death wait that is still pending and it never fires after
    /// returning to the menu.
    /// </summary>
    private Coroutine waitCoroutine;

    private void Awake()
    {
        Instance = this;
    }

    #region OverMethods

    public void RunOver()
    {
        waitCoroutine= StartCoroutine(waitForDeath());
        AudioManager.Instance.StopMusic();
    }

    /// <summary>
    /// Waits 2.5 seconds of scaled time, so while Pause(true) has set timeScale to 0 the wait does
    /// not advance; then plays the mode's lose sound and offers a respawn if the save window allows
    /// one.
    /// </summary>
    IEnumerator waitForDeath()
    {
        yield return new WaitForSeconds(2.5f);
        if (IsGame == GameState.Freerun)
        {
            AudioManager.Instance.PlayConstantSound(Sounds.SoundsName.LoseFreerun.ToString());
            if (SaveWindow.Instance.CanContinue())
            {
                missionSave();
            }
            else
                EndFreerun();
        }
        else
        {
            AudioManager.Instance.PlayConstantSound(Sounds.SoundsName.LoseMission.ToString());
            if (SaveWindow.Instance.CanContinue())
            {
                missionSave();
            }
            else
                GameOver();
        }
    }

    /// <summary>
    /// Pauses the run and prices a respawn; in missions the price grows with progress, in freerun
    /// it is always the full respawnCost.
    /// </summary>
    private void missionSave()
    {
        IsPause = true;
        float progress = LevelManager.Instance.CurrentProgress();
        if (IsGame == GameState.Mission)
        {
            // With respawnCost 100: progress 0.5 gives 75, 0.8 gives 100, and 0.2 or exactly 0.33
            // falls to the else branch and gives 50; the int cast truncates any fraction.
            if (progress > 0.33f && progress < 0.66f)
            {
                CurrentRespawnCost = (int)(respawnCost * 0.75f);
            }
            else if (progress >= 0.66f)
            {
                CurrentRespawnCost = respawnCost;
            }
            else
            {
                CurrentRespawnCost = (int)(respawnCost * 0.50f);
            }
        }
        else
        {
            CurrentRespawnCost = respawnCost;
        }
        UIManager.Instance.MissionSave(CurrentRespawnCost);
        SaveWindow.Instance.EnableSaveWindow();
    }

    public void EndFreerun()
    {
        IsPause = false;
        // The score is stored and sent only when it beats the record; a first record over zero
        // never sets the rate-us flag.
        if (Stats.Points > Stats.Record)
        {
            if (!Stats.RateUs && Stats.Record != 0)
            {
                freerunRateUsBool = true;
            }
            Stats.Record = Stats.Points;
            GameSevice.Instance.SendScores(Stats.Record);
        }
        // Broken rubies accumulate and every 10 become one whole ruby; with BrokenRuby 7 and
        // CurrentBrokenRuby 5 the sum is 12, leaving BrokenRuby 2 and adding 1 to Ruby.
        Stats.CurrentBrokenRuby += Stats.BrokenRuby;
        Stats.BrokenRuby = Stats.CurrentBrokenRuby % 10;
        Stats.Ruby += (Stats.CurrentBrokenRuby / 10);

        UIManager.Instance.FreerunEnd();
        SaveLoadManager.Instance.Save();
    }

    public void GameOver()
    {
        // Without this stop the death wait could still open the save window or end the run after
        // the player has left.
        if (waitCoroutine != null)
            StopCoroutine(waitCoroutine);
        // IsGame is set to Menu before resetAfterRun so later checks already see the menu state.
        IsGame = GameState.Menu;
        resetAfterRun(GameTransition.GameOver);
        AnimateControl.Instance.ResetAnimations();
        AudioManager.Instance.PlayMusic(false);
        LevelManager.Instance.StartMenu();
        UIManager.Instance.StartEndGame(GameTransition.GameOver);
        RunControl.Instance.ActivateHero(false);
        Instance.TutorialMode = false;
        IsPause = false;
    }

    #endregion

    #region StartMethods

    public void StartFreerun()
    {
        if (checkEnergy())
        {
            // Tutorial mode is turned on for freerun only until the tutorial is recorded as
            // completed; LevelManager.StartFreerun reads the flag to insert the tutorial level.
            if (!Stats.TutorialCompleted)
                TutorialMode = true;
            RunControl.Instance.ActivateHero(true);
            IsPause = false;
            IsGame = GameState.Freerun;
            LevelManager.Instance.StartFreerun();
            UIManager.Instance.StartEndGame(GameTransition.Start);
            AnimateControl.Instance.ResetAnimations();
            AudioManager.Instance.PlayMusic(true);
            CameraControl.Instance.ResetCamera(true);
        }
    }

    /// <summary>
    /// checkRateUs runs before IsGame is reassigned, so its prompts depend on the mode of the run
    /// that just ended.
    /// </summary>
    public void RestartFreerun()
    {
        checkRateUs();
        if (checkEnergy())
        {
            IsGame = GameState.Freerun;
            IsPause = false;
            resetAfterRun(GameTransition.Restart);
            AnimateControl.Instance.ResetAnimations();
            UIManager.Instance.StartEndGame(GameTransition.Restart);
            LevelManager.Instance.StartFreerun();
            AudioManager.Instance.PlayMusic(true);
        }
    }

    public void StartMission(string loc, int mission)
    {
        // The level must exist in the location's list and energy is spent only if that check
        // passes first, as && stops at the first false.
        if (LevelManager.Instance.MissionLevels[loc][mission]!=null && checkEnergy())
        {
            RunControl.Instance.ActivateHero(true);
            IsGame = GameState.Mission;
            AudioManager.Instance.StopMusic();
            LevelManager.Instance.StartMission(loc, mission);
            UIManager.Instance.StartEndGame(GameTransition.Start);
            // A new mission resets the respawn counter here; restarts get the same reset through
            // resetAfterRun.
            SaveWindow.Instance.ResetRespawnCounter();
            AnimateControl.Instance.ResetAnimations();
            CameraControl.Instance.ResetCamera(true);
        }
    }

    public void RestartMission()
    {
        checkRateUs();
        if (checkEnergy())
        {
            IsPause = false;
            IsGame = GameState.Mission;
            resetAfterRun(GameTransition.Restart);
            AnimateControl.Instance.ResetAnimations();
            AudioManager.Instance.PlayMusic(true);
            LevelManager.Instance.StartMission(false);
            UIManager.Instance.StartEndGame(GameTransition.Restart);
        }
    }

    /// <summary>
    /// Loads the mission after the current one; it does not check HasNextLvl itself.
    /// </summary>
    public void NextMission()
    {
        checkRateUs();
        if (checkEnergy())
        {
            IsGame = GameState.Mission;
            resetAfterRun(GameTransition.Start);
            AnimateControl.Instance.ResetAnimations();
            LevelManager.Instance.StartMission(true);
            UIManager.Instance.StartEndGame(GameTransition.Start);
            AudioManager.Instance.PlayConstantSound(Sounds.SoundsName.Start.ToString());
            AudioManager.Instance.StopMusic();
        }
    }

    /// <summary>
    /// Continues the same run after a paid respawn: pooled objects are returned and the hero reset,
    /// and the tile LevelManager recorded for re-activation is spawned again.
    /// </summary>
    public void Respawn()
    {
        AnimateControl.Instance.ResetAnimations();
        PoolManager.Instance.PushAll();
        RunControl.Instance.Reset(false, false);
        LevelManager.Instance.ReactivateMissionTile();
        UIManager.Instance.StartEndGame(GameTransition.Continue);
    }

    #endregion

    /// <summary>
    /// Scores a finished mission from the rubies collected, keeps the best stars and rubies in the
    /// level's save entry, and unlocks the next level when at least one star was earned.
    /// </summary>
    public void MissionComplete()
    {
        IsPause = true;
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.PlayConstantSound(Sounds.SoundsName.Win.ToString());
        AnimateControl.Instance.ResetHeroAnim();
        int tmpStars = getStars();

        LevelSave currMissSave = Stats.LevelProgress[LevelManager.Instance.CurrLocation].Find((l) =>
        {
            return l.LevelNumber == LevelManager.Instance.CurrLevelNumber;
        });
        if (currMissSave.Stars < tmpStars)
        {
            currMissSave.Stars = tmpStars;
        }
        int tmpRubyForUi = 0;
        int prevRuby = currMissSave.Rubies;
        // Only the gain over the best earlier result is paid out: with 12 stored and 17 collected,
        // 5 rubies are added and 17 stored; a mission with zero stars pays nothing.
        if (tmpStars > 0 && currMissSave.Rubies < Stats.CurrentRuby)
        {
            Stats.Ruby += Stats.CurrentRuby - prevRuby;
            tmpRubyForUi = Stats.CurrentRuby - prevRuby;
            currMissSave.Rubies = Stats.CurrentRuby;
        }
        bool canOpenNextLvl = Stats.LevelProgress[LevelManager.Instance.CurrLocation].
            Exists((l) =>
            {
                return l.LevelNumber == (LevelManager.Instance.CurrLevelNumber + 1);
            });
        // The next level is unlocked by adding a save entry for number plus one, unless one
        // already exists.
        if (tmpStars >0 && !canOpenNextLvl)
        {
            Stats.LevelProgress[LevelManager.Instance.CurrLocation].Add(new LevelSave
            {
                LevelNumber = LevelManager.Instance.CurrLevelNumber + 1
            });
            canOpenNextLvl = true;
        }
        AnimateControl.Instance.GolemStop();
        // The continue option needs both an unlocked next level and a next level that actually
        // exists in the location.
        UIManager.Instance.EndOfMission(canOpenNextLvl && LevelManager.Instance.HasNextLvl(), prevRuby, tmpRubyForUi, tmpStars);
        MissionManager.Instance.RefreshLevelMenu();
        SaveLoadManager.Instance.Save();
    }

    /// <summary>
    /// Shows the rate-us prompt after leaving mission 1 or 5 until the player has rated, the
    /// special offer once after mission 2, and the freerun rate-us prompt once per flag set by
    /// EndFreerun.
    /// </summary>
    public void checkRateUs()
    {
        if (!Stats.RateUs&&IsGame==GameState.Mission)
        {
            if (LevelManager.Instance.CurrLevelNumber==1 || LevelManager.Instance.CurrLevelNumber == 5)
            {
                UIManager.Instance.RateUs();
            }
        }
        if (Stats.SpecialOfferMissionExit == false && IsGame == GameState.Mission)
        {
            if (LevelManager.Instance.CurrLevelNumber == 2)
            {
                UIManager.Instance.SpecialOffer();
                Stats.SpecialOfferMissionExit = true;
            }
        }
        if (IsGame == GameState.Freerun&&freerunRateUsBool)
        {
            UIManager.Instance.RateUs();
            freerunRateUsBool = false;
        }
    }

    /// <summary>
    /// Stars by rubies collected: under 10 gives 0, 10 to 14 gives 1, 15 to 19 gives 2, and 20 or
    /// more gives 3.
    /// </summary>
    private static int getStars()
    {
        if (Stats.CurrentRuby < 10)
        {
            return 0;
        }
        else
        if (Stats.CurrentRuby >= 10 && Stats.CurrentRuby <= 14)
        {
            return 1;
        }
        else
        if (Stats.CurrentRuby >= 15 && Stats.CurrentRuby <= 19)
        {
            return 2;
        }
        return 3;
    }

    public void Pause(bool pause)
    {
        IsPause = pause;
        // Setting timeScale to 0 freezes scaled time, which stops physics steps and scaled waits
        // such as the one in waitForDeath.
        Time.timeScale = pause ? 0 : 1;
        UIManager.Instance.SetPause(pause);
    }

    public void LinkToSocial()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lantemex.gemraider");
    }

    public void LinkToRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lantemex.gemraider");
        Stats.RateUs = true;
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it returns;
    /// notifications are scheduled on leaving and cleared on return.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            NotificationManager.Instance.SetAndroidNofitications();
        else
            StartCoroutine(NotificationManager.Instance.ClearAndroidNotifications());
    }

    /// <summary>
    /// Unlimited energy lets a run start without spending; otherwise one unit is taken and saved at
    /// once, and with none left the energy shop opens and nothing starts.
    /// </summary>
    private bool checkEnergy()
    {
        if (Stats.CheckUnlimEnergy())
        {
            return true;
        }
        if (Stats.Energy < 1)
        {
            UIManager.Instance.ActivateRestoreEnergyShop();
            return false;
        }
        Stats.Energy--;
        SaveLoadManager.Instance.Save();
        return true;
    }

    /// <summary>
    /// Clears the state of the previous run before a new one or the menu; the camera reset gets
    /// false only for game over.
    /// </summary>
    private void resetAfterRun(GameTransition gameState)
    {
        SaveWindow.Instance.ResetRespawnCounter();
        TouchManager.Instance.ClearTouches();
        RunControl.Instance.Reset(true, false);
        LevelManager.Instance.ResetLevels();
        PoolManager.Instance.PushAll();
        CameraControl.Instance.ResetCamera(gameState != GameTransition.GameOver);
        ADSManager.Instance.AdsCount();
    }
}
