/*
 * Mediator for story map 13: it passes its own name to the base, loads config 13 into the base
 * _proxy before base data setup, and sends this map's music after the base BGM step.
 */
using ILRuntime.Redstone;

//---------------自动配置，请勿删改 [开始]---------------
using static XPI.Scene;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using PureMVC.Interfaces;
using XPI;
using PureMVC.Patterns;
using PureMVC.Patterns.Command;
using PureMVC.Patterns.Mediator;
//---------------自动配置，请勿删改 [结束]---------------

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMap13SceneMediator : StoryMapBaseSceneMediator
    {
        /// <summary>
        /// Hides the base NAME so each map's mediator registers under its own PureMVC name.
        /// </summary>
        public new const string NAME = nameof(StoryMap13SceneMediator);
        private readonly SScene _sscene;

        public StoryMap13SceneMediator(object viewComponent, SScene scene)
            : base(NAME, viewComponent)
        {
            llh = viewComponent as StoryMap13SceneView;
            _sscene = scene;
        }
       
        public override void OnInitData()
        {
            _proxy.InitConfig(13);
            base.OnInitData();
        }
        /// <summary>
        /// The clip path also appears in StoryMap19's mediator; BgmAudioType.MapScene travels as
        /// the third argument.
        /// </summary>
        protected override void PlayBgm()
        {
            base.PlayBgm();
            //播放背景音乐
            SendNotification("audioplaymanagercmds_play_bgm", "_com#storymap/audio/bgm/bgmcgdt01009.ogg", BgmAudioType.MapScene);
        }
    }
}
