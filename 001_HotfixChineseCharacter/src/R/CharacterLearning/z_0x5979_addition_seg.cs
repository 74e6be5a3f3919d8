/*
 * Lists the asset paths under the z_0x5979_addition.seg root as constants, with nested static
 * classes matching the folders, so write.audio._ta_de_ogg is the string for write/audio/她的.ogg.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x5979_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                /// <summary>
                /// Const values are copied into each calling assembly when it compiles, so an
                /// edited path reaches that caller only once it is rebuilt.
                /// </summary>
                public const string _ta_men_png = "z_0x5979_addition.seg/normal/ui/她们.png";
                public const string _ta_de_png = "z_0x5979_addition.seg/normal/ui/她的.png";
                /// <summary>
                /// One shared array of both ui paths in declaration order; readonly guards only the
                /// reference, not the elements.
                /// </summary>
                public static readonly string[] all = { _ta_men_png, _ta_de_png };
            }

        }

        public static class write
        {
            public static class audio
            {
                public const string _ta_de_ogg = "z_0x5979_addition.seg/write/audio/她的.ogg";
                public const string _ta_de_yan_jing_hen_da_ogg = "z_0x5979_addition.seg/write/audio/她的眼睛很大.ogg";
                public static readonly string[] all = { _ta_de_ogg, _ta_de_yan_jing_hen_da_ogg };
            }

            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x5979_addition.seg/write/prefab/magicliquid_model.prefab";
            }

        }

        public static class read
        {
            public static class audio
            {
                public const string _ta_men_ogg = "z_0x5979_addition.seg/read/audio/她们.ogg";
            }

            public static class prefab
            {
                public const string fishing_model_prefab = "z_0x5979_addition.seg/read/prefab/fishing_model.prefab";
            }

        }

    }
}
