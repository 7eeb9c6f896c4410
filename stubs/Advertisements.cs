// Stand-in for Unity Ads (UnityEngine.Advertisements), written for this project. No ad service is reached: each ad
// is played to its end at once.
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
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad played: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
