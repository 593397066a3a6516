/*
 * In Awake, adds a click listener to the button that plays the sound with the configured ID
 * through AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{
    [SerializeField]
    string soundID;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayConstantSound(soundID);
            });
    }
}
