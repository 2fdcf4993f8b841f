using UnityEngine;

/// <summary>
/// Drives the body with the held drag while movement is enabled.
/// </summary>
public class Movement : MonoBehaviour
{
    [SerializeField] private float speed = 5;

    private Rigidbody2D rigidB;
    private bool canMove = true;

    private void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (canMove)
        {
            rigidB.velocity = InputManager.CurrentMoveDirection * speed;
        }
    }

    public void DisableMovement()
    {
        canMove = false;
        rigidB.velocity = Vector2.zero;
    }

    public void EnableMovement()
    {
        canMove = true;
    }
}
