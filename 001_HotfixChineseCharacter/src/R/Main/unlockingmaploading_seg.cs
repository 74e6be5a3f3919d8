/*
 * Gives every asset file a compile-time string constant, so code can name an asset by a member
 * path instead of retyping its location. Each top-level static class stands for one asset folder,
 * with its name made from the folder name by turning '.' and '#' into '_'. Nested static classes
 * follow the subfolders down to the files. Where a class declares two or more path constants, a
 * static readonly `all` array repeats the same paths as literals, in declaration order. Classes
 * with a single constant have no such array, and nothing here holds state or needs any call order.
 */
namespace Hotfix.ChineseCharacter.R.Main
{
  /// <summary>
  /// Paths under "unlockingmaploading.seg/", split into animation, audio and prefab groups. Every
  /// value starts with that folder name, so renaming the folder means editing each constant and
  /// each matching literal in the `all` arrays.
  /// </summary>
  public static class unlockingmaploading_seg
  {
    /// <summary>
    /// Two .anim clip paths. The `all` array below lists both in the same order as the constants.
    /// </summary>
    public static class animation
    {
      /// <summary>
      /// C# copies const string values into each assembly that uses them at compile time. A changed
      /// path here therefore reaches only the code that is rebuilt against this class.
      /// </summary>
      public const string _tai_yi__kai_li_wu7__fei_xing_anim = @"unlockingmaploading.seg/animation/太一_开礼物7_飞行.anim";
      public const string _tai_yi__hui_fu_jing_ling__dai_ji_anim = @"unlockingmaploading.seg/animation/太一_恢复精灵_待机.anim";
      /// <summary>
      /// The array holds its own string literals rather than referring to the constants above.
      /// Changing or adding a constant leaves `all` untouched until the literal is edited too.
      /// readonly fixes only the field's reference: the one array instance is shared by every
      /// reader.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unlockingmaploading.seg/animation/太一_开礼物7_飞行.anim",
        "unlockingmaploading.seg/animation/太一_恢复精灵_待机.anim"
      };
    }

    /// <summary>
    /// Four .ogg paths. The `all` array below keeps them in the same order as declared.
    /// </summary>
    public static class audio
    {
      public const string bgmloading_ogg = @"unlockingmaploading.seg/audio/bgmloading.ogg";
      public const string sfxcgdt01021_ogg = @"unlockingmaploading.seg/audio/sfxcgdt01021.ogg";
      public const string sfxcgdt01022_ogg = @"unlockingmaploading.seg/audio/sfxcgdt01022.ogg";
      public const string sfxcgdt01023_ogg = @"unlockingmaploading.seg/audio/sfxcgdt01023.ogg";
      /// <summary>
      /// Four entries, one for each constant above, in declaration order.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unlockingmaploading.seg/audio/bgmloading.ogg",
        "unlockingmaploading.seg/audio/sfxcgdt01021.ogg",
        "unlockingmaploading.seg/audio/sfxcgdt01022.ogg",
        "unlockingmaploading.seg/audio/sfxcgdt01023.ogg"
      };
    }

    /// <summary>
    /// Holds a single prefab path and, like every one-constant class here, has no `all` array. Code
    /// that gathers paths from `all` arrays will not see it.
    /// </summary>
    public static class prefab
    {
      public const string __unlockmaploading___prefab = @"unlockingmaploading.seg/prefab/__unlockmaploading__.prefab";
    }

  }

  /// <summary>
  /// Paths under "vipboss.seg/": two prefabs, listed in `all`, and one video file held on its own.
  /// </summary>
  public static class vipboss_seg
  {
    public static class prefab
    {
      public const string ui_wnd_storymapvipdisplayboss_prefab = @"vipboss.seg/prefab/ui_wnd_storymapvipdisplayboss.prefab";
      public const string vipdisplayboss_prefab = @"vipboss.seg/prefab/vipdisplayboss.prefab";
      /// <summary>
      /// Both prefab paths, in the same order as the two constants above.
      /// </summary>
      public static readonly string[] all = new string[]{
        "vipboss.seg/prefab/ui_wnd_storymapvipdisplayboss.prefab",
        "vipboss.seg/prefab/vipdisplayboss.prefab"
      };
    }

    /// <summary>
    /// One .mp4 path. Being the only constant in its class, it has no `all` array.
    /// </summary>
    public static class video
    {
      public const string vipdisplayboss_mp4 = @"vipboss.seg/video/vipdisplayboss.mp4";
    }

  }

  /// <summary>
  /// This folder name has no ".seg" suffix, so the class name is the bare folder name and every
  /// path starts with "welcome/". The class mixes a direct scene constant with nested audio and
  /// prefab groups.
  /// </summary>
  public static class welcome
  {
    /// <summary>
    /// A .unity scene path declared directly on the class. It appears in no `all` array, because
    /// arrays exist only inside groups of two or more.
    /// </summary>
    public const string welcome_unity = @"welcome/welcome.unity";
    public static class audio
    {
      public const string bgmcgty01001_ogg = @"welcome/audio/bgmcgty01001.ogg";
      public const string sfxcgty01030_ogg = @"welcome/audio/sfxcgty01030.ogg";
      public const string sfxcgty01031_ogg = @"welcome/audio/sfxcgty01031.ogg";
      /// <summary>
      /// Three audio paths in declaration order.
      /// </summary>
      public static readonly string[] all = new string[]{
        "welcome/audio/bgmcgty01001.ogg",
        "welcome/audio/sfxcgty01030.ogg",
        "welcome/audio/sfxcgty01031.ogg"
      };
    }

    public static class prefab
    {
      public const string learningdatatip_prefab = @"welcome/prefab/learningdatatip.prefab";
      public const string parentcontroltip_prefab = @"welcome/prefab/parentcontroltip.prefab";
      public const string ui_frm_welcome_prefab = @"welcome/prefab/ui_frm_welcome.prefab";
      public const string ui_wnd_welcometip_prefab = @"welcome/prefab/ui_wnd_welcometip.prefab";
      /// <summary>
      /// Four prefab paths, matching the constants above one for one.
      /// </summary>
      public static readonly string[] all = new string[]{
        "welcome/prefab/learningdatatip.prefab",
        "welcome/prefab/parentcontroltip.prefab",
        "welcome/prefab/ui_frm_welcome.prefab",
        "welcome/prefab/ui_wnd_welcometip.prefab"
      };
    }

  }

}
namespace Hotfix.ChineseCharacter.R.Main.WordTable
{
  /// <summary>
  /// Declared in the Main.WordTable namespace rather than Main. Callers need that namespace, or the
  /// full name Hotfix.ChineseCharacter.R.Main.WordTable.wordtable_seg, to reach these constants.
  /// </summary>
  public static class wordtable_seg
  {
    /// <summary>
    /// Scene path held directly on the class and left out of every `all` array.
    /// </summary>
    public const string wordtable_unity = @"wordtable.seg/wordtable.unity";
    public static class prefab
    {
      public const string ui_frm_wtbg_prefab = @"wordtable.seg/prefab/ui_frm_wtbg.prefab";
      public const string ui_frm_wtexclusivepage_prefab = @"wordtable.seg/prefab/ui_frm_wtexclusivepage.prefab";
      public const string ui_frm_wttablepage_prefab = @"wordtable.seg/prefab/ui_frm_wttablepage.prefab";
      /// <summary>
      /// Three prefab paths in the same order as the constants.
      /// </summary>
      public static readonly string[] all = new string[]{
        "wordtable.seg/prefab/ui_frm_wtbg.prefab",
        "wordtable.seg/prefab/ui_frm_wtexclusivepage.prefab",
        "wordtable.seg/prefab/ui_frm_wttablepage.prefab"
      };
    }

    /// <summary>
    /// Three .bytes files. The extension stays part of each path string.
    /// </summary>
    public static class table
    {
      public const string stagelineinfo_bytes = @"wordtable.seg/table/stagelineinfo.bytes";
      public const string wordtablechapter_bytes = @"wordtable.seg/table/wordtablechapter.bytes";
      public const string wordtableline_bytes = @"wordtable.seg/table/wordtableline.bytes";
      /// <summary>
      /// All three table paths in declaration order. Any code that reads the whole table group
      /// through this array sees no table that is missing here.
      /// </summary>
      public static readonly string[] all = new string[]{
        "wordtable.seg/table/stagelineinfo.bytes",
        "wordtable.seg/table/wordtablechapter.bytes",
        "wordtable.seg/table/wordtableline.bytes"
      };
    }

    /// <summary>
    /// Holds no direct paths, only the voice group (two paths, with `all`) and the bgm group (one
    /// path, none). No array at this level covers both.
    /// </summary>
    public static class audio
    {
      public static class voice
      {
        public const string vfx09002_ogg = @"wordtable.seg/audio/voice/vfx09002.ogg";
        public const string vszb00005_ogg = @"wordtable.seg/audio/voice/vszb00005.ogg";
        /// <summary>
        /// Both voice paths in declaration order.
        /// </summary>
        public static readonly string[] all = new string[]{
          "wordtable.seg/audio/voice/vfx09002.ogg",
          "wordtable.seg/audio/voice/vszb00005.ogg"
        };
      }

      /// <summary>
      /// Single bgm path with no `all` array.
      /// </summary>
      public static class bgm
      {
        public const string bgmcgzb001_ogg = @"wordtable.seg/audio/bgm/bgmcgzb001.ogg";
      }

    }

    /// <summary>
    /// Nests two more levels whose folder and file names are non-ASCII, while the member names are
    /// ASCII. The string value, not the identifier, carries the exact path, so edits must keep the
    /// characters in the literals unchanged.
    /// </summary>
    public static class ui
    {
      public static class _zhuan_shu_lian_xi
      {
        public static class _ti_ban
        {
          public const string _xie_zi__tu_biao_png = @"wordtable.seg/ui/专属练习/题板/写字-图标.png";
          public const string _ting_yin_bian_zi__tu_biao_png = @"wordtable.seg/ui/专属练习/题板/听音辨字-图标.png";
          public const string _kan_zi_bian_yin__tu_biao_png = @"wordtable.seg/ui/专属练习/题板/看字辨音-图标.png";
          public const string _zu_ci__tu_biao_png = @"wordtable.seg/ui/专属练习/题板/组词-图标.png";
          public const string _gen_du__tu_biao_png = @"wordtable.seg/ui/专属练习/题板/跟读-图标.png";
          public const string _zao_ju__tu_biao_png = @"wordtable.seg/ui/专属练习/题板/造句-图标.png";
          public const string _ti_xing_liu_bian_xing__wei_xuan_zhong_png = @"wordtable.seg/ui/专属练习/题板/题型六边形-未选中.png";
          public const string _ti_xing_liu_bian_xing__xuan_zhong_png = @"wordtable.seg/ui/专属练习/题板/题型六边形-选中.png";
          /// <summary>
          /// Eight entries in the same order as the eight constants above. The literals repeat the
          /// non-ASCII names exactly as they appear in the constants.
          /// </summary>
          public static readonly string[] all = new string[]{
            "wordtable.seg/ui/专属练习/题板/写字-图标.png",
            "wordtable.seg/ui/专属练习/题板/听音辨字-图标.png",
            "wordtable.seg/ui/专属练习/题板/看字辨音-图标.png",
            "wordtable.seg/ui/专属练习/题板/组词-图标.png",
            "wordtable.seg/ui/专属练习/题板/跟读-图标.png",
            "wordtable.seg/ui/专属练习/题板/造句-图标.png",
            "wordtable.seg/ui/专属练习/题板/题型六边形-未选中.png",
            "wordtable.seg/ui/专属练习/题板/题型六边形-选中.png"
          };
        }

      }

    }

  }

}
namespace Hotfix.ChineseCharacter.R.Main.UnitTesting
{
  /// <summary>
  /// Placed in the Main.UnitTesting namespace, with a scene path on the class and nested prefab and
  /// audio groups under "unittestingcatchgoblin.seg/".
  /// </summary>
  public static class unittestingcatchgoblin_seg
  {
    public const string unittestingcatchgoblin_unity = @"unittestingcatchgoblin.seg/unittestingcatchgoblin.unity";
    public static class prefab
    {
      public const string littlemonstercharacter_prefab = @"unittestingcatchgoblin.seg/prefab/littlemonstercharacter.prefab";
      /// <summary>
      /// The numbered variants are separate files, each with its own constant and its own place in
      /// `all`.
      /// </summary>
      public const string littlemonstercharacter2_prefab = @"unittestingcatchgoblin.seg/prefab/littlemonstercharacter2.prefab";
      public const string littlemonstercharacter3_prefab = @"unittestingcatchgoblin.seg/prefab/littlemonstercharacter3.prefab";
      /// <summary>
      /// Three prefab paths in declaration order.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingcatchgoblin.seg/prefab/littlemonstercharacter.prefab",
        "unittestingcatchgoblin.seg/prefab/littlemonstercharacter2.prefab",
        "unittestingcatchgoblin.seg/prefab/littlemonstercharacter3.prefab"
      };
    }

    /// <summary>
    /// Declares one path directly and nests sound and voice groups. Because this class has a single
    /// direct constant, it has no `all` array, so that path is in none of the arrays.
    /// </summary>
    public static class audio
    {
      public const string bgmcgcs017_ogg = @"unittestingcatchgoblin.seg/audio/bgmcgcs017.ogg";
      public static class sound
      {
        /// <summary>
        /// The numbered sound files are not contiguous: 018 to 026 follow one another, then 043 to
        /// 046. Thirteen constants in all.
        /// </summary>
        public const string sfxcgcs018_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs018.ogg";
        public const string sfxcgcs019_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs019.ogg";
        public const string sfxcgcs020_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs020.ogg";
        public const string sfxcgcs021_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs021.ogg";
        public const string sfxcgcs022_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs022.ogg";
        public const string sfxcgcs023_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs023.ogg";
        public const string sfxcgcs024_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs024.ogg";
        public const string sfxcgcs025_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs025.ogg";
        public const string sfxcgcs026_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs026.ogg";
        public const string sfxcgcs043_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs043.ogg";
        public const string sfxcgcs044_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs044.ogg";
        public const string sfxcgcs045_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs045.ogg";
        public const string sfxcgcs046_ogg = @"unittestingcatchgoblin.seg/audio/sound/sfxcgcs046.ogg";
        /// <summary>
        /// Thirteen entries, matching the constants above in the same order, gap included.
        /// </summary>
        public static readonly string[] all = new string[]{
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs018.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs019.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs020.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs021.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs022.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs023.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs024.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs025.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs026.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs043.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs044.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs045.ogg",
          "unittestingcatchgoblin.seg/audio/sound/sfxcgcs046.ogg"
        };
      }

      /// <summary>
      /// Single voice path with no `all` array.
      /// </summary>
      public static class voice
      {
        public const string vcs03001_ogg = @"unittestingcatchgoblin.seg/audio/voice/vcs03001.ogg";
      }

    }

  }

  /// <summary>
  /// Has no scene path. It groups prefab, audio, ui and texture paths under
  /// "unittestingcommon.seg/".
  /// </summary>
  public static class unittestingcommon_seg
  {
    public static class prefab
    {
      public const string arprogress_prefab = @"unittestingcommon.seg/prefab/arprogress.prefab";
      public const string loadingmask_prefab = @"unittestingcommon.seg/prefab/loadingmask.prefab";
      public const string progressbar_prefab = @"unittestingcommon.seg/prefab/progressbar.prefab";
      public const string progressbaritem_prefab = @"unittestingcommon.seg/prefab/progressbaritem.prefab";
      public const string ui_frm_unittest_prefab = @"unittestingcommon.seg/prefab/ui_frm_unittest.prefab";
      public const string ui_wnd_answerpanel_prefab = @"unittestingcommon.seg/prefab/ui_wnd_answerpanel.prefab";
      /// <summary>
      /// Six prefab paths in declaration order.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingcommon.seg/prefab/arprogress.prefab",
        "unittestingcommon.seg/prefab/loadingmask.prefab",
        "unittestingcommon.seg/prefab/progressbar.prefab",
        "unittestingcommon.seg/prefab/progressbaritem.prefab",
        "unittestingcommon.seg/prefab/ui_frm_unittest.prefab",
        "unittestingcommon.seg/prefab/ui_wnd_answerpanel.prefab"
      };
    }

    public static class audio
    {
      /// <summary>
      /// Seven sound paths. The last differs in prefix from the other six but is listed in `all`
      /// the same way.
      /// </summary>
      public static class sound
      {
        public const string sfxcgcs004_ogg = @"unittestingcommon.seg/audio/sound/sfxcgcs004.ogg";
        public const string sfxcgcs040_ogg = @"unittestingcommon.seg/audio/sound/sfxcgcs040.ogg";
        public const string sfxcgcs041_ogg = @"unittestingcommon.seg/audio/sound/sfxcgcs041.ogg";
        public const string sfxcgcs042_ogg = @"unittestingcommon.seg/audio/sound/sfxcgcs042.ogg";
        public const string sfxcgcs047_ogg = @"unittestingcommon.seg/audio/sound/sfxcgcs047.ogg";
        public const string sfxcgcs095_ogg = @"unittestingcommon.seg/audio/sound/sfxcgcs095.ogg";
        public const string sfxcgxzty020_ogg = @"unittestingcommon.seg/audio/sound/sfxcgxzty020.ogg";
        /// <summary>
        /// Seven entries in declaration order.
        /// </summary>
        public static readonly string[] all = new string[]{
          "unittestingcommon.seg/audio/sound/sfxcgcs004.ogg",
          "unittestingcommon.seg/audio/sound/sfxcgcs040.ogg",
          "unittestingcommon.seg/audio/sound/sfxcgcs041.ogg",
          "unittestingcommon.seg/audio/sound/sfxcgcs042.ogg",
          "unittestingcommon.seg/audio/sound/sfxcgcs047.ogg",
          "unittestingcommon.seg/audio/sound/sfxcgcs095.ogg",
          "unittestingcommon.seg/audio/sound/sfxcgxzty020.ogg"
        };
      }

      /// <summary>
      /// Six voice paths with mixed name prefixes, all under the same voice folder.
      /// </summary>
      public static class voice
      {
        public const string vboss01028_ogg = @"unittestingcommon.seg/audio/voice/vboss01028.ogg";
        public const string vboss01029_ogg = @"unittestingcommon.seg/audio/voice/vboss01029.ogg";
        public const string vcs04006_ogg = @"unittestingcommon.seg/audio/voice/vcs04006.ogg";
        public const string vcs05007_ogg = @"unittestingcommon.seg/audio/voice/vcs05007.ogg";
        public const string vfx02007_ogg = @"unittestingcommon.seg/audio/voice/vfx02007.ogg";
        public const string vfx08019_ogg = @"unittestingcommon.seg/audio/voice/vfx08019.ogg";
        /// <summary>
        /// Six voice entries, in the same order as the constants.
        /// </summary>
        public static readonly string[] all = new string[]{
          "unittestingcommon.seg/audio/voice/vboss01028.ogg",
          "unittestingcommon.seg/audio/voice/vboss01029.ogg",
          "unittestingcommon.seg/audio/voice/vcs04006.ogg",
          "unittestingcommon.seg/audio/voice/vcs05007.ogg",
          "unittestingcommon.seg/audio/voice/vfx02007.ogg",
          "unittestingcommon.seg/audio/voice/vfx08019.ogg"
        };
      }

    }

    /// <summary>
    /// Holds only the nested resui group; this level has no constants of its own.
    /// </summary>
    public static class ui
    {
      public static class resui
      {
        public const string _zheng_que_png = @"unittestingcommon.seg/ui/resui/正确.png";
        public const string _da_ti_jin_du_tiao__zheng_que_png = @"unittestingcommon.seg/ui/resui/答题进度条-正确.png";
        public const string _da_ti_jin_du_tiao__cuo_wu_png = @"unittestingcommon.seg/ui/resui/答题进度条-错误.png";
        public const string _cuo_wu_png = @"unittestingcommon.seg/ui/resui/错误.png";
        public const string _ti_mu_xuan_xiang__zheng_que_png = @"unittestingcommon.seg/ui/resui/题目选项-正确.png";
        public const string _ti_mu_xuan_xiang__cuo_wu_png = @"unittestingcommon.seg/ui/resui/题目选项-错误.png";
        /// <summary>
        /// Six image paths whose file names are non-ASCII, repeated exactly as in the constants and
        /// in the same order.
        /// </summary>
        public static readonly string[] all = new string[]{
          "unittestingcommon.seg/ui/resui/正确.png",
          "unittestingcommon.seg/ui/resui/答题进度条-正确.png",
          "unittestingcommon.seg/ui/resui/答题进度条-错误.png",
          "unittestingcommon.seg/ui/resui/错误.png",
          "unittestingcommon.seg/ui/resui/题目选项-正确.png",
          "unittestingcommon.seg/ui/resui/题目选项-错误.png"
        };
      }

    }

    /// <summary>
    /// Single texture path with no `all` array.
    /// </summary>
    public static class texture
    {
      /// <summary>
      /// The file name contains spaces, which the identifier turns into underscores. Code must pass
      /// the string value, since rebuilding a path from the member name would give the wrong file
      /// name.
      /// </summary>
      public const string draw_mask_brush_png = @"unittestingcommon.seg/texture/draw mask brush.png";
    }

  }

  /// <summary>
  /// Maps the folder "unittestingdriving#desert", whose '#' becomes '_' in the class name. The
  /// scene file inside repeats the folder name. Of the three '#' driving folders here, only this
  /// one also has a material group.
  /// </summary>
  public static class unittestingdriving_desert
  {
    /// <summary>
    /// The '#' stays in the path string. Only the identifier replaces it.
    /// </summary>
    public const string unittestingdriving_desert_unity = @"unittestingdriving#desert/unittestingdriving#desert.unity";
    public static class material
    {
      public const string _sha_mo_chang_jing__sha_mo_mat = @"unittestingdriving#desert/material/沙漠场景_沙漠.mat";
      public const string _sha_mo_chang_jing__sha_mo_di_duan_mat = @"unittestingdriving#desert/material/沙漠场景_沙漠低端.mat";
      /// <summary>
      /// Two material paths in declaration order.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingdriving#desert/material/沙漠场景_沙漠.mat",
        "unittestingdriving#desert/material/沙漠场景_沙漠低端.mat"
      };
    }

    /// <summary>
    /// The same four prefab file names appear in the firework and small classes, each under its own
    /// folder. The class chosen, not the file name, decides which folder's file is meant.
    /// </summary>
    public static class model
    {
      public const string delayloadmodel_prefab = @"unittestingdriving#desert/model/delayloadmodel.prefab";
      public const string endingpoint_prefab = @"unittestingdriving#desert/model/endingpoint.prefab";
      public const string pathpoints_prefab = @"unittestingdriving#desert/model/pathpoints.prefab";
      public const string startingpoint_prefab = @"unittestingdriving#desert/model/startingpoint.prefab";
      /// <summary>
      /// Four model paths in declaration order.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingdriving#desert/model/delayloadmodel.prefab",
        "unittestingdriving#desert/model/endingpoint.prefab",
        "unittestingdriving#desert/model/pathpoints.prefab",
        "unittestingdriving#desert/model/startingpoint.prefab"
      };
    }

    public static class animation
    {
      /// <summary>
      /// Single animation path whose file name ends in "_desert". It has no `all` array.
      /// </summary>
      public const string eff_ani_li_wu_he_guang_zhu_te_xiao_desert_anim = @"unittestingdriving#desert/animation/eff_ani礼物盒光柱特效_desert.anim";
    }

    public static class animator
    {
      /// <summary>
      /// A .playable path. The same file name sits under the firework and small folders, each in
      /// its own class.
      /// </summary>
      public const string _kai_che_ce_shi_kai_chang_playable = @"unittestingdriving#desert/animator/开车测试开场.playable";
    }

  }

  /// <summary>
  /// Same layout as the desert class — a scene, four model prefabs, one animation and one animator
  /// path — but with no material group.
  /// </summary>
  public static class unittestingdriving_firework
  {
    public const string unittestingdriving_firework_unity = @"unittestingdriving#firework/unittestingdriving#firework.unity";
    public static class model
    {
      public const string delayloadmodel_prefab = @"unittestingdriving#firework/model/delayloadmodel.prefab";
      public const string endingpoint_prefab = @"unittestingdriving#firework/model/endingpoint.prefab";
      public const string pathpoints_prefab = @"unittestingdriving#firework/model/pathpoints.prefab";
      public const string startingpoint_prefab = @"unittestingdriving#firework/model/startingpoint.prefab";
      /// <summary>
      /// Four model paths, parallel to the desert and small arrays except for the folder part.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingdriving#firework/model/delayloadmodel.prefab",
        "unittestingdriving#firework/model/endingpoint.prefab",
        "unittestingdriving#firework/model/pathpoints.prefab",
        "unittestingdriving#firework/model/startingpoint.prefab"
      };
    }

    public static class animation
    {
      public const string eff_ani_li_wu_he_guang_zhu_te_xiao_firework_anim = @"unittestingdriving#firework/animation/eff_ani礼物盒光柱特效_firework.anim";
    }

    public static class animator
    {
      /// <summary>
      /// Same .playable file name as the other two variants, here under the firework folder.
      /// </summary>
      public const string _kai_che_ce_shi_kai_chang_playable = @"unittestingdriving#firework/animator/开车测试开场.playable";
    }

  }

  /// <summary>
  /// Maps "unittestingdriving.seg/", which has no '#' suffix. It holds animation, prefab (with
  /// nested ui, options and questions), audio and camera model paths, but no scene constant.
  /// </summary>
  public static class unittestingdriving_seg
  {
    public static class animation
    {
      public const string _tai_yi__kai_li_wu7__dai_ji_anim = @"unittestingdriving.seg/animation/太一_开礼物7_待机.anim";
      public const string _tai_yi__kai_li_wu7__fei_xing_anim = @"unittestingdriving.seg/animation/太一_开礼物7_飞行.anim";
      public const string _tai_yi__tong_yong__dai_ji_anim = @"unittestingdriving.seg/animation/太一_通用_待机.anim";
      /// <summary>
      /// Three animation paths in declaration order.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingdriving.seg/animation/太一_开礼物7_待机.anim",
        "unittestingdriving.seg/animation/太一_开礼物7_飞行.anim",
        "unittestingdriving.seg/animation/太一_通用_待机.anim"
      };
    }

    public static class prefab
    {
      /// <summary>
      /// car.asset and car.prefab share a base name and differ only in extension. Each has its own
      /// constant and its own entry in `all`.
      /// </summary>
      public const string car_asset = @"unittestingdriving.seg/prefab/car.asset";
      public const string car_prefab = @"unittestingdriving.seg/prefab/car.prefab";
      public const string drivexiaodida_prefab = @"unittestingdriving.seg/prefab/drivexiaodida.prefab";
      public const string giftbox_asset = @"unittestingdriving.seg/prefab/giftbox.asset";
      public const string giftbox_prefab = @"unittestingdriving.seg/prefab/giftbox.prefab";
      public const string waybubble_prefab = @"unittestingdriving.seg/prefab/waybubble.prefab";
      /// <summary>
      /// Lists only the six paths declared directly in this class. The nested ui, options and
      /// questions paths live in their own arrays, so collecting every prefab path under this
      /// folder takes all four arrays.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingdriving.seg/prefab/car.asset",
        "unittestingdriving.seg/prefab/car.prefab",
        "unittestingdriving.seg/prefab/drivexiaodida.prefab",
        "unittestingdriving.seg/prefab/giftbox.asset",
        "unittestingdriving.seg/prefab/giftbox.prefab",
        "unittestingdriving.seg/prefab/waybubble.prefab"
      };
      /// <summary>
      /// Also pairs an .asset with a .prefab of the same base name, and keeps its own `all` that
      /// leaves out the two nested groups.
      /// </summary>
      public static class ui
      {
        public const string horn_prefab = @"unittestingdriving.seg/prefab/ui/horn.prefab";
        public const string ui_wnd_driving_asset = @"unittestingdriving.seg/prefab/ui/ui_wnd_driving.asset";
        public const string ui_wnd_driving_prefab = @"unittestingdriving.seg/prefab/ui/ui_wnd_driving.prefab";
        public const string ui_wnd_flash_prefab = @"unittestingdriving.seg/prefab/ui/ui_wnd_flash.prefab";
        /// <summary>
        /// Four ui paths in declaration order, with neither options nor questions entries.
        /// </summary>
        public static readonly string[] all = new string[]{
          "unittestingdriving.seg/prefab/ui/horn.prefab",
          "unittestingdriving.seg/prefab/ui/ui_wnd_driving.asset",
          "unittestingdriving.seg/prefab/ui/ui_wnd_driving.prefab",
          "unittestingdriving.seg/prefab/ui/ui_wnd_flash.prefab"
        };
        public static class options
        {
          public const string fouroptions_prefab = @"unittestingdriving.seg/prefab/ui/options/fouroptions.prefab";
          public const string trueorfalseoptions_prefab = @"unittestingdriving.seg/prefab/ui/options/trueorfalseoptions.prefab";
          /// <summary>
          /// Two options prefab paths in declaration order.
          /// </summary>
          public static readonly string[] all = new string[]{
            "unittestingdriving.seg/prefab/ui/options/fouroptions.prefab",
            "unittestingdriving.seg/prefab/ui/options/trueorfalseoptions.prefab"
          };
        }

        public static class questions
        {
          public const string characterimage_prefab = @"unittestingdriving.seg/prefab/ui/questions/characterimage.prefab";
          public const string charactervoice_prefab = @"unittestingdriving.seg/prefab/ui/questions/charactervoice.prefab";
          public const string charactervoicejudge_prefab = @"unittestingdriving.seg/prefab/ui/questions/charactervoicejudge.prefab";
          public const string sentencevoice_prefab = @"unittestingdriving.seg/prefab/ui/questions/sentencevoice.prefab";
          public const string termimage_prefab = @"unittestingdriving.seg/prefab/ui/questions/termimage.prefab";
          public const string termvoice_prefab = @"unittestingdriving.seg/prefab/ui/questions/termvoice.prefab";
          /// <summary>
          /// Six question prefab paths in declaration order.
          /// </summary>
          public static readonly string[] all = new string[]{
            "unittestingdriving.seg/prefab/ui/questions/characterimage.prefab",
            "unittestingdriving.seg/prefab/ui/questions/charactervoice.prefab",
            "unittestingdriving.seg/prefab/ui/questions/charactervoicejudge.prefab",
            "unittestingdriving.seg/prefab/ui/questions/sentencevoice.prefab",
            "unittestingdriving.seg/prefab/ui/questions/termimage.prefab",
            "unittestingdriving.seg/prefab/ui/questions/termvoice.prefab"
          };
        }

      }

    }

    public static class audio
    {
      /// <summary>
      /// Eighteen sound paths: 114, then 130 to 146 without a gap.
      /// </summary>
      public static class sound
      {
        public const string sfxcgcs114_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs114.ogg";
        public const string sfxcgcs130_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs130.ogg";
        public const string sfxcgcs131_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs131.ogg";
        public const string sfxcgcs132_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs132.ogg";
        public const string sfxcgcs133_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs133.ogg";
        public const string sfxcgcs134_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs134.ogg";
        public const string sfxcgcs135_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs135.ogg";
        public const string sfxcgcs136_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs136.ogg";
        public const string sfxcgcs137_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs137.ogg";
        public const string sfxcgcs138_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs138.ogg";
        public const string sfxcgcs139_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs139.ogg";
        public const string sfxcgcs140_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs140.ogg";
        public const string sfxcgcs141_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs141.ogg";
        public const string sfxcgcs142_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs142.ogg";
        public const string sfxcgcs143_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs143.ogg";
        public const string sfxcgcs144_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs144.ogg";
        public const string sfxcgcs145_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs145.ogg";
        public const string sfxcgcs146_ogg = @"unittestingdriving.seg/audio/sound/sfxcgcs146.ogg";
        /// <summary>
        /// Eighteen entries, matching the constants above in the same order.
        /// </summary>
        public static readonly string[] all = new string[]{
          "unittestingdriving.seg/audio/sound/sfxcgcs114.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs130.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs131.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs132.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs133.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs134.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs135.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs136.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs137.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs138.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs139.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs140.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs141.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs142.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs143.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs144.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs145.ogg",
          "unittestingdriving.seg/audio/sound/sfxcgcs146.ogg"
        };
      }

      /// <summary>
      /// Five voice paths numbered 07001 to 07005.
      /// </summary>
      public static class voice
      {
        public const string vcs07001_ogg = @"unittestingdriving.seg/audio/voice/vcs07001.ogg";
        public const string vcs07002_ogg = @"unittestingdriving.seg/audio/voice/vcs07002.ogg";
        public const string vcs07003_ogg = @"unittestingdriving.seg/audio/voice/vcs07003.ogg";
        public const string vcs07004_ogg = @"unittestingdriving.seg/audio/voice/vcs07004.ogg";
        public const string vcs07005_ogg = @"unittestingdriving.seg/audio/voice/vcs07005.ogg";
        /// <summary>
        /// Five voice entries in declaration order.
        /// </summary>
        public static readonly string[] all = new string[]{
          "unittestingdriving.seg/audio/voice/vcs07001.ogg",
          "unittestingdriving.seg/audio/voice/vcs07002.ogg",
          "unittestingdriving.seg/audio/voice/vcs07003.ogg",
          "unittestingdriving.seg/audio/voice/vcs07004.ogg",
          "unittestingdriving.seg/audio/voice/vcs07005.ogg"
        };
      }

      /// <summary>
      /// Single bgm path with no `all` array.
      /// </summary>
      public static class bgm
      {
        public const string bgmcgcs07001_ogg = @"unittestingdriving.seg/audio/bgm/bgmcgcs07001.ogg";
      }

    }

    /// <summary>
    /// Single camera prefab path with no `all` array.
    /// </summary>
    public static class model
    {
      public const string maincamera_prefab = @"unittestingdriving.seg/model/maincamera.prefab";
    }

  }

  /// <summary>
  /// Same shape as the firework class: a scene, four model prefabs, one animation and one animator,
  /// all under the "unittestingdriving#small" folder.
  /// </summary>
  public static class unittestingdriving_small
  {
    public const string unittestingdriving_small_unity = @"unittestingdriving#small/unittestingdriving#small.unity";
    public static class model
    {
      public const string delayloadmodel_prefab = @"unittestingdriving#small/model/delayloadmodel.prefab";
      public const string endingpoint_prefab = @"unittestingdriving#small/model/endingpoint.prefab";
      public const string pathpoints_prefab = @"unittestingdriving#small/model/pathpoints.prefab";
      public const string startingpoint_prefab = @"unittestingdriving#small/model/startingpoint.prefab";
      /// <summary>
      /// Four model paths, parallel to the desert and firework arrays apart from the folder.
      /// </summary>
      public static readonly string[] all = new string[]{
        "unittestingdriving#small/model/delayloadmodel.prefab",
        "unittestingdriving#small/model/endingpoint.prefab",
        "unittestingdriving#small/model/pathpoints.prefab",
        "unittestingdriving#small/model/startingpoint.prefab"
      };
    }

    public static class animation
    {
      /// <summary>
      /// Single animation path with the "_small" ending and no `all` array.
      /// </summary>
      public const string eff_ani_li_wu_he_guang_zhu_te_xiao_small_anim = @"unittestingdriving#small/animation/eff_ani礼物盒光柱特效_small.anim";
    }

    public static class animator
    {
      /// <summary>
      /// Same .playable file name as the desert and firework classes, under this folder.
      /// </summary>
      public const string _kai_che_ce_shi_kai_chang_playable = @"unittestingdriving#small/animator/开车测试开场.playable";
    }

  }

}
