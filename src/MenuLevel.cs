/*
 * Switches its object off 20 seconds after each enable; OnDisable stops the pending hide coroutine
 * if one was started.
 */
using UnityEngine;
using System.Collections;

public class MenuLevel : MonoBehaviour
{
    /// <summary>
    /// Holds the pending hide coroutine so that OnDisable can stop it.
    /// </summary>
    Coroutine _cor;
    public void OnEnable()
    {
        _cor = StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(20f);
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (_cor != null)
            StopCoroutine(_cor);
    }
}
