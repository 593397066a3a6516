using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// One tile of a level file: its TileEnum value and its y rotation in degrees.
/// </summary>
public class SerializableTile
{
    public int t;
    public float r;

    public SerializableTile(int t, Quaternion rotation)
    {
        this.t = t;
        r = rotation.eulerAngles.y;
    }

    [JsonIgnore]
    public Quaternion Rotation
    {
        get
        {
            return Quaternion.Euler(0, r, 0);
        }
    }
}
