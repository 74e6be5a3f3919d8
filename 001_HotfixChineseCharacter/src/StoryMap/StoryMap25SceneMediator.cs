/*
 * Mediator for story map 25: it keeps its view and scene, loads config 25 into the proxy ahead of
 * base data setup, and adds this map's music after base playback.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap25Scene》场景Mediator类
    /// </summary>
    public class StoryMap25SceneMediator : StoryMapBaseSceneMediator
    {
        new public const string NAME = "StoryMap25SceneMediator";

        readonly SScene _sscene;

        public StoryMap25SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The cast yields null if the view component is not a StoryMap25SceneView.
            llh = viewComponent as StoryMap25SceneView;
            _sscene = scene;
        }
        public override void OnInitData()
        {
            // Runs before base.OnInitData, so config 25 is already loaded when base setup runs.
            _proxy.InitConfig(25);
            base.OnInitData();
        }

        protected override void PlayBgm()
        {
            base.PlayBgm();
            // Unlike the neighbouring maps, this track path sits under "_com#storymap", not
            // storymapaddition.seg.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "_com#storymap/audio/bgm/bgmcgdt01009.ogg", BgmAudioType.MapScene });
        }
    }
}
