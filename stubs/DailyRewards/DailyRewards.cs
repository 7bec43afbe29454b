// Stand-in for Niobium Studios' Daily Rewards: one reward a day on the machine's clock, the last claim kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace NiobiumStudios
{
    [Serializable]
    public class Reward
    {
        public string unit;
        public int reward;
    }

    public class DailyRewards : MonoBehaviour
    {
        const string DayKey = "DailyRewards.lastDay", TimeKey = "DailyRewards.lastTime";
        public delegate void OnClaimPrize(int day);
        public delegate void OnInitialize(bool error = false, string errorMessage = "");
        [NonSerialized] public OnClaimPrize onClaimPrize;
        [NonSerialized] public OnInitialize onInitialize;
        public List<Reward> rewards = new List<Reward>();
        public int lastReward;
        public int availableReward;
        public bool isErrorConnect;

        void Start()
        {
            CheckRewards();
            onInitialize?.Invoke(false, "");
        }

        public Reward GetReward(int day) => rewards[day - 1];

        DateTime NextTime()
        {
            string s = PlayerPrefs.GetString(TimeKey);
            return s == "" ? DateTime.MinValue : DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToUniversalTime().AddDays(1);
        }

        public void CheckRewards()
        {
            lastReward = PlayerPrefs.GetInt(DayKey);
            availableReward = 0;
            if (DateTime.UtcNow >= NextTime())
            {
                if (lastReward >= rewards.Count)
                {
                    lastReward = 0;
                }
                availableReward = lastReward + 1;
            }
        }

        public void ClaimPrize()
        {
            CheckRewards();
            if (availableReward == 0)
            {
                return;
            }
            int day = availableReward;
            PlayerPrefs.SetInt(DayKey, day);
            PlayerPrefs.SetString(TimeKey, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            lastReward = day;
            availableReward = 0;
            onClaimPrize?.Invoke(day);
        }

        public TimeSpan GetTimeDifference() => NextTime() - DateTime.UtcNow;

        public string GetFormattedTime(TimeSpan span) =>
            string.Format("{0:D2}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);

        public void TickTime()
        {
        }
    }
}
