/*
 * Links every Movement on this object and its children to PlayerDeath, turning movement off on
 * death and back on at reset, and lets callers toggle them all by hand.
 */
using UnityEngine;

public class OnPlayerDeathDisableMovement : MonoBehaviour
{
    private Movement[] movements;

    private void Awake()
    {
        // Collected once in Awake, so Movement components added later are not included.
        movements = GetComponentsInChildren<Movement>();
    }

    void OnEnable()
    {
        foreach (Movement mov in movements)
        {
            PlayerDeath.OnDeath += mov.DisableMovement;
            PlayerDeath.OnReset += mov.EnableMovement;
        }
    }

    void OnDisable()
    {
        foreach (Movement mov in movements)
        {
            PlayerDeath.OnDeath -= mov.DisableMovement;
            PlayerDeath.OnReset -= mov.EnableMovement;
        }
    }

    public void EnableAllMovement()
    {
        foreach(Movement mov in movements)
        {
            mov.EnableMovement();
        }
    }

    public void DisableAllMovement()
    {
        foreach (Movement mov in movements)
        {
            mov.DisableMovement();
        }
    }

}
