/*
 * On each PlayerDeath reset, sets the world rotation of every listed transform back to zero,
 * listening only while enabled.
 */
using UnityEngine;

public class OnPlayerDeathRemoveRotation : MonoBehaviour 
{
    [SerializeField] private Transform[] transforms;

    private void OnEnable()
    {
        PlayerDeath.OnReset += ZeroOutEulers;
    }

    private void OnDisable()
    {
        PlayerDeath.OnReset -= ZeroOutEulers;
    }

    
    private void ZeroOutEulers()
    {
        foreach (Transform trans in transforms)
        {
            trans.eulerAngles = Vector3.zero;
        }
    }
}
