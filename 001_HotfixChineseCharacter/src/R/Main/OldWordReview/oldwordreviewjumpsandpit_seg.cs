/*
 * Holds the asset paths of the oldwordreviewjumpsandpit.seg bundle as string constants, nested in
 * static classes that follow the bundle's folders: animator, audio with its sound and voice
 * subfolders, and timeline. Every path is relative and starts with the bundle folder name, so it
 * resolves only under whatever root the loading code puts in front of it. Where a folder has an
 * all array, that array repeats the folder's constants as literals, in the same order, so code can
 * preload or walk the folder as one list. The classes keep no state and need no call order.
 */
namespace Hotfix.ChineseCharacter.R.Main.OldWordReview
{
  public static class oldwordreviewjumpsandpit_seg
  {
    /// <summary>
    /// The scene path sits on the outer class and is in no all array, so code that walks the arrays
    /// never reaches it. Because it is const, its value is copied into each referencing assembly at
    /// compile time, and a changed path reaches those assemblies only when they are rebuilt.
    /// </summary>
    public const string oldwordreviewjumpsandpit_unity = "oldwordreviewjumpsandpit.seg/oldwordreviewjumpsandpit.unity";
    public static class animator
    {
      public const string dida_controller = "oldwordreviewjumpsandpit.seg/animator/dida.controller";
      public const string duobao_controller = "oldwordreviewjumpsandpit.seg/animator/duobao.controller";
      /// <summary>
      /// Lists the two controller paths above as literals rather than through the constants, so
      /// adding or renaming a controller means editing both places; index 0 is dida_controller and
      /// index 1 is duobao_controller.
      /// </summary>
      public static readonly string[] all = new string[]
      {
        "oldwordreviewjumpsandpit.seg/animator/dida.controller",
        "oldwordreviewjumpsandpit.seg/animator/duobao.controller",
      };
    }
    public static class audio
    {
      /// <summary>
      /// The background track sits in the audio folder itself, outside both nested classes, so
      /// neither sound.all nor voice.all includes it.
      /// </summary>
      public const string bgmcgfx01023_ogg = "oldwordreviewjumpsandpit.seg/audio/bgmcgfx01023.ogg";
      /// <summary>
      /// Has fifteen effect constants, each matched one for one by an entry of all in the same
      /// order.
      /// </summary>
      public static class sound
      {
      public const string sfxcgfx01023_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01023.ogg";
      public const string sfxcgfx01026_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01026.ogg";
      public const string sfxcgfx01028_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01028.ogg";
      public const string sfxcgfx01030_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01030.ogg";
      public const string sfxcgfx01031_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01031.ogg";
      public const string sfxcgfx01032_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01032.ogg";
      public const string sfxcgfx01047_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01047.ogg";
      public const string sfxcgfx01048_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01048.ogg";
      public const string sfxcgfx01049_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01049.ogg";
      public const string sfxcgfx01050_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01050.ogg";
      public const string sfxcgfx01051_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01051.ogg";
      public const string sfxcgfx01052_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01052.ogg";
      public const string sfxcgfx01053_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01053.ogg";
      public const string sfxcgfx01056_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01056.ogg";
      public const string sfxcgfx01057_ogg = "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01057.ogg";
        /// <summary>
        /// Repeats the fifteen constants above as literal strings; for example all[0] equals
        /// sfxcgfx01023_ogg and all[14] equals sfxcgfx01057_ogg. A path added to only one of the
        /// two lists leaves them out of step.
        /// </summary>
        public static readonly string[] all = new string[]
        {
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01023.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01026.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01028.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01030.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01031.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01032.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01047.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01048.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01049.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01050.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01051.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01052.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01053.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01056.ogg",
          "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01057.ogg",
        };
      }
      public static class voice
      {
      public const string vfx10001_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10001.ogg";
      public const string vfx10002_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10002.ogg";
      public const string vfx10003_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10003.ogg";
      public const string vfx10004_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10004.ogg";
      public const string vfx10005_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10005.ogg";
      public const string vfx10006_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10006.ogg";
      public const string vfx10007_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10007.ogg";
      public const string vfx10008_ogg = "oldwordreviewjumpsandpit.seg/audio/voice/vfx10008.ogg";
        /// <summary>
        /// Holds eight entries in constant order, so all[7] is the vfx10008_ogg path; the static
        /// initializer builds the array before its first use.
        /// </summary>
        public static readonly string[] all = new string[]
        {
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10001.ogg",
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10002.ogg",
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10003.ogg",
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10004.ogg",
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10005.ogg",
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10006.ogg",
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10007.ogg",
          "oldwordreviewjumpsandpit.seg/audio/voice/vfx10008.ogg",
        };
      }
    }
    /// <summary>
    /// Holds a single playable path and, unlike the other folders, has no all array, so loops over
    /// the all arrays skip the timeline.
    /// </summary>
    public static class timeline
    {
      public const string _xiao_di_da_tiao_sha_chitimeline_playable = "oldwordreviewjumpsandpit.seg/timeline/小嘀嗒跳沙池timeline.playable";
    }
  }
}
