/*
 * Checks each frame for ground colliders around a detect point and publishes the result and a
 * downward raycast hit in static fields. It raises events only when the grounded status changes.
 */
using UnityEngine;
using UnityEngine.Events;

public class GroundDetector : MonoBehaviour
{
    /// <summary>
    /// These are static, so with several detectors the last one to run Update each frame sets the
    /// shared values.
    /// </summary>
    public static bool IsGrounded;
    public static RaycastHit2D GroundHit;

    public LayerMask groundLayerMask;
    public Transform groundDetectPoint;
    public float isGroundedRadius = 0.2f;
    public float groundDetectionDistance = 10f;

    [SerializeField] private UnityEvent onGroundDetected;
    [SerializeField] private UnityEvent onGroundLost;

    private bool hasDetectedGround;

    // Use this for initialization
    void Start()
    {
        hasDetectedGround = false;
    }

    // Update is called once per frame
    public void Update()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(groundDetectPoint.position, isGroundedRadius, groundLayerMask);
        IsGrounded = (colliders.Length > 0);

        if (IsGrounded && !hasDetectedGround)
        {
            hasDetectedGround = true;
            onGroundDetected.Invoke();
        }
        if (!IsGrounded && hasDetectedGround)
        {
            hasDetectedGround = false;
            onGroundLost.Invoke();
        }
        // The ray starts one unit above the detect point, so ground slightly above it is still
        // hit.
        GroundHit = Physics2D.Raycast((Vector2)groundDetectPoint.position + Vector2.up, Vector2.down, groundDetectionDistance, groundLayerMask);
    }
}
