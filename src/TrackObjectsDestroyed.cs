/*
 * Spawns a fresh copy of a prefab each time it is enabled and removes it on disable. It counts
 * destructions reported through AddToNumberDestroyed and reports the count as a percentage of
 * maxObjects when asked.
 */
using UnityEngine;

public class TrackObjectsDestroyed : MonoBehaviour
{
    public delegate void Round(float percentage);

    [SerializeField] private float maxObjects = 60;
    [SerializeField] private GameObject objectsToDestroy;
    private float currentNumberDestroyed = 0;
    private GameObject currentObjects;

    public event Round OnRoundFinish;

    public void AddToNumberDestroyed()
    {
        currentNumberDestroyed++;
    }

    private void OnEnable()
    {
        currentNumberDestroyed = 0;
        currentObjects = Instantiate(objectsToDestroy, transform.position, objectsToDestroy.transform.rotation);
    }

    private void OnDisable()
    {
        Destroy(currentObjects);
    }

    public void CalculatePercentageDestroyed()
    {
        // For example, 45 of 60 gives 75; the value isn't clamped, so more than maxObjects gives
        // over 100.
        float percentage = (currentNumberDestroyed / maxObjects * 100);
        if (OnRoundFinish != null)
        {
            OnRoundFinish(percentage);
        }

        print("PERCENTAGE CLEANED: " + percentage);
    }
}
