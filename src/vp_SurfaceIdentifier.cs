/*
 * Holds an integer surface ID on a GameObject, set in the Inspector.
 */
using UnityEngine;

public class vp_SurfaceIdentifier : MonoBehaviour
{
    public int SurfaceID;
}
