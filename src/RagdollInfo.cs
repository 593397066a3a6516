/*
 * Holds a rigidbody to push and plays a random Steps sound whenever stepSound is invoked.
 */
using UnityEngine;

public class RagdollInfo : MonoBehaviour
{
    public Rigidbody BoneForPush;
    void stepSound()
    {
        AudioManager.Instance.PlayRandomSound("Steps");
    }
}
