/*
 * Once EnableDestroyAfterTime's delay has passed, destroys every object on the chosen layer whose
 * collider overlaps a circle around this object. It checks every frame from then on and raises
 * onDestroy once for each collider hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DestroyObjectsWithinRange : MonoBehaviour
{
    [SerializeField] private float detectionRadius = 0.5f;
    [SerializeField] private LayerMask layerToDetect;
    [SerializeField] private UnityEvent onDestroy;

    /// <summary>
    /// Stays false until the delayed coroutine sets it, and nothing here sets it back.
    /// </summary>
    private bool canDestroy = false;

    private void Update()
    {
        if (!canDestroy)
            return;

        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, detectionRadius, layerToDetect);
        foreach (Collider2D col in hitColliders)
        {
            Destroy(col.gameObject);
            onDestroy.Invoke();
        }
    }

    public void EnableDestroyAfterTime(float startDelay)
    {
        StartCoroutine(EnableDestroyCo(startDelay));
    }

    private IEnumerator EnableDestroyCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        canDestroy = true;
    }
}
