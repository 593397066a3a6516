using UnityEngine;

/// <summary>
/// Difficulty of an editor toggle.
/// </summary>
public class Lvl : MonoBehaviour
{
    public DifficultyLevel LvlSkill;
}
