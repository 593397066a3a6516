using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A mission location; its name is also its language key and its level folder.
/// </summary>
public class Location : MonoBehaviour
{
    public string Name;
    public List<LevelBtn> Levels;
}
