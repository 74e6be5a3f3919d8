/*
 * Mediator for story map 3: sets proxy config 3 before base data init, and plays this map's
 * background track once the base BGM step has run.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap03SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap03SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap03SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap03SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Config 3 is chosen before base.OnInitData runs.
            _proxy.InitConfig(3);
            base.OnInitData();
        }
        
        protected override async void PlayBgm()
        {
            base.PlayBgm();
            // Sends the track path and MapScene audio type as a two-element payload.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01011.ogg", BgmAudioType.MapScene });
        }
    }
}
