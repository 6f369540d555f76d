/*
 * Plays one randomly chosen clip from a per-event array (jump, death, bump, coo, spawn or milling)
 * through the AudioSource on the same GameObject. Every method follows the same pick, assign and
 * play steps.
 */
using UnityEngine;

public class AudioMethod : MonoBehaviour
{
    public AudioClip[] jumpClips;
    public AudioClip[] deathClips;
    public AudioClip[] millingClips;
    public AudioClip[] bumpingClips;
    public AudioClip[] spawningClips;
    public AudioClip[] cooClips;

    public void PlayJumpSound()
    {
        // The int overload of Random.Range excludes its upper bound, so each index from 0 to
        // Length-1 is equally likely. An empty array yields 0, and the lookup then throws
        // IndexOutOfRangeException.
        int index = Random.Range(0, jumpClips.Length);
        AudioClip clipToPlay = jumpClips[index];        
        AudioSource sfx = gameObject.GetComponent<AudioSource>();

        // Assigning the clip and calling Play restarts the one source and cuts off whatever it was
        // playing, so sounds from these methods on one character never overlap.
        sfx.clip = clipToPlay;
        sfx.Play();
    }

    public void PlayDeathSound()
    {
        int index = Random.Range(0, deathClips.Length);
        AudioClip clipToPlay = deathClips[index];        
        AudioSource sfx = gameObject.GetComponent<AudioSource>();

        sfx.clip = clipToPlay;
        sfx.Play();
    }

    
    public void PlayBumpSound()
    {
        int index = Random.Range(0, bumpingClips.Length);
        AudioClip clipToPlay = bumpingClips[index];        
        AudioSource sfx = gameObject.GetComponent<AudioSource>();
        sfx.clip = clipToPlay;
        sfx.Play();

    }

    public void PlayCooSound()
    {
        int index = Random.Range(0, cooClips.Length);
        AudioClip clipToPlay = cooClips[index];
        AudioSource sfx = gameObject.GetComponent<AudioSource>();
        sfx.clip = clipToPlay;
        sfx.Play();
    }

    public void PlaySpawnSound()
    {
        int index = Random.Range(0, spawningClips.Length);
        AudioClip clipToPlay = spawningClips[index];        
        AudioSource sfx = gameObject.GetComponent<AudioSource>();

        sfx.clip = clipToPlay;
        sfx.Play();
    }
    
    public void PlayMillingSound()
    {
        int index = Random.Range(0, millingClips.Length);
        AudioClip clipToPlay = millingClips[index];

        
        AudioSource sfx = gameObject.GetComponent<AudioSource>();
        sfx.clip = clipToPlay;
        sfx.Play();

    }
}
