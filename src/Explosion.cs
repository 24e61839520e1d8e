using UnityEngine;
using System.Collections;

/// <summary>
/// Sets off the explosion effect (this object, its particle system and sound) and calls back once
/// it has run for duration seconds.
/// </summary>
public class Explosion : MonoBehaviour
{
    public delegate void OnExplosionComplete();

    public float duration = 2.0f;

    public void CreateExplosion(OnExplosionComplete callback)
    {
        gameObject.SetActive(true);

        if (particleSystem) particleSystem.Play();
        if (audio) audio.Play();

        StartCoroutine(WaitForEnd(callback));
    }

    IEnumerator WaitForEnd(OnExplosionComplete callback)
    {
        yield return new WaitForSeconds(duration);

        if (callback != null)
        {
            callback();
        }
    }
}
