/*
 * Moves a marker between LinkedGridPoint nodes by swipe: on drag release the drag's stronger axis
 * picks one neighbour, and if it exists and is available the old point fires its left event and
 * the new one is handed to LerpToPoint. With saving on, the point's object name goes to
 * PlayerPrefs and is restored on enable by placing the marker there at once. The first instance to
 * wake becomes Instance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MoveToGridPoint : MonoBehaviour
{
    public static MoveToGridPoint Instance;

    [SerializeField] private LinkedGridPoint currentGridPoint;
    [SerializeField] private LerpToPoint lerpToPoint;
    [SerializeField] private bool savePoint = true;

    public LinkedGridPoint CurrentGridPoint
    {
        get
        {
            return currentGridPoint;
        }
        set
        {
            currentGridPoint = value;
        }
    }
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        InputManager.OnDragRelease += HandleSwipe;
        if (savePoint)
        {
            // The name is resolved with GameObject.Find, so if no active object has it the
            // serialized point stays; at scene load this runs before any Start, so each
            // LinkedGridPoint's Start sees the restored point.
            string startingPointName = PlayerPrefs.GetString("LevelMapPoint", "MapPointButton_Park");
            if (!string.IsNullOrEmpty(startingPointName))
            {
                GameObject pointObj = GameObject.Find(startingPointName);
                if (pointObj)
                {
                    CurrentGridPoint = pointObj.GetComponent<LinkedGridPoint>();
                    CurrentGridPoint.OnPointReachedUnityEvent.Invoke();
                    transform.position = CurrentGridPoint.transform.position;
                }
            }
        }
    }

    private void OnDisable()
    {
        InputManager.OnDragRelease -= HandleSwipe;
    }

    private void HandleSwipe()
    {
        Vector2 direction = InputManager.CurrentDragDirection.normalized;
        
        // Example: a drag of (3, -1) is mostly horizontal with positive x, so only the right
        // neighbour is tried, even when the lower one is available.
        if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
        {
            if (direction.x > 0 && CurrentGridPoint.rightPoint && CurrentGridPoint.rightPoint.isAvailable)
            {
                SetCurrentPointAndMove(CurrentGridPoint.rightPoint);
            }
            else if (direction.x < 0 && CurrentGridPoint.leftPoint && CurrentGridPoint.leftPoint.isAvailable)
            {
                SetCurrentPointAndMove(CurrentGridPoint.leftPoint);
            }
        }
        else
        {
            if (direction.y > 0 && CurrentGridPoint.topPoint && CurrentGridPoint.topPoint.isAvailable)
            {
                SetCurrentPointAndMove(CurrentGridPoint.topPoint);
            }
            else if (direction.y < 0 && CurrentGridPoint.botPoint && CurrentGridPoint.botPoint.isAvailable)
            {
                SetCurrentPointAndMove(CurrentGridPoint.botPoint);
            }
        }
    }

    private void SetCurrentPointAndMove(LinkedGridPoint point)
    {
        // A swipe while the marker is still moving is ignored, as the mover ignores a new target.
        if (lerpToPoint.IsMoving)
        {
            return;
        }
        // The left event fires on the old point; no reached event is raised here.
        CurrentGridPoint.OnPointLeftUnityEvent.Invoke();
        CurrentGridPoint = point;
        lerpToPoint.SetTarget(CurrentGridPoint.transform);
        lerpToPoint.MoveToPoint();

        if (savePoint)
        {
            PlayerPrefs.SetString("LevelMapPoint", CurrentGridPoint.name);
        }
    }


    private void SetCurrentPoint(LinkedGridPoint newPoint)
    {
        CurrentGridPoint = newPoint;
    }
}
