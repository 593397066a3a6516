/*
 * Passes an activate call straight on to DailyBonusManager so it grants the reward.
 */
using UnityEngine;

public class ChestAnimation : MonoBehaviour
{

    void activate()
    {
        DailyBonusManager.Instance.ActivateReward();
    }
}
