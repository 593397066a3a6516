/*
 * Fires the Hi trigger when the object is clicked or when Play is called; the trigger hash is
 * computed once in Awake.
 */
using UnityEngine;

public class SkinAnimation : MonoBehaviour
{
    Animator anim;
    int _hi;
    void Awake()
    {
        anim = GetComponent<Animator>();
        _hi = Animator.StringToHash("Hi");
    }

    void OnMouseDown()
    {
        Play();
    }

    public void Play()
    {
        anim.SetTrigger(_hi);
    }
}
