/*
 * Spawn places a copy of the assigned prefab at this position, keeping the prefab's own rotation.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour
{
    [SerializeField] private GameObject objectToSpawn;

    public void Spawn()
    {
        Instantiate(objectToSpawn, transform.position, objectToSpawn.transform.rotation);
    }

}
