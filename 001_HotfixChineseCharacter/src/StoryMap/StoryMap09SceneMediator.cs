/*
 * Mediator for story map 9: loads config 9 on the shared proxy before the base data init, and
 * after the base BGM step requests this map's track.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap09SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap09SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap09SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap09SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Config 9 is selected before the base data init runs.
            _proxy.InitConfig(9);
            base.OnInitData();
        }
        
        protected override async void PlayBgm()
        {
            base.PlayBgm();
            // Payload order is the track path, then the MapScene audio type.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01011.ogg", BgmAudioType.MapScene });
        }
    }
}
