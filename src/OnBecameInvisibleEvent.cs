/*
 * Raises an assigned event when Unity reports this renderer is no longer visible to any camera.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnBecameInvisibleEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent onBecameInvisible;

    private void OnBecameInvisible()
    {
        onBecameInvisible.Invoke();
    }
}
