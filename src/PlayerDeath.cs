/*
 * Runs the player's death and respawn: Die waits the given delay, raises the static OnDeath event,
 * fires the death UnityEvent and zeroes the Rigidbody2D velocity, while InvokeReset raises OnReset
 * and then the respawn UnityEvent. Colliders and body are cached in static fields, so
 * ResetColliders can move every child collider back to the "Player" layer without an instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlayerDeath : MonoBehaviour
{
    public delegate void Death();
    public static event Death OnReset;
    public static event Death OnDeath;

    public static PlayerDeath Instance;

    [SerializeField] private UnityEvent OnDieUnityEvent;
    [SerializeField] private UnityEvent OnRespawnUnityEvent;

    /// <summary>
    /// Overwritten by every instance's Awake, unlike Instance, which keeps the first.
    /// </summary>
    private static Collider2D[] _colls;
    private static Rigidbody2D _rigidB;

    void Awake()
    {
        _colls = GetComponentsInChildren<Collider2D>();
        _rigidB = GetComponent<Rigidbody2D>();

        if(Instance == null)
        {
            Instance = this;
        }
    }

    public void Die(float delay)
    {
        StartCoroutine(DieCo(delay));
    }

    public void InvokeDeathUnityEvent()
    {
        OnDieUnityEvent.Invoke();
    }

    public void InvokeReset()
    {
        if (OnReset != null)
        {
            OnReset();
        }
        OnRespawnUnityEvent.Invoke();

    }

    public static void ResetColliders()
    {
        foreach (Collider2D coll in _colls)
        {
            coll.gameObject.layer = LayerMask.NameToLayer("Player");
        }
    }

    private IEnumerator DieCo(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (OnDeath != null)
            OnDeath();

        OnDieUnityEvent.Invoke();

        _rigidB.velocity = Vector2.zero;
    }

}
