/*
 * Calls OnPush on the nearest PoolObj in its parents once this renderer is no longer seen by any
 * camera.
 */
using UnityEngine;

public class FootstepsChild : MonoBehaviour{
    PoolObj obj;
    void OnBecameInvisible()
    {
        obj.OnPush();
    }

    void Awake()
    {
        obj = GetComponentInParent<PoolObj>();
    }
}
