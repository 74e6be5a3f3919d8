/*
 * Mediates the start-video scene. It records whether this is the first opening, picks a playback
 * path, and turns any finish notice into the closing analytics event followed by the map-opening
 * command. On the first run it flips the saved hasVideoPlayComplete flag, so later launches report
 * as repeats. When IsHarmony or IsPreinstall is true, playback goes through
 * NativeVideoPlayerWidget on the scene's Video Player object. Otherwise that object is hidden and
 * the FrmDisplayUGUI window is shown. AppCmd.SKIP is forwarded to the native widget only when one
 * exists.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine.Video;

namespace Hotfix.ChineseCharacter
{
    public class StartVideoSceneMediator : SceneMediator
    {
        public const string NAME = "StartVideoSceneMediator";
        private readonly StartVideoSceneView _view;
        private readonly SScene _sscene;
        private StroageKeyProxy _stroageKey;
        private SharjahEventProxy _sharjahEventProxy;
        private NativeVideoPlayerWidget _videoPlayerWidget;
        private bool _isFirstPlay;

        public StartVideoSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as StartVideoSceneView;
            _sscene = scene;
        }

        public override void ManualBindUI()
        {
            // Binds the skip window and the screen-mask window found by the view to their view
            // types and UI ids.
            UIManager.BindUI(_view.UI_Frm_VideoSkip.transform, typeof(UI_Frm_VideoSkipView), Main.UIs.FrmVideoSkip);
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), Main.UIs.FrmScreenMask);
        }


        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(StartVideoCmds.LOAD_NEXT_SCENE);
            notices.Add(AppCmd.SKIP);
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case StartVideoCmds.LOAD_NEXT_SCENE:
                    // args[0] is the int finish code sent by PlayEnd or SkipOnClick of either
                    // player.
                    EnterNextScene((int)args[0]);
                    break;

                case AppCmd.SKIP:
                    // Null on the window path, where UI_Frm_DisplayUGUIMediator handles SKIP
                    // itself.
                    _videoPlayerWidget?.SkipOnClick();
                    break;
            }
        }

        public override void OnInitData()
        {
            _stroageKey = AppCore.Facade.GetProxy<StroageKeyProxy>(StroageKeyProxy.NAME);
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
            //第一次
            if (AppCore.DataSave.BoolValue[_stroageKey.hasVideoPlayComplete] == false)
            {
                AppCore.DataSave.BoolValue[_stroageKey.hasVideoPlayComplete] = true;
                _isFirstPlay = true;
            }
            else
            {
                _isFirstPlay = false;
            }

            _sharjahEventProxy.SendBeginOpeningAnimation(_isFirstPlay);
            SendNotification(AppCmd.SEND_ACTIVE_SCENE, ActiveSceneType.开场动画);
        }

        public override void OnInitWidget()
        {
            if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall())
            {
                _view.Video_Player.SetActive(true);
                // AddWidget builds the widget on the Video Player transform. Init then starts
                // loading and the watchdog at once.
                _videoPlayerWidget = this.AddWidget<NativeVideoPlayerWidget>(_view.Video_Player.transform);
                _videoPlayerWidget.Init(_view.Video_Player_VideoPlayer);
            }
            else
            {
                _view.Video_Player.SetActive(false);
                AppCore.UI.Show(Main.UIs.FrmDisplayUGUI);
            }
        }
    
        void EnterNextScene(int state)
        {
            // Relies on _sharjahEventProxy having been fetched in OnInitData. The int code is cast
            // back to FinishInfo for the finish event, and then the map is opened.
            _sharjahEventProxy.SendFinishOpeningAnimation((SharjahEventProxy.FinishInfo)state);
            SendNotification(AppCmd.OPEN_MAP);
        }
    }
}
