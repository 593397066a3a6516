/// <summary>
/// Four difficulty grades, from Light up to Hard, used by level files.
/// </summary>
public enum DifficultyLevel
{
    Light,
    Easy,
    Middle,
    Hard
}
