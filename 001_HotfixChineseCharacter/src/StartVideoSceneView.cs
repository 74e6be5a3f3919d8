/*
 * Finds the start-video scene's objects by hierarchy path and creates the mediator for them. The
 * constructor runs InitFinder before InitMediator. This fills the skip-window, screen-mask and
 * video-player properties before the mediator that reads them is created and registered.
 */
using UnityEngine;
using UnityEngine.Video;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter
{
    public class StartVideoSceneView : SceneView
    {
        public const string AB = "startvideo.seg/startvideo.unity";
        public GameObject UI_Frm_VideoSkip { get; private set; }
        public GameObject UI_Frm_ScreenMask { get; private set; }
        public GameObject Video_Player { get; private set; }
        public VideoPlayer Video_Player_VideoPlayer { get; private set; }
        
        public StartVideoSceneView(SScene scene)
        {
            InitFinder();
            InitMediator(scene);
        }

        protected override void InitMediator(SScene scene)
        {
            var mediator = new StartVideoSceneMediator(this, scene);
            PureMVCUtil.InitSceneMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            UI_Frm_VideoSkip = BaseView.FindObject("UI_Root/Container/WindowLayer/UI_Frm_VideoSkip");
            UI_Frm_ScreenMask = BaseView.FindObject("UI_Root/Container/SystemLayer/UI_Frm_ScreenMask");
            Video_Player = BaseView.FindObject("Video Player");
            // Requires the scene to contain an object named "Video Player" that carries a
            // VideoPlayer component.
            Video_Player_VideoPlayer = Video_Player.GetComponent<VideoPlayer>();
        }
    }
}
