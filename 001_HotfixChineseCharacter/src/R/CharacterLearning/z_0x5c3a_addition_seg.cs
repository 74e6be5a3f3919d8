/*
 * Names the z_0x5c3a_addition.seg asset paths. There is no normal group. The puzzle group holds
 * five images, one audio clip two folders down in audio/fragment, and a prefab, while write and
 * read each give clips and a prefab. Nested class names follow the folders, so
 * puzzle.audio.fragment._shen_gao_ogg is puzzle/audio/fragment/身高.ogg.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5c3a_addition_seg
    {
        public static class puzzle
        {
            public static class ui
            {
                public const string _chi_zi_png = "z_0x5c3a_addition.seg/puzzle/ui/尺子.png";
                public const string _chi_zi_jian_ying_png = "z_0x5c3a_addition.seg/puzzle/ui/尺子剪影.png";
                public const string _mi_chi_png = "z_0x5c3a_addition.seg/puzzle/ui/米尺.png";
                public const string _mi_chi_jian_ying_png = "z_0x5c3a_addition.seg/puzzle/ui/米尺剪影.png";
                public const string _bei_jing_png = "z_0x5c3a_addition.seg/puzzle/ui/背景.png";
                /// <summary>
                /// For each of the two items the picture comes first and its _jian_ying match
                /// second, with _bei_jing_png closing the five.
                /// </summary>
                public static readonly string[] all = { _chi_zi_png, _chi_zi_jian_ying_png, _mi_chi_png, _mi_chi_jian_ying_png, _bei_jing_png };
            }
            public static class audio
            {
                public static class fragment
                {
                    /// <summary>
                    /// Reached only through the extra fragment class; no all array lists it.
                    /// </summary>
                    public const string _shen_gao_ogg = "z_0x5c3a_addition.seg/puzzle/audio/fragment/身高.ogg";
                }
            }
            public static class prefab
            {
                public const string _chi_prefab = "z_0x5c3a_addition.seg/puzzle/prefab/尺.prefab";
            }

        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// read.audio also has a _chi_zi_ogg, but under read/audio; the two are separate
                /// constants, and the enclosing class picks the file.
                /// </summary>
                public const string _chi_zi_ogg = "z_0x5c3a_addition.seg/write/audio/尺子.ogg";
                public const string _chi_zi_ke_yi_liang_chang_du_ogg = "z_0x5c3a_addition.seg/write/audio/尺子可以量长度.ogg";
                public static readonly string[] all = { _chi_zi_ogg, _chi_zi_ke_yi_liang_chang_du_ogg };
            }

            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x5c3a_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _chi_zi_ogg = "z_0x5c3a_addition.seg/read/audio/尺子.ogg";
            }

            public static class prefab
            {
                public const string camera_model_prefab = "z_0x5c3a_addition.seg/read/prefab/camera_model.prefab";
            }

        }

    }
}
