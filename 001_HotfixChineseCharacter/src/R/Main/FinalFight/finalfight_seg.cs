/*
 * Names each asset path under the finalfight.seg root as a compile-time string constant. A scene
 * file sits directly on the root class, and nested static classes mirror the subfolders for
 * animation clips, materials and a shader, prefabs, and the audio folder's bgm, sound and voice
 * subfolders. Each innermost class ends with a static readonly all array built from its own
 * constants in declaration order, so a caller can reach one asset by name or a whole folder at
 * once. The root and audio classes have no all array, so gathering every path here means reading
 * each nested all in turn. Nothing here loads assets or checks the strings against files on disk.
 */
using App.Main;

namespace Hotfix.ChineseCharacter.R.Main.FinalFight
{
    /// <summary>
    /// Taking the class name, dropping "_seg" and adding ".seg" gives the first segment of every
    /// path below, so finalfight_seg becomes "finalfight.seg/". Keeping that match lets a reader go
    /// from where a constant is declared to the folder it names.
    /// </summary>
    public static class finalfight_seg
    {
        /// <summary>
        /// This is the only path directly under the root folder, and no all array includes it. Code
        /// that walks the nested all arrays never sees this scene path.
        /// </summary>
        public const string finalfight_unity = "finalfight.seg/finalfight.unity";
        public static class animancer
        {
            /// <summary>
            /// The identifier starts with an underscore and does not spell out the characters of
            /// the file name in the string. To find an asset, search by its string value rather
            /// than by the constant's name.
            /// </summary>
            public const string _duo_bao_boss_xiong_zhan_dou__yuan_di_fa_she_dai_ji_anim = "finalfight.seg/animancer/多宝_boss熊战斗_原地发射待机.anim";
            public const string _duo_bao_boss_xiong_zhan_dou__you_fa_she_anim = "finalfight.seg/animancer/多宝_boss熊战斗_右发射.anim";
            public const string _duo_bao_boss_xiong_zhan_dou__zuo_fa_she_anim = "finalfight.seg/animancer/多宝_boss熊战斗_左发射.anim";
            public const string _duo_bao_boss_xiong_zhan_dou__pu_tong_shou_ji_anim = "finalfight.seg/animancer/多宝_boss熊战斗_普通受击.anim";
            public const string _duo_bao__ju_qing_zhan_dou__dao_di_anim = "finalfight.seg/animancer/多宝_剧情战斗_倒地.anim";
            public const string _duo_bao__ju_qing_zhan_dou__bian_shen_qian_dong_zuo_anim = "finalfight.seg/animancer/多宝_剧情战斗_变身前动作.anim";
            public const string _duo_bao__jiu_xiao_di_da__tong_yong_dai_ji_anim = "finalfight.seg/animancer/多宝_救小嘀嗒_通用待机.anim";
            /// <summary>
            /// Holds the seven animation paths in declaration order, so index 0 is the first
            /// constant above and index 6 is the last. Any code that picks a clip by index depends
            /// on this order.
            /// </summary>
            public static readonly string[] all = new[] { _duo_bao_boss_xiong_zhan_dou__yuan_di_fa_she_dai_ji_anim, _duo_bao_boss_xiong_zhan_dou__you_fa_she_anim, _duo_bao_boss_xiong_zhan_dou__zuo_fa_she_anim, _duo_bao_boss_xiong_zhan_dou__pu_tong_shou_ji_anim, _duo_bao__ju_qing_zhan_dou__dao_di_anim, _duo_bao__ju_qing_zhan_dou__bian_shen_qian_dong_zuo_anim, _duo_bao__jiu_xiao_di_da__tong_yong_dai_ji_anim };
        }
        public static class finalfightshader
        {
            public const string bossbentailshader_mat = "finalfight.seg/finalfightshader/bossbentailshader.mat";
            public const string bossdaitailshader_mat = "finalfight.seg/finalfightshader/bossdaitailshader.mat";
            /// <summary>
            /// The one .shader entry sits beside two .mat entries. Code walking this folder's all
            /// array gets both file kinds and must tell them apart by extension if it treats them
            /// differently.
            /// </summary>
            public const string tailshader_shader = "finalfight.seg/finalfightshader/tailshader.shader";
            /// <summary>
            /// The order is the two materials followed by the shader, matching the declarations
            /// above.
            /// </summary>
            public static readonly string[] all = new[] { bossbentailshader_mat, bossdaitailshader_mat, tailshader_shader };
        }
        /// <summary>
        /// Holds fourteen prefab paths, all under "finalfight.seg/prefab/". Each identifier is the
        /// file name with the dot before the extension turned into an underscore, so "heart.prefab"
        /// becomes heart_prefab.
        /// </summary>
        public static class prefab
        {
            public const string defense_prefab = "finalfight.seg/prefab/defense.prefab";
            public const string defense_water_prefab = "finalfight.seg/prefab/defense_water.prefab";
            public const string enemy_prefab = "finalfight.seg/prefab/enemy.prefab";
            public const string heart_prefab = "finalfight.seg/prefab/heart.prefab";
            public const string laser_prefab = "finalfight.seg/prefab/laser.prefab";
            public const string lastattacktimeline_prefab = "finalfight.seg/prefab/lastattacktimeline.prefab";
            public const string missile_prefab = "finalfight.seg/prefab/missile.prefab";
            public const string scenebackgroundpart_prefab = "finalfight.seg/prefab/scenebackgroundpart.prefab";
            public const string soldier_prefab = "finalfight.seg/prefab/soldier.prefab";
            public const string turtleshell_prefab = "finalfight.seg/prefab/turtleshell.prefab";
            public const string ui_wnd_finalfightenemy_prefab = "finalfight.seg/prefab/ui_wnd_finalfightenemy.prefab";
            public const string ui_wnd_finalfightsoldier_prefab = "finalfight.seg/prefab/ui_wnd_finalfightsoldier.prefab";
            public const string weaponpool_prefab = "finalfight.seg/prefab/weaponpool.prefab";
            public const string writetext_prefab = "finalfight.seg/prefab/writetext.prefab";
            /// <summary>
            /// Each of the fourteen constants above appears here once and in the same order, so a
            /// prefab's index equals its position among the declarations. A new prefab must be
            /// added in both places before code that walks this array can find it.
            /// </summary>
            public static readonly string[] all = new[] { defense_prefab, defense_water_prefab, enemy_prefab, heart_prefab, laser_prefab, lastattacktimeline_prefab, missile_prefab, scenebackgroundpart_prefab, soldier_prefab, turtleshell_prefab, ui_wnd_finalfightenemy_prefab, ui_wnd_finalfightsoldier_prefab, weaponpool_prefab, writetext_prefab };
        }
        /// <summary>
        /// audio only groups the bgm, sound and voice classes and has no all array of its own. A
        /// caller that wants every audio path has to join the three nested arrays itself.
        /// </summary>
        public static class audio
        {
            public static class bgm
            {
                public const string bgmcgboss01025_ogg = "finalfight.seg/audio/bgm/bgmcgboss01025.ogg";
                public const string bgmcgboss01026_ogg = "finalfight.seg/audio/bgm/bgmcgboss01026.ogg";
                /// <summary>
                /// Holds two entries in declaration order. The numbers 01025 and 01026 exist only
                /// in this folder and are absent from sound below.
                /// </summary>
                public static readonly string[] all = new[] { bgmcgboss01025_ogg, bgmcgboss01026_ogg };
            }
            /// <summary>
            /// The numeric suffixes run from 01001 to 01059 with gaps; 01012, 01025 and 01026 are
            /// among the missing ones. As a result, a path's position in all is not its number
            /// minus one, and sfxcgboss01013 sits at index 11, not 12.
            /// </summary>
            public static class sound
            {
                public const string sfxcgboss01001_ogg = "finalfight.seg/audio/sound/sfxcgboss01001.ogg";
                public const string sfxcgboss01002_ogg = "finalfight.seg/audio/sound/sfxcgboss01002.ogg";
                public const string sfxcgboss01003_ogg = "finalfight.seg/audio/sound/sfxcgboss01003.ogg";
                public const string sfxcgboss01004_ogg = "finalfight.seg/audio/sound/sfxcgboss01004.ogg";
                public const string sfxcgboss01005_ogg = "finalfight.seg/audio/sound/sfxcgboss01005.ogg";
                public const string sfxcgboss01006_ogg = "finalfight.seg/audio/sound/sfxcgboss01006.ogg";
                public const string sfxcgboss01007_ogg = "finalfight.seg/audio/sound/sfxcgboss01007.ogg";
                public const string sfxcgboss01008_ogg = "finalfight.seg/audio/sound/sfxcgboss01008.ogg";
                public const string sfxcgboss01009_ogg = "finalfight.seg/audio/sound/sfxcgboss01009.ogg";
                public const string sfxcgboss01010_ogg = "finalfight.seg/audio/sound/sfxcgboss01010.ogg";
                public const string sfxcgboss01011_ogg = "finalfight.seg/audio/sound/sfxcgboss01011.ogg";
                public const string sfxcgboss01013_ogg = "finalfight.seg/audio/sound/sfxcgboss01013.ogg";
                public const string sfxcgboss01014_ogg = "finalfight.seg/audio/sound/sfxcgboss01014.ogg";
                public const string sfxcgboss01015_ogg = "finalfight.seg/audio/sound/sfxcgboss01015.ogg";
                public const string sfxcgboss01016_ogg = "finalfight.seg/audio/sound/sfxcgboss01016.ogg";
                public const string sfxcgboss01017_ogg = "finalfight.seg/audio/sound/sfxcgboss01017.ogg";
                public const string sfxcgboss01018_ogg = "finalfight.seg/audio/sound/sfxcgboss01018.ogg";
                public const string sfxcgboss01019_ogg = "finalfight.seg/audio/sound/sfxcgboss01019.ogg";
                public const string sfxcgboss01020_ogg = "finalfight.seg/audio/sound/sfxcgboss01020.ogg";
                public const string sfxcgboss01021_ogg = "finalfight.seg/audio/sound/sfxcgboss01021.ogg";
                public const string sfxcgboss01022_ogg = "finalfight.seg/audio/sound/sfxcgboss01022.ogg";
                public const string sfxcgboss01023_ogg = "finalfight.seg/audio/sound/sfxcgboss01023.ogg";
                public const string sfxcgboss01024_ogg = "finalfight.seg/audio/sound/sfxcgboss01024.ogg";
                public const string sfxcgboss01027_ogg = "finalfight.seg/audio/sound/sfxcgboss01027.ogg";
                public const string sfxcgboss01028_ogg = "finalfight.seg/audio/sound/sfxcgboss01028.ogg";
                public const string sfxcgboss01029_ogg = "finalfight.seg/audio/sound/sfxcgboss01029.ogg";
                public const string sfxcgboss01030_ogg = "finalfight.seg/audio/sound/sfxcgboss01030.ogg";
                public const string sfxcgboss01031_ogg = "finalfight.seg/audio/sound/sfxcgboss01031.ogg";
                public const string sfxcgboss01032_ogg = "finalfight.seg/audio/sound/sfxcgboss01032.ogg";
                public const string sfxcgboss01033_ogg = "finalfight.seg/audio/sound/sfxcgboss01033.ogg";
                public const string sfxcgboss01034_ogg = "finalfight.seg/audio/sound/sfxcgboss01034.ogg";
                public const string sfxcgboss01035_ogg = "finalfight.seg/audio/sound/sfxcgboss01035.ogg";
                public const string sfxcgboss01036_ogg = "finalfight.seg/audio/sound/sfxcgboss01036.ogg";
                public const string sfxcgboss01038_ogg = "finalfight.seg/audio/sound/sfxcgboss01038.ogg";
                public const string sfxcgboss01039_ogg = "finalfight.seg/audio/sound/sfxcgboss01039.ogg";
                public const string sfxcgboss01041_ogg = "finalfight.seg/audio/sound/sfxcgboss01041.ogg";
                public const string sfxcgboss01044_ogg = "finalfight.seg/audio/sound/sfxcgboss01044.ogg";
                public const string sfxcgboss01045_ogg = "finalfight.seg/audio/sound/sfxcgboss01045.ogg";
                public const string sfxcgboss01046_ogg = "finalfight.seg/audio/sound/sfxcgboss01046.ogg";
                public const string sfxcgboss01048_ogg = "finalfight.seg/audio/sound/sfxcgboss01048.ogg";
                public const string sfxcgboss01049_ogg = "finalfight.seg/audio/sound/sfxcgboss01049.ogg";
                /// <summary>
                /// The _1 in the file name stays _1 in the identifier, and only the dot before ogg
                /// becomes an underscore. That keeps this constant distinct from sfxcgboss01049_ogg
                /// just above.
                /// </summary>
                public const string sfxcgboss01049_1_ogg = "finalfight.seg/audio/sound/sfxcgboss01049_1.ogg";
                public const string sfxcgboss01050_ogg = "finalfight.seg/audio/sound/sfxcgboss01050.ogg";
                public const string sfxcgboss01051_ogg = "finalfight.seg/audio/sound/sfxcgboss01051.ogg";
                public const string sfxcgboss01052_ogg = "finalfight.seg/audio/sound/sfxcgboss01052.ogg";
                public const string sfxcgboss01053_ogg = "finalfight.seg/audio/sound/sfxcgboss01053.ogg";
                public const string sfxcgboss01054_ogg = "finalfight.seg/audio/sound/sfxcgboss01054.ogg";
                public const string sfxcgboss01055_ogg = "finalfight.seg/audio/sound/sfxcgboss01055.ogg";
                public const string sfxcgboss01056_ogg = "finalfight.seg/audio/sound/sfxcgboss01056.ogg";
                public const string sfxcgboss01058_ogg = "finalfight.seg/audio/sound/sfxcgboss01058.ogg";
                public const string sfxcgboss01059_ogg = "finalfight.seg/audio/sound/sfxcgboss01059.ogg";
                /// <summary>
                /// Lists all fifty-one sound constants in declaration order, with sfxcgboss01049_1
                /// placed directly after sfxcgboss01049, so the array's order matches the
                /// declarations one for one.
                /// </summary>
                public static readonly string[] all = new[] { sfxcgboss01001_ogg, sfxcgboss01002_ogg, sfxcgboss01003_ogg, sfxcgboss01004_ogg, sfxcgboss01005_ogg, sfxcgboss01006_ogg, sfxcgboss01007_ogg, sfxcgboss01008_ogg, sfxcgboss01009_ogg, sfxcgboss01010_ogg, sfxcgboss01011_ogg, sfxcgboss01013_ogg, sfxcgboss01014_ogg, sfxcgboss01015_ogg, sfxcgboss01016_ogg, sfxcgboss01017_ogg, sfxcgboss01018_ogg, sfxcgboss01019_ogg, sfxcgboss01020_ogg, sfxcgboss01021_ogg, sfxcgboss01022_ogg, sfxcgboss01023_ogg, sfxcgboss01024_ogg, sfxcgboss01027_ogg, sfxcgboss01028_ogg, sfxcgboss01029_ogg, sfxcgboss01030_ogg, sfxcgboss01031_ogg, sfxcgboss01032_ogg, sfxcgboss01033_ogg, sfxcgboss01034_ogg, sfxcgboss01035_ogg, sfxcgboss01036_ogg, sfxcgboss01038_ogg, sfxcgboss01039_ogg, sfxcgboss01041_ogg, sfxcgboss01044_ogg, sfxcgboss01045_ogg, sfxcgboss01046_ogg, sfxcgboss01048_ogg, sfxcgboss01049_ogg, sfxcgboss01049_1_ogg, sfxcgboss01050_ogg, sfxcgboss01051_ogg, sfxcgboss01052_ogg, sfxcgboss01053_ogg, sfxcgboss01054_ogg, sfxcgboss01055_ogg, sfxcgboss01056_ogg, sfxcgboss01058_ogg, sfxcgboss01059_ogg };
            }
            /// <summary>
            /// The voice paths run from vboss01001 to vboss01024 with no number skipped, so here
            /// the index in all equals the number minus one. For example, vboss01010 sits at index
            /// 9.
            /// </summary>
            public static class voice
            {
                public const string vboss01001_ogg = "finalfight.seg/audio/voice/vboss01001.ogg";
                public const string vboss01002_ogg = "finalfight.seg/audio/voice/vboss01002.ogg";
                public const string vboss01003_ogg = "finalfight.seg/audio/voice/vboss01003.ogg";
                public const string vboss01004_ogg = "finalfight.seg/audio/voice/vboss01004.ogg";
                public const string vboss01005_ogg = "finalfight.seg/audio/voice/vboss01005.ogg";
                public const string vboss01006_ogg = "finalfight.seg/audio/voice/vboss01006.ogg";
                public const string vboss01007_ogg = "finalfight.seg/audio/voice/vboss01007.ogg";
                public const string vboss01008_ogg = "finalfight.seg/audio/voice/vboss01008.ogg";
                public const string vboss01009_ogg = "finalfight.seg/audio/voice/vboss01009.ogg";
                public const string vboss01010_ogg = "finalfight.seg/audio/voice/vboss01010.ogg";
                public const string vboss01011_ogg = "finalfight.seg/audio/voice/vboss01011.ogg";
                public const string vboss01012_ogg = "finalfight.seg/audio/voice/vboss01012.ogg";
                public const string vboss01013_ogg = "finalfight.seg/audio/voice/vboss01013.ogg";
                public const string vboss01014_ogg = "finalfight.seg/audio/voice/vboss01014.ogg";
                public const string vboss01015_ogg = "finalfight.seg/audio/voice/vboss01015.ogg";
                public const string vboss01016_ogg = "finalfight.seg/audio/voice/vboss01016.ogg";
                public const string vboss01017_ogg = "finalfight.seg/audio/voice/vboss01017.ogg";
                public const string vboss01018_ogg = "finalfight.seg/audio/voice/vboss01018.ogg";
                public const string vboss01019_ogg = "finalfight.seg/audio/voice/vboss01019.ogg";
                public const string vboss01020_ogg = "finalfight.seg/audio/voice/vboss01020.ogg";
                public const string vboss01021_ogg = "finalfight.seg/audio/voice/vboss01021.ogg";
                public const string vboss01022_ogg = "finalfight.seg/audio/voice/vboss01022.ogg";
                public const string vboss01023_ogg = "finalfight.seg/audio/voice/vboss01023.ogg";
                public const string vboss01024_ogg = "finalfight.seg/audio/voice/vboss01024.ogg";
                /// <summary>
                /// Holds twenty-four entries. A voice file added to the folder needs both a new
                /// constant and a new entry here before code using this array can reach it.
                /// </summary>
                public static readonly string[] all = new[] { vboss01001_ogg, vboss01002_ogg, vboss01003_ogg, vboss01004_ogg, vboss01005_ogg, vboss01006_ogg, vboss01007_ogg, vboss01008_ogg, vboss01009_ogg, vboss01010_ogg, vboss01011_ogg, vboss01012_ogg, vboss01013_ogg, vboss01014_ogg, vboss01015_ogg, vboss01016_ogg, vboss01017_ogg, vboss01018_ogg, vboss01019_ogg, vboss01020_ogg, vboss01021_ogg, vboss01022_ogg, vboss01023_ogg, vboss01024_ogg };
            }
        }
    }
}
