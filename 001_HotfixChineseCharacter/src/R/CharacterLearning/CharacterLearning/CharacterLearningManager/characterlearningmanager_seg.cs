/*
 * Maps the asset file paths of three segments into nested static classes of string constants, so
 * callers can name a scene, prefab or sound clip through a checked identifier instead of a typed
 * path. Each path is relative and starts with its segment folder ending in ".seg", followed by the
 * subfolders that the nested class names mirror. Groups holding several files also expose an all
 * array, which repeats each constant's literal in declaration order so a whole group can be handed
 * at once to code that takes a list of paths. Nothing here loads, checks or caches the files; the
 * classes only hold values.
 */
using UnityEngine;
using App.Main;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Babybus.CodingTools;
using Babybus.Evo.Caching;
using Babybus.Evo.ScreenAdapter;
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.CharacterLearningManager
{
    /// <summary>
    /// Paths inside the characterlearningmanager segment: one scene at its root and a group of
    /// three prefabs.
    /// </summary>
    public static class characterlearningmanager_seg
    {
        /// <summary>
        /// The scene path sits outside the prefab class, so it is not part of prefab.all; a caller
        /// collecting everything in this segment has to add it separately.
        /// </summary>
        public const string characterlearningmanager_unity = "characterlearningmanager.seg/characterlearningmanager.unity";
        /// <summary>
        /// The nested class name matches the folder inside the path, so every constant in it starts
        /// with characterlearningmanager.seg/prefab/.
        /// </summary>
        public static class prefab
        {
            /// <summary>
            /// Being const, each value is copied into the code that uses it at compile time, so a
            /// changed path reaches callers in other assemblies only after they are rebuilt.
            /// </summary>
            public const string characterprogressitem_prefab = "characterlearningmanager.seg/prefab/characterprogressitem.prefab";
            public const string ui_frm_characterprogressbar_prefab = "characterlearningmanager.seg/prefab/ui_frm_characterprogressbar.prefab";
            public const string ui_frm_stepprogressbar_prefab = "characterlearningmanager.seg/prefab/ui_frm_stepprogressbar.prefab";
            /// <summary>
            /// Repeats the three literals above rather than referring to the constants, so renaming
            /// or moving a prefab means editing both the constant and this entry. readonly fixes
            /// only the array reference; its elements can still be overwritten by any caller, and
            /// the change would then be seen by every later reader.
            /// </summary>
            public static readonly string[] all = { "characterlearningmanager.seg/prefab/characterprogressitem.prefab", "characterlearningmanager.seg/prefab/ui_frm_characterprogressbar.prefab", "characterlearningmanager.seg/prefab/ui_frm_stepprogressbar.prefab" };
        }
    }
}
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.CharacterLearningManager
{
    /// <summary>
    /// Same layout as the class above but for the premium segment: a scene at the root and four
    /// prefabs.
    /// </summary>
    public static class characterlearningpremiummanager_seg
    {
        public const string characterlearningpremiummanager_unity = "characterlearningpremiummanager.seg/characterlearningpremiummanager.unity";
        public static class prefab
        {
            public const string premiumbook_prefab = "characterlearningpremiummanager.seg/prefab/premiumbook.prefab";
            public const string premiumcharacterprogressitem_prefab = "characterlearningpremiummanager.seg/prefab/premiumcharacterprogressitem.prefab";
            public const string ui_frm_premiumcharacterprogressbar_prefab = "characterlearningpremiummanager.seg/prefab/ui_frm_premiumcharacterprogressbar.prefab";
            public const string ui_wnd_stepprogresspremiumbar_prefab = "characterlearningpremiummanager.seg/prefab/ui_wnd_stepprogresspremiumbar.prefab";
            /// <summary>
            /// Holds all four premium prefab paths in the same order as the constants; the scene
            /// path above is again left out.
            /// </summary>
            public static readonly string[] all = { "characterlearningpremiummanager.seg/prefab/premiumbook.prefab", "characterlearningpremiummanager.seg/prefab/premiumcharacterprogressitem.prefab", "characterlearningpremiummanager.seg/prefab/ui_frm_premiumcharacterprogressbar.prefab", "characterlearningpremiummanager.seg/prefab/ui_wnd_stepprogresspremiumbar.prefab" };
        }
    }
}
namespace Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.CharacterLearningManager
{
    /// <summary>
    /// Shared assets under the globalassets segment; unlike the two classes above it has no scene
    /// path, only prefab and audio groups.
    /// </summary>
    public static class globalassets_seg
    {
        public static class prefab
        {
            public const string creatcharactertexture_prefab = "globalassets.seg/prefab/creatcharactertexture.prefab";
            public const string ui_wnd_competitionbar_prefab = "globalassets.seg/prefab/ui_wnd_competitionbar.prefab";
            public const string ui_wnd_confirmmark_prefab = "globalassets.seg/prefab/ui_wnd_confirmmark.prefab";
            public const string ui_wnd_cursorprogressbar_prefab = "globalassets.seg/prefab/ui_wnd_cursorprogressbar.prefab";
            public const string ui_wnd_doublecompetitionbar_prefab = "globalassets.seg/prefab/ui_wnd_doublecompetitionbar.prefab";
            public const string ui_wnd_horizontalfillbar_prefab = "globalassets.seg/prefab/ui_wnd_horizontalfillbar.prefab";
            public const string ui_wnd_normalbar_prefab = "globalassets.seg/prefab/ui_wnd_normalbar.prefab";
            public const string ui_wnd_normalbarwithouticon_prefab = "globalassets.seg/prefab/ui_wnd_normalbarwithouticon.prefab";
            /// <summary>
            /// Lists only the eight prefabs declared directly in this class. The three effect
            /// prefabs in the nested class below are not included, so a caller wanting every prefab
            /// in the segment has to combine this array with progressbareffectobjs.all.
            /// </summary>
            public static readonly string[] all = { "globalassets.seg/prefab/creatcharactertexture.prefab", "globalassets.seg/prefab/ui_wnd_competitionbar.prefab", "globalassets.seg/prefab/ui_wnd_confirmmark.prefab", "globalassets.seg/prefab/ui_wnd_cursorprogressbar.prefab", "globalassets.seg/prefab/ui_wnd_doublecompetitionbar.prefab", "globalassets.seg/prefab/ui_wnd_horizontalfillbar.prefab", "globalassets.seg/prefab/ui_wnd_normalbar.prefab", "globalassets.seg/prefab/ui_wnd_normalbarwithouticon.prefab" };
            /// <summary>
            /// Subfolder group whose paths carry one more folder level, progressbareffectobjs, with
            /// its own all array kept apart from the parent's.
            /// </summary>
            public static class progressbareffectobjs
            {
                public const string progressbarreactioneffectobj01_prefab = "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj01.prefab";
                public const string progressbarreactioneffectobj02_prefab = "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj02.prefab";
                public const string progressbarreactioneffectobj03_prefab = "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj03.prefab";
                /// <summary>
                /// Three entries, numbered 01 to 03 without gaps, so index i holds number i+1; for
                /// example, index 2 is progressbarreactioneffectobj03.
                /// </summary>
                public static readonly string[] all = { "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj01.prefab", "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj02.prefab", "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj03.prefab" };
            }
        }
        /// <summary>
        /// Audio paths nest two levels, audio then sound, matching the folder path that the
        /// constants hold.
        /// </summary>
        public static class audio
        {
            public static class sound
            {
                public const string sfxcgty01002_ogg = "globalassets.seg/audio/sound/sfxcgty01002.ogg";
                public const string sfxcgty01004_ogg = "globalassets.seg/audio/sound/sfxcgty01004.ogg";
                public const string sfxcgty01006_ogg = "globalassets.seg/audio/sound/sfxcgty01006.ogg";
                public const string sfxcgty01007_ogg = "globalassets.seg/audio/sound/sfxcgty01007.ogg";
                public const string sfxcgty01008_ogg = "globalassets.seg/audio/sound/sfxcgty01008.ogg";
                public const string sfxcgty01009_ogg = "globalassets.seg/audio/sound/sfxcgty01009.ogg";
                public const string sfxcgty01010_ogg = "globalassets.seg/audio/sound/sfxcgty01010.ogg";
                public const string sfxcgty01012_ogg = "globalassets.seg/audio/sound/sfxcgty01012.ogg";
                public const string sfxcgty01013_ogg = "globalassets.seg/audio/sound/sfxcgty01013.ogg";
                public const string sfxcgty01014_ogg = "globalassets.seg/audio/sound/sfxcgty01014.ogg";
                public const string sfxcgty01015_ogg = "globalassets.seg/audio/sound/sfxcgty01015.ogg";
                public const string sfxcgty01017_ogg = "globalassets.seg/audio/sound/sfxcgty01017.ogg";
                public const string sfxcgty01018_ogg = "globalassets.seg/audio/sound/sfxcgty01018.ogg";
                public const string sfxcgty01019_ogg = "globalassets.seg/audio/sound/sfxcgty01019.ogg";
                public const string sfxcgty01041_ogg = "globalassets.seg/audio/sound/sfxcgty01041.ogg";
                public const string sfxcgty01045_ogg = "globalassets.seg/audio/sound/sfxcgty01045.ogg";
                public const string sfxcgxzty017_ogg = "globalassets.seg/audio/sound/sfxcgxzty017.ogg";
                public const string sfxcgxzty019_ogg = "globalassets.seg/audio/sound/sfxcgxzty019.ogg";
                public const string sfxcgxzty021_ogg = "globalassets.seg/audio/sound/sfxcgxzty021.ogg";
                public const string sfxcgxzty023_ogg = "globalassets.seg/audio/sound/sfxcgxzty023.ogg";
                public const string sfxcgxzty024_ogg = "globalassets.seg/audio/sound/sfxcgxzty024.ogg";
                public const string sfxcgxzty025_ogg = "globalassets.seg/audio/sound/sfxcgxzty025.ogg";
                public const string sfxcgxzty026_ogg = "globalassets.seg/audio/sound/sfxcgxzty026.ogg";
                public const string sfxcgxzty029_ogg = "globalassets.seg/audio/sound/sfxcgxzty029.ogg";
                public const string sfxcgxzty150_ogg = "globalassets.seg/audio/sound/sfxcgxzty150.ogg";
                /// <summary>
                /// Twenty-five entries, one per constant above and in the same order. The numbers
                /// in the file names have gaps, so an array index does not match a file number:
                /// index 0 is sfxcgty01002 and index 1 is sfxcgty01004. The second series starts at
                /// index 16 with sfxcgxzty017.
                /// </summary>
                public static readonly string[] all = { "globalassets.seg/audio/sound/sfxcgty01002.ogg", "globalassets.seg/audio/sound/sfxcgty01004.ogg", "globalassets.seg/audio/sound/sfxcgty01006.ogg", "globalassets.seg/audio/sound/sfxcgty01007.ogg", "globalassets.seg/audio/sound/sfxcgty01008.ogg", "globalassets.seg/audio/sound/sfxcgty01009.ogg", "globalassets.seg/audio/sound/sfxcgty01010.ogg", "globalassets.seg/audio/sound/sfxcgty01012.ogg", "globalassets.seg/audio/sound/sfxcgty01013.ogg", "globalassets.seg/audio/sound/sfxcgty01014.ogg", "globalassets.seg/audio/sound/sfxcgty01015.ogg", "globalassets.seg/audio/sound/sfxcgty01017.ogg", "globalassets.seg/audio/sound/sfxcgty01018.ogg", "globalassets.seg/audio/sound/sfxcgty01019.ogg", "globalassets.seg/audio/sound/sfxcgty01041.ogg", "globalassets.seg/audio/sound/sfxcgty01045.ogg", "globalassets.seg/audio/sound/sfxcgxzty017.ogg", "globalassets.seg/audio/sound/sfxcgxzty019.ogg", "globalassets.seg/audio/sound/sfxcgxzty021.ogg", "globalassets.seg/audio/sound/sfxcgxzty023.ogg", "globalassets.seg/audio/sound/sfxcgxzty024.ogg", "globalassets.seg/audio/sound/sfxcgxzty025.ogg", "globalassets.seg/audio/sound/sfxcgxzty026.ogg", "globalassets.seg/audio/sound/sfxcgxzty029.ogg", "globalassets.seg/audio/sound/sfxcgxzty150.ogg" };
            }
        }
    }
}
