/*
 * Ammo crate the player interacts with to get clips for active weapons, holding clipCount uses.
 * Each successful take decrements clipsRemaining, and the setter starts a random recharge
 * countdown the first time the count drops below full. Update counts that down and calls Reset to
 * refill. Visual groups are hidden as clips run out and all re-shown on refill.
 */
using UnityEngine;

public class vp_Ammobox : vp_Interactable
{
    public Texture realInteractCrosshair;
    public string clipName = "AmmoClip";
    public int clipCount = 3;
    public AudioClip interactSound;
    public GameObject[] visualGroups;
    public int[] disableVisualGroupAtClipsRemaining;

    public float minRechargeTime;
    public float maxRechargeTime;
    public float rechargeAmmoTimer;

    private int _clipsRemaining = 3;
    /// <summary>
    /// Null means recharging is off, true means idle and ready to start a countdown, and false
    /// means a countdown is running.
    /// </summary>
    private bool? canStartTimer = true;

    void Awake()
    {
        clipsRemaining = clipCount;
        m_InteractCrosshair = realInteractCrosshair;
        for (var i = 0; i < visualGroups.Length; ++i)
        {
            visualGroups[i].SetActive(true);
        }

        // Both bounds being zero turns recharging off for good.
        if (minRechargeTime == 0 && maxRechargeTime == 0)
        {
            canStartTimer = null;
        }
    }

    public int clipsRemaining
    {
        get { return _clipsRemaining; }
        set 
        { 
            // Only the first drop below full starts the timer. For example, with clipCount 3,
            // taking one leaves 2 and starts it, and later takes leave it running.
            if (value < clipCount && canStartTimer != null && (bool)canStartTimer) 
            {
                canStartTimer = false;
                rechargeAmmoTimer = UnityEngine.Random.Range(minRechargeTime, maxRechargeTime);
            }

            _clipsRemaining = value;
        }
    }

    void Update()
    {
        if (canStartTimer != null && !(bool)canStartTimer) 
        {
            // count down to recharge ammo
            rechargeAmmoTimer -= Time.deltaTime;
            if (rechargeAmmoTimer <= 0f) 
            {
                // Reset assigns clipCount, which is not below clipCount, so it cannot restart the
                // timer before the timer is marked idle.
                Reset();
                canStartTimer = true;
            }
        }
    }

    public override bool TryInteract(vp_FPPlayerEventHandler player)
    {
        if (clipsRemaining <= 0)
        {
            return false;
        }
        if (player.Dead.Active)
        {
            return false;
        }
        if (!TryGive(player))
        {
            return false;
        }

        if (interactSound != null && audio != null)
        {
            audio.PlayOneShot(interactSound);
        }

        clipsRemaining--;
        if (clipsRemaining <= 0)
        {
            m_InteractCrosshair = null;
        }

        // A listed value is both the clip count and the index, so with 2 clips left,
        // visualGroups[2] is hidden.
        foreach (int clipsAt in disableVisualGroupAtClipsRemaining)
        {
            if (clipsAt == clipsRemaining && visualGroups[clipsAt])
            {
                visualGroups[clipsAt].SetActive(false);
            }
        }

        return true;
    }

    private bool TryGive(vp_FPPlayerEventHandler player)
    {
        if (player.Dead.Active)
        {
            return false;
        }

        if (!player.AddClipsToActiveWeapons.Try())
        {
            return false;
        }

        TryReloadIfEmpty(player);

        return true;
    }

    /// <summary>
    /// Starts a reload only if the current weapon is empty and uses this box's clip type. TryGive
    /// ignores the result.
    /// </summary>
    private bool TryReloadIfEmpty(vp_FPPlayerEventHandler player)
    {
        if (player.CurrentWeaponAmmoCount.Get() > 0)
        {
            return false;
        }

        if (player.CurrentWeaponClipType.Get() != clipName)
        {
            return false;
        }

        if (!player.Reload.TryStart())
        {
            return false;
        }

        return true;
    }

    public void Reset()
    {
        m_InteractCrosshair = realInteractCrosshair;
        clipsRemaining = clipCount;
        for (var i = 0; i < visualGroups.Length; ++i)
        {
            visualGroups[i].SetActive(true);
        }
    }
}
