/*
 * Reveals each RectTransform in slidingObjects in order: it activates the item, tweens its scale
 * to one with back easing and plays the slide clip, then waits 0.3 s before the next item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CompleteAnimation : MonoBehaviour
{

    /// <summary>
    /// The cached wait matches the 0.3 s tween, so each pop finishes as the next begins.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(0.3f);
    public AudioClip slideClip;
    AudioSource audioSource;

    public RectTransform[] slidingObjects;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(IterateSliding());
    }

    IEnumerator IterateSliding()
    {
        for (int i = 0; i < slidingObjects.Length; i++)
        {
            slidingObjects[i].gameObject.SetActive(true);
            LeanTween.scale(slidingObjects[i].gameObject, Vector3.one, 0.3f).setEaseInOutBack();
            PlaySlide();
            yield return wait;
        }
    }

    void PlaySlide()
    {
        if (audioSource != null)
        {
            audioSource.clip = slideClip;
            audioSource.PlayOneShot(audioSource.clip);
        }
    }

}
