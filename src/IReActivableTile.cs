/// <summary>
/// A tile with state that is set up once and restored each time its level is placed again.
/// </summary>
public interface IReActivableTile
{
    void Create();
    void Spawn();
}
