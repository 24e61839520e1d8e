// Stand-in for UFPS's vp_DamageHandler: health that Damage lowers, dying at zero.
using UnityEngine;

public class vp_DamageHandler : MonoBehaviour
{
    public float MaxHealth = 1.0f;
    public float m_CurrentHealth;

    protected virtual void Awake()
    {
        m_CurrentHealth = MaxHealth;
    }

    // Also the target of SendMessage("Damage", amount). Die runs once, when health reaches 0.
    public virtual void Damage(float damage)
    {
        if (!enabled || m_CurrentHealth <= 0)
            return;
        m_CurrentHealth -= damage;
        if (m_CurrentHealth <= 0)
            Die();
    }

    // Health at zero marks the death; the object's AI plays it.
    public virtual void Die()
    {
    }

    // There are no bullet decals here.
    public void RemoveBulletHoles()
    {
    }
}
