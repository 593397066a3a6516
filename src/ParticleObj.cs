/*
 * A pooled particle effect. Each time it is popped, it waits for its particle system's duration
 * and then pushes itself back, which by default deactivates it.
 */
using UnityEngine;
using System.Collections;

public class ParticleObj : PoolObj
{
    ParticleSystem partSystem; 
    void Awake()
    {
        partSystem = GetComponent<ParticleSystem>();
    }

    public override void OnPop()
    {
        StartCoroutine(pushPart());
    }

    IEnumerator pushPart()
    {
        yield return new WaitForSeconds(partSystem.duration);
        OnPush();
    }
}
