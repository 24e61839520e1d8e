// Stand-in for UFPS's vp_Utility: small helpers.
using UnityEngine;

public static class vp_Utility
{
    public static bool IsActive(GameObject obj)
    {
        return obj != null && obj.activeInHierarchy;
    }
}
