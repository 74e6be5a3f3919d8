// Stand-in for the platform's scene service (XPI.Scene): the switch-animation contract and state.
// Also the scene tags and the back history.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace XPI
{
    public static partial class Scene
    {
        /// <summary>The switch awaits the four phases in order around the scene load.</summary>
        public interface ISwitchSceneAnimation
        {
            /// <summary>From the current scene to the loading screen.</summary>
            Task CurrentToLoadingPhase();
            /// <summary>The loading screen is up; the old scene can go.</summary>
            Task LoadingPhaseComplete();
            /// <summary>From the loading screen to the target scene.</summary>
            Task LoadingToTargetPhase();
            /// <summary>The target scene is shown.</summary>
            Task TargetPhaseComplete();
        }

        public enum Tag
        {
            None,
            WhiteStyle,
            WINDOW,

            // The other tags the scenes carry.
            AgeReading,
            BackgroundLeft,
            Battle,
            ChineseCharacter,
            ChineseCharacterLearning,
            ChineseCharacterTopic,
            ChineseCharacter_HomelandSuperMarket,
            Common,
            CommonChineseCharacter,
            ConnectingCourses,
            Const,
            Default,
            Fantasy,
            First,
            Fixed,
            Game,
            Gameplay,
            Homeland,
            HomelandMainLand,
            HomelandPark,
            HomelandSpriteHouse,
            Hotfix,
            INITIAL,
            Landscape,
            Login,
            Main,
            MainScene,
            Matching,
            Misc,
            Module,
            MultiGame,
            NONE,
            Normal,
            Null,
            Other,
            Persistent,
            Room,
            STORY,
            STORYMAP,
            Scene,
            Single,
            SpriteTrain,
            SpriteTrainGenerateThing,
            SpriteTrainHideSeek,
            StartVideo,
            StoryMap,
            Sync,
            Train,
            TrainModuleScene,
            Transit,
            UI,
            UIScene,
            Unallowable,
            VehicleWelcome,
            VehicleWorld,
            Welcome,
            WordTable,
            WorldMap,
        }

        public enum LoadFrom
        {
            Bundle,
            SegmentCatlog,
            AssetBundle = Bundle,
            AB = Bundle,
            Assets,
            BabyBus,
            Dependency,
            Local,
        }

        /// <summary>The scenes visited, newest last, for the back key.</summary>
        public static class GoBackManager
        {
            static readonly List<(string key, LoadFrom from, Tag tag)> _history = new List<(string, LoadFrom, Tag)>();

            public static void Clear() => _history.Clear();

            public static void SetCurrentScene(string key, LoadFrom from, Tag tag)
            {
                _history.Add((key, from, tag));
            }

            /// <summary>The key of the newest entry with that tag, or null.</summary>
            public static string Peek(Tag tag)
            {
                for (var i = _history.Count - 1; i >= 0; i--)
                {
                    if (_history[i].tag == tag)
                    {
                        return _history[i].key;
                    }
                }
                return null;
            }
        }

        static Tag _currentTag;
        static int _session;

        /// <summary>Used by a switch that is given no animation.</summary>
        public static ISwitchSceneAnimation DefaultSwitchSceneAnimation { get; set; }

        /// <summary>True while a switch runs.</summary>
        public static bool HasSession { get; private set; }

        /// <summary>True while a switch runs.</summary>
        public static bool IsSwitching => HasSession;

        public static void TagCurrentScene(Tag tag)
        {
            _currentTag = tag;
        }

        /// <summary>Ends the running switch's session at once, so a new switch can start.</summary>
        public static void ForceClear()
        {
            _session++;
            HasSession = false;
        }
    }
}
