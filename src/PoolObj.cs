/*
 * Base for pooled objects: OnPush deactivates the object, and OnPop does nothing unless a subclass
 * overrides it.
 */
using UnityEngine;

public class PoolObj : MonoBehaviour
{
    public virtual void OnPush()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnPop()
    { }
}
