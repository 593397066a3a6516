/*
 * A reactivable tile with nothing to prepare: Create is empty, and Spawn only turns the object
 * back on when its level is reactivated.
 */
using UnityEngine;

public class Ruby : MonoBehaviour, IReActivableTile
{
    #region IReActivableTile implementation

    public void Create()
    {
        
    }

    public void Spawn()
    {
        gameObject.SetActive(true);
    }

    #endregion
}
