/*
 * Keeps one path of grid-point transforms that starts at this object, draws it with the
 * LineRenderer and copies it into the EdgeCollider2D. Points join one straight step at a time, and
 * revisiting a point cuts the path back to it. Unlock pairs this creator with a partner and
 * unlocks both, while Lock and ClearPath undo the pairing on both sides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GridPathCreator : MonoBehaviour
{
    [SerializeField] private LineRenderer lineRenderer;
    [SerializeField] private EdgeCollider2D edgeCollider;
    public UnityEvent OnSelectedUnityEvent;
    [SerializeField] private UnityEvent onUnlockedUnityEvent;
    [SerializeField] private UnityEvent onLineBrokenUnityEvent;
    

    private UnlockableObject unlockableObject;
    private List<Transform> points = new List<Transform>();
    /// <summary>
    /// Set by Unlock; Lock and ClearPath pass their call on to it and then forget it.
    /// </summary>
    private GridPathCreator matchedPair;

    [SerializeField] private float maxDistance = 4;

    public void Unlock(GridPathCreator pair)
    {
        if (!unlockableObject.IsUnlocked)
        {
            onUnlockedUnityEvent.Invoke();
            matchedPair = pair;
            matchedPair.ClearPath();
            matchedPair.unlockableObject.UnlockObject();
            unlockableObject.UnlockObject();
        }
    }

    public void Lock()
    {
        if (unlockableObject.IsUnlocked)
        {
            unlockableObject.LockObject();
            points.Clear();
            points.Add(transform);

            if (matchedPair)
            {
                matchedPair.Lock();
                matchedPair = null;
            }
        }
        UpdatePath();
    }

    public void ClearPath()
    {
        if(points.Count > 1)
        {
            // Cutting from index 1 leaves only the start point.
            RedrawPathUpToPreviousPoint(points[1]);
        }

        if (matchedPair)
        {
            matchedPair.ClearPath();
            matchedPair = null;
        }
    }

    public void UpdatePath()
    {
        List<Vector3> pathPositions = new List<Vector3>();
        List<Vector2> colliderPoints = new List<Vector2>();
        foreach (Transform point in points)
        {
            pathPositions.Add(point.position);
            colliderPoints.Add(point.position - transform.position);
        }

        lineRenderer.positionCount = pathPositions.Count;
        lineRenderer.SetPositions(pathPositions.ToArray());
        edgeCollider.points = colliderPoints.ToArray();
    }

    public void RedrawPathUpToPreviousPoint(Transform point)
    {
        // A path holding only its start, or a point not on it, is left alone and no break event
        // fires.
        if(points.Count == 1 || !points.Contains(point))
        {
            return;
        }

        onLineBrokenUnityEvent.Invoke();
        int pointNum = points.IndexOf(point);
        // Example: points [start, A, B, C] and point B give index 2, so two entries go and [start,
        // A] remains.
        points.RemoveRange(pointNum, points.Count - pointNum);
        UpdatePath();
        // On an unlocked creator Lock also resets the path to its start and locks the partner too.
        Lock();
    }

    public bool AddToPoints(Transform newPoint)
    {
        Vector3 distanceBetweenPointAndNewPoint = newPoint.position - points[points.Count - 1].position;
        // Rejected when farther than maxDistance or when x and y both differ; with the default 4,
        // a point 2 units straight up passes but a diagonal does not.
        if(distanceBetweenPointAndNewPoint.magnitude > maxDistance || (newPoint.position.x != points[points.Count - 1].position.x && newPoint.position.y != points[points.Count - 1].position.y))
        {
            return false;
        }

        if (points.Contains(newPoint))
        {
            // Revisiting cuts the path to just before the point, then the point is appended again
            // so the path ends there.
            RedrawPathUpToPreviousPoint(newPoint);
        }
        points.Add(newPoint);
        UpdatePath();
        return true;
    }

    private void OnEnable()
    {
        unlockableObject = GetComponent<UnlockableObject>();
        
        points.Clear();
        points = new List<Transform>();
        points.Add(transform);
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position);
        edgeCollider.Reset();
        UpdatePath();
        Lock();
    }

}
