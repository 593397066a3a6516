/// <summary>
/// Game modes: common, menu, mob menu, freerun and mission.
/// </summary>
public enum GameState
{
    Common,
    Menu,
    MobMenu,
    Freerun,
    Mission
}
