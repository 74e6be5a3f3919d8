/*
 * Mediator for story map 2: loads config 2 on the shared proxy before the base data init, and
 * after the base BGM step requests this map's track.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap02SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap02SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap02SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap02SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // The map number passed here selects which map's configuration the proxy loads.
            _proxy.InitConfig(2);
            base.OnInitData();
        }
        
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // The payload holds the track path followed by the MapScene audio type.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01042.ogg", BgmAudioType.MapScene });
        }
    }
}
