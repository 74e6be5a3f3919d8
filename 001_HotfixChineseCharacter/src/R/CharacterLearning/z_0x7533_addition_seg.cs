/*
 * Holds the asset paths for one character segment as constants, nested so that each class path
 * matches a folder. The groups are normal/ui images, write audio and prefab, and read audio and
 * prefab, and the ui and write audio groups each add an all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7533_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _shen_ming_png = "z_0x7533_addition.seg/normal/ui/申明.png";
                public const string _shen_qing_png = "z_0x7533_addition.seg/normal/ui/申请.png";
                public static readonly string[] all = new string[] { _shen_ming_png, _shen_qing_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _wo_shen_qing_can_jia_yun_dong_hui_ogg = "z_0x7533_addition.seg/write/audio/我申请参加运动会.ogg";
                public const string _shen_qing_ogg = "z_0x7533_addition.seg/write/audio/申请.ogg";
                public static readonly string[] all = new string[] { _wo_shen_qing_can_jia_yun_dong_hui_ogg, _shen_qing_ogg };
            }
            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x7533_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Has the same name as write.audio._shen_qing_ogg and the same file name, but sits
                /// in the read folder. The enclosing class, not the field name, tells the two
                /// apart.
                /// </summary>
                public const string _shen_qing_ogg = "z_0x7533_addition.seg/read/audio/申请.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x7533_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
