/*
 * Menu controller reached through a static instance that opens the store panel and saves the
 * chosen control scheme and sound volume to PlayerPrefs.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;

    public GameObject storePanel;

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
    }

    public void GoToStore()
    {
        storePanel.SetActive(true);
    }

    // 0 steering wheel, 1 tilt, 2 arrows
    public void SetControl(int type)
    {
        PlayerPrefs.SetInt("control", type);
    }

    public void SetSoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("soundVolume", volume);
        // Also applied live, since PlayerPrefs only stores it.
        AudioListener.volume = volume;
    }
}
