/*
 * Lists one character segment's resources as string constants whose nesting mirrors the folders
 * under the segment root. Images sit in normal/ui, and each of the write and read sections has
 * audio and a single prefab. The groups with two entries also offer an all array.
 */
namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    public static class z_0x7535_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _dian_shi_png = "z_0x7535_addition.seg/normal/ui/电视.png";
                public const string _dian_hua_png = "z_0x7535_addition.seg/normal/ui/电话.png";
                public static readonly string[] all = new string[] { _dian_shi_png, _dian_hua_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _dian_feng_shan_ogg = "z_0x7535_addition.seg/write/audio/电风扇.ogg";
                public const string _dian_feng_shan_hu_hu_chui_ogg = "z_0x7535_addition.seg/write/audio/电风扇呼呼吹.ogg";
                /// <summary>
                /// Holds exactly the two write audio paths, short clip first. It is created once
                /// per application domain at type initialization, and the array slots remain
                /// writable even though the field is readonly.
                /// </summary>
                public static readonly string[] all = new string[] { _dian_feng_shan_ogg, _dian_feng_shan_hu_hu_chui_ogg };
            }
            public static class prefab
            {
                public const string magicliquid_model_prefab = "z_0x7535_addition.seg/write/prefab/magicliquid_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                public const string _dian_bing_xiang_ogg = "z_0x7535_addition.seg/read/audio/电冰箱.ogg";
            }
            public static class prefab
            {
                public const string camera_model_prefab = "z_0x7535_addition.seg/read/prefab/camera_model.prefab";
            }
        }
    }
}
