/*
 * Turns its GameObject off after a delay, either on each enable or when Disable is called with its
 * own delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableAfterTime : MonoBehaviour
{
    [SerializeField] private float delay = 1f;
    [SerializeField] private bool startsCountdownOnEnable = true;

    private void OnEnable()
    {
        if (startsCountdownOnEnable)
        {
            StartCoroutine(DisableCo(delay));
        }
    }

    public void Disable(float delay)
    {
        StartCoroutine(DisableCo(delay));
    }

    /// <summary>
    /// Several countdowns can run at once; the first to finish deactivates the object, which stops
    /// the rest.
    /// </summary>
    private IEnumerator DisableCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(false);
    }

}
