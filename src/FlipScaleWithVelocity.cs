/*
 * Flips the object by mirroring its x scale once horizontal speed passes a threshold, and can tilt
 * it to match the ground normal read from GroundDetector.
 */
using UnityEngine;

public class FlipScaleWithVelocity : MonoBehaviour
{
    private Vector2 originalScale;
    private Rigidbody2D rigidB;
    [SerializeField] private bool rotatesToMatchSurface = false;

    [SerializeField] private float magnitudeThresholdToFlip = 0.5f;

    private void Awake()
    {
        originalScale = transform.localScale;
        rigidB = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if(rotatesToMatchSurface)
        {
            Quaternion rotation = Quaternion.FromToRotation(Vector2.up, GroundDetector.GroundHit.normal);
            // Eases toward the surface normal by deltaTime * 5 per frame, e.g. a tenth at 50
            // frames per second.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 5);
        }


        // Between -threshold and +threshold the current facing is kept, so small drifts near zero
        // don't make it flicker.
        if (rigidB.velocity.x > magnitudeThresholdToFlip)
        {
            transform.localScale = originalScale;
        }
        else if (rigidB.velocity.x < -magnitudeThresholdToFlip)
        {
            transform.localScale = new Vector2(-originalScale.x, originalScale.y);
        }
    }

    /// <summary>
    /// Keeps the current size but sets its sign; Update overrides this on the next frame if speed
    /// is beyond the threshold.
    /// </summary>
    public void FaceRight()
    {
        transform.localScale = new Vector2(Mathf.Abs(transform.localScale.x), transform.localScale.y);
    }

    public void FaceLeft()
    {
        transform.localScale = new Vector2(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
    }

    public void RevertToOriginalLocalScale()
    {
        transform.localScale = originalScale;
        transform.eulerAngles = Vector3.zero;
    }
}
