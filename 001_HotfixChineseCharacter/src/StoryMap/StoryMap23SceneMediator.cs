/*
 * Mediator for story map 23: it keeps the view and scene it was built with, loads config 23 into
 * the proxy ahead of base data setup, and adds this map's music after base playback.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap23Scene》场景Mediator类
    /// </summary>
    public class StoryMap23SceneMediator : StoryMapBaseSceneMediator
    {
        new public const string NAME = "StoryMap23SceneMediator";

        readonly SScene _sscene;

        public StoryMap23SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The cast yields null if the view component is not a StoryMap23SceneView.
            llh = viewComponent as StoryMap23SceneView;
            _sscene = scene;
        }
        public override void OnInitData()
        {
            // Runs before base.OnInitData, so config 23 is already loaded when base setup runs.
            _proxy.InitConfig(23);
            base.OnInitData();
        }

        protected override void PlayBgm()
        {
            base.PlayBgm();
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg", BgmAudioType.MapScene });
        }
    }
}
