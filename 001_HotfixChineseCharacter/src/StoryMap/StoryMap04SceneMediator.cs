/*
 * Mediator for story map 4: picks config 4 on the shared proxy ahead of the base data init, and
 * after the base BGM step asks for this map's track.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap04SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap04SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap04SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap04SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Selects map 4's configuration before the base initialization step.
            _proxy.InitConfig(4);
            base.OnInitData();
        }
        
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // Payload order is track path, then the MapScene audio type.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01012.ogg", BgmAudioType.MapScene });
        }
    }
}
