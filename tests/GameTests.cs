/*
 * Plays the whole game through Play's helpers and Run commands, then checks GameManager.Stats, the
 * screens and texts shown, and what the platform stubs record (ads, vibrations, opened URLs,
 * reported scores, printed sounds). Game() starts on a new save and returns its path, and
 * Game(save) launches again on that save, which is how the tests check that values persist.
 * Veteran starts from a save past the tutorial, with the rubies given first. Hero is the hero's
 * position: from the start tile (3, 0, 2) a right step changes x by -1 and a left step by +1, each
 * lowering z by 1.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void LaunchMakesANewSaveBuildsAllLevelsAndShowsTheMenu()
    {
        string save = Game();
        // A new save starts with 5 energy, only Desert level 0 open, no Jungle progress and en-US.
        Assert.Equal(5, GameManager.Stats.Energy);
        Assert.Equal(0, GameManager.Stats.LevelProgress["Desert"].Single().LevelNumber);
        Assert.Empty(GameManager.Stats.LevelProgress["Jungle"]);
        Assert.Equal("en-US", GameManager.Stats.LanguageCode);
        Assert.Equal(new[] { 3, 3, 3, 3 }, LevelManager.Instance.Levels.Select(l => l.Count));
        Assert.Equal(3, LevelManager.Instance.MissionLevels["Jungle"].Count);
        // The four active menu levels lie 10 units apart in z, starting at 0.
        Assert.Equal(new[] { 0f, -10f, -20f, -30f }, LevelManager.Instance.MenuLevels.Where(l => l.gameObject.activeSelf).Select(l => l.Transform.position.z));
        Assert.True(Shown("MainMenuScreen"));
        Assert.Equal("5", Text("Energy"));
        GameManager.Stats.Ruby = 7;
        SaveLoadManager.Instance.Save();
        // Launching again on the same save shows the 7 rubies saved above, so Save writes Ruby and
        // launch reads it back.
        Game(save);
        Assert.Equal("7", Text("MainRuby"));
        NoErrors();
    }

    [Fact]
    public void FreeRunCostsEnergyCountsPointsAndStreamsLevelsUpToHard()
    {
        Veteran();
        Run("call GameManager.StartFreerun");
        // Starting a free run costs one energy, 5 to 4.
        Assert.Equal(4, GameManager.Stats.Energy);
        Walk(23);
        Assert.Contains(Engine.FindAll<Level>(), l => l.gameObject.activeInHierarchy && l.Lvl == DifficultyLevel.Middle);
        Assert.DoesNotContain(Engine.FindAll<Level>(), l => l.gameObject.activeInHierarchy && l.Lvl == DifficultyLevel.Hard);
        Assert.True(Obj("Bird").activeSelf);
        Walk(22, 23);
        // 23 + 22 = 45 steps take the hero from z 2 to -43, one point per step.
        Assert.Equal(45, GameManager.Stats.Points);
        Assert.Equal("45", Text("PointText"));
        Assert.True(GameManager.Stats.CurrentBrokenRuby > 0);
        Assert.Equal(GameManager.Stats.CurrentBrokenRuby.ToString(), Text("RubyText"));
        Assert.Equal(new Vector3(2, 0, -43), Hero);
        Assert.Contains(Engine.FindAll<Level>(), l => l.gameObject.activeInHierarchy && l.Lvl == DifficultyLevel.Hard);
        // By now a Hard level is streamed in, while at most 3 levels above Light are active at
        // once.
        Assert.True(Engine.FindAll<Level>().Count(l => l.gameObject.activeInHierarchy && l.Lvl != DifficultyLevel.Light) <= 3);
        Run("touch right", "frames 30", "cancel", "frames 30");
        Vector3 stopped = Hero;
        Run("frames 60");
        // After cancel the position holds over 60 frames, so cancelling a hold stops the hero.
        Assert.Equal(stopped, Hero);
        NoErrors();
    }

    [Fact]
    public void TutorialMovesOnlyTheAskedSideAndItsLastGemStartsARealRun()
    {
        Game();
        Run("call GameManager.StartFreerun");
        Assert.Equal("Tap right", Text("TutorialText"));
        Tap("left");
        // A tap on the side the tutorial did not ask for is ignored, and the hero stays on the
        // start tile.
        Assert.Equal(new Vector3(3, 0, 2), Hero);
        Taps("RR");
        Assert.Equal("Tap left", Text("TutorialText"));
        Taps("LL");
        Assert.Equal("Hold right", Text("TutorialText"));
        Run("touch right", "frames 100", "release", "frames 20");
        Assert.Equal("Hold left", Text("TutorialText"));
        Run("touch left", "frames 44", "release", "frames 30");
        Assert.False(GameManager.Instance.TutorialMode);
        Assert.True(GameManager.Stats.TutorialCompleted);
        // At most 2 points and no rubies show that a fresh run began once the tutorial ended.
        Assert.True(GameManager.Stats.Points <= 2);
        Assert.Equal(0, GameManager.Stats.CurrentRuby);
        NoErrors();
    }

    [Fact]
    public void GolemKillsAnIdleHeroThenTheRunEndsWithRecordAndRestart()
    {
        string save = Veteran();
        // A record of 1 lets the 30-step run below become the new record.
        GameManager.Stats.Record = 1;
        Run("call GameManager.StartFreerun");
        Walk(30);
        Assert.Equal(0, Handheld.Vibrations);
        // Left idle for 500 frames, the hero dies and the death vibrates once.
        Run("frames 500");
        Assert.Equal(1, Handheld.Vibrations);
        Run("frames 160");
        Assert.True(Shown("MissionSaveScreen"));
        Assert.Equal("10", Text("RubyForRespawn"));
        // An ad continue resumes the run; left idle again for 600 frames, the hero dies a second
        // time, and closing the save screen ends the run.
        Run("press AdContinueBtn", "frames 120");
        Assert.False(GameManager.Instance.IsPause);
        Run("frames 600");
        Assert.True(Shown("MissionSaveScreen"));
        Run("press MissionSaveScreenClose");
        Assert.Equal(30, GameManager.Stats.Record);
        // The record 30 is saved and reported as the only score the Social stub holds.
        Assert.Equal(30, Social.Scores.Values.Single());
        Assert.True(Shown("EndFreerunScreen"));
        Assert.Equal("Best: 30", Text("FinalRecord"));
        Run("call GameManager.RestartFreerun");
        Assert.True(Shown("RateUsScreen"));
        // Restart spends another energy, 4 to 3, and puts the hero back on (3, 0, 2).
        Assert.Equal(3, GameManager.Stats.Energy);
        Assert.Equal(new Vector3(3, 0, 2), Hero);
        Assert.Contains("Sound MenuMusic", Printed("call GameManager.GameOver"));
        Assert.True(Shown("MenuScreen"));
        NoErrors();
    }

    [Fact]
    public void EndOfAFreeRunTurnsTenBrokenRubiesIntoOne()
    {
        // Starts with 3 rubies; 7 saved plus 15 from this run make 22 broken rubies, which become
        // 2 whole ones (3 + 2 = 5) with 2 broken left, and FinalRuby shows the 2 gained.
        Veteran(3);
        GameManager.Stats.BrokenRuby = 7;
        GameManager.Stats.CurrentBrokenRuby = 15;
        Run("call GameManager.EndFreerun");
        Assert.Equal(5, GameManager.Stats.Ruby);
        Assert.Equal(2, GameManager.Stats.BrokenRuby);
        Assert.Equal("2", Text("FinalRuby"));
        Run("press EndFreerunScreenClose");
        Assert.False(Shown("EndFreerunScreen"));
        Assert.True(Shown("MainMenuScreen"));
    }

    [Fact]
    public void EnergyRunsOutIsRestoredByAnAdAndComesBackOverTime()
    {
        Veteran();
        GameManager.Stats.Energy = 0;
        Run("call GameManager.StartFreerun");
        // With no energy the run does not start, and the restore screen opens instead.
        Assert.Equal(GameState.Common, GameManager.Instance.IsGame);
        Assert.True(Shown("RestoreEnergyScreen"));
        // A skipped ad gives no energy; only a finished one pays.
        Advertisement.Result = ShowResult.Skipped;
        Run("press RestoreEnergyBtn");
        Assert.Equal(0, GameManager.Stats.Energy);
        Advertisement.Result = ShowResult.Finished;
        Run("call GameManager.StartFreerun", "press RestoreEnergyBtn", "press RestoreEnergyBtn");
        Assert.Equal(2, GameManager.Stats.Energy);
        Assert.False(Shown("RestoreEnergyScreen"));
        // Moving the energy time 25 minutes back restores 2 energy (2 to 4) and leaves about 5
        // minutes to the next, which fits one energy per 10 minutes: 25 = 2 × 10 + 5.
        GameManager.Stats.EnergyTime = DateTime.Now.AddMinutes(-25);
        Run("frames 1");
        Assert.Equal(4, GameManager.Stats.Energy);
        Assert.InRange(GameManager.Stats.TimeToRestoreEnergy.TotalMinutes, 4.9, 5.1);
        Assert.Equal("4", Text("Energy"));
        Run("call UIManager.ShowEnergyTime");
        Assert.True(Shown("EnergyTimePanel"));
        // The timer shows minutes and seconds near the 5 minutes left, and the panel hides itself
        // within 190 frames.
        Assert.Matches("0[45]:[0-9]{2}", Text("EnergyTimer"));
        Run("frames 190");
        Assert.False(Shown("EnergyTimePanel"));
    }

    [Fact]
    public void ReadyChestPaysTheDaysRewardAndWaitsADay()
    {
        string save = Game();
        Assert.True(Shown("DailyBonusScreen"));
        // On a new save only the first day's chest can be pressed.
        Assert.False(Obj("Day2").GetComponent<Button>().interactable);
        Run("press Day1", "frames 70");
        Assert.True(Shown("RewardScreen"));
        Assert.Equal("10", Text("RewardRuby"));
        // Day 1 pays 10 rubies and no energy, shown as --, and sets the next chest about 24 hours
        // ahead, so launching again on the save shows no chest.
        Assert.Equal("--", Text("RewardEnergy"));
        Assert.Equal(10, GameManager.Stats.Ruby);
        Assert.InRange(GameManager.Stats.TimeToNextChest.TotalHours, 23.9, 24);
        Game(save);
        Assert.False(Shown("DailyBonusScreen"));
        Assert.Equal(1, GameManager.Stats.DailyBonusDay);
    }

    [Fact]
    public void DailyRubyAdPaysUntilTheWatchesRunOutAndTheyComeBackAfterTheTimer()
    {
        Game();
        Assert.Equal(3, GameManager.Stats.WatchCountForRubyRuby);
        // Three watches pay 10 rubies each, 30 in all; the fourth press pays nothing, and the
        // button is disabled with a timer about one day (86 400 s) ahead.
        Run("press DailyRubyBtn", "press DailyRubyBtn", "press DailyRubyBtn", "press DailyRubyBtn");
        Assert.Equal(30, GameManager.Stats.Ruby);
        Assert.False(Obj("DailyRubyBtn").GetComponent<Button>().interactable);
        Assert.InRange(GameManager.Stats.DailyRubiesSecondTimer - DateTimeOffset.Now.ToUnixTimeSeconds(), 86300, 86400);
        // With the timer one second in the past, the next frames refill the 3 watches and enable
        // the button.
        GameManager.Stats.DailyRubiesSecondTimer = DateTimeOffset.Now.ToUnixTimeSeconds() - 1;
        Run("frames 70");
        Assert.Equal(3, GameManager.Stats.WatchCountForRubyRuby);
        Assert.True(Obj("DailyRubyBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void EveryThirdRestartOrReturnShowsAnAd()
    {
        Veteran();
        // A start and two restarts show no ad; the game over after them, the third restart or
        // return, shows one video ad.
        Run("call GameManager.StartFreerun", "call GameManager.RestartFreerun", "call GameManager.RestartFreerun");
        Assert.Empty(Advertisement.Shown);
        Run("call GameManager.GameOver");
        Assert.Equal(new[] { "video" }, Advertisement.Shown);
    }

    [Fact]
    public void PauseFreezesTheRunAndShowsTheScore()
    {
        Veteran();
        Run("call GameManager.StartFreerun");
        Tap("right");
        // The score is 1 after one right step to (2, 0, 1); while paused a left tap does not move
        // the hero, and after the pause screen closes it moves to (3, 0, 0).
        Run("call GameManager.Pause true");
        Assert.True(Shown("PauseScreen"));
        Assert.Equal("Score: 1", Text("PauseScore"));
        Tap("left");
        Assert.Equal(new Vector3(2, 0, 1), Hero);
        Run("press PauseScreenClose");
        Tap("left");
        Assert.Equal(new Vector3(3, 0, 0), Hero);
    }

    [Fact]
    public void SwitchingLanguageCyclesSavesAndChangesTexts()
    {
        string save = Game();
        // One switch shows Fr and three show De, saved as de; the tutorial text then comes from
        // the localization manager rather than the English string.
        Run("call Language.SwitchLanguage");
        Assert.Equal("Fr", Text("LangIndicator"));
        Run("call Language.SwitchLanguage", "call Language.SwitchLanguage");
        Assert.Equal("De", Text("LangIndicator"));
        Game(save);
        Assert.Equal("de", GameManager.Stats.LanguageCode);
        Run("call GameManager.StartFreerun");
        Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("TapRight"), Text("TutorialText"));
        Assert.NotEqual("Tap right", Text("TutorialText"));
    }

    [Fact]
    public void LeaderboardAndAchievementsOpenAfterSignIn()
    {
        Game();
        Run("call GameSevice.ShowScores", "call GameSevice.ShowAchievement");
        Assert.Equal("YOUR_LEADERBOARD_ID", PlayGamesPlatform.Instance.LeaderboardShown);
        Assert.Equal(1, Social.AchievementsShown);
    }

    [Fact]
    public void RemindersAreSetInTheBackgroundAndClearedOnReturn()
    {
        Game();
        GameManager.Stats.Energy = 3;
        // With 3 energy, going to the background prints two reminders, the second 1204 or 1205
        // seconds away; coming back cancels both and leaves the notification id at 3.
        Assert.Matches("^Reminder 1: .+\\s+Reminder 2: .+ \\(in 120[45] s\\)$", Printed("pause"));
        Assert.Matches("^Reminder 1 cancelled\\s+Reminder 2 cancelled$", Printed("resume", "frames 5"));
        Assert.Equal(3, GameManager.Stats.LastAndroidNotificationId);
    }

    [Fact]
    public void ShopAndSpecialOfferShowPricesAndCloseBack()
    {
        Game();
        Run("call UIManager.ActivateShop");
        Assert.False(Shown("GameMainUI"));
        Assert.Equal("2.99$", Text("Price1"));
        Run("press CloseShopBtn");
        Assert.False(Shown("ShopScreen"));
        Assert.True(Shown("GameMainUI"));
        Run("call UIManager.SpecialOffer");
        Assert.Equal("1.99$", Text("OfferPrice"));
        // Closing the shop returns to the screen that opened it: the main UI before, the mission
        // save screen here.
        Run("call UIManager.ActivateContinueShop", "press CloseShopBtn");
        Assert.True(Shown("MissionSaveScreen"));
    }

    [Fact]
    public void RateUsAndSocialLinksOpenTheStorePage()
    {
        Game();
        Run("call GameManager.LinkToSocial", "call GameManager.LinkToRate", "call UIManager.RateUs");
        // Exactly two of the URLs opened are store pages; rating also sets the RateUs flag and
        // hides its screen.
        Assert.Equal(2, Application.OpenedURLs.Count(u => u.Contains("details?id=")));
        Assert.True(GameManager.Stats.RateUs);
        Assert.False(Shown("RateUsScreen"));
    }

    [Fact]
    public void ButtonsClickRunsPlayMusicAndStepsSound()
    {
        Veteran();
        // Closing a shop that is not open plays nothing, while opening then closing plays a single
        // click.
        Assert.Equal("", Printed("press CloseShopBtn"));
        Assert.Equal("Sound Click", Printed("call UIManager.ActivateShop", "press CloseShopBtn"));
        Assert.Contains("Sound GameMusic", Printed("call GameManager.StartFreerun"));
        // A 24-frame right hold makes one step with one of the two step sounds.
        Assert.Matches("^Sound Step[12]$", Printed("touch right", "frames 1", "release", "frames 24"));
        Veteran(0, 1);
        // Veteran(0, 1) gives no rubies and opens Desert level 1, whose start plays the scorpion
        // walk.
        Assert.Contains("Sound ScorpionWalk", Printed("call GameManager.StartMission Desert 1"));
    }

    [Fact]
    public void TheSkinsModelIsTheHeroAndTappingTheSkinGreets()
    {
        Veteran();
        Assert.False(Obj("Model").activeSelf);
        Run("call GameManager.StartFreerun");
        Assert.True(Obj("Model").activeSelf);
        // The skin model is hidden in the menu and shown during a run; a click on the skin
        // triggers its Hi animation.
        Assert.Equal("Trigger Hi on SkinRaider", Printed("send SkinRaider OnMouseDown"));
    }
}
