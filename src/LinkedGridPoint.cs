/*
 * A map node with four neighbour links and an availability flag checked before moving onto it;
 * Start fires its reached or left event according to whether it is MoveToGridPoint's current
 * point.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class LinkedGridPoint : MonoBehaviour
{
    public bool isAvailable = false;

    public LinkedGridPoint topPoint;
    public LinkedGridPoint botPoint;
    public LinkedGridPoint leftPoint;
    public LinkedGridPoint rightPoint;
    public UnityEvent OnPointReachedUnityEvent;
    public UnityEvent OnPointLeftUnityEvent;

    private void Start()
    {
        if(MoveToGridPoint.Instance.CurrentGridPoint != this)
        {
            OnPointLeftUnityEvent.Invoke();
        }
        else
        {
            OnPointReachedUnityEvent.Invoke();
        }
    }

    public void SetAvailable(bool available)
    {
        isAvailable = available;
    }
}
