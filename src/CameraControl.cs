/*
 * Moves the camera for a run or for the menu. ResetCamera turns following on and jumps to the
 * hero's position plus gameOffset, or turns it off and jumps to the fixed menu spot. While
 * following, each LateUpdate moves only z, to the hero's z plus the offset's z, and keeps the x
 * and y set at reset. Shake is a coroutine that jitters x and z around its start for shakeTime
 * seconds and then puts the camera back.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Places the camera for a run or for the menu, and follows the hero along z during a run.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;

    [SerializeField]
    Vector3 gameOffset;
    [SerializeField]
    Vector3 menuPosition;
    [SerializeField]
    float shakeTime;
    [SerializeField]
    float shakePower;

    Transform trans;
    bool follow;

    void Awake()
    {
        Instance = this;
        trans = GetComponent<Transform>();
    }

    public void ResetCamera(bool inGame)
    {
        follow = inGame;
        trans.position = inGame ? RunControl.Instance.HeroTransform.position + gameOffset : menuPosition;
    }

    void LateUpdate()
    {
        if (follow)
        {
            trans.position = new Vector3(trans.position.x, trans.position.y, RunControl.Instance.HeroTransform.position.z + gameOffset.z);
        }
    }

    public IEnumerator Shake()
    {
        Vector3 startPos = trans.position;
        float timer = 0;
        while (timer < shakeTime)
        {
            trans.position = startPos + new Vector3(Random.Range(-shakePower, shakePower), 0, Random.Range(-shakePower, shakePower));
            timer += Time.deltaTime;
            yield return null;
        }
        trans.position = startPos;
    }
}
