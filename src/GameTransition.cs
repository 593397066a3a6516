/// <summary>
/// Kinds of change between runs: start, restart, continue and game over.
/// </summary>
public enum GameTransition
{
    Start,
    Restart,
    Continue,
    GameOver
}
