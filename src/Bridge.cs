/*
 * A collapsing bridge tile made of child boards. Create records each child's rigidbody, transform
 * and local start position, and must run before Spawn, which reads that list. Spawn freezes the
 * boards back in place at a -45° yaw and puts the tile on layer 27. The first trigger contact from
 * layer 10 starts a single collapse. After 0.4 seconds the collapse moves the tile to layer 25,
 * lets physics take the boards with a random upward push, and pops pool entry 1 at the bridge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bridge : MonoBehaviour, IReActivableTile
{
    /// <summary>
    /// Set on the first layer-10 contact and cleared only by Spawn, so each spawn collapses at most
    /// once.
    /// </summary>
    private bool activate;
    Transform transf;
    List<Board> boards = new List<Board>();
    readonly static Quaternion defaultRot = Quaternion.Euler(0, -45, 0);
    float secondsToDeath = .4f;

    #region IReActivableTile implementation
    public void Create()
    {
        transf = GetComponent<Transform>();

        // Boards are indexed in child order, so boards[i] always matches GetChild(i).
        for (int i = 0; i < transf.childCount; i++)
        {
            boards.Add(new Board());
            boards[i].Body = transf.GetChild(i).GetComponent<Rigidbody>();
            boards[i].Transform = transf.GetChild(i).GetComponent<Transform>();
            boards[i].StartPos = boards[i].Transform.localPosition;
            
        }
        
    }

    public void Spawn()
    {
        activate = false;
        gameObject.layer = 27;
        for (int i = 0; i < boards.Count; i++)
        {
            boards[i].Body.isKinematic = true;
            boards[i].Transform.localPosition = boards[i].StartPos;
            boards[i].Transform.localRotation = defaultRot;
        }
    }
    #endregion

    void OnTriggerStay(Collider collision)
    {
        // OnTriggerStay fires every physics step while contact lasts; the flag keeps it from
        // starting more coroutines.
        if (!activate && collision.gameObject.layer == 10)
        {
            activate = true;
            StartCoroutine(destroy());
        }
    }

    IEnumerator destroy()
    {
        yield return new WaitForSeconds(secondsToDeath);
        gameObject.layer = 25;
        for (int i = 0; i < boards.Count; i++)
        {
            boards[i].Body.isKinematic = false;
            // The integer overload of Random.Range excludes the upper bound, so each board gets an
            // upward force of 0 to 199.
            boards[i].Body.AddForce(Vector3.up * Random.Range(0, 200));
        }
        PoolManager.Instance.Pop(1, transf.position, Quaternion.identity);
    }
}

/// <summary>
/// Per-board record that Create fills and Spawn reads back to restore each board.
/// </summary>
public class Board
{
    public Rigidbody Body;
    public Transform Transform;
    public Vector3 StartPos;
}
