/*
 * Mediator for story map 26: it keeps the view and scene it was built with, loads config 26 into
 * the proxy ahead of base data setup, and adds this map's music after base playback.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap26Scene》场景Mediator类
    /// </summary>
    public class StoryMap26SceneMediator : StoryMapBaseSceneMediator
    {
        new public const string NAME = "StoryMap26SceneMediator";

        readonly SScene _sscene;

        public StoryMap26SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The cast yields null if the view component is not a StoryMap26SceneView.
            llh = viewComponent as StoryMap26SceneView;
            _sscene = scene;
        }
        public override void OnInitData()
        {
            // Runs before base.OnInitData, so config 26 is already loaded when base setup runs.
            _proxy.InitConfig(26);
            base.OnInitData();
        }

        protected override void PlayBgm()
        {
            base.PlayBgm();
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01010.ogg", BgmAudioType.MapScene });
        }
    }
}
