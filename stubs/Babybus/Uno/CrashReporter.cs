// Stand-in for the platform's crash reporter: custom fields that a crash report would carry.
// No report is sent from here, so a field set is only logged.
using UnityEngine;

namespace Babybus.Uno
{
    public static class CrashReporter
    {
        public static void SetCustomInfo(string key, string info)
        {
            Debug.Log($"[CrashReporter] {key} = {info}: no crash reporter here");
        }
    }
}
