/*
 * Mediator for story map 24: it keeps the view and scene it was built with, loads config 24 into
 * the proxy ahead of base data setup, and adds this map's music after base playback.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap24Scene》场景Mediator类
    /// </summary>
    public class StoryMap24SceneMediator : StoryMapBaseSceneMediator
    {
        new public const string NAME = "StoryMap24SceneMediator";

        readonly SScene _sscene;

        public StoryMap24SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The cast yields null if the view component is not a StoryMap24SceneView.
            llh = viewComponent as StoryMap24SceneView;
            _sscene = scene;
        }
        public override void OnInitData()
        {
            // Runs before base.OnInitData, so config 24 is already loaded when base setup runs.
            _proxy.InitConfig(24);
            base.OnInitData();
        }

        protected override void PlayBgm()
        {
            base.PlayBgm();
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01014.ogg", BgmAudioType.MapScene });
        }
    }
}
