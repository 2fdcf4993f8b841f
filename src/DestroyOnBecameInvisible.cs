/*
 * Raises OnDestroy when Unity reports that this renderer is no longer seen by any camera; with no
 * subscribers nothing happens.
 */
using UnityEngine;

public class DestroyOnBecameInvisible : MonoBehaviour
{

    public delegate void Destroy();

    public event Destroy OnDestroy;

    public void OnBecameInvisible()
    {
        if (OnDestroy != null)
        {
            OnDestroy();
        }
    }
}
