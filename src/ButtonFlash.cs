/*
 * Pulses the element's alpha to 0.3 and back while enabled; disabling cancels the tween.
 */
using UnityEngine;

public class ButtonFlash : MonoBehaviour
{

    RectTransform img;


    void OnEnable()
    {
        img = GetComponent<RectTransform>();
        LeanTween.alpha(img, 0.3f, 1f).setLoopPingPong();
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }
}
