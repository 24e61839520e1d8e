// Stand-in for UFPS's vp_PlayerDamageHandler: the player's health; its death starts Player.Dead.
using UnityEngine;

public class vp_PlayerDamageHandler : vp_DamageHandler
{
    public vp_FPPlayerEventHandler Player
    {
        get { return GetComponent<vp_FPPlayerEventHandler>(); }
    }

    public override void Die()
    {
        base.Die();
        if (Player != null)
            Player.Dead.Start();
    }
}
