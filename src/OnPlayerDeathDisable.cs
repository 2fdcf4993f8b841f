/*
 * Deactivates its GameObject whenever PlayerDeath raises OnReset, listening only while enabled.
 */
using UnityEngine;

public class OnPlayerDeathDisable : MonoBehaviour
{
    void OnEnable()
    {
        PlayerDeath.OnReset += Disable;
    }
    void OnDisable()
    {
        PlayerDeath.OnReset -= Disable;
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }
}
