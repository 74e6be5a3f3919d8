/*
 * Mediator for story map 1: selects config 1 on the shared proxy during data init, adds two
 * command bindings to the base set, and starts this map's background track after the base BGM
 * step.
 */
using static XPI.Scene;
using System.Collections.Generic;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap01SceneMediator : StoryMapBaseSceneMediator
    {
        public new const string NAME = nameof(StoryMap01SceneMediator);
        private readonly SScene _sscene;
        
        public StoryMap01SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            // The as cast yields null if the view is not a StoryMap01SceneView.
            llh = viewComponent as StoryMap01SceneView;
            _sscene = scene;
        }

        public override void OnInitData()
        {
            _proxy.InitConfig(1);
            base.OnInitData();
        }
        
        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            var commandTypes  = base.RegisterCommandTypes();
            // Indexer assignment adds or overwrites, so a key already in the base set is replaced
            // instead of throwing.
            commandTypes["storymapcmds_guide_click_first_checkpoint"] = typeof(GuideClickFirstCheckpointCmd);
            commandTypes["awardencouragementcmds_show_award_encouragement"] = typeof(ShowAwardEncouragementCmd);
            return commandTypes;
        }
        
        protected override void PlayBgm()
        {
            base.PlayBgm();
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "_com#storymap/audio/bgm/bgmcgdt01009.ogg", BgmAudioType.MapScene });
        }
    }
}
