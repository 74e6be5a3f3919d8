/*
 * Gives compile-time path strings for the arquestionaddition.seg folder, with one nested static
 * class per subfolder, a const for each file and an all array that repeats the same strings in the
 * same order.
 */
namespace Hotfix.ChineseCharacter.R.Main
{

public static class arquestionaddition_seg
{
    public static class prefab
    {
        public const string ar_scan_prefab = "arquestionaddition.seg/prefab/ar_scan.prefab";

        public const string questionar_prefab = "arquestionaddition.seg/prefab/questionar.prefab";

        public const string ui_wnd_questionpanelar_prefab = "arquestionaddition.seg/prefab/ui_wnd_questionpanelar.prefab";

        public static readonly string[] all =
        {
            "arquestionaddition.seg/prefab/ar_scan.prefab",
            "arquestionaddition.seg/prefab/questionar.prefab",
            "arquestionaddition.seg/prefab/ui_wnd_questionpanelar.prefab",
        };
    }

    /// <summary>
    /// audio has no files of its own and no all array; only its voice class lists paths.
    /// </summary>
    public static class audio
    {
        public static class voice
        {
            public const string vfx14009_ogg = "arquestionaddition.seg/audio/voice/vfx14009.ogg";

            public const string vjld00015_ogg = "arquestionaddition.seg/audio/voice/vjld00015.ogg";

            public static readonly string[] all =
            {
                "arquestionaddition.seg/audio/voice/vfx14009.ogg",
                "arquestionaddition.seg/audio/voice/vjld00015.ogg",
            };
        }
    }
}
}
