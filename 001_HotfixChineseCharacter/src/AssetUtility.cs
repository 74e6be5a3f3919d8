namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 资源路径工具：分包目录名和由分包目录拼出的资源路径
    /// </summary>
    public static class AssetUtility
    {
        public const string segHomeland = "homeland.seg";
        public const string segHomelandCakeSprite = "homelandcakesprite.seg";

        /// <summary>
        /// The shared segment of the unit-testing driving games (the #desert, #firework and #small
        /// scenes take their audio from it).
        /// </summary>
        public static class Segment
        {
            public const string Name = "unittestingdriving.seg";

            public static string Sound(string name)
            {
                return $"{Name}/audio/sound/{name}.ogg";
            }

            public static string Voice(string name)
            {
                return $"{Name}/audio/voice/{name}.ogg";
            }
        }
    }
}
