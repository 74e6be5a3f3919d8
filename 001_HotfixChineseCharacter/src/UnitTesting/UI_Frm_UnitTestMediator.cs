/*
 * Drives the unit-test window. The window's own notices lazily load a progress-bar prefab and a
 * loading-mask prefab under the view's anchor objects, update that bar, play a success effect and
 * hide the top-center area. OnRegister fetches UnitTestingProxy, gives it the view's transform and
 * copies three mode flags that decide the title's state and where the bar goes. The init notices
 * must come first: the update notices use _progressBarWidget with no null check, and it is set
 * only once the async load finishes, while the mask show notice does nothing until its widget
 * exists.
 */
using XPI;
using System;
using UnityEngine;
using PureMVC.Interfaces;
using System.Collections.Generic;
using App.Main;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.UnitTesting {
    /// <summary>
    /// UI_Frm_UnitTest界面窗体的控制器，用来控制界面显示逻辑
    /// </summary>
    public class UI_Frm_UnitTestMediator : ViewMediator {
        public const string NAME = "UI_Frm_UnitTestMediator";
        private readonly UI_Frm_UnitTestView _view;
        /// <summary>
        /// Both widgets stay null until their async prefab loads complete and AddWidget returns.
        /// </summary>
        private LoadingMaskWidget _loadingMaskWidget;
        private ProgressBarBaseWidget _progressBarWidget;
        private UnitTestingProxy _proxy;
        /// <summary>
        /// Copied from the proxy once in OnRegister; _isProgressMiddle moves the bar to the top
        /// center, and all three flags hide the title.
        /// </summary>
        private bool _isProgressMiddle;
        private bool _isIceCreamMechine;
        private bool _isUnderSeaFishing;

        public UI_Frm_UnitTestMediator(object viewComponent) : base(NAME, viewComponent) {
            _view = viewComponent as UI_Frm_UnitTestView;
        }

        /// <summary>
        /// Every name listed here has a matching case in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices() {
            return new()
            {
                "segmentunittestingcmds_init_progress_bar",
                "segmentunittestingcmds_update_progress_bar",
                "segmentunittestingcmds_show_mask_animation",
                "segmentunittestingcmds_init_mask_animation",
                "segmentunittestingcmds_effect_trail_update_progress_bar",
                "segmentunittestingcmds_show_success_effect",
                "segmentunittestingcmds_hide_top_center",
            };
        }

        public override void HandleNotices(string name, object[] args) {
            switch (name) {
                case "segmentunittestingcmds_init_mask_animation":
                    InitMaskAnimation();
                    break;
                case "segmentunittestingcmds_show_mask_animation":
                    DoMaskAnimation();
                    break;
                case "segmentunittestingcmds_init_progress_bar":
                    // args[0] is unboxed as an int and passed to the widget's Init as the count
                    // the bar is built for.
                    LoadProgressBar((int) args[0]);
                    break;
                case "segmentunittestingcmds_update_progress_bar":
                    // With one argument the second flag defaults to false; with two, both come
                    // from args; any other length is ignored.
                    switch (args.Length) {
                        case 1:
                            _progressBarWidget.UpdateAnswer((bool) args[0], false);
                            break;
                        case 2:
                            _progressBarWidget.UpdateAnswer((bool) args[0], (bool) args[1]);
                            break;
                    }

                    break;
                case "segmentunittestingcmds_effect_trail_update_progress_bar":
                    // args[0] must be a boxed Vector3 and args[1] a boxed bool, or the casts
                    // throw.
                    _progressBarWidget.EffectTrailUpdateAnswer((Vector3) args[0], (bool) args[1]);
                    break;
                case "segmentunittestingcmds_show_success_effect":
                    GameObject obj = _view.SuccessEffect;
                    App.Main.EffectManager.ShowHolders(obj.name, obj);
                    // Both paths are looked up under the effect's first child; if either path is
                    // missing, Find returns null and the .gameObject access throws.
                    Transform trans = obj.transform.GetChild(0);
                    trans.Find("Eff_caiqi (1)/Eff_caiqi (left)").gameObject.SetActive(false);
                    trans.Find("Eff_caiqi/Eff_caiqi (right)").gameObject.SetActive(false);
                    Audio.Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs095.ogg", false);
                    break;
                case "segmentunittestingcmds_hide_top_center":
                    _view.TopCenter.SetActive(false);
                    break;
            }
        }

        public override void OnRegister() {
            base.OnRegister();
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(UnitTestingProxy.NAME);
            _proxy.SetUnitTestUiTf(_view.transform);
            _isProgressMiddle = _proxy.IsProgressMiddle;
            _isIceCreamMechine = _proxy.IsIceCreamMechine;
            _isUnderSeaFishing = _proxy.IsUnderSeaFishing;
            // Entering via AR, or any one of the three flags, hides the whole title; otherwise the
            // entrance type picks which named child of the title is switched on.
            if (_proxy.CheckIsAREnter() || _isProgressMiddle || _isIceCreamMechine || _isUnderSeaFishing) {
                _view.Title.SetActive(false);
            }
            else if (_proxy.EntranceType == EntranceType.大地图) {
                _view.Title.transform.Find("阶段测试").gameObject.SetActive(true);
            }
            else {
                _view.Title.transform.Find("阶段复习").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 加载顶部中间的进度条
        /// </summary>
        private async void LoadProgressBar(int count) {
            // AR entry loads its own prefab and a different widget type, but both are stored in
            // the same base-typed field, so the update notices work the same way for either.
            if (_proxy.CheckIsAREnter()) {
                IRes<GameObject> asset = await AppCore.Res
                                          .LoadAsync<GameObject>("unittestingcommon.seg/prefab/arprogress.prefab", Token);
                // The Destroyed check keeps a load that finishes after teardown from adding a
                // widget to a dead mediator.
                if (asset.IsLoaded && !Destroyed) {
                    GameObject view = UnityEngine.Object.Instantiate(asset.Result, _view.RightTop.transform);
                    this._progressBarWidget = AddWidget<ARProgressWidget>(view.transform);
                    _progressBarWidget.Init(count);
                }
            }
            else {
                IRes<GameObject> asset = await AppCore.Res
                                          .LoadAsync<GameObject>("unittestingcommon.seg/prefab/progressbar.prefab", Token);
                if (asset.IsLoaded) {
                    GameObject view = UnityEngine.Object.Instantiate(asset.Result, _view.RightTop.transform);
                    this._progressBarWidget = AddWidget<ProgressBarWidget>(view.transform);
                    _progressBarWidget.Init(count);
                    // In middle mode the bar is reparented to TopCenter, anchored at top center
                    // and set 79 units down; with TestCount 8, x becomes -100, while with 6 it
                    // stays at 0.
                    if (_isProgressMiddle) {
                        var rectTf = this._progressBarWidget.transform.GetComponent<RectTransform>();
                        //修改父物体为顶部中间
                        rectTf.SetParent(_view.TopCenter.transform);
                        //修改该物体的锚点
                        rectTf.anchorMax = new Vector2(0.5f, 1.0f);
                        rectTf.anchorMin = new Vector2(0.5f, 1.0f);
                        //修改该物体的位置偏移
                        var posX = 0.0f;
                        if (_proxy.TestCount > 6) {
                            posX = -100.0f;
                        }

                        rectTf.anchoredPosition3D = new Vector3(posX, -79.0f, 0f);
                    }
                }
            }
        }


        private async void InitMaskAnimation() {
            // The mask goes under the Center anchor; DoMaskAnimation skips the call until this
            // assignment has happened.
            IRes<GameObject> asset = await AppCore.Res.LoadAsync<GameObject>("unittestingcommon.seg/prefab/loadingmask.prefab", Token);
            if (asset.IsLoaded) {
                GameObject view = UnityEngine.Object.Instantiate(asset.Result, _view.Center.transform);
                _loadingMaskWidget = AddWidget<LoadingMaskWidget>(view.transform);
            }
        }

        private void DoMaskAnimation() {
            if (_loadingMaskWidget != null) {
                _loadingMaskWidget.DoMaskAnimation();
            }
        }
    }
}
