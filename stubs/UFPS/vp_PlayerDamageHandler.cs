// Stand-in for UFPS's vp_PlayerDamageHandler: the player's health; its death ends the game.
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

        // This project's hook from the player's death to its game over.
        Gamelogic gamelogic = (Gamelogic)FindObjectOfType(typeof(Gamelogic));
        if (gamelogic != null)
            gamelogic.GameOver();
        HUDManager hud = (HUDManager)FindObjectOfType(typeof(HUDManager));
        if (hud != null)
            hud.GameOver();
    }
}
