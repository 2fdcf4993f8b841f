using UnityEngine;

/// <summary>
/// Holds whether this object is unlocked.
/// </summary>
public class UnlockableObject : MonoBehaviour
{
    public bool IsUnlocked { get; private set; }

    public void UnlockObject()
    {
        IsUnlocked = true;
    }

    public void LockObject()
    {
        IsUnlocked = false;
    }
}
