// Stands in for Unity Ads (UnityEngine.Advertisements), used by csAds. It is not an ad service:
// it is always ready, prints that an ad was shown and reports the result a test has set.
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
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>
        /// The result every shown ad reports to its callback.
        /// </summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string _placementId)
        {
            return true;
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string _placementId, ShowOptions _showOptions)
        {
            Debug.Log("Ad shown" + (_placementId != null ? " (" + _placementId + ")" : "") + ": " + result);
            if (_showOptions != null && _showOptions.resultCallback != null)
            {
                _showOptions.resultCallback(result);
            }
        }
    }
}
