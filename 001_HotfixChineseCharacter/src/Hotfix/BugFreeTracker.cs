/*
 * Records breadcrumb text into three crash-report custom-info slots through
 * CrashReporter.SetCustomInfo, using the slot names in SLOT_NAMES. Track joins up to three parts
 * with dashes, and ClearInfo overwrites every slot with a placeholder.
 */
using System;
using Babybus.Uno;

namespace Hotfix
{
    /// <summary>
    /// bugfree埋点工具类
    /// </summary>
    public static class BugFreeTracker
    {
        private static readonly string[] SLOT_NAMES =
        {
            "子包1",
            "子包2",
            "子包3",
        };

        /// <summary>
        /// 记录bugfree埋点信息
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="majorStr"></param>
        /// <param name="minorStr"></param>
        /// <param name="detailStr"></param>
        public static void Track(int slot, string majorStr, string minorStr = null, string detailStr = null)
        {
            // Only slots 0 to 2 are accepted; any other value throws before the reporter is
            // called.
            if (slot < 0 || slot >= SLOT_NAMES.Length)
            {
                throw new IndexOutOfRangeException("slot");
            }

            string txt = majorStr;
            if (!string.IsNullOrEmpty(minorStr))
            {
                // Example: ("load", "map", null) gives "load-map". Null or empty parts are
                // skipped, so no double dashes appear; a null majorStr with minorStr "x" gives
                // "-x".
                txt += $"-{minorStr}";
            }

            if (!string.IsNullOrEmpty(detailStr))
            {
                txt += $"-{detailStr}";
            }

            CrashReporter.SetCustomInfo(SLOT_NAMES[slot], txt);
        }

        /// <summary>
        /// 清空所有的bugfree埋点信息
        /// </summary>
        public static void ClearInfo()
        {
            for (var i = 0; i < SLOT_NAMES.Length; i++)
            {
                // Each slot is overwritten with "-" rather than removed, which replaces whatever
                // text it held.
                Track(i, "-");
            }
        }
    }
}
