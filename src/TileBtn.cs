/*
 * In Start, wires the button so each click passes the configured tile value to
 * GenerateLevel.SetTile.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileBtn : MonoBehaviour
{
    [SerializeField]
    TileEnum tile;
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate()
        {
            GenerateLevel.Instance.SetTile(tile);
        });
    }
}
