/*
 * Mediator for story map 27: it keeps the view and scene it was built with, loads config 27 into
 * the proxy ahead of base data setup, and adds this map's music after base playback.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap27Scene》场景Mediator类
    /// </summary>
    public class StoryMap27SceneMediator : StoryMapBaseSceneMediator
    {
        new public const string NAME = "StoryMap27SceneMediator";

        readonly SScene _sscene;

        public StoryMap27SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The cast yields null if the view component is not a StoryMap27SceneView.
            llh = viewComponent as StoryMap27SceneView;
            _sscene = scene;
        }
        public override void OnInitData()
        {
            // Runs before base.OnInitData, so config 27 is already loaded when base setup runs.
            _proxy.InitConfig(27);
            base.OnInitData();
        }

        protected override void PlayBgm()
        {
            base.PlayBgm();
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01011.ogg", BgmAudioType.MapScene });
        }
    }
}
