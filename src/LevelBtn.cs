using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level button of a location. MissionManager fills Btn, Image and Stars.
/// </summary>
public class LevelBtn : MonoBehaviour
{
    [HideInInspector]
    public Button Btn;
    [HideInInspector]
    public Image Image;
    public GameObject[] Stars;

    public void SetImage(Sprite sprite)
    {
        Image.sprite = sprite;
    }

    public void SetStars(int stars)
    {
        for (int i = 0; i < Stars.Length; i++)
            Stars[i].SetActive(i < stars);
    }
}
