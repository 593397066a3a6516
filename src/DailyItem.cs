/*
 * Holds one daily entry's button, image and day text; the fields are public but hidden in the
 * Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyItem : MonoBehaviour
{
    [HideInInspector]
    public Button Btn;
    [HideInInspector]
    public Image Img;
    [HideInInspector]
    public Text TextToDay;

    
}
