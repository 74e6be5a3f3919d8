/*
 * Mediator for story map 29: it keeps the view and scene it was built with, loads config 29 into
 * the proxy ahead of base data setup, and adds this map's music after base playback.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap29Scene》场景Mediator类
    /// </summary>
    public class StoryMap29SceneMediator : StoryMapBaseSceneMediator
    {
        new public const string NAME = "StoryMap29SceneMediator";

        readonly SScene _sscene;

        public StoryMap29SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The cast yields null if the view component is not a StoryMap29SceneView.
            llh = viewComponent as StoryMap29SceneView;
            _sscene = scene;
        }
        public override void OnInitData()
        {
            // Runs before base.OnInitData, so config 29 is already loaded when base setup runs.
            _proxy.InitConfig(29);
            base.OnInitData();
        }

        protected override void PlayBgm()
        {
            base.PlayBgm();
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg", BgmAudioType.MapScene });
        }
    }
}
