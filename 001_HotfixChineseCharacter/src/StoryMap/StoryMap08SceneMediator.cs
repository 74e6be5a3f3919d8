/*
 * Mediator for story map 8: picks proxy config 8 before base data init, and plays this map's
 * background track after the base BGM step.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap08SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap08SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap08SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap08SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Loads map 8's configuration ahead of the base initialization.
            _proxy.InitConfig(8);
            base.OnInitData();
        }
        
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // Sends the track path followed by the MapScene audio type.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01010.ogg", BgmAudioType.MapScene });
        }
    }
}
