/*
 * Mediator for story map 5: selects proxy config 5 during data init, before the base step, and
 * plays this map's background track after the base BGM step.
 */
using static XPI.Scene;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap05SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap05SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap05SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap05SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            // Config 5 is loaded before the base data initialization.
            _proxy.InitConfig(5);
            base.OnInitData();
        }
        
        protected override void PlayBgm()
        {
            base.PlayBgm();
            // The array carries the track path first and the MapScene audio type second.
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg", BgmAudioType.MapScene });
        }
    }
}
