/*
 * Holds the z_0x71d5_addition.seg asset paths in nested classes for normal/ui, write/audio,
 * write/prefab, read/audio and read/prefab. Folders holding two files also offer an `all` array of
 * the same literal paths in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x71d5_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _yan_zi_png = "z_0x71d5_addition.seg/normal/ui/燕子.png";

                public const string _yan_wo_png = "z_0x71d5_addition.seg/normal/ui/燕窝.png";
                public static readonly string[] all = new string[]{"z_0x71d5_addition.seg/normal/ui/燕子.png", "z_0x71d5_addition.seg/normal/ui/燕窝.png"};
            }
        }

        public static class write
        {
            public static class audio
            {
                /// <summary>
                /// The path keeps full-width punctuation as part of the file name, while the member
                /// name replaces it with underscores. In `all` this clip sits at index 0 and
                /// _yan_wei_ogg at index 1.
                /// </summary>
                public const string _yan_zi_de_wei_ba_jiao_yan_wei__xiang_yi_ba_jian_dao_ogg = "z_0x71d5_addition.seg/write/audio/燕子的尾巴叫燕尾，像一把剪刀.ogg";

                public const string _yan_wei_ogg = "z_0x71d5_addition.seg/write/audio/燕尾.ogg";
                public static readonly string[] all = new string[]{"z_0x71d5_addition.seg/write/audio/燕子的尾巴叫燕尾，像一把剪刀.ogg", "z_0x71d5_addition.seg/write/audio/燕尾.ogg"};
            }

            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x71d5_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }

        public static class read
        {
            public static class audio
            {
                public const string _yan_zi_ogg = "z_0x71d5_addition.seg/read/audio/燕子.ogg";
            }

            public static class prefab
            {
                public const string cottoncandymachine_model_prefab = "z_0x71d5_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
