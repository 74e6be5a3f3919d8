/*
 * Lists one character segment's asset paths as constants whose nested classes follow the folder
 * layout. Images are in normal/ui, and the write and read sections each have an audio group and
 * one prefab. The ui and write audio groups also expose all arrays.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x79be_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _he_tian_png = "z_0x79be_addition.seg/normal/ui/禾田.png";
                public const string _he_miao_png = "z_0x79be_addition.seg/normal/ui/禾苗.png";
                public static readonly string[] all = new string[] { _he_tian_png, _he_miao_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _he_miao_ogg = "z_0x79be_addition.seg/write/audio/禾苗.ogg";
                public const string _he_miao_ma_shang_jiu_yao_chang_da_la_ogg = "z_0x79be_addition.seg/write/audio/禾苗马上就要长大啦.ogg";
                public static readonly string[] all = new string[] { _he_miao_ogg, _he_miao_ma_shang_jiu_yao_chang_da_la_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x79be_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Has the same base name as normal.ui._he_tian_png but sits in read/audio with an
                /// .ogg extension, so the two paths are independent.
                /// </summary>
                public const string _he_tian_ogg = "z_0x79be_addition.seg/read/audio/禾田.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x79be_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
