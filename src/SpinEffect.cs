using UnityEngine;

/// <summary>
/// Spins around the world up axis at m_spinSpeed degrees per second, independent of frame rate.
/// </summary>
public class SpinEffect : MonoBehaviour {

    public float m_spinSpeed;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * m_spinSpeed * Time.deltaTime);
    }
}
