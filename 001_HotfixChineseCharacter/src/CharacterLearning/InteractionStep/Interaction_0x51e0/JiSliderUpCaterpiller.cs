/*
 * Turns presses or upward drags into caterpillar arches. EnterThisStep shows the screen-down check
 * UI, registers down, up and 2D drag events, adds an enter event and default remote item on TV,
 * and schedules the guide. Each arch goes through ArchingMethod, which arches via jiGameControl
 * and counts plays. 2.4 seconds later, it either reschedules the guide or, after archNum plays,
 * hides the progress bar and invokes jiGameControl.finishAction. _isCanHunchUp blocks input before
 * entry and after the final arch.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.RemoteControl;
using App.Main;
using Babybus.CodingTools;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class JiSliderUpCaterpiller:BaseWidgetWithSObject
    {
        /// <summary>
        /// 毛毛虫
        /// </summary>
        public JiGameControl jiGameControl;
        private bool _isCanHunchUp;
        private bool _isArching;
        private Vector2 _oldClickPos;
        private int _playNum;
        private Camera _mainCamera;
        private ITimeHandler _hander;
        private bool _isTV;
        /// <summary>
        /// Divisor for the drag threshold: a drag arches once it rises Screen.height / upNum
        /// pixels, for example 1080 / 500 = 2.16 pixels.
        /// </summary>
        public float upNum=500;
        /// <summary>
        /// After archNum arches (3 by default), the TV bindings are released and, 2.4 seconds
        /// later, the step finishes.
        /// </summary>
        public int archNum=3;
        protected JiSliderUpCaterpiller(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        public void FindOutside(Transform outParent)
        {
        }
        public void EnterThisStep()
        {
            _isTV = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_up_screen_event");
            AppCore.Facade.SendNotification("screendowncmds_register_drag_screen_event_2d");
            if (_isTV)
            {
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                    jiGameControl.caterpiller.gameObject);
            }
            _isCanHunchUp = true;
            InvokeGestureTip(0);
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }

        public void OnDown(Vector2 screenPos)
        {
            if (!_isCanHunchUp) return;
            // The press point is the baseline OnDrag measures from; each arch resets it to
            // Input.mousePosition, so the next drag starts from there.
            _oldClickPos = screenPos;
            CancelGuideTip();
            if (!_isArching)
            {
                ArchingMethod();
            }
        }

        public  void OnDrag(Vector2 screenPos)
        {
            if (!_isCanHunchUp) return;
            if ( !_isArching )
            {
                var dir=  screenPos-_oldClickPos;
                XPI.Log.Info("差值："+dir+",Screen.height :"+Screen.height);
                // Only upward movement counts: dir.y is positive when the pointer has risen from
                // the baseline in screen coordinates.
                if ( ( dir.y >= (Screen.height / upNum) ) )
                {
                    ArchingMethod();
                }
            }
        }

        void ArchingMethod()
        {
            if (_isTV)RemoteControlManager.IsShowCursor = false;
            _isArching = true;
            jiGameControl.CaterpillerArch();
            _playNum++;
            // TV bindings are released as soon as the final arch starts, before its 2.4-second
            // wait ends.
            if (_playNum >= archNum) //第一阶段播放完成
                UnbindTVButton();
            // _isArching clears only at the end of this callback, so input during the 2.4 seconds
            // cannot start a second arch.
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                _oldClickPos = Input.mousePosition;
                if ( _playNum >= archNum )
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
                    _isCanHunchUp = false;
                    CancelGuideTip();
                    jiGameControl.finishAction?.Invoke();
                }
                else
                {
                    InvokeGestureTip(0);
                }
                _isArching = false;
            }, 2.4f);
        }

        void CancelGuideTip()
        {
            // Cancels the pending guide handle before hiding, so a scheduled ShowGuide cannot
            // appear after the player has pressed.
            ChineseCharacterUtility.CancelInvoke(_hander);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        void InvokeGestureTip(float time = 3)
        {
            _hander = ChineseCharacterUtility.Invoke(RefSObject, ShowGuide, time);
        }

        void ShowGuide()
        {
            // A guide that fires mid-arch is dropped; the arch callback schedules a new one when
            // it ends.
            if (_isArching)return;
            if (_isTV)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide",jiGameControl.caterpiller.transform.position);
                RemoteControlManager.IsShowCursor = true;
                return;
            }
            // The drag guide starts 0.5 units left of the caterpillar and ends 1.5 units above
            // that point. Each point is projected through the main camera to the screen and back
            // through the UI camera, with z flattened to 0.
            Vector3 oldWorldPos = jiGameControl.caterpiller.transform.position- Vector3.right*0.5f;
            Vector3 newWorldPos = _mainCamera.WorldToScreenPoint(oldWorldPos);
            newWorldPos = AppCore.UI.uiCamera.ScreenToWorldPoint(newWorldPos);
            newWorldPos.z = 0;
            Vector3 endWorldPos = _mainCamera.WorldToScreenPoint(oldWorldPos+Vector3.up*1.5f);
            endWorldPos=AppCore.UI.uiCamera.ScreenToWorldPoint(endWorldPos);
            endWorldPos.z = 0;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", newWorldPos, endWorldPos,true);
        }

        protected override void OnDispose()
        {
            // Closes the screen-down UI only if it is still showing, since UnbindTVButton may
            // already have closed it on TV.
            if (AppCore.UI!=null&&AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
            {
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
            }
            UnbindTVButton();
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config", TVRemoteProxy.DefaultManifestName,
                    CursorLockConfig.None);
            }
            base.OnDispose();
        }

        public void UnbindTVButton()
        {
            // Returns early once the widget's GameObject is gone, so a call after destruction does
            // nothing.
            if (gameObject==null)return;
            if (_isTV)
            {
                if (AppCore.UI!=null&&AppCore.UI.IsShowing(UIs.FrmScreenDownCheck))
                {
                    AppCore.UI.Close(UIs.FrmScreenDownCheck);
                }
                RemoteControlManager.IsShowCursor = false;
            }
        }
    }
}
