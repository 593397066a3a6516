/// <summary>
/// Saved result of one mission level; its presence means the level is open.
/// </summary>
public class LevelSave
{
    public int LevelNumber;
    public int Stars;
    public int Rubies;
}
