using UnityEngine;

/// <summary>
/// Reads the touch each frame and shares its world position, the drag and the move direction
/// through static fields and events.
/// </summary>
public class InputManager : MonoBehaviour
{
    public delegate void Hit();
    public static event Hit OnInitialHit;
    public static event Hit OnLastHitRelease;
    public static event Hit OnDragRelease;

    public static Vector2 CurrentTouchPositionWorldSpace;
    public static Vector2 CurrentDragDirection;
    public static Vector2 CurrentMoveDirection;

    private Vector2 dragStartPosition;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            dragStartPosition = CurrentTouchPositionWorldSpace;
            if (OnInitialHit != null)
            {
                OnInitialHit();
            }
        }
        else if (Input.GetMouseButton(0))
        {
            CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            CurrentMoveDirection = (CurrentTouchPositionWorldSpace - dragStartPosition).normalized;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            CurrentDragDirection = CurrentTouchPositionWorldSpace - dragStartPosition;
            if (OnDragRelease != null)
            {
                OnDragRelease();
            }
            if (OnLastHitRelease != null)
            {
                OnLastHitRelease();
            }
            CurrentMoveDirection = Vector2.zero;
        }
    }
}
