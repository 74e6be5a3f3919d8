/*
 * Holds the z_0x672b segment's asset paths as string constants, nested to follow the subfolders
 * under "z_0x672b.seg/". This includes a materials class inside models that matches the
 * models/materials path. Groups with several files carry an `all` array in declaration order.
 * Materials, bgm, prefab and texture each hold a single path and no array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public static class z_0x672b_seg
    {
        public static class models
        {
            public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi01_fbx = "z_0x672b.seg/models/新汉字-新字教学-第12课道具-帽子01.fbx";
            public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi02_fbx = "z_0x672b.seg/models/新汉字-新字教学-第12课道具-帽子02.fbx";
            public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi03_fbx = "z_0x672b.seg/models/新汉字-新字教学-第12课道具-帽子03.fbx";
            public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi04_fbx = "z_0x672b.seg/models/新汉字-新字教学-第12课道具-帽子04.fbx";

            /// <summary>
            /// Four model files numbered 01 to 04, so all[i] is model number i + 1.
            /// </summary>
            public static readonly string[] all =
            {
                _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi01_fbx,
                _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi02_fbx,
                _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi03_fbx,
                _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi04_fbx
            };

            public static class materials
            {
                /// <summary>
                /// The one material sits under models rather than in a top-level material class,
                /// and it is absent from models.all, which lists only .fbx paths.
                /// </summary>
                public const string _xin_han_zi__xin_zi_jiao_xue__di12_ke_dao_ju__mao_zi_mat = "z_0x672b.seg/models/materials/新汉字-新字教学-第12课道具-帽子.mat";
            }
        }

        public static class audio
        {
            public static class sound
            {
                /// <summary>
                /// Sounds come from two number series, 05303–05305 and then 05501–05502; `all`
                /// keeps that order, so all[3] is the first of the second series.
                /// </summary>
                public const string sfxcgxzhe05303_ogg = "z_0x672b.seg/audio/sound/sfxcgxzhe05303.ogg";
                public const string sfxcgxzhe05304_ogg = "z_0x672b.seg/audio/sound/sfxcgxzhe05304.ogg";
                public const string sfxcgxzhe05305_ogg = "z_0x672b.seg/audio/sound/sfxcgxzhe05305.ogg";
                public const string sfxcgxzmo05501_ogg = "z_0x672b.seg/audio/sound/sfxcgxzmo05501.ogg";
                public const string sfxcgxzmo05502_ogg = "z_0x672b.seg/audio/sound/sfxcgxzmo05502.ogg";

                public static readonly string[] all =
                {
                    sfxcgxzhe05303_ogg,
                    sfxcgxzhe05304_ogg,
                    sfxcgxzhe05305_ogg,
                    sfxcgxzmo05501_ogg,
                    sfxcgxzmo05502_ogg
                };
            }

            public static class voice
            {
                /// <summary>
                /// Three clips, with all[i] being xvzmo00(i+1).
                /// </summary>
                public const string xvzmo001_ogg = "z_0x672b.seg/audio/voice/xvzmo001.ogg";
                public const string xvzmo002_ogg = "z_0x672b.seg/audio/voice/xvzmo002.ogg";
                public const string xvzmo003_ogg = "z_0x672b.seg/audio/voice/xvzmo003.ogg";

                public static readonly string[] all =
                {
                    xvzmo001_ogg,
                    xvzmo002_ogg,
                    xvzmo003_ogg
                };
            }

            public static class bgm
            {
                /// <summary>
                /// Single background track, with no `all` array.
                /// </summary>
                public const string bgmxz009_ogg = "z_0x672b.seg/audio/bgm/bgmxz009.ogg";
            }
        }

        public static class prefab
        {
            public const string interaction_0x672b_prefab = "z_0x672b.seg/prefab/interaction_0x672b.prefab";
        }

        public static class texture
        {
            public const string bookpage_png = "z_0x672b.seg/texture/bookpage.png";
        }
    }
}
