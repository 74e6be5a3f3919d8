/*
 * Drives the welcome screen by routing login, parent-center and start-show notices to its view and
 * to the learning data widget, and by turning button clicks into app notifications. OnRegistered
 * hides the parent-center and member-center buttons. The notice "welcomecmds_start_show" then
 * reveals the widgets in three stages 0.1 seconds apart, ending with the member icon download.
 * Scene names coming from the parent control tip are mapped onto map, word-table, training, login
 * or parent-center actions. TV remote buttons added by BindTVButton are removed again in OnRemove.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter
{
    public class UI_Frm_WelcomeMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_WelcomeMediator";

        /// <summary>
        /// Cast from the view component, giving null for any other type, so every member below
        /// assumes a UI_Frm_WelcomeView was passed.
        /// </summary>
        private readonly UI_Frm_WelcomeView _view;

        private GameProxy _gameProxy;
        private NativeProtocolProxy _protocolProxy;
        private SharjahEventProxy _sharjahEventProxy;
        
        public UI_Frm_WelcomeMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_WelcomeView;
        }

        protected override void OnRegistered()
        {
            // Both stay hidden until StartShow reveals them in its later stages.
            _view.ParentCenterButton.SetActive(false);
            _view.MemberCenterEntrance.SetActive(false);
        }

        protected override void OnRemoved()
        {
            RemoveWidget(_view.ParentControlTip_Widget, false);
            RemoveWidget(_view.LearningDataTip_Widget, false);
        }

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("appcmd_exit_parent_center");
            notices.Add("welcomecmds_start_show");
            notices.Add("welcomecmds_bind_tv_button");
            notices.Add("welcomecmds_enter_member_center");
            notices.Add("appcmd_login_success");
            notices.Add("appcmd_close_verification");
            notices.Add("nativeloginmanagercmds_auto_login_success");
            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_exit_parent_center":
                    // Returning from the parent center reloads the report; LoadLearnReport skips
                    // the request when the baby is unchanged.
                    _view.LearningDataTip_Widget.LoadLearnReport();
                    break;
                case "welcomecmds_start_show":
                    StartShow();
                    break;
                case "welcomecmds_bind_tv_button":
                    BindTVButton();
                    break;
                case "nativeloginmanagercmds_auto_login_success":
                case "appcmd_login_success":
                    // Both login notices are handled alike and request the logged-in baby's
                    // report.
                    _view.LearningDataTip_Widget.AutoLoginComplete(true);
                    break;
                case "welcomecmds_enter_member_center":
                    ShowMemberCenter();
                    break;
                case "appcmd_close_verification":
                    // Resumes background music once the verification window closes.
                    SendNotification("audioplaymanagercmds_unpause_bgm");
                    break;
            }
        }

        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        public override void OnInitWidget()
        {
            _view.ParentCenterButton_Button.onClick.AddListener(OnClickParentCenter);
            _view.MemberCenterEntrance_Button.onClick.AddListener(OnClickShopEntry);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // Listeners are cleared so the buttons no longer call into this mediator after
            // removal.
            _view.ParentCenterButton_Button.onClick.RemoveAllListeners();
            _view.MemberCenterEntrance_Button.onClick.RemoveAllListeners();
            UnBindTVButton();
        }

        private async void StartShow()
        {
            _view.LearningDataTip_Widget.StartShow(); //用户识字量和学习天数
            // Each stage waits 0.1 seconds on the Update loop. Cancellation of Token is swallowed
            // rather than thrown, so the Destroyed check that follows is what stops the sequence
            // once the mediator is gone.
            await UniTask.DelaySeconds(0.1f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (Destroyed)
                return;

            // The tip is skipped when IsTV or IsForeignChannel is true. Its two callbacks open the
            // parent center or a named scene.
            if (!ChineseCharacterUtility.IsTV() && !ChineseCharacterUtility.IsForeignChannel()) //TV版本不显示家长中心
                _view.ParentControlTip_Widget.Show(OnClickParentControl, OnClickOpenScene); //家长控量

            // Asks the screen-adaptation handler to fit both top corner containers to the safe
            // area.
            SendNotification("screenadaptivecmds_adapt_ui", _view.LeftTop.GetComponent<SafeAreaAdaptiveContainer>());
            SendNotification("screenadaptivecmds_adapt_ui", _view.RightTop.GetComponent<SafeAreaAdaptiveContainer>());
            _view.ParentCenterButton.SetActive(true);

            await UniTask.DelaySeconds(0.1f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (Destroyed)
                return;

            _view.AREntrance_Widget.ShowEntry(null,null,ArEntryType.欢迎界面);
            // When the AR entry is hidden on the welcome screen, the member entrance is moved to
            // anchored x -225.
            if (_view.AREntrance_Widget.IsHideArEntry(ArEntryType.欢迎界面))
            {
                _view.MemberCenterEntrance.GetComponent<RectTransform>().AnchorPosX(-225);
            }
            
            await UniTask.DelaySeconds(0.1f, false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (Destroyed)
                return;

            _view.MemberCenterEntrance.SetActive(true);
            string picUrl = _gameProxy.GetVipPublicizeConfig().picUrl;
            LoadMemberIcon(picUrl);
        }

        private async void LoadMemberIcon(string picUrl)
        {
            // A null or empty URL leaves the image as it is. The texture is applied only if the
            // mediator still exists, the load was not cancelled and a texture came back.
            if(!picUrl.IsNullOrEmpty())
            {
                (bool isCanceled, Texture2D texture) = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").LoadServerTexture(picUrl, Token).SuppressCancellationThrow();
                if(!Destroyed && !isCanceled && texture != null)
                {
                    _view.View_RawImage.texture = texture;
                    _view.View_RawImage.SetNativeSize();
                }
            }
        }

        /** 响应菜单栏点击：商城 */
        private void OnClickShopEntry()
        {
            // On Android the member center opens at once. Elsewhere a verification is requested
            // and given "welcomecmds_enter_member_center", a notice this mediator also listens for
            // and routes to ShowMemberCenter.
            if (XPI.Sys.Info.IsAndroidPlatform)
            {
                ShowMemberCenter();
            }
            else
            {
                SendNotification("appcmd_open_verification", "welcomecmds_enter_member_center");
            }
            
            // The click event is reported on both paths.
            _sharjahEventProxy.SendOnClickModule(SharjahEventProxy.ModuleType.商城,SharjahEventProxy.ClickState.已下载);
        }

        private void ShowMemberCenter()
        {
            _gameProxy.ToMemberCenter("商城按钮", MemberSource.VIP中心.ToString(), null);
        }

        /** 响应菜单点击：家长中心 */
        private void OnClickParentCenter()
        {
            OpenParentCenter();
        }

        private void OnClickParentControl()
        {
            OpenParentCenter();
        }

        private void OnClickOpenScene(string scene)
        {
            // scene must not be null, since Equals is called on it. "parentcenter" opens the
            // parent center, and every other name goes to OpenScene.
            if (scene.Equals("parentcenter"))
            {
                OnClickParentCenter();
            }
            else
            {
                OpenScene(scene);
            }
        }
        

        private void OpenParentCenter()
        {
            SendNotification("audioplaymanagercmds_pause_bgm");
            _protocolProxy.LoadParentCenterInfix();
            // The first argument is 1 when a baby is logged in and 0 otherwise, and the second is
            // always true here.
            if (_gameProxy.IsLoginBaby())
                SendNotification("globaleventhandlecmds_open_parent_center", new object[] {1,true});
            else
                SendNotification("globaleventhandlecmds_open_parent_center", new object[] {0,true});
        }

        private void OpenScene(string scene)
        {
            switch (scene)
            {
                case "wordlibrary":

                    // The word table scene is entered only when no story map entry segment is
                    // returned; otherwise this case does nothing.
                    string[] storyMapUIEntryIds =
                        AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetStoryMapUIEntryWordLibrarySegment();
                    if (storyMapUIEntryIds == null || storyMapUIEntryIds.Length ==0)
                    {
                        AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy").EnterWordTableScene();
                    }

                    break;
                case "skipwordtable":
                    // Without a logged-in account the login window opens. With an account but no
                    // baby, the baby info is fetched again instead of opening the parent center
                    // with argument 2.
                    if (_gameProxy.IsLoginAccount())
                    {
                        if (_gameProxy.IsLoginBaby())
                        {
                            SendNotification("globaleventhandlecmds_open_parent_center", new object[] {2,false});
                        }
                        else
                        {
                            _gameProxy.ReGetBabyInfo();
                        }
                    }
                    else
                    {
                        AppCore.Facade.SendNotification("appcmd_open_login",LoginSource.欢迎界面线上公告.ToString());
                    }

                    break;
                case "mapscene":
                    SendNotification("appcmd_open_map");
                    break;
                case "training":
                    // Same rule as wordlibrary: the training room opens only when no training
                    // entry segment is returned.
                    string[] storyMapUIEntryTrainingIds =
                        AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy").GetStoryMapUIEntryTrainingSegment();
                    if (storyMapUIEntryTrainingIds == null || storyMapUIEntryTrainingIds.Length ==0)
                    {
                        AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").EnterRoomScene();
                    }

                    break;
                // Unknown scene names fall back to the map.
                default:
                    SendNotification("appcmd_open_map");
                    break;
            }
        }

        private void BindTVButton()
        {
            // Registers both top-right buttons in group 0 of the default manifest, then sets
            // horizontal navigation and turns on the edge cursor-rotation flag.
            SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName ,0, _view.ParentCenterButton ,_view.MemberCenterEntrance);
            SendNotification("tvremotecontrollercmds_set_navigation_mode", TVRemoteProxy.DefaultManifestName, 0 ,RemoteControlNavigation.Mode.Horizontal);
            SendNotification("tvremotecontrollercmds_set_member_auto_rotate_cursor_at_edge", TVRemoteProxy.DefaultManifestName,0, true);
        }

        private void UnBindTVButton()
        {
            // Removes the same two buttons from the same group that BindTVButton added them to.
            SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, 0,  _view.ParentCenterButton ,_view.MemberCenterEntrance);
        }
    }
}
