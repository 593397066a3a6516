/*
 * When Attack runs, it kills the hero through RunControl unless the game state is Common.
 */
using UnityEngine;

public class Golem : MonoBehaviour
{
    void Attack()
    {
        if (GameManager.Instance.IsGame != GameState.Common)
            RunControl.Instance.DeathByGolem();
    }
}
