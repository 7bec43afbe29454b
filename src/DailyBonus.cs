/*
 * Drives the daily reward panel for a DailyRewards component on the same GameObject. Awake fetches
 * that component, OnEnable subscribes to its claim and initialize events, and after a successful
 * initialize a per-frame coroutine keeps the countdown text current. UpdateUI asks DailyRewards to
 * recheck, then marks each day as claimed, claimable or upcoming, and shows the claim button only
 * for a claimable day with no connection error. Claiming a reward credits any positive amount to
 * the garage money and shows a message panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using NiobiumStudios;

public class DailyBonus : MonoBehaviour
{
    [Header("Panel Reward Message")]
    public GameObject panelReward;
    public Text textReward;
    public Button buttonCloseReward;

    [Header("Panel Reward")]
    public Button buttonClaim;
    public Text textTimeDue;

    [Header("")]
    public Text[] days;
    public Text[] prizes;
    public GameObject[] ticks;

    private bool readyToClaim= false;
    private DailyRewards dailyRewards;

    void Awake()
    {
        // Fetched in Awake because OnEnable, which runs right after Awake, subscribes to this
        // component's events.
        dailyRewards = GetComponent<DailyRewards>();
      
    }

    void Start()
    {
        InitializeDailyRewardsUI();

        buttonClaim.onClick.AddListener(() => {
            dailyRewards.ClaimPrize();
            readyToClaim = false;
            UpdateUI();   
        });

        buttonCloseReward.onClick.AddListener(() => {
            panelReward.SetActive(false);
            UpdateUI();
        });
   

        UpdateUI();
    }

    void OnEnable()
    {
        dailyRewards.onClaimPrize += OnClaimPrize;
        dailyRewards.onInitialize += OnInitialize;
    }

    void OnDisable()
    {
        if (dailyRewards != null)
        {
            dailyRewards.onClaimPrize -= OnClaimPrize;
            dailyRewards.onInitialize -= OnInitialize;
        }
    }
    void InitializeDailyRewardsUI()
    {
        // The days and prizes arrays are indexed by reward position and need at least
        // rewards.Count entries; GetReward takes the 1-based day number.
        for (int i = 0; i < dailyRewards.rewards.Count; i++)
        {
            int day = i + 1;
            Reward reward = dailyRewards.GetReward(day);
            days[i].text = string.Format("Day {0}", day);
            prizes[i].text = string.Format("{0:n0}", reward.reward);
        }
    }
    public void UpdateUI()
    {
        dailyRewards.CheckRewards();

        bool _readyToClaim = false;

        int last = dailyRewards.lastReward;

        int available = dailyRewards.availableReward;

        for (int i = 0; i < dailyRewards.rewards.Count; i++)
        {
            int day = i + 1;

            // Example: with lastReward 2 and availableReward 3, days 1 and 2 show ticks, day 3
            // shows its prize and enables claiming, and days 4 onward show their prizes without
            // ticks.
            if (day == available)
            {
                _readyToClaim = true;
                ticks[day - 1].SetActive(false);
                prizes[day - 1].gameObject.SetActive(true);

            }
            else if (day <= last)
            {        

                ticks[day - 1].SetActive(true);

                prizes[day - 1].gameObject.SetActive(false);

            }
            else
            {
                ticks[day - 1].SetActive(false);
                prizes[day - 1].gameObject.SetActive(true);

            }
        }

        buttonClaim.gameObject.SetActive(_readyToClaim);

        if(dailyRewards.isErrorConnect) {
            buttonClaim.gameObject.SetActive(false);
        }

        if (_readyToClaim)
        {

          textTimeDue.gameObject.SetActive(false);

        }

        readyToClaim = _readyToClaim;
    }

    void CheckTimeDifference()
    {

        if (!readyToClaim)
        {

            System.TimeSpan timeDifference = dailyRewards.GetTimeDifference();

            // When the countdown reaches zero the UI is refreshed instead of writing the text;
            // UpdateUI then resets readyToClaim from the state of the rewards.
            if (timeDifference.TotalSeconds <= 0)
            {
                readyToClaim = true;

                UpdateUI();

                return;
            }

            string time = dailyRewards.GetFormattedTime(timeDifference);

            if (!textTimeDue.gameObject.activeSelf)
            {
                textTimeDue.gameObject.SetActive(true);
            }


           textTimeDue.text = string.Format("Come back in <color=#ff0000>{0}</color> for your next reward", time);

        }
    }

    void OnClaimPrize(int day)
    {
        panelReward.SetActive(true);

        Reward reward = dailyRewards.GetReward(day);

        string unit = reward.unit;

        // Only a positive amount is credited to the garage money; a zero-amount reward shows its
        // unit alone.
        if(reward.reward > 0) {
            textReward.text = string.Format("You got <color=#00ff00ff>{0}</color> {1}!",reward.reward,unit);
            Garage.instance.PlayerMoney += reward.reward;
            
        }
        else {
            textReward.text = string.Format("You got {0}!",unit);
        }
    }

    void OnInitialize(bool error, string errorMessage)
    {
        if (!error)
        {

            UpdateUI();
            CheckTimeDifference();
            // Started only after a successful initialize, so after an error the countdown never
            // runs.
            StartCoroutine(TickTime());
        }

    }

    IEnumerator TickTime()
    {

        // Loops every frame for as long as this component's coroutines run, calling
        // DailyRewards.TickTime before each countdown check.
        while (true)
        {
            dailyRewards.TickTime();
            CheckTimeDifference();
            yield return null;
        }

    }
    

}
