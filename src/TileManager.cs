using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The prefabs levels are built from: the level shell, the side walls and one tile prefab per
/// TileEnum value, named after it.
/// </summary>
public class TileManager : MonoBehaviour
{
    public static TileManager Instance;

    public GameObject Shell;
    public GameObject WallRight;
    public GameObject WallLeft;

    [SerializeField]
    GameObject[] tiles;

    Dictionary<string, GameObject> tilesDict = new Dictionary<string, GameObject>();

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < tiles.Length; i++)
        {
            tilesDict.Add(tiles[i].name, tiles[i]);
        }
    }

    public GameObject GetPrefab(TileEnum tile)
    {
        return tilesDict[tile.ToString()];
    }
}
