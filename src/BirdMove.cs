/*
 * Each time the object is enabled, it jumps to one of its preset local positions, chosen at
 * random, and turns so that its back faces the hero. It then glides backward, toward the hero's
 * side, at 5 units per second. A coroutine plays the Bird sound after 0.75 seconds and switches
 * the object off 6 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BirdMove : MonoBehaviour
{
    Transform trans;
    [SerializeField]
    Vector3[] pos;
    void Awake()
    {
        trans = GetComponent<Transform>();
    }

    void OnEnable()
    {
        trans.localPosition = pos[Random.Range(0, pos.Length)];

        // The target uses the hero's x and z with the bird's own height, so the turn happens only
        // about the vertical axis.
        Vector3 relativePos = new Vector3(RunControl.Instance.HeroTransform.position.x, trans.position.y, RunControl.Instance.HeroTransform.position.z) - trans.position;
        trans.rotation = Quaternion.LookRotation(-relativePos);
        StartCoroutine(play());
    }


    IEnumerator play()
    {
        yield return new WaitForSeconds(.75f);
        AudioManager.Instance.PlayConstantSound("Bird");
        yield return new WaitForSeconds(6f);
        gameObject.SetActive(false);
    }

    void Update()
    {
        trans.Translate(-Vector3.forward * 5 * Time.deltaTime);
    }
}
