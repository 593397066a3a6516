/*
 * Marks a scene object with the kind of tile it is.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public TileEnum typeOfTile;
}
