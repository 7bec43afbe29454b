// Plain stand-in for the Unity Ads service: showing an ad logs it and reports it watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static void Show(string placementId) => Show(placementId, null);

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
