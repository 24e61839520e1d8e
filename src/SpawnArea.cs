/*
 * In Awake, optionally swaps in ingameMaterial, then registers this GameObject with every
 * AddToGroup receiver on itself or its ancestors.
 */
using UnityEngine;

public class SpawnArea : MonoBehaviour
{
    public Material ingameMaterial;

    // Use this for initialization
    void Awake()
    {
        if (ingameMaterial)
        {
            this.renderer.material = ingameMaterial;
        }

        // Runs in Awake so the groups are filled before Wave.Start copies their lists.
        transform.SendMessageUpwards("AddToGroup", this.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    // Update is called once per frame
    void Update()
    {

    }
    
    /// <summary>
    /// Checks the tag on t, then on each ancestor in turn.
    /// </summary>
    private bool FindTagInHierarchy(Transform t, string tag)
    {
        if (t.CompareTag(tag))
        {
            return true;
        }

        while (t.parent)
        {
            t = t.parent;
            if (t.CompareTag(tag))
            {
                return true;
            }
        }

        return false;
    }
}
