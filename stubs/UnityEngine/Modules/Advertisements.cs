// Stand-in of the Unity engine's ads package (UnityEngine.Advertisements): no ad is ever ready, so a
// show ends at once as failed; only a test's own call (AnswerFinished) makes an ad ready and its
// show end as finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool debugMode { get; set; }
        static bool answerFinished;

        public static void AnswerFinished(bool finished) { answerFinished = finished; }

        public static void Initialize(string appId) { }

        public static bool IsReady() { return answerFinished; }

        public static void Show(string zoneId) { Show(zoneId, null); }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
                options.resultCallback(answerFinished ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
