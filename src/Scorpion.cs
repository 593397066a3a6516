/*
 * A patrolling scorpion tile. Create caches its components and two trigger hashes, and sets two
 * patrol points 1.414 units ahead of and behind the start position along the parent's z axis.
 * Spawn resets the animator, starts the sound and runs Observe, which walks back and forth between
 * the points. Attack works only while walking. It stops the walk, reports the death to RunControl
 * and registers the scorpion with LevelManager so it can be reactivated after a save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Scorpion : MonoBehaviour, IReActivableTile
{
    Transform trans;
    int currPos;
    int oldPos;
    Animator anim;
    bool isWalking;
    int _reset;
    int _attack;
    float time;
    AudioSource audioSource;
    Vector3[] followPos = new Vector3[2];
    public void Create()
    {
        _reset = Animator.StringToHash("Reset");
        _attack = Animator.StringToHash("Attack");
        audioSource = GetComponent<AudioSource>();
        trans = GetComponent<Transform>();
        anim = GetComponent<Animator>();
        // Vector3.forward is added to localPosition, so both points lie on the parent's z axis,
        // 2.828 units apart.
        followPos[0] = trans.localPosition + Vector3.forward * 1.414f;
        followPos[1] = trans.localPosition - Vector3.forward * 1.414f;
    }

    public void Spawn()
    {
        anim.SetTrigger(_reset);
        isWalking = true;
        audioSource.Play();
       
            // Observe keeps looping only while isWalking is true, and Attack clears it, ending the
            // patrol at its current point.
            StartCoroutine(Observe());
    }

    public void Attack()
    {
        if (isWalking)
        {
            anim.SetTrigger(_attack);
            isWalking = false;
            RunControl.Instance.DeathByAttack(trans.position, false);
            LevelManager.Instance.TileForReactivableAfterSave = this;
            audioSource.Stop();
        }
    }

    IEnumerator Observe()
    {
        // The first call turns currPos 0 into a leg from point 0 to point 1, facing along it.
        setNewDirection();
        while(isWalking)
        {
            trans.localPosition = Vector3.Lerp(followPos[oldPos], followPos[currPos], time);
            // Halving deltaTime makes time reach 1 after about two seconds, so each 2.828-unit leg
            // takes two seconds.
            time += Time.deltaTime/2;
            if(time >= 1)
                setNewDirection();
            yield return null;
        }
    }

    void setNewDirection()
    {
            oldPos = currPos;
            // With two points the index alternates 0, 1, 0, 1: from the last index it wraps to 0.
            currPos = (currPos < followPos.Length - 1) ? currPos + 1 : 0;
            trans.localRotation = Quaternion.LookRotation(followPos[currPos] - followPos[oldPos]);
            // Resetting time starts the new leg's lerp from its beginning.
            time = 0;
    }
}
