/*
 * A snake tile. Create picks one material at random and gives it to every child renderer, so all
 * parts share one colour. Spawn arms the snake. Attack works once per arming: it reports the death
 * at the snake's position, plays the attack animation, disarms and registers the snake with
 * LevelManager for reactivation after a save.
 */
using UnityEngine;

public class Snake : MonoBehaviour, IReActivableTile
{
    bool isReady;
    Animator anim;
    const string attack = "Attack";
    [SerializeField]
    Material[] colors;
    Transform trans;
    #region IReActivableTile implementation

    public void Create()
    {
        anim = GetComponent<Animator>();
        Renderer[] rend = GetComponentsInChildren<Renderer>();
        // Random.Range with ints excludes its upper bound, so the index always lies within colors.
        int color = Random.Range(0, colors.Length);
        for (int i = 0; i < rend.Length; i++)
            rend[i].sharedMaterial = colors[color];
        trans = transform;
    }

    public void Spawn()
    {
        isReady = true;
    }
    #endregion
    public void Attack()
    {
        // After one attack isReady stays false until the next Spawn, so later calls do nothing.
        if (isReady)
        {
            RunControl.Instance.DeathByAttack(trans.position, true);
            anim.SetTrigger(attack);
            isReady = false;
            LevelManager.Instance.TileForReactivableAfterSave = this;
        }
    }
}
