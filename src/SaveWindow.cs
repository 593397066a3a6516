/*
 * Runs the continue offer after a death. EnableSaveWindow shows it and enables the ad button only
 * when the ad manager reports a respawn ad. Paying takes the current respawn cost in rubies and
 * saves before respawning. A finished rewarded ad respawns at no cost. Declining closes the window
 * and ends the freerun, or calls GameOver in any other state. Each respawn raises the counter that
 * CanContinue checks against maxRespawns, until ResetRespawnCounter clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// The continue offer after a death: pay the respawn cost in rubies, watch a rewarded ad, or
/// decline. Only maxRespawns continues are offered in one run.
/// </summary>
public class SaveWindow : MonoBehaviour
{
    public static SaveWindow Instance;

    [SerializeField]
    GameObject window;
    [SerializeField]
    Button adButton;
    [SerializeField]
    int maxRespawns;

    int respawnCounter;

    void Awake()
    {
        Instance = this;
    }

    public bool CanContinue()
    {
        return respawnCounter < maxRespawns;
    }

    public void EnableSaveWindow()
    {
        window.SetActive(true);
        adButton.interactable = ADSManager.Instance.LevelRespawnAviable();
    }

    public void ResetRespawnCounter()
    {
        respawnCounter = 0;
    }

    public void ContinueForRuby()
    {
        // With too few rubies, nothing is spent, the window stays open and only the OK prompt
        // appears.
        if (GameManager.Stats.Ruby < GameManager.Instance.CurrentRespawnCost)
        {
            UIManager.Instance.OkBtn(true);
            return;
        }
        GameManager.Stats.Ruby -= GameManager.Instance.CurrentRespawnCost;
        SaveLoadManager.Instance.Save();
        respawn();
    }

    public void ContinueForAd()
    {
        ADSManager.Instance.ShowRewardedAd((result) =>
        {
            // A skipped or failed ad leaves the window open and the counter unchanged.
            if (result == ShowResult.Finished)
            {
                respawn();
            }
        });
    }

    public void Decline()
    {
        window.SetActive(false);
        if (GameManager.Instance.IsGame == GameState.Freerun)
        {
            GameManager.Instance.EndFreerun();
        }
        else
        {
            GameManager.Instance.GameOver();
        }
    }

    void respawn()
    {
        window.SetActive(false);
        respawnCounter++;
        GameManager.Instance.Respawn();
    }
}
