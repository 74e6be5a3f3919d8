/*
 * Holds the z_0x5c11_addition.seg asset paths as constants, grouped by nested classes that match
 * the normal/ui, write/audio, write/prefab, read/audio and read/prefab folders.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5c11_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _duo_shao_png = "z_0x5c11_addition.seg/normal/ui/多少.png";
                public const string _hen_shao_png = "z_0x5c11_addition.seg/normal/ui/很少.png";
                public static readonly string[] all = { _duo_shao_png, _hen_shao_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _tian_qi_yu_bao_shuo_jin_tian_shao_yu_ogg = "z_0x5c11_addition.seg/write/audio/天气预报说今天少雨.ogg";
                public const string _shao_yu_ogg = "z_0x5c11_addition.seg/write/audio/少雨.ogg";
                /// <summary>
                /// Order here is sentence first, then the short clip, the reverse of
                /// z_0x5b50_addition_seg.write.audio.all; code reading all[0] gets
                /// _tian_qi_yu_bao_shuo_jin_tian_shao_yu_ogg here but _guo_zi_ogg there.
                /// </summary>
                public static readonly string[] all = { _tian_qi_yu_bao_shuo_jin_tian_shao_yu_ogg, _shao_yu_ogg };
            }

            public static class prefab
            {
                public const string digsand_model_prefab = "z_0x5c11_addition.seg/write/prefab/digsand_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Single read clip, so read.audio has no all array and this constant must be used
                /// by name.
                /// </summary>
                public const string _hen_shao_ogg = "z_0x5c11_addition.seg/read/audio/很少.ogg";
            }

            public static class prefab
            {
                public const string balloon_model_prefab = "z_0x5c11_addition.seg/read/prefab/balloon_model.prefab";
            }

        }

    }
}
