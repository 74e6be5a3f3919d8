/*
 * Runs a scissors-cutting interaction in which the child drags the scissors along a path of
 * waypoints. How far the drag has moved along that path drives a "Cut" animation on two Animators:
 * the real scissors, and a guide copy posed slightly ahead. FindOutside must run before Init,
 * because Init hides ScissorsObj. InitStep then wires the drag handlers to the given camera, and
 * StartStep runs GetReady, which builds the path tween and enables dragging. _currentProgress,
 * from 0 to 1, is shared by OnDrag, OnUp and the guide. The cut finishes in one of three ways: the
 * drag reaches the path end, the child releases past 0.8, or a TV remote press plays the cut
 * automatically.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Serialization;
using static XPI.Aud;

// ReSharper disable CheckNamespace

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class CutCloth : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        public Animator GuideAnim { get; private set; }

        public Transform Scissors { get; private set; }
        public Transform GuideScissors { get; private set; }
        public GameObject ScissorsObj { get; private set; }
        public Transform PenDragPoint { get; private set; }
        public ParticleSystem CutEffect { get; private set; }

        /// <summary>
        /// When true, GetReady registers OnPressTVButton with the remote caster, and Finish or
        /// OnDispose removes it.
        /// </summary>
        public bool isTv;

        #region hint

        /// <summary>
        /// Filled in Init from the children of the path-point node, in child order, so that order
        /// is the cutting direction.
        /// </summary>
        public List<Transform> wayPoints;
        public DragEvent3D events;
        public NoOperationHintControlWidget hint;

        private Camera _cam;
        /// <summary>
        /// World positions of wayPoints, copied when InitPath runs.
        /// </summary>
        private Vector3[] _wps;
        private Vector3 _currentLine;
        /// <summary>
        /// Fraction of the path length cut so far. It is also used directly as the normalized time
        /// of the "Cut" animation.
        /// </summary>
        private float _currentProgress;
        private int _pathIndex;
        private Tween _drawTween;
        private float _pathLength;
        /// <summary>
        /// Upper limit, in world units, on how far one drag event may advance along the path. A
        /// projection of dis or more is ignored, so a pointer that jumps far ahead cannot skip the
        /// cut.
        /// </summary>
        public float dis = 20f;

        private Ray _ray;
        private Plane _plane;
        private float _rayPlaneDistance;
        private Vector3 _dragPointAndPenPointOffset;
        private Vector3 _lastPos, _targetPos, _currentPos; //划线方向

        /// <summary>
        /// Stops the show-drag-guide notification from being sent again while it is already up.
        /// StopGuide resets it.
        /// </summary>
        private bool _isShowGuide;
        /// <summary>
        /// Set as soon as any finishing path starts. It makes ShowGuide do nothing and keeps OnUp
        /// from finishing a second time.
        /// </summary>
        private bool _isFinish;
        private Action _finish;

        #endregion

        private Camera _mainCamera;
        #region 初始化
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected CutCloth(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            Initialize();

            // Kept hidden until GetReady shows and scales it in.
            ScissorsObj.gameObject.SetActive(false);
            //wayPoints
            wayPoints = new List<Transform>();
            // Found relative to transform.parent. If the node is missing, childCount below throws.
            var wayPointsParent = transform.parent.Find("衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作/clothesLine/路径点");
            for (int i = wayPointsParent.childCount, j = 0; j < i; j++)
            {
                wayPoints.Add(wayPointsParent.GetChild(j));
            }

            // The no-operation hint sits on the scissors node and calls back into ShowGuide once
            // GetReady sets the callback.
            hint = AddWidget<NoOperationHintControlWidget>(transform.parent
                .Find("衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作/jiandao_Point001/jiandao_Point002/jiandao_Point003"));
        }

        public void InitStep(Camera cam, Action finish)
        {
            _cam = cam;
            // Drag handlers go on the scissors. They stay disabled until GetReady has built the
            // path.
            events = AddWidget<DragEvent3DWidget>(Scissors.transform)
                .SetDrag(cam, OnDown, OnDrag, OnUp);

            _finish = finish;
            // Offset that keeps the scissors at the same distance from the projected pointer point
            // that it had from PenDragPoint.
            _dragPointAndPenPointOffset = Scissors.position - PenDragPoint.position;
            // Horizontal plane through PenDragPoint, taken at this moment. Every drag position is
            // projected onto it.
            _plane = new Plane(Vector3.up, PenDragPoint.position);
            events.enabled = false;
            // Main scene camera, used by ShowGuide to convert world points for the UI camera.
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCamera = sceneCameraProxy.mainCameraWidget.Self_Camera;
        }

        #endregion

        /// <summary>
        /// Plays the whole cut at double speed instead of following a drag. After five seconds it
        /// runs the same completion as a finished drag.
        /// </summary>
        private async void AutoCut()
        {
            if (hint != null)
            {
                hint.StopHint();
            }

            StopGuide();
            events.enabled = false;
            Anim.speed = 2;
            Anim.enabled = true;
            Anim.Play("Cut", 0);
            GuideAnim.speed = 2;
            GuideAnim.enabled = true;
            GuideAnim.Play("Cut", 0);
            Audio.Sound.Play("z_0x8863.seg/audio/sound/sfxcgxzyi07202.ogg", true);
            var r = await UniTask.DelaySeconds(5).SuppressCancellationThrow();
            // If the widget was disposed during the wait, nothing else is touched.
            if(IsDisposed) return;
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            _isFinish = true;
            Anim.enabled = false;
            Audio.Sound.GetInfo("z_0x8863.seg/audio/sound/sfxcgxzyi07202.ogg")?.Stop(immediate: true);
            // Scissors shrink to zero. Finish is called only if the object is still active, and
            // SetLink ties the tween to the object's lifetime.
            Scissors.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    Finish();
                }
            });
        }

        private void InitPath()
        {
            // Kills a previous path tween so that repeated calls do not leave one behind.
            _drawTween?.Kill();
            _wps = new Vector3[wayPoints.Count];
            for (var i = 0; i < wayPoints.Count; i++)
            {
                _wps[i] = wayPoints[i].position;
            }

            // Duration 1 and time scale 0 mean this tween never plays. It serves only to sample
            // positions along the path by a fraction from 0 to 1.
            _drawTween = Scissors.DOPath(_wps, 1f, PathType.Linear, PathMode.Full3D, 10)
                .SetOptions(true).SetLink(gameObject);
            _drawTween.SetEase(Ease.Linear).timeScale = 0;

            // Forcing init builds the path now, so PathLength and PathGetPoint work before the
            // tween has ever updated.
            _drawTween.ForceInit();

            _pathLength = _drawTween.PathLength();
            _currentProgress = 0;
            _pathIndex = 0;

            // Needs at least two waypoints, otherwise index 1 is out of range.
            _currentLine = _wps[_pathIndex + 1] - _wps[_pathIndex];
        }

        public void StartStep()
        {
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }

            if (null == gameObject)
                return; 
            hint.StopHint();
        }

        IEnumerator GetReady()
        {
            ScissorsObj.gameObject.SetActive(true);
            // From() scales the scissors up from 0 to their current scale over 0.3 seconds.
            Scissors.DOScale(0, 0.3f).SetLink(gameObject).From();

            yield return Coro.Wait(0.3f);
            if (gameObject.activeInHierarchy)
            {
                Anim.enabled = true;
                // Waits a frame after enabling the Animator before firing the trigger.
                yield return new WaitForEndOfFrame();
                Anim.SetTrigger("GetReady");
                GuideAnim.speed = 0;
                // Freezes the guide animation 0.01 ahead of the current progress, so the guide
                // shows where to cut next.
                GuideAnim.Play("Cut", 0, _currentProgress + 0.01f);
            }

            // Gives the GetReady animation time to play before dragging is allowed and the
            // animators are frozen.
            yield return Coro.Wait(0.633f);
            InitPath();
            events.enabled = true;
            Anim.speed = 0;
            Anim.enabled = false;
            hint.SetHintCallback(ShowGuide);
            hint.StartHint();
            ShowGuide();

            if (isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }


        private void OnDown(DragEvent3D ed)
        {
            hint.StopHint();
            StopGuide();
            // Animators must be enabled, or the Play calls in OnDrag would not move them.
            Anim.enabled = true;
            GuideAnim.enabled = true;
        }

        private void OnDrag(DragEvent3D ed)
        {
            _ray = _cam.ScreenPointToRay(ed.PointerEventData.position);

            _plane.Raycast(_ray, out _rayPlaneDistance);
            // Pointer ray hit on the plane, shifted by the scissors offset, gives where the
            // scissors would be.
            _currentPos = _ray.GetPoint(_rayPlaneDistance) + _dragPointAndPenPointOffset;

            _lastPos = _drawTween.PathGetPoint(_currentProgress);
            _targetPos = _drawTween.PathGetPoint(_currentProgress + 0.01f);
            Vector3 moveLine = _currentPos - _lastPos;
            _currentLine = _targetPos - _lastPos;
            // Projects the pointer's move onto the local path direction, taken between the current
            // point and one 1% further along. For example, with a path length of 10 and a
            // projection of 0.5, progress rises by 0.05. A backward move, or one of dis or more,
            // changes nothing.
            var distance = Vector3.Dot(moveLine, _currentLine) / _currentLine.magnitude;
            if (distance > 0 && distance < dis)
            {
                distance /= _pathLength;
                _currentProgress += distance;
                Anim.Play("Cut", 0, _currentProgress);
                GuideAnim.Play("Cut", 0, _currentProgress + 0.01f);
                Audio.Sound.Play("z_0x8863.seg/audio/sound/sfxcgxzyi07202.ogg", PlayPolicy.Soft, false);
                // The last step can push progress above 1. Once that happens, dragging stops and
                // the scissors shrink before Finish.
                if (_currentProgress >= 1)
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    events.enabled = false;
                    _isFinish = true;
                    Anim.enabled = false;
                    Audio.Sound.GetInfo("z_0x8863.seg/audio/sound/sfxcgxzyi07202.ogg")?.Stop(immediate: true);

                    Scissors.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() =>
                    {
                        if (gameObject.activeInHierarchy)
                        {
                            Finish();
                        }
                    });
                }
            }
        }

        private void OnUp(DragEvent3D ed)
        {
            // A release at 0.8 or later completes the cut. The animation plays on at normal speed
            // from the current point, and the scissors shrink after a 0.3-second delay.
            if (_currentProgress >= 0.8f && !_isFinish)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                events.enabled = false;
                Anim.speed = 1;
                Anim.Play("Cut", 0, _currentProgress);
                _isFinish = true;
                Scissors.DOScale(0, 0.3f).SetDelay(0.3f).SetLink(gameObject).OnComplete(() =>
                {
                    if (gameObject.activeInHierarchy)
                    {
                        Finish();
                    }
                });
            }
            else
            {
                // An earlier release freezes both animators where they are and restarts the hint.
                // The drag guide reappears only if almost nothing has been cut, at 0.02 or less.
                Anim.enabled = false;
                GuideAnim.enabled = false;
                hint.StartHint();
                if (_currentProgress <= 0.02f)
                {
                    ShowGuide();
                }
            }

            // Stops the cutting sound in both cases.
            Audio.Sound.GetInfo("z_0x8863.seg/audio/sound/sfxcgxzyi07202.ogg")?.Stop(immediate: true);
        }

        private void ShowGuide()
        {
            if (_isFinish)
                return;
            var click = Scissors.position;
            // The guide points from the scissors toward the guide copy, 0.5 world units long. For
            // example, a guide copy 2 units away along x gives an end point 0.5 along x.
            var guideVector = (GuideScissors.position - Scissors.position).normalized * 0.5f;
            // The voice plays on every call, even when the guide is already showing.
            Audio.Voice.Play("z_0x8863.seg/audio/voice/vxzyi004.ogg", false);
            var clickEnd = click + guideVector;
            if (_isShowGuide == false)
            {
                // World points seen by the main camera are moved into the UI camera's world space,
                // with z flattened to 0.
                var startScreenPoint = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(click));
                startScreenPoint.z = 0;

                var endScreenPoint = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(clickEnd));
                endScreenPoint.z = 0;
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startScreenPoint, endScreenPoint, true);
                _isShowGuide = true;
            }
            
        }

        private void StopGuide()
        {
            _isShowGuide = false;

            // Hides the guide and stops a voice clip, whether or not a guide was showing.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            Audio.Voice.GetInfo("z_0x8863.seg/audio/voice/vxzyi003.ogg")?.Stop(immediate: true);
        }

        private void Finish()
        {
            if (hint != null)
            {
                hint.StopHint();
            }

            StopGuide();
            if (isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }

            // Callback given to InitStep. It runs after the hint, the guide and the remote handler
            // have been cleared.
            _finish?.Invoke();
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Reacts only while the default remote manifest is active and dragging is enabled.
            // AutoCut disables dragging, so further presses are ignored.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            if (!events.enabled)
                return;

            var button = (RemoteControlButton) buttonObject;
            // Any arrow key or Enter triggers the automatic cut.
            if (button == RemoteControlButton.Up || button == RemoteControlButton.Down ||
                button == RemoteControlButton.Left || button == RemoteControlButton.Right ||
                button == RemoteControlButton.Enter)
            {
                AutoCut();
            }
        }

        /// <summary>
        /// Everything is looked up under outParent. The "(1)" copy of the cutting rig supplies
        /// GuideAnim and GuideScissors, and Scissors and PenDragPoint use the same path.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            Anim = BaseView.FindObject("MakeClothes/衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作", outParent)
                .GetComponent<Animator>();
            GuideAnim = BaseView.FindObject("MakeClothes/衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作 (1)", outParent)
                .GetComponent<Animator>();
            Scissors = BaseView
                .FindObject("MakeClothes/衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作/jiandao_Point001/jiandao_Point002/jiandao_Point003", outParent)
                .transform;
            GuideScissors = BaseView
                .FindObject(
                    "MakeClothes/衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作 (1)/jiandao_Point001/jiandao_Point002/jiandao_Point003", outParent)
                .transform;
            ScissorsObj = BaseView.FindObject("MakeClothes/衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作/剪刀", outParent);
            PenDragPoint = BaseView
                .FindObject("MakeClothes/衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作/jiandao_Point001/jiandao_Point002/jiandao_Point003",
                    outParent)
                .transform;
        }
    }
}
