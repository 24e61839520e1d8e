using UnityEngine;

// This script should be assigned to a trigger area that deals damages periodically.
public class PeriodicalDamage : MonoBehaviour
{
    public bool isPlayerInside = false;
    public float damage = 0.1f;
    public float period = 1f;
    private float timer = 0.0f;

    private vp_PlayerDamageHandler m_playerDamageHandler = null;

    void Update()
    {
        // Time.fixedTime is used so the period follows the physics clock.
        if (Time.fixedTime < timer) { return; }

        if (isPlayerInside && m_playerDamageHandler)
        {
            m_playerDamageHandler.Damage(this.damage);
            Debug.Log("Periodical Damage");
        }

        // Extend the timer
        timer = Time.fixedTime + period;
    }

    void OnTriggerEnter(Collider entity)
    {
        CheckPlayerDamageComponent(entity);

        if (m_playerDamageHandler)
        {
            isPlayerInside = true;
        }
    }

    void OnTriggerExit(Collider entity)
    {
        CheckPlayerDamageComponent(entity);

        // Only the player's damage handler leaving changes the state; other objects pass through
        // without effect.
        if (m_playerDamageHandler && entity.GetComponent<vp_PlayerDamageHandler>() == m_playerDamageHandler)
        {
            isPlayerInside = false;
            m_playerDamageHandler = null;
        }
    }

    private void CheckPlayerDamageComponent(Collider entity)
    {
        // Fetch only once
        if (m_playerDamageHandler == null)
        {
            m_playerDamageHandler = entity.GetComponent<vp_PlayerDamageHandler>();
        }
    }
}
