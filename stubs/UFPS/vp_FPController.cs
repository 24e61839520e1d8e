// Stand-in for UFPS's vp_FPController: only the external push, which moves the player damped.
using UnityEngine;

public class vp_FPController : MonoBehaviour
{
    // The share of the push lost each fixed step.
    public float PhysicsForceDamping = 0.1f;

    protected Vector3 m_ExternalForce = Vector3.zero;

    public void AddForce(Vector3 force)
    {
        m_ExternalForce += force;
    }

    protected virtual void FixedUpdate()
    {
        if (m_ExternalForce == Vector3.zero)
            return;
        transform.position += m_ExternalForce;
        m_ExternalForce *= 1f - PhysicsForceDamping;
        if (m_ExternalForce.magnitude < 0.001f)
            m_ExternalForce = Vector3.zero;
    }
}
