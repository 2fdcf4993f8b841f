/*
 * Shows an object on each initial touch reported by InputManager and keeps it at the touch point
 * in world space while it is active.
 */
using UnityEngine;
using UnityEngine.Events;

public class FollowTouchPoint : MonoBehaviour
{
    [SerializeField] private GameObject objectToMove;
    [SerializeField] private UnityEvent onFirstTouch;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
        // disabled component.
        InputManager.OnInitialHit += ActivateObject;
    }

    private void OnDisable()
    {
        InputManager.OnInitialHit -= ActivateObject;
    }

    private void Update()
    {
        if (objectToMove.activeInHierarchy)
        {
            objectToMove.transform.position = InputManager.CurrentTouchPositionWorldSpace;
        }
    }

    private void ActivateObject()
    {
        objectToMove.SetActive(true);
        onFirstTouch.Invoke();
    }
}
