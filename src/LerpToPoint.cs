/*
 * Moves a transform in a straight line to a chosen target at a steady speed, one move at a time.
 * It raises events at the start and the end, and raises the target's LinkedGridPoint reached event
 * if the target has one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LerpToPoint : MonoBehaviour
{
    [SerializeField] private Transform transformToMove;
    [SerializeField] private UnityEvent onPathStartedUnityEvent;
    [SerializeField] private UnityEvent onPathEndedUnityEvent;
    [SerializeField] private float moveSpeed = 5;

    private Transform target;
    private Coroutine moveCo;

    /// <summary>
    /// True from MoveToPoint until arrival, or until disabling stops the move.
    /// </summary>
    public bool IsMoving
    {
        get
        {
            return moveCo != null;
        }
    }

    /// <summary>
    /// Ignored while moving. MoveToGridPoint raises the left event of the point it leaves.
    /// </summary>
    public void SetTarget(Transform newTarget)
    {
        if (moveCo == null)
        {
            target = newTarget;
        }
    }

    public void MoveToPoint()
    {
        if (moveCo == null)
        {
            moveCo = StartCoroutine(Move());
        }
    }

    private IEnumerator Move()
    {
        Vector2 startingPosition = transformToMove.position;
        float distance = (startingPosition - (Vector2)target.position).magnitude;
        // This is the number of seconds the trip takes: 10 units at moveSpeed 5 gives 2, so i
        // grows by deltaTime / 2 each frame. A zero distance makes the move end in one frame.
        float rate = distance / moveSpeed;
        float i = 0;
        onPathStartedUnityEvent.Invoke();
        while (i < 1)
        {
            i += Time.deltaTime / rate;
            // The target's position is read each frame, so a moving target is tracked.
            transformToMove.position = Vector2.Lerp(startingPosition, target.position, i);
            yield return null;
        }
        if (target.GetComponent<LinkedGridPoint>())
        {
            target.GetComponent<LinkedGridPoint>().OnPointReachedUnityEvent.Invoke();
        }
        onPathEndedUnityEvent.Invoke();
        moveCo = null;
    }

    private void OnDisable()
    {
        if (moveCo != null)
        {
            StopCoroutine(moveCo);
            moveCo = null;
        }
    }
}
