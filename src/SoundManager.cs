/*
 * Plays the button, rim, paint and purchase clips through one AudioSource on the same object,
 * reached via the static instance. PlayOneShot lets clips overlap instead of cutting each other
 * off.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioClip buttonClip;
    public AudioClip rimClip;
    public AudioClip paintClip;
    public AudioClip purchaseClip;

    private AudioSource audioSource;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Destroy is deferred to the end of the frame, so this still runs on a duplicate that is
        // being removed.
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayButtonSound()
    {
        audioSource.PlayOneShot(buttonClip);
    }

    public void PlayRimSound()
    {
        audioSource.PlayOneShot(rimClip);
    }

    public void PlayPaintSound()
    {
        audioSource.PlayOneShot(paintClip);
    }

    public void PlayPurchaseSound()
    {
        audioSource.PlayOneShot(purchaseClip);
    }
}
