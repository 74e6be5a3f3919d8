/*
 * Mediator for story map 30: it keeps the view and scene it was built with, loads config 30 into
 * the proxy ahead of base data setup, and adds this map's music after base playback.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 《StoryMap30Scene》场景Mediator类
    /// </summary>
    public class StoryMap30SceneMediator : StoryMapBaseSceneMediator
    {
        new public const string NAME = "StoryMap30SceneMediator";

        /// <summary>
        /// Typed handle on the owning view, held in its own field; it is null if the view component
        /// is not a StoryMap30SceneView.
        /// </summary>
        readonly StoryMap30SceneView _view;
        readonly SScene _sscene;

        public StoryMap30SceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as StoryMap30SceneView;
            _sscene = scene;
        }
        public override void OnInitData()
        {
            // Runs before base.OnInitData, so config 30 is already loaded when base setup runs.
            _proxy.InitConfig(30);
            base.OnInitData();
        }

        protected override void PlayBgm()
        {
            base.PlayBgm();
            SendNotification("audioplaymanagercmds_play_bgm", new object[] { "storymapaddition.seg/audio/bgm/bgmcgdt01013.ogg", BgmAudioType.MapScene });
        }
    }
}
