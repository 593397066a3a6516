/// <summary>
/// Character states: idle, running, jumping, dead or disabled.
/// </summary>
public enum CharState
{
    Idle,
    Run,
    Jump,
    Death,
    Disabled
}
