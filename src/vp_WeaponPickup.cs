/*
 * Weapon pickup that, once the base pickup check succeeds for a living player, switches to the
 * weapon named InventoryName and adds AmmoIncluded ammo when it is positive.
 */
using UnityEngine;
public class vp_WeaponPickup : vp_Pickup
{
    public int AmmoIncluded = 0;

    protected override bool TryGive(vp_FPPlayerEventHandler player)
    {
        if (player.Dead.Active)
        {
            return false;
        }
        if (!base.TryGive(player))
        {
            return false;
        }

        player.SetWeaponByName.Try(InventoryName);
        if (AmmoIncluded > 0)
        {
            player.AddAmmo.Try(InventoryName, AmmoIncluded);
        }

        return true;
    }
}
