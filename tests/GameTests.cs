using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void LaunchMakesANewSaveBuildsAllLevelsAndShowsTheMenu()
    {
        string save = Game();
        Assert.Equal(5, GameManager.Stats.Energy);
        Assert.Equal(0, GameManager.Stats.LevelProgress["Desert"].Single().LevelNumber);
        Assert.Empty(GameManager.Stats.LevelProgress["Jungle"]);
        Assert.Equal("en-US", GameManager.Stats.LanguageCode);
        Assert.Equal(new[] { 3, 3, 3, 3 }, LevelManager.Instance.Levels.Select(l => l.Count));
        Assert.Equal(3, LevelManager.Instance.MissionLevels["Jungle"].Count);
        Assert.True(LevelManager.Instance.MenuLevels[0].gameObject.activeSelf);
        Assert.True(Shown("MainMenuScreen"));
        Assert.Equal("5", Text("Energy"));
        GameManager.Stats.Ruby = 7;
        SaveLoadManager.Instance.Save();
        Game(save);
        Assert.Equal("7", Text("MainRuby"));
        NoErrors();
    }

    [Fact]
    public void FreeRunCostsEnergyCountsPointsAndStreamsLevelsUpToHard()
    {
        Veteran();
        Run("call GameManager.StartFreerun");
        Assert.Equal(4, GameManager.Stats.Energy);
        Walk(45);
        Assert.Equal(45, GameManager.Stats.Points);
        Assert.Equal("45", Text("PointText"));
        Assert.Equal(new Vector3(2, 0, -43), Hero);
        Assert.Contains(Engine.FindAll<Level>(), l => l.gameObject.activeInHierarchy && l.Lvl == DifficultyLevel.Hard);
        NoErrors();
    }
}
