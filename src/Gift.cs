/*
 * Runs the menu gift panel: a one-in-five chance of an interstitial ad on start, a one-time 4,000
 * reward for first opening each of three social links, and 3,000 for a finished rewarded video.
 * PlayerPrefs flags remember which links were opened and bring back their tick marks on later
 * starts. Rewards go through Garage.PlayerMoney, which saves them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class Gift : MonoBehaviour
{
    private int randomNumber;

    /// <summary>
    /// Static, so other scripts can see whether this start showed the interstitial.
    /// </summary>
    public static bool isShowingAds = false;

    private void Start()
    {
        // Random.Range with ints excludes the upper bound, so it returns 0–4, and only 2 shows the
        // ad: a 1 in 5 chance.
        randomNumber = Random.Range(0, 5);

        if (PlayerPrefs.GetInt("facebook", 0) != 0)
        {
            ShowTick(1, 0);
        }
        if (PlayerPrefs.GetInt("youtube", 0) != 0)
        {
            ShowTick(3, 2);
        }
        if (PlayerPrefs.GetInt("instagram", 0) != 0)
        {
            ShowTick(5, 4);
        }

        if (randomNumber == 2)
        {
            isShowingAds = true;
            Advertisement.Show("menuInterstitial");
        }
        else
        {
            isShowingAds = false;
        }
    }

    /// <summary>
    /// The link opens either way. Only the first visit starts the reward, and the flag is set
    /// before the 2-second wait ends, so a quick second click earns nothing more.
    /// </summary>
    public void Facebook()
    {
        if (PlayerPrefs.GetInt("facebook", 0) != 0)
        {
            Application.OpenURL(LinkFromWeb.facebook);
        }
        else
        {
            Application.OpenURL(LinkFromWeb.facebook);
            StartCoroutine(Wait(1, 0));
            PlayerPrefs.SetInt("facebook", 1);
        }
    }

    public void Youtube()
    {
        if (PlayerPrefs.GetInt("youtube", 0) != 0)
        {
            Application.OpenURL(LinkFromWeb.youtube);
        }
        else
        {
            Application.OpenURL(LinkFromWeb.youtube);
            StartCoroutine(Wait(3, 2));
            PlayerPrefs.SetInt("youtube", 1);
        }
    }

    public void Instagram()
    {
        if (PlayerPrefs.GetInt("instagram", 0) != 0)
        {
            Application.OpenURL(LinkFromWeb.instagram);
        }
        else
        {
            Application.OpenURL(LinkFromWeb.instagram);
            StartCoroutine(Wait(5, 4));
            PlayerPrefs.SetInt("instagram", 1);
        }
    }

    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("menuGift", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        // Skipped or failed videos give nothing.
        if (result == ShowResult.Finished)
        {
            Garage.instance.PlayerMoney += 3000;
        }
    }

    /// <summary>
    /// After 2 seconds, swaps the gift icon for its tick and adds 4,000.
    /// </summary>
    private IEnumerator Wait(int tickIndex, int giftIndex)
    {
        yield return new WaitForSeconds(2);
        ShowTick(tickIndex, giftIndex);
        Garage.instance.PlayerMoney += 4000;
    }

    /// <summary>
    /// giftObjects pairs each gift icon, at an even index, with its tick at the next odd index.
    /// </summary>
    private void ShowTick(int tickIndex, int giftIndex)
    {
        UIManager.instance.giftObjects[giftIndex].SetActive(false);
        UIManager.instance.giftObjects[tickIndex].SetActive(true);
    }
}
