/*
 * Follows the touch and drives path drawing: pressing on a goal point selects its GridPathCreator
 * and clears its path, and each grid point this object's trigger then enters is offered to that
 * creator. Nearby lines of other creators are cleared, reaching a same-tagged goal of another
 * creator tries to join the pair, and releasing the touch or reaching a differently tagged goal
 * ends the selection.
 */
using UnityEngine;

public class GridPathManager : MonoBehaviour
{
    [SerializeField] private LayerMask gridPointLayer;
    [SerializeField] private LayerMask goalPointLayer;
    [SerializeField] private LayerMask lineLayer;
    [SerializeField] private float detectionRadius = 1;

    private GridPathCreator currentPathCreator;

    private void OnEnable()
    {
        InputManager.OnInitialHit += CheckForGoalPoint;
        InputManager.OnLastHitRelease += ReleaseCurrentPathCreator;
    }

    private void OnDisable()
    {
        InputManager.OnInitialHit -= CheckForGoalPoint;
        InputManager.OnLastHitRelease -= ReleaseCurrentPathCreator;
    }

    private void ReleaseCurrentPathCreator()
    {
        currentPathCreator = null;
    }

    private void CheckForGoalPoint()
    {
        // A zero-distance CircleCast works as an overlap test at the touch position on the goal
        // layer.
        RaycastHit2D hit = Physics2D.CircleCast(InputManager.CurrentTouchPositionWorldSpace, detectionRadius, Vector2.zero, 0f, goalPointLayer);
        if(hit)
        {
            currentPathCreator = hit.collider.GetComponentInParent<GridPathCreator>();
            currentPathCreator.ClearPath();
            currentPathCreator.OnSelectedUnityEvent.Invoke();
        }
        

    }

    private void Update()
    {
        transform.position = InputManager.CurrentTouchPositionWorldSpace;
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        CheckForPoint(other.transform);
    }

    private void CheckForPoint(Transform gridPoint)
    {
        if (!currentPathCreator)
        {
            return;
        }
        Collider2D[] otherGridPathCreators = Physics2D.OverlapCircleAll(gridPoint.position, detectionRadius, lineLayer);
        foreach (Collider2D collider in otherGridPathCreators)
        {
            GridPathCreator otherGridPathCreator = collider.GetComponentInParent<GridPathCreator>();
            // Any other creator whose line lies within detectionRadius of the point loses its
            // path, so crossing a line breaks it.
            if (otherGridPathCreator != currentPathCreator)
            {
                otherGridPathCreator.ClearPath();
            }
        }

      
        Collider2D goalPoint = Physics2D.OverlapCircle(gridPoint.position, detectionRadius, goalPointLayer);
        if (currentPathCreator && goalPoint && goalPoint.GetComponent<GridPathCreator>())
        {
            if (goalPoint.GetComponent<GridPathCreator>() != currentPathCreator && goalPoint.CompareTag(currentPathCreator.tag))
            {
                // The pair is joined only when the end point is a step the path takes.
                if (currentPathCreator.AddToPoints(gridPoint))
                {
                    currentPathCreator.Unlock(goalPoint.GetComponent<GridPathCreator>());
                }
                // Selection ends whether or not the join succeeded, so further movement adds
                // nothing.
                currentPathCreator = null;
            }
            else if (goalPoint.GetComponent<GridPathCreator>() != currentPathCreator && !goalPoint.CompareTag(currentPathCreator.tag))
            {
                currentPathCreator = null;
            }

            if (currentPathCreator != null && goalPoint.GetComponent<GridPathCreator>() == currentPathCreator)
            {
                // Passing back over the selected creator's own goal resets its path to the start.
                currentPathCreator.ClearPath();
            }
        }
      
        if(goalPoint == null)
        {

            // Only points with no goal nearby are appended; AddToPoints still rejects steps that
            // are too long or diagonal.
            currentPathCreator.AddToPoints(gridPoint);
        }
    }
}
