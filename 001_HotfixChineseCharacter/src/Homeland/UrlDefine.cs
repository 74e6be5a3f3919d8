/*
 * Each method returns one asset path for the main-land boss attack. The panel, load-mask and voice
 * paths are read from the path tables of the homeland and homelandmainland segments in the
 * imported namespace. The two sound paths are written out as literal strings.
 */
using Hotfix.ChineseCharacter.R.Main.Homeland;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Asset paths that the main-land boss attack loads and plays.
    /// </summary>
    public static class UrlDefine
    {
        public static string HlBossDefencePanel() => homelandmainland_seg.prefab._bao_wei_jing_ling_dao.ui_wnd_hlbossdefencepanel_prefab;

        public static string HlLoadMask() => homeland_seg.prefab.hlloadmask_prefab;

        /// <summary>
        /// This path is a literal string, not a table entry, so it must be kept in step with the
        /// asset by hand.
        /// </summary>
        public static string boss_happen() => "homelandmainland.seg/audio/sound/boss_happen.ogg";

        public static string attack_win() => "homelandmainland.seg/audio/sound/attack_win.ogg";

        public static string vjld02049() => homelandmainland_seg.audio.voice.vjld02049_ogg;

        public static string vjld02053() => homelandmainland_seg.audio.voice.vjld02053_ogg;

        public static string vjld02054() => homelandmainland_seg.audio.voice.vjld02054_ogg;

        public static string vjld02055() => homelandmainland_seg.audio.voice.vjld02055_ogg;

        public static string vjld02058() => homelandmainland_seg.audio.voice.vjld02058_ogg;
    }
}
