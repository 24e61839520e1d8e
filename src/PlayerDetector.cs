/*
 * Sends TargetHit upward through this object and its parents when the collider entering this
 * trigger is the target or one of the target's descendants.
 */
using UnityEngine;

public class PlayerDetector : MonoBehaviour
{
    public Transform target;

    void OnTriggerEnter(Collider entity)
    {
        if (FindTransform(entity.transform, target))
        {
            // Send a message to target
            transform.SendMessageUpwards("TargetHit", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Walks from entity up through its parents and returns true at the first one equal to tar.
    /// Returns false after passing the root.
    /// </summary>
    private bool FindTransform(Transform entity, Transform tar)
    {
        if(entity.Equals(tar)) {
            return true;
        }

        while(entity.parent)
        {
            entity = entity.parent;
            if (entity.Equals(tar)) { return true; }
        }

        return false;
    }

    public void SetTarget(Transform t)
    {
        target = t;
    }
}
