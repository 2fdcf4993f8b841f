/*
 * Shrinks the object as it moves away from where it was enabled, using start scale / (1 + distance
 * * scaleSpeed); for example, it is a third of its size after 2 units at speed 1.
 */
using UnityEngine;

public class ScaleDownWithDistanceFromStart : MonoBehaviour
{
    private Vector2 startingPosition;
    private Vector2 startingScale;
    [SerializeField] private float scaleSpeed = 1;

    private void OnEnable()
    {
        startingPosition = transform.position;
        startingScale = transform.localScale;
    }

    private void Update()
    {
        transform.localScale = startingScale / (1 + (((Vector2)transform.position - startingPosition) * scaleSpeed).magnitude);
    }
}
