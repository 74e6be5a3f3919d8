/*
 * Mediator for story map 10: sets proxy config 10 before base data init, and requests this map's
 * background track after the base BGM step.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap10SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap10SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap10SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap10SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Passing 10 chooses this map's configuration before the base step.
            _proxy.InitConfig(10);
            base.OnInitData();
        }
        
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // The payload holds the track path and then the MapScene audio type.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01012.ogg", BgmAudioType.MapScene });
        }
    }
}
