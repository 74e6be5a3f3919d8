/*
 * Holds the asset paths of the oldwordreviewrescue.seg bundle as string constants, grouped into
 * static classes that follow its animator, audio, audio/sound and audio/voice folders. Each path
 * is relative and starts with the bundle folder name. Every nested folder class also has an all
 * array that repeats its constants as literals in declaration order, giving loading code one list
 * per folder. The scene path and the background track sit outside those arrays and are reached
 * only through their own constants. Nothing here holds state or needs calls in a set order.
 */
namespace Hotfix.ChineseCharacter.R.Main.OldWordReview
{
  public static class oldwordreviewrescue_seg
  {
    /// <summary>
    /// The scene constant is in no all array, so preloading by array never includes the scene. As a
    /// const, its value is compiled into every assembly that reads it.
    /// </summary>
    public const string oldwordreviewrescue_unity = "oldwordreviewrescue.seg/oldwordreviewrescue.unity";
    public static class animator
    {
      /// <summary>
      /// The file names in these paths keep their characters as they stand, and each member name
      /// carries a leading underscore before its romanised form; only the string value is the path.
      /// </summary>
      public const string _duo_bao_controller = "oldwordreviewrescue.seg/animator/多宝.controller";
      public const string _xiao_di_da_controller = "oldwordreviewrescue.seg/animator/小嘀答.controller";
      public const string _dan_huang_mu_ma_controller = "oldwordreviewrescue.seg/animator/弹簧木马.controller";
      public const string _kong_long_controller = "oldwordreviewrescue.seg/animator/恐龙.controller";
      public const string _chang_peng_che_controller = "oldwordreviewrescue.seg/animator/敞篷车.controller";
      public const string _lun_tai_controller = "oldwordreviewrescue.seg/animator/轮胎.controller";
      /// <summary>
      /// Holds six entries, written as literals in the same order as the constants above, so all[0]
      /// is _duo_bao_controller and all[5] is _lun_tai_controller. A controller added as a constant
      /// but not here is missed by any code that walks this array.
      /// </summary>
      public static readonly string[] all = new string[]
      {
        "oldwordreviewrescue.seg/animator/多宝.controller",
        "oldwordreviewrescue.seg/animator/小嘀答.controller",
        "oldwordreviewrescue.seg/animator/弹簧木马.controller",
        "oldwordreviewrescue.seg/animator/恐龙.controller",
        "oldwordreviewrescue.seg/animator/敞篷车.controller",
        "oldwordreviewrescue.seg/animator/轮胎.controller",
      };
    }
    public static class audio
    {
      /// <summary>
      /// The background track lies directly in the audio folder and belongs to neither nested all
      /// array.
      /// </summary>
      public const string bgmcgfx01001_ogg = "oldwordreviewrescue.seg/audio/bgmcgfx01001.ogg";
      /// <summary>
      /// Has twenty effect constants, each matched by an entry of all in the same order.
      /// </summary>
      public static class sound
      {
      public const string sfxcgfx01001_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01001.ogg";
      public const string sfxcgfx01005_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01005.ogg";
      public const string sfxcgfx01006_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01006.ogg";
      public const string sfxcgfx01011_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01011.ogg";
      public const string sfxcgfx01012_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01012.ogg";
      public const string sfxcgfx01015_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01015.ogg";
      public const string sfxcgfx01016_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01016.ogg";
      public const string sfxcgfx01017_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01017.ogg";
      public const string sfxcgfx01018_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01018.ogg";
      public const string sfxcgfx01019_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01019.ogg";
      public const string sfxcgfx01020_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01020.ogg";
      public const string sfxcgfx01041_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01041.ogg";
      public const string sfxcgfx01042_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01042.ogg";
      public const string sfxcgfx01043_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01043.ogg";
      public const string sfxcgfx01044_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01044.ogg";
      public const string sfxcgfx01045_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01045.ogg";
      public const string sfxcgfx01046_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01046.ogg";
      /// <summary>
      /// sfxcgfx01046_1_ogg names a separate file from sfxcgfx01046_ogg, and the all array keeps
      /// both, with the _1 file directly after the plain one.
      /// </summary>
      public const string sfxcgfx01046_1_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01046_1.ogg";
      public const string sfxcgfx01054_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01054.ogg";
      public const string sfxcgfx01055_ogg = "oldwordreviewrescue.seg/audio/sound/sfxcgfx01055.ogg";
        /// <summary>
        /// Repeats the twenty paths above as literals; for example all[16] is sfxcgfx01046_ogg,
        /// all[17] is sfxcgfx01046_1_ogg and all[19] is sfxcgfx01055_ogg. Editing a constant
        /// without editing its entry here leaves the two lists out of step.
        /// </summary>
        public static readonly string[] all = new string[]
        {
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01001.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01005.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01006.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01011.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01012.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01015.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01016.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01017.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01018.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01019.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01020.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01041.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01042.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01043.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01044.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01045.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01046.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01046_1.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01054.ogg",
          "oldwordreviewrescue.seg/audio/sound/sfxcgfx01055.ogg",
        };
      }
      public static class voice
      {
      public const string vfx11001_ogg = "oldwordreviewrescue.seg/audio/voice/vfx11001.ogg";
      public const string vfx11002_ogg = "oldwordreviewrescue.seg/audio/voice/vfx11002.ogg";
      public const string vfx11003_ogg = "oldwordreviewrescue.seg/audio/voice/vfx11003.ogg";
      public const string vfx11004_ogg = "oldwordreviewrescue.seg/audio/voice/vfx11004.ogg";
        /// <summary>
        /// Holds four entries in constant order, so all[0] is vfx11001_ogg and all[3] is
        /// vfx11004_ogg; the static initializer creates the array before its first use.
        /// </summary>
        public static readonly string[] all = new string[]
        {
          "oldwordreviewrescue.seg/audio/voice/vfx11001.ogg",
          "oldwordreviewrescue.seg/audio/voice/vfx11002.ogg",
          "oldwordreviewrescue.seg/audio/voice/vfx11003.ogg",
          "oldwordreviewrescue.seg/audio/voice/vfx11004.ogg",
        };
      }
    }
  }
}
