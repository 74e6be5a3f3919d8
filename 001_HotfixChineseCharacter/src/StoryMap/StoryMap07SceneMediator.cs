/*
 * Mediator for story map 7: selects config 7 on the shared proxy before the base data init, and
 * after the base BGM step sends this map's track request.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap07SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap07SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap07SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap07SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Config 7 is set before base.OnInitData is called.
            _proxy.InitConfig(7);
            base.OnInitData();
        }
        
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // The two-element payload is the track path and the MapScene audio type.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "_com#storymap/audio/bgm/bgmcgdt01009.ogg", BgmAudioType.MapScene });
        }
    }
}
