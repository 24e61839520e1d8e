// Stand-in for UFPS's vp_Pickup: an item the player takes by walking into its trigger.
using UnityEngine;

public class vp_Pickup : MonoBehaviour
{
    public string InventoryName = "";
    public float RespawnDuration = 10.0f;
    public AudioClip PickupSound;

    public bool m_Depleted = false;
    protected AudioSource m_Audio;

    protected virtual void Awake()
    {
        m_Audio = GetComponent<AudioSource>();
        if (m_Audio == null)
            m_Audio = gameObject.AddComponent<AudioSource>();
    }

    protected virtual void Update()
    {
        UpdateMotion();
        // UFPS's vp_Pickup waits until the pickup sound has stopped before removing the pickup.
        // Here it is hidden on the first frame after it is taken.
        if (m_Depleted)
            Remove();
    }

    // Pickups stand still here.
    protected virtual void UpdateMotion()
    {
    }

    // Hides the pickup and brings it back after RespawnDuration (never, for 0 or less).
    protected virtual void Remove()
    {
        if (this == null || !gameObject.activeSelf)
            return;
        gameObject.SetActive(false);
        if (RespawnDuration > 0)
            vp_Timer.In(RespawnDuration, Respawn);
    }

    protected virtual void Respawn()
    {
        if (this == null)
            return;
        m_Depleted = false;
        gameObject.SetActive(true);
    }

    protected virtual void OnTriggerEnter(Collider col)
    {
        if (m_Depleted || col == null)
            return;
        vp_FPPlayerEventHandler player = col.GetComponent<vp_FPPlayerEventHandler>();
        if (player == null || !TryGive(player))
            return;
        m_Depleted = true;
        if (PickupSound != null && m_Audio != null)
            m_Audio.PlayOneShot(PickupSound);
    }

    protected virtual bool TryGive(vp_FPPlayerEventHandler player)
    {
        return player.AddItem.Try(new object[] { InventoryName, 1 });
    }
}
