/*
 * Collects the spawn areas that SpawnArea registers. Wave.Start copies this list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnAreaGroup : MonoBehaviour
{

    public List<GameObject> spawnAreas = new List<GameObject>();
    // Use this for initialization
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddToGroup(GameObject spawnArea)
    {
        // A repeated registration is rejected and logged, so each area appears once.
        if (!spawnAreas.Contains(spawnArea))
        {
            spawnAreas.Add(spawnArea);
        }
        else
        {
            Debug.LogError(transform.name + " - spawnAreas already contains " + spawnArea.name);
        }
    }

}
