/*
 * Turns a transform to point along its parent rigidbody's velocity, easing the direction toward
 * each new heading and keeping the turn in the 2D plane.
 */
using UnityEngine;

public class FaceDirectionOfVelocity : MonoBehaviour
{
    [SerializeField] private Transform transformToTurn;
    private Rigidbody2D rigidB;
    private Vector2 currentDirection;

    [Tooltip("The higher the value, the smoother the turning")]
    [SerializeField] private float damping = 0.2f;

    private void Awake()
    {
        rigidB = GetComponentInParent<Rigidbody2D>();
    }

    private void LateUpdate()
    {
        if (rigidB.velocity.magnitude != 0)
        {
            // Lerp covers deltaTime / damping of the gap per frame, e.g. 0.02 / 0.2 = a tenth; at
            // zero velocity the last direction is kept.
            currentDirection = Vector2.Lerp(currentDirection, rigidB.velocity.normalized, Time.deltaTime / damping);
        }

        transformToTurn.right = currentDirection;

        // Any y rotation left over from setting right is cleared, keeping only the z angle.
        if (transformToTurn.eulerAngles.y != 0)
        {
            transformToTurn.eulerAngles = new Vector3(0, 0, transformToTurn.eulerAngles.z);
        }

        // With input pushing left and z exactly 0, the transform is turned to face left.
        if (InputManager.CurrentMoveDirection.x < -0.5f)
        {
            if (transformToTurn.eulerAngles.z == 0)
            {
                transformToTurn.eulerAngles = new Vector3(0, 0, 180);
            }
        }
    }
}
