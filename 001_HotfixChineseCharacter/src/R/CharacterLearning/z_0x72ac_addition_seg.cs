/*
 * Keeps the asset paths of one character segment as constants in nested classes that mirror its
 * folders: normal/ui images, then audio and prefab paths for the write and read sections. Each ui
 * and write audio group also offers an all array of its members in declaration order.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x72ac_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _you_quan_png = "z_0x72ac_addition.seg/normal/ui/幼犬.png";
                public const string _jing_quan_png = "z_0x72ac_addition.seg/normal/ui/警犬.png";
                public static readonly string[] all = new string[] { _you_quan_png, _jing_quan_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _you_quan_ogg = "z_0x72ac_addition.seg/write/audio/幼犬.ogg";
                public const string _zhe_zhi_you_quan_hao_ke_ai_a_ogg = "z_0x72ac_addition.seg/write/audio/这只幼犬好可爱啊.ogg";
                public static readonly string[] all = new string[] { _you_quan_ogg, _zhe_zhi_you_quan_hao_ke_ai_a_ogg };
            }
            public static class prefab
            {
                public const string playgift_modify_model_prefab = "z_0x72ac_addition.seg/write/prefab/playgift_modify_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Shares both its name and its file name with write.audio._you_quan_ogg but points
                /// into the read folder. The two are distinct assets and must be reached through
                /// their enclosing class.
                /// </summary>
                public const string _you_quan_ogg = "z_0x72ac_addition.seg/read/audio/幼犬.ogg";
            }
            public static class prefab
            {
                public const string cottoncandymachine_model_prefab = "z_0x72ac_addition.seg/read/prefab/cottoncandymachine_model.prefab";
            }
        }
    }
}
