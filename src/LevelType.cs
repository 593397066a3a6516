/// <summary>
/// Kinds of level: freerun, mission, start, tutorial and menu.
/// </summary>
public enum LevelType
{
    Freerun,
    Mission,
    Start,
    Tutorial,
    Menu
}
