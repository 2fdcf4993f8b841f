/*
 * Pairs an object with a preview sprite; SetListTarget makes it EnableObjectFromList's pending
 * target.
 */
using UnityEngine;

public class ObjectTarget : MonoBehaviour
{
    public GameObject Object;
    public Sprite Sprite;
   
    public void SetListTarget()
    {
        EnableObjectFromList.Instance.SetTarget(this);
    }
}
