using System.Collections.Generic;

/// <summary>
/// A level file: difficulty, night, row count and the tiles in row order.
/// </summary>
public class SerializableTileList
{
    public DifficultyLevel lvl;
    public bool n;
    public int l;
    public List<SerializableTile> list = new List<SerializableTile>();
}
