/*
 * Holds 22 background music paths under learnbgmaudio.seg/audio, plus an all array listing them in
 * declaration order. The numbers in the file names are not contiguous, so an array index cannot be
 * turned into a track number by adding one.
 */
namespace Hotfix.ChineseCharacter.R.Main
 
{
    public static  class learnbgmaudio_seg 
    {

        /// <summary>
        /// The numbered files run 001 to 018, then 020, 021, 023 and 024.
        /// </summary>
        public static class audio
        {
            public const string bgmxz001_ogg = "learnbgmaudio.seg/audio/bgmxz001.ogg";
            public const string bgmxz002_ogg = "learnbgmaudio.seg/audio/bgmxz002.ogg";
            public const string bgmxz003_ogg = "learnbgmaudio.seg/audio/bgmxz003.ogg";
            public const string bgmxz004_ogg = "learnbgmaudio.seg/audio/bgmxz004.ogg";
            public const string bgmxz005_ogg = "learnbgmaudio.seg/audio/bgmxz005.ogg";
            public const string bgmxz006_ogg = "learnbgmaudio.seg/audio/bgmxz006.ogg";
            public const string bgmxz007_ogg = "learnbgmaudio.seg/audio/bgmxz007.ogg";
            public const string bgmxz008_ogg = "learnbgmaudio.seg/audio/bgmxz008.ogg";
            public const string bgmxz009_ogg = "learnbgmaudio.seg/audio/bgmxz009.ogg";
            public const string bgmxz010_ogg = "learnbgmaudio.seg/audio/bgmxz010.ogg";
            public const string bgmxz011_ogg = "learnbgmaudio.seg/audio/bgmxz011.ogg";
            public const string bgmxz012_ogg = "learnbgmaudio.seg/audio/bgmxz012.ogg";
            public const string bgmxz013_ogg = "learnbgmaudio.seg/audio/bgmxz013.ogg";
            public const string bgmxz014_ogg = "learnbgmaudio.seg/audio/bgmxz014.ogg";
            public const string bgmxz015_ogg = "learnbgmaudio.seg/audio/bgmxz015.ogg";
            public const string bgmxz016_ogg = "learnbgmaudio.seg/audio/bgmxz016.ogg";
            public const string bgmxz017_ogg = "learnbgmaudio.seg/audio/bgmxz017.ogg";
            public const string bgmxz018_ogg = "learnbgmaudio.seg/audio/bgmxz018.ogg";
            /// <summary>
            /// Because the numbering jumps here, this is the 19th constant, and all[18] points to
            /// bgmxz020 rather than a file numbered 019.
            /// </summary>
            public const string bgmxz020_ogg = "learnbgmaudio.seg/audio/bgmxz020.ogg";
            public const string bgmxz021_ogg = "learnbgmaudio.seg/audio/bgmxz021.ogg";
            public const string bgmxz023_ogg = "learnbgmaudio.seg/audio/bgmxz023.ogg";
            public const string bgmxz024_ogg = "learnbgmaudio.seg/audio/bgmxz024.ogg";

            /// <summary>
            /// Trace: indices 0 to 17 map to 001 to 018, index 18 to 020, 19 to 021, 20 to 023 and
            /// 21 to 024. Callers that pick a track by position must use this array, not build a
            /// name from the index.
            /// </summary>
            public static readonly string[] all = new[]
            {
                bgmxz001_ogg,
                bgmxz002_ogg,
                bgmxz003_ogg,
                bgmxz004_ogg,
                bgmxz005_ogg,
                bgmxz006_ogg,
                bgmxz007_ogg,
                bgmxz008_ogg,
                bgmxz009_ogg,
                bgmxz010_ogg,
                bgmxz011_ogg,
                bgmxz012_ogg,
                bgmxz013_ogg,
                bgmxz014_ogg,
                bgmxz015_ogg,
                bgmxz016_ogg,
                bgmxz017_ogg,
                bgmxz018_ogg,
                bgmxz020_ogg,
                bgmxz021_ogg,
                bgmxz023_ogg,
                bgmxz024_ogg,
            };

        }


    }
}
