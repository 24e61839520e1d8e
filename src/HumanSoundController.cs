/*
 * Plays randomly chosen clips for four kinds of event (hit, death, melee and boss pushing). Each
 * kind has its own AudioSource, which Start adds to this GameObject with the shared volume and
 * distance settings. Each Play method ignores a request while its own source reports playing, so
 * sounds of one kind don't stack, while different kinds can overlap. A death sound first stops the
 * other three. The sources only exist once Start has run.
 */
using UnityEngine;

public class HumanSoundController : MonoBehaviour {

    /// <summary>
    /// These values are copied into each source once in Start. Later changes don't reach the
    /// sources.
    /// </summary>
    public float audioVolume = 1f;
    public float audioMinDistance = 5f;
    public float audioMaxDistance = 15f;

    public AudioClip[] hitSounds;
    public AudioClip[] deathSounds;
    public AudioClip[] meleeSounds;
    
    public AudioClip[] bossPushingSounds;

    private AudioSource hitAS;
    private AudioSource deathAS;
    private AudioSource meleeAS;
    private AudioSource pushAS;

	// Use this for initialization
	void Start () {
        // Separate sources let each sound kind be checked and stopped on its own.
        hitAS = this.gameObject.AddComponent<AudioSource>();
        hitAS.loop = false;
        hitAS.volume = audioVolume;
        hitAS.minDistance = audioMinDistance;
        hitAS.maxDistance = audioMaxDistance;

        deathAS = this.gameObject.AddComponent<AudioSource>();
        deathAS.loop = false;
        deathAS.volume = audioVolume;
        deathAS.minDistance = audioMinDistance;
        deathAS.maxDistance = audioMaxDistance;

        meleeAS = this.gameObject.AddComponent<AudioSource>();
        meleeAS.loop = false;
        meleeAS.volume = audioVolume;
        meleeAS.minDistance = audioMinDistance;
        meleeAS.maxDistance = audioMaxDistance;

        pushAS = this.gameObject.AddComponent<AudioSource>();
        pushAS.loop = false;
        pushAS.volume = audioVolume;
        pushAS.minDistance = audioMinDistance;
        pushAS.maxDistance = audioMaxDistance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void PlayHitSound()
    {
        if (hitAS.isPlaying)
        {
            return;
        }

        // An empty clip array makes the call do nothing.
        if (hitSounds.Length == 0) { return; }

        if (hitSounds.Length == 1)
        {
            hitAS.PlayOneShot(hitSounds[0]);
            return;
        }

        // Random.Range with ints excludes the upper bound, so with 3 clips i is 0, 1 or 2.
        int i = Random.Range(0, hitSounds.Length);
        hitAS.PlayOneShot(hitSounds[i]);
    }

    public void PlayDeathSound()
    {
        // This is checked before the other sounds are stopped, so a second death call while the
        // first is still playing changes nothing.
        if (deathAS.isPlaying)
        {
            return;
        }

        // Stop all other sounds
        StopAllSounds();

        if (deathSounds.Length == 0) { return; }

        if (deathSounds.Length == 1)
        {
            deathAS.PlayOneShot(deathSounds[0]);
            return;
        }

        int i = Random.Range(0, deathSounds.Length);
        deathAS.PlayOneShot(deathSounds[i]);
    }

    public void PlayMeleeSound()
    {
        if (meleeAS.isPlaying)
        {
            return;
        }

        if (meleeSounds.Length == 0) { return; }

        if (meleeSounds.Length == 1)
        {
            meleeAS.PlayOneShot(meleeSounds[0]);
            return;
        }

        int i = Random.Range(0, meleeSounds.Length);
        meleeAS.PlayOneShot(meleeSounds[i]);
    }

    /// <summary>
    /// Follows the same pattern as the hit sound, using the bossPushingSounds array.
    /// </summary>
    public void PlayPushingSound()
    {
        if (pushAS.isPlaying)
        {
            return;
        }

        if (bossPushingSounds.Length == 0) { return; }

        if (bossPushingSounds.Length == 1)
        {
            pushAS.PlayOneShot(bossPushingSounds[0]);
            return;
        }

        int i = Random.Range(0, bossPushingSounds.Length);
        pushAS.PlayOneShot(bossPushingSounds[i]);
    }

    /// <summary>
    /// PlayDeathSound calls this before choosing its clip.
    /// </summary>
    public void StopAllSounds()
    {
        hitAS.Stop();
        deathAS.Stop();
        meleeAS.Stop();
        pushAS.Stop();
    }
}
