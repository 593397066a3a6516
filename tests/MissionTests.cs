/*
 * Plays Desert missions tap by tap and frame by frame, then checks deaths, continues, the continue
 * price, rewards, stars and the missions menu. mission opens Desert levels 1 to level on a Veteran
 * save with the rubies given, starts that level and closes its tutor screen, so each test begins
 * on the start tile (3, 0, 2). dead runs frames and reports a death by whether the mission save
 * screen is up. A right tap steps to x - 1 and a left tap to x + 1, each one row lower in z.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MissionTests
{
    /// <summary>Starts Desert level `level` (0-based) on a save where it is open.</summary>
    static void mission(int level, int rubies = 0)
    {
        // level 2 opens levels 1 and 2, and level 0 opens none.
        Veteran(rubies, Enumerable.Range(1, level).ToArray());
        Run("call GameManager.StartMission Desert " + level);
        Assert.True(Shown("MissionTutorScreen"));
        Run("press MissionTutorScreenClose");
    }

    static bool dead(int frames = 200)
    {
        Run("frames " + frames);
        return Shown("MissionSaveScreen");
    }

    /// <summary>
    /// All routes share the safe alternation from (3, 0, 2) and end on the named hazard: RLL, for
    /// one, goes to (2, 0, 1), then (3, 0, 0), then the water at (4, 0, -1).
    /// </summary>
    [Theory]
    [InlineData("RLL")]       // water
    [InlineData("RLRR")]      // spikes
    [InlineData("RLRLL")]     // trap
    [InlineData("RLRLRLRR")]  // stopping on the bridge, 0.4 s after the step
    [InlineData("RLRLRLRLL")] // snake
    [InlineData("RLRLRLRLRLRRR")] // standing in the scorpion's walk
    public void LethalTilesKill(string route)
    {
        mission(1);
        Taps(route);
        Assert.True(dead(300));
        NoErrors();
    }

    [Fact]
    public void QuicksandKillsAfterTwoSecondsAndSinksTheHero()
    {
        mission(1);
        // RLRLRR ends at (1, 0, -4) by way of (2, 1), (3, 0), (2, -1), (3, -2) and (2, -3); just
        // after the taps the hero is still moving, at x above 1.1.
        Taps("RLRLRR");
        Assert.True(Hero.x > 1.1f);
        Run("frames 30");
        Assert.Equal(new Vector3(1, 0, -4), Hero);
        Assert.True(dead(300));
        Assert.True(Hero.y < -1);
    }

    [Fact]
    public void WallsAndObstaclesBlockJumpersThrowGeysersLiftAndGemsAreCollected()
    {
        mission(1);
        // The second left from (4, 0, 1) is blocked, so the hero stays there.
        Taps("LL");
        Assert.Equal(new Vector3(4, 0, 1), Hero);
        // RRLRL reaches (3, 0, -4), and the last left is blocked again.
        Taps("RRLRLL");
        Assert.Equal(new Vector3(3, 0, -4), Hero);
        Assert.Contains(Engine.FindAll<PoolObj>(), p => p.name == "Footprints(Clone)" && p.gameObject.activeSelf);
        Tap("right");
        // A tap to (2, 0, -5), then a 30-frame hold walks two more right steps to (0, 0, -7).
        Run("touch right", "frames 30", "release", "frames 20");
        Assert.Equal(new Vector3(0, 0, -7), Hero);
        // The left tap lands on (1, 0, -8) and the hero ends on (3, 0, -10); 12 points match the
        // 12 rows from z 2.
        Tap("left");
        Run("frames 60");
        Assert.Equal(new Vector3(3, 0, -10), Hero);
        Assert.Equal(12, GameManager.Stats.Points);
        Assert.Equal(7, GameManager.Stats.CurrentRuby);
        Assert.Equal("7", Text("RubyText"));
        // Footsteps more than 4 units behind the hero (larger z) are no longer active.
        Assert.DoesNotContain(Engine.FindAll<FootstepsChild>(), f => f.gameObject.activeInHierarchy && f.transform.position.z > Hero.z + 4);
        mission(1);
        Walk(10);
        Tap("left");
        Run("frames 60");
        // After the left tap the hero is held 2.5 to 3.1 units up, and once down, a right tap
        // reaches (3, 0, -10) without dying.
        Assert.InRange(Hero.y, 2.5f, 3.1f);
        Run("frames 120");
        Tap("right");
        Assert.Equal(new Vector3(3, 0, -10), Hero);
        Assert.False(dead());
    }

    [Fact]
    public void ContinuePaysRubiesRevivesWithInvulnerabilityOrDeclineEndsTheMission()
    {
        mission(1, 5);
        Taps("RLL");
        Assert.True(dead());
        // The 5 rubies given are exactly this continue price.
        Assert.Equal("5", Text("RubyForRespawn"));
        Run("press RubyContinueBtn", "frames 30");
        Assert.Equal(0, GameManager.Stats.Ruby);
        // Revived on (3, 0, 0), the tile before the water, with the shield sphere showing.
        Assert.Equal(new Vector3(3, 0, 0), Hero);
        Assert.True(Obj("Sphere").GetComponent<MeshRenderer>().enabled);
        Run("frames 70");
        Assert.False(GameManager.Instance.IsPause);
        // RR from (3, 0, 0) stops at (1, 0, -2), the spikes tile of the route RLRR; the hero
        // survives 100 frames and dies within the next 200.
        Taps("RR");
        Assert.False(dead(100));
        Assert.True(dead(200));
        Run("press RubyContinueBtn");
        // With 0 rubies continue opens the need-gold screen; closing it returns to the save
        // screen, and declining there ends the mission in the menu.
        Assert.True(Shown("NeedGoldScreen"));
        Run("press NeedGoldScreenClose");
        Assert.True(Shown("MissionSaveScreen"));
        Run("press MissionSaveScreenClose");
        Assert.True(Shown("MenuScreen"));
        Assert.Equal(GameState.Menu, GameManager.Instance.IsGame);
        NoErrors();
    }

    [Fact]
    public void ContinuePriceGrowsWithMissionProgress()
    {
        mission(1);
        // A later death costs more: 7 rubies after 11 steps on level 1, 10 after 20 steps on level
        // 2.
        Walk(11);
        Taps("RR");
        Assert.True(dead(300));
        Assert.Equal("7", Text("RubyForRespawn"));
        mission(2);
        Walk(20);
        Tap("left");
        Assert.True(dead());
        Assert.Equal("10", Text("RubyForRespawn"));
    }

    [Fact]
    public void FinishingAMissionGivesStarsPaysRubiesAndOpensTheNextLevel()
    {
        mission(1);
        // Levels are 0-based, so index 1 shows as Level 2.
        Assert.Equal("Level 2", Text("LevelText"));
        Walk(25);
        Run("frames 60");
        Assert.True(Shown("MissionCompleteScreen"));
        // The finish pays 20 rubies, gives 3 stars and opens level 2.
        Assert.Equal(20, GameManager.Stats.Ruby);
        Assert.Equal("+20", Text("Summary"));
        Assert.Contains("MissionCompleteScreen: stars 3", Run("show"));
        Assert.Contains(GameManager.Stats.LevelProgress["Desert"], l => l.LevelNumber == 2);
        Assert.Equal(3, GameManager.Stats.LevelProgress["Desert"].Single(l => l.LevelNumber == 1).Stars);
        Run("press NextLvlButton");
        Assert.True(Shown("RateUsScreen"));
        Assert.Equal(2, LevelManager.Instance.CurrLevelNumber);
        Assert.Equal(3, GameManager.Stats.Energy);
        Run("call GameManager.RestartMission");
        Assert.True(Shown("SpecialOfferScreen"));
        NoErrors();
    }

    [Fact]
    public void MissionOneRunsTheTutorialFirst()
    {
        Game();
        Run("call GameManager.StartMission Desert 0");
        Assert.True(GameManager.Instance.TutorialMode);
        Assert.False(Shown("MissionTutorScreen"));
        Assert.Equal("Tap right", Text("TutorialText"));
        Assert.Equal(new Vector3(0, 0, -20), LevelManager.Instance.MissionLevels["Desert"][0].Transform.position);
    }

    /// <summary>
    /// 9 rubies give no stars, 10 one, 19 two and 20 three, and only a starred run opens level 2.
    /// The second run with 2 more always ends at rubies + 2: after 10 were paid only 2 more are,
    /// and since a 9 with no stars paid nothing, all 11 are paid.
    /// </summary>
    [Theory]
    [InlineData(9, 0, 0)]
    [InlineData(10, 1, 10)]
    [InlineData(19, 2, 19)]
    [InlineData(20, 3, 20)]
    public void StarsComeFromRubiesAndOnlyRubiesAboveTheBestArePaid(int rubies, int stars, int paid)
    {
        mission(1);
        GameManager.Stats.CurrentRuby = rubies;
        Run("call GameManager.MissionComplete");
        Assert.Equal(stars, GameManager.Stats.LevelProgress["Desert"].Single(l => l.LevelNumber == 1).Stars);
        Assert.Equal(paid, GameManager.Stats.Ruby);
        Assert.Equal(stars > 0, GameManager.Stats.LevelProgress["Desert"].Any(l => l.LevelNumber == 2));
        Run("press MissionCompleteScreenClose");
        Assert.Equal(GameState.Menu, GameManager.Instance.IsGame);
        // Started by hand rather than through mission, so the save and its best remain.
        Run("call GameManager.StartMission Desert 1", "press MissionTutorScreenClose");
        GameManager.Stats.CurrentRuby = rubies + 2;
        Run("call GameManager.MissionComplete");
        Assert.Equal(rubies + 2, GameManager.Stats.Ruby);
    }

    [Fact]
    public void MissionsMenuBrowsesLocationsAndBuysLevels()
    {
        Game();
        Run("call UIManager.OpenMissionMenu");
        Assert.Equal("Desert", Text("LocationName"));
        string shown = Run("show");
        // Menu names count from 1: DesertLevel1 is level 0, open, while DesertLevel2 is closed.
        Assert.Contains("DesertLevel1: sprite OpenLevel", shown);
        Assert.Contains("DesertLevel2: sprite CloseLevel", shown);
        Run("call MissionManager.NextLvl true");
        Assert.True(Shown("Jungle"));
        Assert.False(Shown("Desert"));
        Run("call MissionManager.NextLvl false");
        Assert.True(Shown("Desert"));
        Run("press DesertLevel2");
        // Level 2 costs 50: with 0 rubies buying opens the need-more-gold screen, and with 60 it
        // leaves 10 and opens the level.
        Assert.Equal("50", Text("UnlockCost"));
        Run("press BuyLevelButton");
        Assert.True(Shown("NeedMoreGoldForLvlScreen"));
        GameManager.Stats.Ruby = 60;
        Run("press DesertLevel2", "press BuyLevelButton");
        Assert.Equal(10, GameManager.Stats.Ruby);
        Assert.Contains("DesertLevel2: sprite OpenLevel", Run("show"));
        GameManager.Stats.LevelProgress["Desert"][0].Stars = 2;
        // Stars set straight in the save show on the menu after RefreshLevelMenu.
        Assert.Contains("DesertLevel1: stars 2", Run("call MissionManager.RefreshLevelMenu", "show"));
        Run("press DesertLevel2");
        // Pressing an opened level starts its mission.
        Assert.Equal(GameState.Mission, GameManager.Instance.IsGame);
    }
}
