// Stand-in for the shell's global state: this domain is the root sub-app; no performance test runs here.
namespace App.Main
{
    public static class AppGlobal
    {
        /// <summary>True: the host starts the hot-fix domain as the root sub-app.</summary>
        public static bool IsRootSubApp => true;

        /// <summary>The shell would measure the device once per sub-app; here it only logs.</summary>
        public static void TryEvaluatePerf(string subAppID)
        {
            UnityEngine.Debug.Log($"[AppGlobal] TryEvaluatePerf({subAppID}): no device to measure");
        }
    }
}
