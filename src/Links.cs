/*
 * Supplies the social and privacy-policy URLs that other scripts open. LinkFromWeb starts with
 * built-in defaults in static fields. When the device has a network, it downloads JSON from
 * jsonUrl on Start and replaces all four fields with its values. A network or HTTP error, or JSON
 * that parses to null, leaves the defaults in place.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Shape of the downloaded JSON; JsonUtility fills the fields whose names match the JSON keys.
/// </summary>
[System.Serializable]
public class Links
{
    public string facebook;

    public string youtube;

    public string instagram;

    public string privacyPolicy;
}

public class LinkFromWeb : MonoBehaviour
{
    public static string facebook = "https://www.facebook.com/example.games";

    public static string youtube = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";

    public static string instagram = "https://www.instagram.com/example.games";

    public static string privacyPolicy = "https://privacy.example/home";

    public string jsonUrl = string.Empty;

    private void Start()
    {
        // Offline, the download is skipped and the defaults stay.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
            return;
        }
        else
        {
            StartCoroutine(LoadLinks());
        }
    }

    public IEnumerator LoadLinks()
    {
        using UnityWebRequest www = UnityWebRequest.Get(jsonUrl);
        yield return www.SendWebRequest();

        // The using declaration disposes the request when the coroutine finishes.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            string jsonString = www.downloadHandler.text;
            Links links = JsonUtility.FromJson<Links>(jsonString);
            if (links == null)
            {
                Debug.LogWarning("JSON Parsing null = Links");
            }
            else
            {
                // The fields are static, so readers such as Gift use the new values from their
                // next click on.
                facebook = links.facebook;
                youtube = links.youtube;
                instagram = links.instagram;
                privacyPolicy = links.privacyPolicy;
            }
        }
    }
}
