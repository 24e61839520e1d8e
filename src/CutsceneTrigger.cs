/*
 * Latches triggered once a collider tagged Player, or one with an ancestor tagged Player, enters
 * this trigger; Reset clears the latch so it can fire again.
 */
using UnityEngine;

public class CutsceneTrigger : MonoBehaviour
{
    public bool triggered = false;

    public bool isDone = false;

    void Start()
    {
        triggered = false;
    }

    void Update()
    {
        if (!triggered)
        {
            return;
        }
    }

    void OnTriggerEnter(Collider entity)
    {
        if (triggered)
        {
            return;
        }

        if (FindTagInHierarchy(entity.transform, "Player"))
        {
            triggered = true;
        }
    }

    /// <summary>
    /// Walks from t up through each parent, so a collider on a child of the player still counts.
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

    public void Reset()
    {
        triggered = false;
        isDone = false;
    }
}
