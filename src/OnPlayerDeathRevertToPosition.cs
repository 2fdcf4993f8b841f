/*
 * Records where this object stands at Start and moves it back there on every PlayerDeath reset.
 */
using UnityEngine;

public class OnPlayerDeathRevertToPosition : MonoBehaviour 
{

    private Vector2 originalPosition;

    void Start()
    {
        // Stored as a Vector2, so restoring sets z to 0.
        originalPosition = transform.position;
    }
    private void OnEnable()
    {
        PlayerDeath.OnReset += ResetPosition;
    }

    private void OnDisable()
    {
        PlayerDeath.OnReset -= ResetPosition;
    }

    public void ResetPosition()
    {
        transform.position = originalPosition;
    }
}
