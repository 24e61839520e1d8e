// Stand-in for UFPS's vp_SimpleHUD: writes weapons, health and ammo to the scene's NGUI widgets.
using UnityEngine;

/// <summary>
/// UFPS's vp_SimpleHUD draws health and ammo itself in OnGUI. This stub draws nothing and only
/// fills whichever labels and health bar have been assigned.
/// </summary>
public class vp_SimpleHUD : MonoBehaviour
{
    public bool ShowHUD = true;
    public UILabel[] weaponSlots;
    public UILabel healthLabel;
    public UILabel ammoLabel;
    public UISprite healthBar;

    protected virtual void Start()
    {
        RegisterHUD();
    }

    // Asks the scene's HUDManager for its widgets.
    public void RegisterHUD()
    {
        HUDManager hud = (HUDManager)FindObjectOfType(typeof(HUDManager));
        if (hud != null)
            hud.RegisterHUD(this);
    }

    protected virtual void Update()
    {
        vp_FPPlayerEventHandler player = GetComponent<vp_FPPlayerEventHandler>();
        if (player == null)
            return;

        vp_SimpleInventory inventory = GetComponent<vp_SimpleInventory>();
        if (weaponSlots != null && inventory != null)
        {
            for (int i = 0; i < weaponSlots.Length && i < inventory.m_Inventory.Length; i++)
            {
                if (weaponSlots[i] != null)
                    weaponSlots[i].text = inventory.m_Inventory[i] ?? "";
            }
        }

        vp_DamageHandler damage = GetComponent<vp_DamageHandler>();
        float health = player.Health.Get() / (damage != null && damage.MaxHealth > 0 ? damage.MaxHealth : 1f);
        health = Mathf.Clamp01(health);
        if (healthLabel != null)
            healthLabel.text = (int)(health * 100 + 0.5f) + "%";
        if (healthBar != null)
            healthBar.fillAmount = health;
        if (ammoLabel != null)
            ammoLabel.text = player.CurrentWeaponAmmoCount.Get().ToString();
    }
}
