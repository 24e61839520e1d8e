/*
 * Pickup that gives the player the MegaSpeed state and clears it after RespawnDuration through a
 * timer.
 */
using UnityEngine;

public class vp_SpeedPickup : vp_Pickup
{
    /// <summary>
    /// Static, so one handle is shared by every speed pickup, and while any boost runs, all of them
    /// refuse to give.
    /// </summary>
    protected static vp_Timer.Handle m_Timer = new vp_Timer.Handle();

    protected override void Update()
    {
        UpdateMotion();

        if (m_Depleted && !m_Audio.isPlaying)
        {
            Remove();
        }
    }

    protected override bool TryGive(vp_FPPlayerEventHandler player)
    {
        if (m_Timer.Active)
        {
            return false;
        }

        player.SetState("MegaSpeed", true, true, false);
        vp_Timer.In(base.RespawnDuration, () => player.SetState("MegaSpeed", false, true, false), m_Timer);

        return true;
    }
}
