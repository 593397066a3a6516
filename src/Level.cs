/*
 * Describes one level piece: its cached transform, a night flag, a difficulty and a length.
 * ReActive respawns the piece's tiles by calling Spawn on each entry of ReactivableTiles, in list
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : MonoBehaviour
{
    public Transform Transform;
    public bool Night;
    public DifficultyLevel Lvl;
    public int Length;
    public List<IReActivableTile> ReactivableTiles = new List<IReActivableTile>();
    public void ReActive()
    {
        for(int i = 0; i < ReactivableTiles.Count; i++)
            ReactivableTiles[i].Spawn();
    }

    void Awake()
    {
        Transform = GetComponent<Transform>();
    }
}
