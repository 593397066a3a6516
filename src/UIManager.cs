/*
 * Drives the game's screens and HUD. It switches panels for start, restart, game over, continue,
 * freerun end, mission save and mission complete, and fills their texts from GameManager.Stats.
 * The shop's close button is rebuilt on every open, so it can run a different callback each time.
 * The broken-ruby and energy-timer pop-ups each keep their coroutine in a field, which both marks
 * the pop-up as showing and lets Update close it early. Other scripts reach the class through the
 * static Instance assigned in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    #region Consts
    /// <summary>
    /// Shown as the starting point and ruby count at the start of each run.
    /// </summary>
    const string zero = "0";
    /// <summary>
    /// Mission ruby count out of 20; for example, 7 gives "7/20".
    /// </summary>
    const string rubyFromMission = "{0}/20";
    /// <summary>
    /// This and the next constant are localization keys, not text; they are looked up through
    /// LanguageManager before formatting.
    /// </summary>
    const string bestRecord = "BestRecordFormat";
    const string score = "ScoreFormat";
    /// <summary>
    /// Adds a plus sign; for example, 12 gives "+12".
    /// </summary>
    const string summaryConst = "+{0}";
    /// <summary>
    /// Shown in place of the energy count when energy is unlimited.
    /// </summary>
    const string unlimConst = "∞";
    #endregion

    #region ActivacteBy Dead
    [SerializeField, Header("Screens")]
    public GameObject GameMainUI;
    [SerializeField]
    GameObject pauseScreen;
    [SerializeField]
    GameObject restoreEnergyScreen;
    [SerializeField]
    GameObject rewardScreen;
    [SerializeField]
    GameObject dailyBonusScreen;
    [SerializeField]
    GameObject endFreerunScreen;
    [SerializeField]
    GameObject mainMenuScreen;
    [SerializeField]
    GameObject missionScreen;
    [SerializeField]
    GameObject missionSaveScreen;
    [SerializeField]
    GameObject menuScreen;
    [SerializeField]
    GameObject gameUI;
    [SerializeField]
    GameObject inGame;
    [SerializeField]
    GameObject missionTutorScreen;
    [SerializeField]
    GameObject needGoldScreen;
    [SerializeField]
    GameObject shopScreen;
    [SerializeField]
    GameObject missionCompleteScreen;
    [SerializeField]
    GameObject statsUI;
    #endregion

    #region ActivateBy

    [SerializeField, Header("Other")]
    Button restoreEnergyBtn;
    [SerializeField]
    Button closeShopBtn;
    [SerializeField]
    Text mainRuby;
    [SerializeField]
    Text tutorialText;
    [SerializeField]
    GameObject tutorialObject;
    [SerializeField]
    GameObject tutorialRightObject;
    [SerializeField]
    GameObject tutorialLeftObject;
    [SerializeField]
    Text energy;
    [SerializeField]
    Text energyTimerText;

    #endregion

    #region Ruby/Broken
    [SerializeField]
    GameObject energyTimePanel;
    [SerializeField]
    Text brokenRubyText;
    /// <summary>
    /// Starting value of the continue countdown. prepareToContinue runs it down at twice the scaled
    /// time, so 3 lasts about 1.5 seconds.
    /// </summary>
    [SerializeField]
    float waitContinue;
    #endregion

    [SerializeField]
    Text pointText;
    [SerializeField]
    Text rubyText;
    [SerializeField]
    private GameObject progressBars;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private GameObject scoreText;
    [SerializeField]
    private GameObject rubySprite;
    [SerializeField]
    private GameObject brokenRubySprite;
    [SerializeField]
    private Text finalBrokenRuby;
    [SerializeField]
    private Text finalRuby;
    [SerializeField]
    private Text finalPoints;
    [SerializeField]
    private Text finalRecord;
    [SerializeField]
    private Text waitText;
    [SerializeField]
    private Text rubyForRespawn;
    [SerializeField]
    GameObject pauseRect;
    [SerializeField]
    Text pauseScore;

    #region Mission Complete Objects
    [Header("Mission Complete")]
    [SerializeField]
    Text newRubyEndMission;
    [SerializeField]
    Text oldRubyEndMission;
    [SerializeField]
    Text summaryEndMission;
    [SerializeField]
    Image[] starsImage;
    [SerializeField]
    Button nextLvlButton;
    #endregion

    [SerializeField]
    GameObject brokenRubyPanel;
    /// <summary>
    /// Non-null only while the broken-ruby pop-up is showing. closeBrokenRuby and Update clear it,
    /// and ShowBrokenRuby checks it to avoid reopening.
    /// </summary>
    [SerializeField]
    Coroutine brokentRubyCoroutine;
    [SerializeField]
    GameObject rateUsScreen;
    [SerializeField]
    GameObject specialOfferScreen;
    /// <summary>
    /// Same role as brokentRubyCoroutine, for the energy timer pop-up.
    /// </summary>
    Coroutine showEnergyCoroutine;

    #region Rewards
    [SerializeField]
    private Text rewardRuby;
    [SerializeField]
    private Text rewardEnergy;
    #endregion

    /// <summary>
    /// Assigned in Awake, so calls made before this component wakes find it null.
    /// </summary>
    public static UIManager Instance;

    void Awake()
    {
        Instance = this;
    }

    #region Update
    
    /// <summary>
    /// While either pop-up is up in the Common state, the first touch that begins this frame closes
    /// both at once.
    /// </summary>
    void Update()
    {
        if (brokentRubyCoroutine != null || showEnergyCoroutine != null)
        {
            if (Input.touchCount > 0 && GameManager.Instance.IsGame == GameState.Common)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        if (brokentRubyCoroutine != null)
                        {
                            StopCoroutine(brokentRubyCoroutine);
                            brokenRubyPanel.SetActive(false);
                            brokentRubyCoroutine = null;
                        }
                        if (showEnergyCoroutine != null)
                        {
                            StopCoroutine(showEnergyCoroutine);
                            energyTimePanel.SetActive(false);
                            showEnergyCoroutine = null;
                        }
                        // Stops after the first Began touch, since both pop-ups are already
                        // closed.
                        break;
                    }
                }
            }
        }
    }

    #endregion
    #region Activation OnButton

    #region For MainMenu
    /// <summary>
    /// Hides the main menu, shows the mission screen, then has MissionManager refresh the level
    /// list.
    /// </summary>
    public void OpenMissionMenu()
    {
        mainMenuScreen.SetActive(false);
        missionScreen.SetActive(true);
        MissionManager.Instance.RefreshLevelMenu();
    }

    /// <summary>
    /// Prices are set before the screen becomes visible.
    /// </summary>
    public void SpecialOffer()
    {
        Store.Instance.SetSpecialOfferPrices();
        specialOfferScreen.SetActive(true);
    }

    /// <summary>
    /// Opens the rate-us screen only if the stats do not already record a rating.
    /// </summary>
    public void RateUs()
    {
        if (!GameManager.Stats.RateUs)
            rateUsScreen.SetActive(true);
    }
    #endregion

    #region For Tutorial
    /// <summary>
    /// Exactly one of the right and left hint objects is active, chosen by toRight.
    /// </summary>
    public void SetTutorialText(string str, bool toRight)
    {
        tutorialRightObject.SetActive(toRight);
        tutorialLeftObject.SetActive(!toRight);
        tutorialText.text = str;
    }

    public void DisableTutorial()
    {
        tutorialObject.SetActive(false);
    }
    #endregion

    #region UpdateInfo

    public void SetPoints(int points)
    {
        pointText.text = points.ToString();
    }

    /// <summary>
    /// With unlimited energy, the infinity sign replaces the count and the timer text is cleared.
    /// Otherwise only the count is written and the timer text keeps its current value.
    /// </summary>
    public void UpdateMainEnergy()
    {
        if (GameManager.Stats.CheckUnlimEnergy())
        {
            energy.text = unlimConst;
            energyTimerText.text = string.Empty;
        }
        else
            energy.text = GameManager.Stats.Energy.ToString();
    }

    public void UpdateMainRubies()
    {
        mainRuby.text = GameManager.Stats.Ruby.ToString();
    }

    public void SetRuby(int count)
    {
        rubyText.text = count.ToString();
    }

    #endregion


    #region StartGame
    /// <summary>
    /// Continue is handled first and returns at once. Start and Restart reset the HUD, and GameOver
    /// shows the stats and the menu. Any other value changes nothing.
    /// </summary>
    public void StartEndGame(GameTransition gameState)
    {
        if (gameState == GameTransition.Continue)
        {
            StartCoroutine(prepareToContinue());
            missionSaveScreen.SetActive(false);
            GameMainUI.SetActive(true);
            return;
        }

        switch (gameState)
        {
            case GameTransition.Start:
            case GameTransition.Restart:
                menuScreen.SetActive(false);
                statsUI.SetActive(false);
                endFreerunScreen.SetActive(false);
                missionCompleteScreen.SetActive(false);
                gameUI.SetActive(true);
                // The level header and intro appear only on a fresh Start of a mission, not on
                // Restart.
                if (gameState == GameTransition.Start && GameManager.Instance.IsGame == GameState.Mission)
                {
                    // Level numbers are zero-based, so CurrLevelNumber 0 is shown as Level 1.
                    levelText.text = StringController.Format("{0} {1}", LanguageManager.Instance.GetTextValue("Level"), LevelManager.Instance.CurrLevelNumber + 1);
                    // The first level skips the mission tutor screen and starts the music at once.
                    // Later levels show the tutor screen and play the Start sound.
                    if (LevelManager.Instance.CurrLevelNumber != 0)
                    {
                        missionTutorScreen.SetActive(true);
                        AudioManager.Instance.PlayConstantSound("Start");
                    }
                    else
                    {
                        AudioManager.Instance.PlayMusic(true);
                    }
                } 

                pointText.text = zero;
                rubyText.text = zero;
                rubyText.gameObject.SetActive(!GameManager.Instance.TutorialMode);
                missionCompleteScreen.SetActive(false);
                progressBar.fillAmount = 0;
                tutorialObject.gameObject.SetActive(GameManager.Instance.TutorialMode);
                // Tutorial mode hides the progress, score and ruby widgets. Otherwise missions
                // show the progress bar and rubies, and freerun shows the score and broken rubies.
                if (GameManager.Instance.TutorialMode)
                {
                    RunControl.Instance.CalculateTutorialText();
                    progressBars.SetActive(false);
                    scoreText.SetActive(false);
                    rubySprite.SetActive(false);
                    brokenRubySprite.SetActive(false);
                }
                else
                {
                    progressBars.SetActive(GameManager.Instance.IsGame == GameState.Mission);
                    scoreText.SetActive(GameManager.Instance.IsGame == GameState.Freerun);
                    rubySprite.SetActive(GameManager.Instance.IsGame == GameState.Mission);
                    brokenRubySprite.SetActive(GameManager.Instance.IsGame == GameState.Freerun);
                }

                break;
            case GameTransition.GameOver:
                GameMainUI.SetActive(true);
                statsUI.SetActive(true);
                gameUI.SetActive(false);
                menuScreen.SetActive(true);
                break;

        }
    }

    /// <summary>
    /// Shows the integer part of the remaining wait and rewrites the text only when it changes. For
    /// example, a waitContinue of 3 shows 3, 2, 1, 0, each for about half a second. It relies on
    /// scaled deltaTime, so the countdown advances only while Time.timeScale is above zero. When it
    /// ends, it starts invulnerability, restores the game UI, unpauses, and resumes the music.
    /// </summary>
    public IEnumerator prepareToContinue()
    {
        float wait = waitContinue;
        int waitInt = (int)wait;
        
        waitText.enabled = true;
        waitText.text = waitInt.ToString();
        while(wait > 0)
        {
            if((int)wait != waitInt)
            {
                waitInt = (int)wait;
                waitText.text = waitInt.ToString();
            }
            wait -= Time.deltaTime * 2;
            yield return null;
        }
        StartCoroutine(RunControl.Instance.InvulnerabilityMode());
        gameUI.SetActive(true);
        GameManager.Instance.IsPause = false;
        waitText.enabled = false;
        AudioManager.Instance.PlayMusic(true);
        // Done last, so finger IDs recorded before play resumes are dropped.
        TouchManager.Instance.ClearTouches();
    }
    #endregion

    #region Pause
    /// <summary>
    /// fillAmount runs from 0 to 1; for example, 0.25 fills a quarter of the bar.
    /// </summary>
    public void SetProgress(float progress)
    {
        progressBar.fillAmount = progress;
    }

    /// <summary>
    /// pauseRect is always the opposite of the pause screen. The score text is filled only when
    /// pausing, from the localized ScoreFormat key.
    /// </summary>
    public void SetPause(bool pause)
    {
        pauseScreen.SetActive(pause);
        pauseRect.gameObject.SetActive(!pause);
        if(pause)
            pauseScore.text = StringController.Format(LanguageManager.Instance.GetTextValue(score), GameManager.Stats.Points);
    }
    #endregion

    /// <summary>
    /// Does nothing while the pop-up is already up, so the text is not refreshed until
    /// closeBrokenRuby or a touch clears the coroutine field.
    /// </summary>
    public void ShowBrokenRuby()
    {
        if (brokentRubyCoroutine == null)
        { 
            brokenRubyPanel.SetActive(true);
            brokenRubyText.text = StringController.Format(summaryConst, GameManager.Stats.BrokenRuby);
            brokentRubyCoroutine = StartCoroutine(closeBrokenRuby());
        }
    }

    /// <summary>
    /// Nothing is shown at full energy or with unlimited energy. The timer is written once as
    /// minutes and seconds, so 4 minutes 5 seconds reads 04:05, and it is not refreshed while the
    /// panel is up.
    /// </summary>
    public void ShowEnergyTime()
    {
        if (showEnergyCoroutine == null)
        {
            if ((GameManager.Stats.MaxEnergy == GameManager.Stats.Energy) || GameManager.Stats.CheckUnlimEnergy())
                return;
            energyTimerText.text = GameManager.Stats.TimeToRestoreEnergy.ToString(@"mm\:ss");
            energyTimePanel.SetActive(true);
            showEnergyCoroutine = StartCoroutine(closeEnergyTimer());
        }
    }

    IEnumerator closeEnergyTimer()
    {
        yield return new WaitForSeconds(3f);
        energyTimePanel.SetActive(false);
        // Clearing the field lets the next ShowEnergyTime call open the panel again.
        showEnergyCoroutine = null;
    }

    IEnumerator closeBrokenRuby()
    {
        yield return new WaitForSeconds(3f);
        brokenRubyPanel.SetActive(false);
        // Clearing the field lets the next ShowBrokenRuby call open the panel again.
        brokentRubyCoroutine = null;
    }

    /// <summary>
    /// Resumes play after the tutorial: music on, pause off, game UI back.
    /// </summary>
    public void SkipTutor()
    {
        AudioManager.Instance.PlayMusic(true);
        GameManager.Instance.IsPause = false;
        gameUI.SetActive(true);
    }

    #region Freerun
    /// <summary>
    /// Earned rubies are broken rubies divided by 10 using integer division, so 25 broken rubies
    /// show as 2.
    /// </summary>
    public void FreerunEnd()
    {
        finalBrokenRuby.text = GameManager.Stats.CurrentBrokenRuby.ToString();
        finalRuby.text = (GameManager.Stats.CurrentBrokenRuby/10).ToString();
        finalRecord.text = StringController.Format(LanguageManager.Instance.GetTextValue(bestRecord), GameManager.Stats.Record);
        finalPoints.text = GameManager.Stats.Points.ToString();
        gameUI.SetActive(false);
        endFreerunScreen.SetActive(true);
        
    }
    #endregion

    #region MissionSave

    /// <summary>
    /// Only hides the main UI and writes the ruby cost; it does not open the save screen itself.
    /// </summary>
    public void MissionSave(int needRuby)
    {
        GameMainUI.SetActive(false);
        rubyForRespawn.text = needRuby.ToString();
    }
    #endregion

    #region MissionComplete
    public void SetMissionProgress(float progress)
    {
        progressBar.fillAmount = progress;
    }

    /// <summary>
    /// All stars are hidden first, so a shorter result never leaves stars from an earlier mission
    /// lit. The texts and the next-level button are set before the screen opens and the stars
    /// animate in.
    /// </summary>
    public void EndOfMission(bool canMoveToNext, int oldPoints, int summary, int newStars = 0)
    {
        for (int i = 0; i < starsImage.Length; i++)
            starsImage[i].enabled = false;
        newRubyEndMission.text = StringController.Format(rubyFromMission, GameManager.Stats.CurrentRuby);
        oldRubyEndMission.text = StringController.Format(rubyFromMission, oldPoints);
        summaryEndMission.text = StringController.Format(summaryConst, summary);
        nextLvlButton.interactable = canMoveToNext;
        missionCompleteScreen.SetActive(true);
        StartCoroutine(showStars(newStars));
    }

    /// <summary>
    /// Requires stars to be no more than starsImage.Length, and each star image needs an Animation.
    /// Stars appear after half a second, 0.2 seconds apart; for example, 3 stars appear at 0.5, 0.7
    /// and 0.9 seconds.
    /// </summary>
    IEnumerator showStars(int stars)
    {
        yield return new WaitForSeconds(.5f);
        int i = 0;
        while (i < stars)
        {
            starsImage[i].enabled = true;
            starsImage[i].GetComponent<Animation>().Play();
            yield return new WaitForSeconds(.2f);
            i++;
        }
    }
    #endregion

    #region Ok/Cancel Buttons
    /// <summary>
    /// Passing true shows the need-gold screen and hides the save screen. Passing false does the
    /// reverse and re-enables the save window.
    /// </summary>
    public void OkBtn(bool activate)
    {
        needGoldScreen.SetActive(activate);
        missionSaveScreen.SetActive(!activate);
        if (!activate)
            SaveWindow.Instance.EnableSaveWindow();
    }
    #endregion

    #region Shop
    /// <summary>
    /// RemoveAllListeners clears the runtime listeners left by the previous open so they don't pile
    /// up; listeners set in the Inspector stay. The optional callback is added before the standard
    /// close handler, so it runs first.
    /// </summary>
    void openShop(UnityEngine.Events.UnityAction callback = null)
    {
        shopScreen.SetActive(true);
        Store.Instance.SetShopPrices();
        closeShopBtn.onClick.RemoveAllListeners();
        if (callback != null)
            closeShopBtn.onClick.AddListener(callback);
        closeShopBtn.onClick.AddListener(delegate () {
            shopScreen.SetActive(false);
            GameMainUI.SetActive(true);
            AudioManager.Instance.PlayConstantSound("Click");
        });
    }

    /// <summary>
    /// On close, the callback restores the save screen and window and sets the time scale back to
    /// 1. The standard handler then shows GameMainUI and plays the click sound.
    /// </summary>
    public void ActivateContinueShop()
    {
        openShop(delegate () {
            missionSaveScreen.SetActive(true);
            SaveWindow.Instance.EnableSaveWindow();
            Time.timeScale = 1;
        });
    }

    /// <summary>
    /// Hides the main UI first, because the standard close handler shows it again.
    /// </summary>
    public void ActivateShop()
    {
        GameMainUI.SetActive(false);
        openShop();
    }
    #endregion


    /// <summary>
    /// The restore button is interactable only if a rewarded ad is available when the screen opens;
    /// availability is not checked again later.
    /// </summary>
    public void ActivateRestoreEnergyShop()
    {
        restoreEnergyBtn.interactable = ADSManager.Instance.RewardedAviable();
        restoreEnergyScreen.SetActive(true);
    }

    #region Reward

    /// <summary>
    /// Replaces the daily bonus screen with the reward screen, and shows zero energy as two dashes.
    /// </summary>
    public void ShowReward(int addRuby, int addEnergy)
    {
        dailyBonusScreen.SetActive(false);
        rewardScreen.SetActive(true);
        rewardRuby.text = addRuby.ToString();
        rewardEnergy.text = (addEnergy == 0) ? "--" : addEnergy.ToString();
    }
    #endregion
    #endregion
}
