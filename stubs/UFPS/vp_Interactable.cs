// Stand-in for UFPS's vp_Interactable: something the player can use when near it.
using UnityEngine;

public class vp_Interactable : MonoBehaviour
{
    public Texture m_InteractCrosshair;

    public virtual bool TryInteract(vp_FPPlayerEventHandler player)
    {
        return false;
    }
}
