using UnityEngine;

/// <summary>
/// Inspector entry of a sound that AudioManager plays by name; a random sound picks one of its clips.
/// </summary>
[System.Serializable]
public class Sounds
{
    public enum SoundsName
    {
        LoseFreerun,
        LoseMission,
        Start,
        Win,
        Buy,
        Click
    }

    public string Name;
    public AudioClip[] Clips;
    [HideInInspector]
    public AudioSource Source;
}
