/*
 * Plays the attached animation each time the object is enabled, but only while the game's time
 * scale is above zero.
 */
using UnityEngine;

public class AnimatePanel : MonoBehaviour
{
    Animation anim;
    void Awake()
    {
        anim = GetComponent<Animation>();
    }

    void OnEnable()
    {
        if (Time.timeScale > 0)
            anim.Play();
    }
}
