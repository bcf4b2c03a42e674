// Stand-in for Unity Ads (UnityEngine.Advertisements), not the ad service: it is ready and every
// ad finishes unless a test sets Ready or Result otherwise.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;

        public static bool isSupported => true;
        public static bool isReady() => Ready;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine($"[Unity Ads] ad shown: {Result}");
            showOptions.resultCallback?.Invoke(Result);
        }
    }
}
