namespace Hotfix.ChineseCharacter.R.CharacterLearning
{
    /// <summary>
    /// Keeps the relative paths of one character segment's images, audio and prefabs as constants,
    /// nested by folder under the segment root. The ui and write audio groups each also have an all
    /// array of their two entries.
    /// </summary>
    public static class z_0x77f3_addition_seg
    {
        public static class normal
        {
            public static class ui
            {
                public const string _bao_shi_png = "z_0x77f3_addition.seg/normal/ui/宝石.png";
                public const string _shi_tou_png = "z_0x77f3_addition.seg/normal/ui/石头.png";
                public static readonly string[] all = new string[] { _bao_shi_png, _shi_tou_png };
            }
        }
        public static class write
        {
            public static class audio
            {
                public const string _shan_ya_xia_mian_you_hen_duo_shi_tou_ogg = "z_0x77f3_addition.seg/write/audio/山崖下面有很多石头.ogg";
                public const string _shi_tou_ogg = "z_0x77f3_addition.seg/write/audio/石头.ogg";
                public static readonly string[] all = new string[] { _shan_ya_xia_mian_you_hen_duo_shi_tou_ogg, _shi_tou_ogg };
            }
            public static class prefab
            {
                public const string painting_model_prefab = "z_0x77f3_addition.seg/write/prefab/painting_model.prefab";
            }
        }
        public static class read
        {
            public static class audio
            {
                /// <summary>
                /// Shares its base name with normal.ui._bao_shi_png, but this is the .ogg under
                /// read/audio. Each path must keep both its folder and its extension to reach the
                /// right file.
                /// </summary>
                public const string _bao_shi_ogg = "z_0x77f3_addition.seg/read/audio/宝石.ogg";
            }
            public static class prefab
            {
                public const string eggtwistingmachine_model_prefab = "z_0x77f3_addition.seg/read/prefab/eggtwistingmachine_model.prefab";
            }
        }
    }
}
