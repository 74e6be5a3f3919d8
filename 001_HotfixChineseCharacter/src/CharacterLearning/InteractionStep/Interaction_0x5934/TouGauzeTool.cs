/*
 * Turns the gauze into a tool that must be dragged onto a target collider. EnterScreen slides it
 * in, starts a voice hint, adds a 3D drag handler and shows a drag guide. On each drag step it
 * casts a ray from the main camera through the RayPos point; on the first hit on an object whose
 * name contains TargetColTF's name, it calls hitAction once and stops the drag. On TV, releasing
 * the remote button moves the gauze straight to the target instead. FindOutside must set
 * TargetColTF before dragging begins, because CheckIsHit and ShowGuide both read it.
 */
using static Hotfix.AppCore;
using XPI;
using static XPI.Res;

using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using DG.Tweening;
using Babybus.Evo.Gestures;
using static XPI.Aud;
using Babybus.Evo.InformationSave;
using Babybus.Evo.RemoteControl;
using static Hotfix.ChineseCharacter.ChineseCharacterUtility;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class TouGauzeTool : BaseWidgetWithSObject
    {
        public GameObject DragEffectObj { get; private set; }
        public Transform TargetColTF { get; private set; }
         public Transform RayPos { get; private set; }
        public Transform DragObjTransform{ get; private set; }

        /// <summary>
        /// Multiplier applied to the original scale while the tool is held; 1.1 makes it 10%
        /// larger.
        /// </summary>
        public float scale = 1.1f;
        Vector3 _originScale;
        bool _isHit = false;
        /// <summary>
        /// _isHit is only ever set to true. _isStartWip is checked before every call to hitAction
        /// and set alongside it, so hitAction fires at most once per tool.
        /// </summary>
        bool _isStartWip = false;
        /// <summary>
        /// hitAction receives this tool's transform. unHitAction is called on every drag check that
        /// finds no target.
        /// </summary>
        public Action<Transform> hitAction;
        public Action<Transform> unHitAction;

        AudioHintManagerWidget _audioHintManager;
        Camera _mainCam;
        protected override void Initialize()
        {
            base.Initialize();
            _originScale = transform.localScale;
            // Drag input and the screen-space ray both use the scene's main camera from
            // SceneCameraProxy.
            _mainCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
        }

        public void EnterScreen()
        {
            IsInOutScreen(true, () =>
            {

                // The hint is given the length of the voice clip that is played here.
                _audioHintManager.StartHint("z_0x5934.seg/audio/voice/vxztou003.ogg", Audio.Voice.Play("z_0x5934.seg/audio/voice/vxztou003.ogg").Length);
                if (ChineseCharacterUtility.IsTV())
                {
                    BindTVButton();
                }
                //拖动
                this.AddWidget<DragEvent3DWidget>(transform).SetDrag(_mainCam, OnDownEvent, OnDragEvent, OnUpEvent);
                ShowGuide();
            });
        }

        void OnDownEvent(DragEvent3D eventData)
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
            transform.DOScale(_originScale * scale, 0.2f).SetLink(gameObject);
        }

        void OnDragEvent(DragEvent3D eventData)
        {
            CheckIsHit(eventData);
        }

        void CheckIsHit(DragEvent3D eventData)
        {
            if (!_isStartWip)
            {
                // RayPos is projected to a screen point and a main-camera ray up to 50 units long
                // is cast through it. The hit is therefore tested at RayPos, not at the pointer
                // position.
                var ray = _mainCam.WorldToScreenPoint(RayPos.position);
                var hitObjs = Physics.RaycastAll(_mainCam.ScreenPointToRay(ray), 50);
                foreach (var hitObj in hitObjs)
                {
                    // Matching uses name containment, so any hit object whose name includes the
                    // target's name counts as a hit.
                    if (hitObj.transform.name.Contains(TargetColTF.name))
                    {
                        _isHit = true;
                        break;
                    }
                }
                if (_isHit)
                {
                    _isStartWip = true;

                    Log.Info("碰到开始擦");
                    hitAction?.Invoke(transform);

                    // Disabling the drag event ends player control and leaves the tool to
                    // hitAction's animations.
                    eventData.enabled = false;
                }
                else
                {
                    unHitAction?.Invoke(transform);
                }
            }

        }
       void OnUpEvent(DragEvent3D eventData)
        {
            // On TV a release counts as confirmation, and the ray check is skipped.
            if (IsTV()) 
            {
                OnTVEnter();
                return;
            }
            CheckIsHit(eventData);
            // A release away from the target returns the tool to its original scale and shows the
            // guide again.
            if (!_isHit && !_isStartWip)
            {
                transform.DOScale(_originScale, 0.2f).SetLink(gameObject);
                ShowGuide();
            }

        }

        /// <summary>
        /// 是否是进出屏幕
        /// </summary>
        /// <param name="isIn"></param>
        public void IsInOutScreen(bool isIn = false, Action callBack = null)
        {
            // DOKill first stops any running tween on the transform, such as the press scale, so
            // that two moves do not stack.
            transform.DOKill();
            if (isIn)
            {
                Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxztou05802.ogg");
                // SetRelative makes both moves offsets. Entering moves the tool 10 units down in
                // local space with an elastic overshoot (amplitude 0.5, period 0.3); leaving moves
                // it 10 units back up.
                transform.DOLocalMove(Vector3.up * -10, 0.5f).SetRelative().SetEase(Ease.OutElastic, 0.5f, 0.3f).SetLink(gameObject).OnComplete(() =>
                {
                    callBack?.Invoke();
                });
            }
            else
            {
                transform.DOLocalMove(Vector3.up * 10, 0.5f).SetRelative().SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                {
                    callBack?.Invoke();
                });
            }
        }

        void ShowGuide()
        {
            if (IsTV())
                return;
            // Both ends are converted from main-camera world space to screen space and then to
            // UI-camera world space, with z set to 0, so the guide runs from the tool to the
            // target on the UI layer.
            var fromPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(transform.position));
            fromPos.z = 0;
            var toPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(TargetColTF.position));
            toPos.z = 0;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", fromPos, toPos, true);
        }

        #region Tv 操作

        void OnTVEnter()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
            if (!_isStartWip)
            {
                // _isStartWip is set before the 0.5 s move, so a later ray check cannot call
                // hitAction a second time.
                BoxCollider col = gameObject.GetComponent<BoxCollider>();
                if (col != null) col.enabled = false;
                _isStartWip = true;
                transform.DOMove(TargetColTF.position, 0.5f).SetLink(gameObject).OnComplete(() =>
                 {
                     hitAction?.Invoke(transform);
                 });
            }
          
               
            // Runs even when the step had already started, so the button is removed on every TV
            // confirmation.
            UnbindTVButton();
        }
        void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", manifestName, gameObject);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", manifestName, gameObject);
            }
        }
        /// <summary>
        /// Besides removing the button, this also hides the remote cursor on TV.
        /// </summary>
        void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, gameObject);
                RemoteControlManager.IsShowCursor = false;
            }

        }
        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
        }
        #endregion

        protected TouGauzeTool(Transform transform) : base(transform)
        {
        }
    

        protected override void InitFinder()
        {
            base.InitFinder();
            RayPos = FindObject("新汉字-新字教学-第1课道具-纱布01/射线点", transform).transform;
            DragObjTransform = transform;
        }

        public void FindOutside(Transform outParent)
        {
            // Looked up under the interaction root rather than under the tool, because the target
            // sits in the Fluoroscopy branch.
            TargetColTF = FindObject("HeadInteraction/Fluoroscopy/Contain", outParent).transform;
        }
    }
}
