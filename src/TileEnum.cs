/// <summary>
/// Kinds of tiles; each tile prefab is named after its value.
/// </summary>
public enum TileEnum
{
    Floor,
    Obstacle,
    Water,
    Spikes,
    Trap,
    Quicksand,
    Geyser,
    Jumper,
    Bridge,
    Snake,
    Scorpion,
    Ruby,
    BrokenRuby,
    Finish
}
