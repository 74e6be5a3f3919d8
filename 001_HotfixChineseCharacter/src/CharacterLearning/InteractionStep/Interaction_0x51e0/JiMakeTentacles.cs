/*
 * Runs the step where the child drags a headpiece onto the caterpillar's head. Init attaches a 3D
 * drag handler to the "头饰" child, records its rest pose, lifts it 5 units and disables dragging.
 * EnterThisStep bounces it back down, then enables dragging, shows the drag guide, binds the TV
 * remote button and starts the hint voice. OnUp raycasts under the pointer for the target; a hit,
 * or any release on TV, runs PutMethod, which flies the piece onto the head and hands control to
 * jiGameControl for the face step. A miss resets the scale and shows the guide again.
 */
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.Gestures;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class JiMakeTentacles : BaseWidgetWithSObject
    {
        public Transform TargetTF { get; private set; }
        public GameObject PutEffectObj { get; private set; }
        public GameObject ShowLine { get; private set; }

        public JiGameControl jiGameControl;
        public DragEvent3D dragEvent;
        /// <summary>
        /// Transform moved by the drag; every tween in this class acts on it.
        /// </summary>
        private Transform _dragTrans;

        /// <summary>
        /// Rest local position and scale from Init: EnterThisStep tweens back to _oripos, and a
        /// missed drop restores _oriScale.
        /// </summary>
        private Vector3 _oripos;
        private Vector3 _oriScale;

        /// <summary>
        /// Set once a raycast hit is found; after that the miss branch in OnUp no longer runs.
        /// </summary>
        private bool _isHit = false;

        private Camera _mainCamera;

        private AudioHintManagerWidget _audioHintManager;

        #region init

        protected JiMakeTentacles(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Its name is what OnUp matches raycast hits against.
            TargetTF = BaseView.FindObject("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫-头饰/头饰Col", transform).transform;
            // Dotted outline of the head slot, shown only while the piece is held.
            ShowLine = BaseView.FindObject("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫-头饰/毛线团毛毛虫-头饰虚线-Parent", transform);


        }

        public void FindOutside(Transform outParent)
        {
        }

        public void Init()
        {
            var tf = transform.Find("头饰");

            dragEvent = AddWidget<DragEvent3DWidget>(tf.transform)
                .SetDrag(
                AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Prop_Camera_Camera,
                    OnDown, null, OnUp
                    );
            _dragTrans = dragEvent.transform;
            // Drags are projected onto a plane facing along the prop camera's forward axis through
            // the piece's start position, keeping it at one depth from that camera.
            dragEvent.SetPlane(new Plane(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Prop_Camera.transform.forward, _dragTrans.position));
            _oripos = _dragTrans.localPosition;
            _oriScale = _dragTrans.localScale;
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;

            ShowLine.SetActive(false);
            // Starts 5 units above the rest position so EnterThisStep can drop it in with a
            // bounce; dragging stays off until then.
            _dragTrans.localPosition = _oripos + Vector3.up * 5;
            dragEvent.enabled = false;
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);

            _isTV = ChineseCharacterUtility.IsTV();
        }

        #endregion

        #region Method

        public void EnterThisStep()
        {
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            _dragTrans.gameObject.SetActive(true);
            // Dragging is enabled only in OnComplete, so the piece cannot be grabbed during the
            // 0.6 s bounce.
            _dragTrans.DOLocalMove(_oripos, 0.6f).SetEase(Ease.OutBounce).SetLink(_dragTrans.gameObject)
                .OnComplete(() =>
                {
                    dragEvent.enabled = true;
                    ShowGuide();
                    BindTVButton();
                    _audioHintManager.StartHint("z_0x51e0.seg/audio/voice/vxzji003.ogg", Audio.Voice.Play("z_0x51e0.seg/audio/voice/vxzji003.ogg", false).Length);
                });
        }

        #endregion

        #region Operate

        private void OnDown(DragEvent3D eventData)
        {
            // Kills the running tweens so the grab scale-up does not fight the entrance or the
            // reset tween.
            _dragTrans.DOKill();
            _dragTrans.DOScale(_oriScale * 1.1f, 0.2f).SetEase(Ease.OutFlash).SetLink(dragEvent.gameObject);
            ShowLine.SetActive(true);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
        }

        private void ShowGuide()
        {
            // On TV no drag guide is shown; the remote button path is used instead.
            if (_isTV) return;
            Vector3 dragScreenpos = _mainCamera.WorldToScreenPoint(_dragTrans.position);
            Vector3 otherScreenpos = _mainCamera.WorldToScreenPoint(TargetTF.position);
            Vector3 pos1 = AppCore.UI.uiCamera.ScreenToWorldPoint(dragScreenpos);
            pos1.z = 0;
            Vector3 pos2 = AppCore.UI.uiCamera.ScreenToWorldPoint(otherScreenpos);
            pos2.z = 0;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pos1, pos2, true);
        }

        /// <summary>
        /// On release the piece keeps its position; only PutMethod or the scale reset runs.
        /// </summary>
        private void OnUp(DragEvent3D eventData)
        {
            // On TV a release always counts as placing the piece, with no hit test.
            if (_isTV)
            {
                PutMethod();
                return;
            }
            // Casts from the main camera through the release point up to 50 units and checks every
            // hit, since other colliders may lie in front of the target.
            RaycastHit[] hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(eventData.PointerEventData.position), 50);
            for (int i = 0; i < hits.Length; i++)
            {
                // Matches by name containment, so any collider whose name contains the target's
                // name counts as a hit.
                if (hits[i].transform.name.Contains(TargetTF.name))
                {
                    _isHit = true;
                    // The matched collider is disabled so it cannot be hit again.
                    hits[i].collider.enabled = false;
                    PutMethod();
                    break;
                }
            }
            if (_isHit == false)
            {
                ShowLine.SetActive(false);
                ShowGuide();
                _dragTrans.DOKill();
                _dragTrans.DOScale(_oriScale, 0.2f).SetEase(Ease.OutFlash).SetLink(dragEvent.gameObject);
            }
        }

        private void PutMethod()
        {
            UnbindTVButton();
            dragEvent.enabled = false;
            _dragTrans.DOKill();
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);

            ShowLine.SetActive(false);
            Audio.Sound.Play("z_0x51e0.seg/audio/sound/sfxcgxzji13801.ogg", false);
            // Timing: the 0.2 s move runs with a scale to 1.2 that starts 0.1 s in and ends at 0.3
            // s, then a 0.1 s scale to 1, so the callback fires at about 0.4 s. Both scales are
            // absolute, not based on _oriScale.
            sequence.Append(
                _dragTrans.DOMove(TargetTF.position, 0.2f).SetEase(Ease.InQuad).SetLink(gameObject)
                    )
                    .Join(
                        _dragTrans.DOScale(Vector3.one * 1.2f, 0.2f).SetEase(Ease.InOutQuart).SetDelay(0.1f).SetLink(gameObject)
                    )
                    .Append(
                    _dragTrans.DOScale(Vector3.one, 0.1f).SetEase(Ease.InQuart).SetLink(gameObject)
                    ).AppendCallback(() =>
                    {
                        jiGameControl.PlayCharacterEFandAudio(false);
                        _dragTrans.gameObject.SetActive(false);
                        jiGameControl.IsShowTentacles(true);
                        jiGameControl.EnterMakeFace();
                    }).SetTarget(_dragTrans);
        }

        #endregion
        #region TV
        private bool _isTV = false;
        private bool _isBindTVButton = false;

        protected override void OnDispose()
        {
            UnbindTVButton();
            base.OnDispose();
        }

        /// <summary>
        /// Binds only on TV, and records the binding so UnbindTVButton sends the remove
        /// notification just once.
        /// </summary>
        private void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, _dragTrans.gameObject);
                SetDefaultButton(_dragTrans.gameObject);
            }
        }
        public void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, _dragTrans.gameObject);
                // Unbinding also hides the remote control cursor.
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
        }
        private void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }
        #endregion
    }

}
