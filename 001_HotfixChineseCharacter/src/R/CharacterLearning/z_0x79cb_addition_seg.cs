/*
 * Holds the asset paths of one character segment as constants in nested classes that follow its
 * folders. The groups are normal/ui, write audio with one prefab, and read audio with one prefab,
 * and the two-entry groups expose all arrays in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x79cb_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _qiu_tian_png = "z_0x79cb_addition.seg/normal/ui/秋天.png";
                public const string _qiu_feng_png = "z_0x79cb_addition.seg/normal/ui/秋风.png";
                public static readonly string[] all = new string[] { _qiu_tian_png, _qiu_feng_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _qiu_ji_ogg = "z_0x79cb_addition.seg/write/audio/秋季.ogg";
                public const string _qiu_ji_shi_feng_shou_de_ji_jie_ogg = "z_0x79cb_addition.seg/write/audio/秋季是丰收的季节.ogg";
                public static readonly string[] all = new string[] { _qiu_ji_ogg, _qiu_ji_shi_feng_shou_de_ji_jie_ogg };
            }
            public static class prefab
            {
                public const string assemblytoy_modify_model_prefab = "z_0x79cb_addition.seg/write/prefab/assemblytoy_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Shares its base name with normal.ui._qiu_tian_png but points to the read audio
                /// file. Its class has only this entry, so there is no all array.
                /// </summary>
                public const string _qiu_tian_ogg = "z_0x79cb_addition.seg/read/audio/秋天.ogg";
            }
            public static class prefab
            {
                public const string balloon_model_prefab = "z_0x79cb_addition.seg/read/prefab/balloon_model.prefab";
            }
        }
    }
}
