/*
 * Keeps one instance of itemPrefab at this spawner's position, parented to it. Start creates the
 * instance unless an item is already assigned. SpawnItem, called from Gamelogic.StartGame,
 * destroys any current item and makes a fresh one. RemoveItem, called from ResetGame, destroys it.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{

    public GameObject itemPrefab;
    public GameObject item;

    // Use this for initialization
    void Start()
    {
        if (!itemPrefab)
        {
            Debug.LogError("ItemSpawner: No prefab set for " + transform.name + "!");
            return;
        }

        if (!this.item)
        {
            this.item = Instantiate(itemPrefab, transform.position, transform.rotation) as GameObject;
            this.item.transform.parent = transform;
        }
    }

    public void SpawnItem()
    {
        if (!itemPrefab)
        {
            Debug.LogError("ItemSpawner: No prefab set for " + transform.name + "!");
            return;
        }

        if (this.item)
        {
            RemoveItem();
        }
        
        this.item = Instantiate(itemPrefab, transform.position, transform.rotation) as GameObject;
        this.item.transform.parent = transform;
    }

    public void RemoveItem()
    {
        if (this.item)
        {
            Destroy(this.item);
        }
    }
}
