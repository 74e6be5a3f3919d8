/*
 * Drives the homeland menu bar. It reacts to PureMVC notifications by sliding the button container
 * in or out with DOTween and by toggling a click-blocking mask. It also forwards building download
 * and verification events to a download widget that it creates lazily. _isButtonCanClick holds the
 * last enabled state sent by SET_BUTTON_IS_CAN_CLICK, so showing the container restores that state
 * instead of simply enabling the button. OnInitWidget caches the HomelandProxy and hooks up the
 * atlas button, and OnRemoved unhooks it.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Frm_HlLandMenuContainerMediator : ViewMediator
    {
        public new const string NAME = "UI_Frm_HlLandMenuContainerMediator";

        private readonly UI_Frm_HlLandMenuContainerView _view;

        #region 小部件

        /// <summary>
        /// Stays null until a notice that needs the widget arrives, and is then created through
        /// DownloadWidget.
        /// </summary>
        private HlLandDownloadWidget _downloadWidget;

        public HlLandDownloadWidget DownloadWidget
        {
            get
            {
                // The prefab is loaded synchronously on first access only. Later accesses return
                // the cached instance, so each mediator instantiates it at most once.
                if (_downloadWidget == null)
                {
                    var widgetRes = AppCore.Res.Load<GameObject>("homelandmainland.seg/prefab/精灵岛下载.prefab");
                    _downloadWidget = AddWidget<HlLandDownloadWidget>(Object.Instantiate(widgetRes.Result).transform);
                }

                return _downloadWidget;
            }
        }

        #endregion

        public UI_Frm_HlLandMenuContainerMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_HlLandMenuContainerView;
        }

        /// <summary>
        /// A new notice name must be added both here and as a case in HandleNotices before it has
        /// any effect.
        /// </summary>
        public override List<string> ListenNotices() => new List<string>
        {
            HomelandMainLandCmds.SET_BUTTON_IS_CAN_CLICK,
            HomelandMainLandCmds.SHOW_BUTTON_CONTAINER,
            HomelandMainLandCmds.HIDE_BUTTON_CONTAINER,
            HomelandMainLandCmds.SHOW_MASK_CLICK,
            HomelandMainLandCmds.HIDE_MASK_CLICK,
            HomelandMainLandCmds.START_DOWNLOAD_BUILDING,
            HomelandMainLandCmds.AUTO_ENTER_BUILDING,
            HomelandMainLandCmds.ADD_TEMP_DOWNLOAD_BUILDING,
            HomelandMainLandCmds.START_TEMP_DOWNLOAD_BUILDING,
            HomelandMainLandCmds.COMPLETE_HOUSE_VERIFICATION,
            HomelandMainLandCmds.COMPLETE_PARK_VERIFICATION,
            HomelandMainLandCmds.COMPLETE_SUPERMARKET_VERIFICATION,
            HomelandMainLandCmds.COMPLETE_TOWER_VERIFICATION,
            HomelandMainLandCmds.COMPLETE_HOLIDAY_VERIFICATION,
            HomelandMainLandCmds.FAIL_HOUSE_VERIFICATION,
            HomelandMainLandCmds.FAIL_PARK_VERIFICATION,
            HomelandMainLandCmds.FAIL_SUPERMARKET_VERIFICATION,
            HomelandMainLandCmds.FAIL_TOWER_VERIFICATION,
            HomelandMainLandCmds.FAIL_HOLIDAY_VERIFICATION
        };

        /// <summary>
        /// Starts true. Hiding the container disables the button without changing this field, so
        /// the show animation can restore the earlier state.
        /// </summary>
        private bool _isButtonCanClick = true;

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case HomelandMainLandCmds.SET_BUTTON_IS_CAN_CLICK:
                    // args[0] must be a boxed bool; unboxing any other type throws
                    // InvalidCastException.
                    _isButtonCanClick = (bool) args[0];
                    _view.Tu_jian_Button.enabled = _isButtonCanClick;
                    break;
                case HomelandMainLandCmds.SHOW_BUTTON_CONTAINER:
                    // DOKill stops any slide that is still running. A show that follows a
                    // half-finished hide therefore starts from the current position instead of
                    // fighting the old tween.
                    _view.Container_RectTransform.DOKill();
                    // Slides the container to anchored y 102 over 0.25 s, and SetLink kills the
                    // tween if Container is destroyed. The button is re-enabled only once the
                    // slide completes, so it cannot be pressed while the bar is moving in.
                    _view.Container_RectTransform.DOAnchorPosY(102, 0.25f).SetLink(_view.Container)
                        .SetEase(Ease.OutQuart).OnComplete(() => { _view.Tu_jian_Button.enabled = _isButtonCanClick; });
                    break;
                case HomelandMainLandCmds.HIDE_BUTTON_CONTAINER:
                    // The button is disabled before the slide begins so it cannot be clicked while
                    // hiding or while hidden; _isButtonCanClick keeps its value.
                    _view.Tu_jian_Button.enabled = false;
                    _view.Container_RectTransform.DOKill();
                    // y -215 places the container below its shown position of 102, and the
                    // OnComplete callback does nothing.
                    _view.Container_RectTransform.DOAnchorPosY(-215, 0.25f).SetLink(_view.Container)
                        .SetEase(Ease.OutQuart).OnComplete(() => { });
                    break;
                case HomelandMainLandCmds.SHOW_MASK_CLICK:
                    _view.MaskClick.SetActive(true);
                    break;
                case HomelandMainLandCmds.HIDE_MASK_CLICK:
                    _view.MaskClick.SetActive(false);
                    break;
                case HomelandMainLandCmds.START_DOWNLOAD_BUILDING:
                    // Reading DownloadWidget here creates the widget on first use; args[0] must
                    // hold an HlBuildingType.
                    DownloadWidget.StartDownload((HlBuildingType)args[0]);
                    break;
                case HomelandMainLandCmds.ADD_TEMP_DOWNLOAD_BUILDING:
                    DownloadWidget.AddTempDownloading((HlBuildingType)args[0]);
                    break;
                case HomelandMainLandCmds.START_TEMP_DOWNLOAD_BUILDING:
                    DownloadWidget.StartDownadlingTempBuilding((HlBuildingType)args[0]);
                    break;
                // Each COMPLETE verification notice maps to one fixed building value passed to
                // StartDownloadCallback. The FAIL cases below map the same buildings to
                // FailVerification.
                case HomelandMainLandCmds.COMPLETE_HOUSE_VERIFICATION:
                    DownloadWidget.StartDownloadCallback(HlBuildingType.精灵之家);
                    break;
                case HomelandMainLandCmds.COMPLETE_PARK_VERIFICATION:
                    DownloadWidget.StartDownloadCallback(HlBuildingType.公园);
                    break;
                case HomelandMainLandCmds.COMPLETE_SUPERMARKET_VERIFICATION:
                    DownloadWidget.StartDownloadCallback(HlBuildingType.超市);
                    break;
                case HomelandMainLandCmds.COMPLETE_TOWER_VERIFICATION:
                    DownloadWidget.StartDownloadCallback(HlBuildingType.挑战塔);
                    break;
                case HomelandMainLandCmds.COMPLETE_HOLIDAY_VERIFICATION:
                    DownloadWidget.StartDownloadCallback(HlBuildingType.节日入口);
                    break;
                case HomelandMainLandCmds.FAIL_HOUSE_VERIFICATION:
                    DownloadWidget.FailVerification(HlBuildingType.精灵之家);
                    break;
                case HomelandMainLandCmds.FAIL_PARK_VERIFICATION:
                    DownloadWidget.FailVerification(HlBuildingType.公园);
                    break;
                case HomelandMainLandCmds.FAIL_SUPERMARKET_VERIFICATION:
                    DownloadWidget.FailVerification(HlBuildingType.超市);
                    break;
                case HomelandMainLandCmds.FAIL_TOWER_VERIFICATION:
                    DownloadWidget.FailVerification(HlBuildingType.挑战塔);
                    break;
                case HomelandMainLandCmds.FAIL_HOLIDAY_VERIFICATION:
                    DownloadWidget.FailVerification(HlBuildingType.节日入口);
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        private void AddMenuButtonListener()
        {
            _view.Tu_jian_Button.onClick.AddListener(OnClickSpriteAtlasCallback);
        }

        private void RemoveMenuButtonListener()
        {
            _view.Tu_jian_Button.onClick.RemoveListener(OnClickSpriteAtlasCallback);
        }

        /// <summary>
        /// Sends a SharjahEventProxy event that carries GameProxy's all-buildings-unlocked flag and
        /// plays a sound and a voice. It then hides the back button and asks for the sprite atlas
        /// to be shown. The voice goes through _homelandProxy, which is null until OnInitWidget
        /// runs.
        /// </summary>
        private void OnClickSpriteAtlasCallback()
        {
            AppCore.Facade.GetProxy<SharjahEventProxy>()
                .SendSpriteEnter(SharjahEventProxy.SpriteHomeModule.精灵图鉴,
                    SharjahEventProxy.SpriteHomeCondition.已解锁, SharjahEventProxy.SpriteHomeEntrance.点击建筑,
                    AppCore.Facade.GetProxy<GameProxy>().HlIsAllBuildingUnlock());
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _homelandProxy.PlayVoice("homelandmainland.seg/audio/voice/vjld02001.ogg");
            AppCore.Facade.SendNotification(AppCmd.HIDE_BACK);
            AppCore.Facade.SendNotification(HomelandMainLandCmds.SHOW_SPRITE_ATLAS);
        }

        /// <summary>
        /// Assigned in OnInitWidget and read only by the click handler.
        /// </summary>
        private HomelandProxy _homelandProxy;

        public override void OnInitWidget()
        {
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>();
            // The proxy is fetched before the listener is added, so the click handler cannot run
            // while _homelandProxy is unset.
            AddMenuButtonListener();
        }

        protected override void OnRegistered()
        {
            // Container is activated on registration; after that, only the show and hide notices
            // move it.
            _view.Container.SetActive(true);
        }

        protected override void OnRemoved()
        {
            // Removes the same delegate that AddMenuButtonListener added; otherwise the button
            // could keep calling into a mediator that has been removed.
            RemoveMenuButtonListener();
        }
    }
}
