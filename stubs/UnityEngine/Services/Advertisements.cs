// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, and a shown ad finishes (the result
// callback gets ShowResult.Finished on the next frame).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement: showing " + (placementId ?? "the default placement"));
            Engine.Post(() =>
            {
                if (showOptions != null && showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(ShowResult.Finished);
                }
            });
        }
    }
}
