using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the hero skins and sets the hero up from the current skin's model at start.
/// </summary>
public class SkinManager : MonoBehaviour
{
    [SerializeField]
    List<SkinItem> skins;
    [SerializeField]
    int currentSkin;

    void Start()
    {
        RunControl.Instance.SetupHero(skins[currentSkin].Model);
    }
}
