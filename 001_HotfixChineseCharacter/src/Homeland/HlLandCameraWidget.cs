/*
 * Moves and zooms an orthographic camera rig between preset views and shakes it, using DOTween.
 * Initialize reads four named position-and-size presets from this transform, and each MoveTo
 * method tweens the transform's position toward one of them. Zooming goes through
 * TweenChangeCameraFOV, which keeps a single size tween at a time. That tween drives
 * ChangeCameraFOV, which applies each intermediate size to both the main camera and the drag
 * camera. _changeSize holds the last size applied, so every new zoom starts from where the
 * previous one stopped.
 */
using System;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandCameraWidget : BaseWidget
    {
        private UnityEngine.Camera _mainCamera;
        private UnityEngine.Camera _dragCamera;
        /// <summary>
        /// Last orthographic size passed to ChangeCameraFOV; it is the start value of the next size
        /// tween.
        /// </summary>
        private float _changeSize;
        private Tween _changeTween;

        private Babybus.Evo.InformationSave.CameraInfo.Information _normalInfo;
        private Babybus.Evo.InformationSave.CameraInfo.Information _defenceInfo;
        private Babybus.Evo.InformationSave.CameraInfo.Information _defenceQuestionInfo;
        private Babybus.Evo.InformationSave.CameraInfo.Information _bossAttackQuestionInfo;

        protected override void Initialize()
        {
            base.Initialize();
            // _mainCamera is assigned in InitFinder, so InitFinder must run before this line.
            _changeSize = _mainCamera.GetComponent<CameraScreenAdapterV2>().defaultSize;
            _normalInfo = Babybus.Evo.InformationSave.CameraInfoExtension.GetCameraInformation(transform, "初始相机");
            _defenceInfo = Babybus.Evo.InformationSave.CameraInfoExtension.GetCameraInformation(transform, "主动防御相机");
            _defenceQuestionInfo = Babybus.Evo.InformationSave.CameraInfoExtension.GetCameraInformation(transform, "主动防御答题");
            _bossAttackQuestionInfo = Babybus.Evo.InformationSave.CameraInfoExtension.GetCameraInformation(transform, "BOSS进攻答题");
        }

        public void MoveToGuideState(UnityEngine.Vector3 pos, Action action)
        {
            // Turns off the screen adapter on this transform before the guide move and zoom.
            transform.GetComponent<CameraScreenAdapterV2>().enabled = false;
            transform.DOMove(pos, 1).SetEase(Ease.Linear).SetLink(gameObject);
            // This zoom runs as the tracked size tween, so both cameras follow it and a later
            // TweenChangeCameraFOV starts from the size it reached.
            TweenChangeCameraFOV(2.63f, 1);
            // The callback is attached to the size tween, not the move; both last 1 second.
            _changeTween
                .OnComplete(() =>
                {
                    action?.Invoke();
                });
        }

        public void MoveToNormalState(Action action, float moveTime = 0.25f)
        {
            TweenChangeCameraFOV(_normalInfo.orthographicSize, moveTime);
            // Stops any running move or shake on this transform so it cannot fight the new move;
            // the size tween started above is tracked separately.
            transform.DOKill();
            // The callback fires when the move ends; the zoom has the same duration, so both
            // finish together.
            transform.DOMove(_normalInfo.position, moveTime).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(() =>
                {
                    action?.Invoke();
                });
        }

        public void MoveToNormalDefenceState(Action action = null, float moveTime = 0.25f)
        {
            TweenChangeCameraFOV(_defenceInfo.orthographicSize, moveTime);
            transform.DOKill();
            transform.DOMove(_defenceInfo.position, moveTime).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(() =>
                {
                    action?.Invoke();
                });
        }

        public void MoveToDefenceQuestionState(Action action)
        {
            TweenChangeCameraFOV(_defenceQuestionInfo.orthographicSize, 0.25f);
            transform.DOKill();
            transform.DOMove(_defenceQuestionInfo.position, 0.25f).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(() =>
                {
                    action?.Invoke();
                });
        }

        public void MoveToAttackQuestionState(Action action)
        {
            TweenChangeCameraFOV(_bossAttackQuestionInfo.orthographicSize, 0.5f);
            transform.DOKill();
            transform.DOMove(_bossAttackQuestionInfo.position, 0.5f).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(() =>
                {
                    action?.Invoke();
                });
        }

        public void MoveToTargetState(float moveTime, UnityEngine.Vector3 targetPos)
        {
            // The zoom target here is fixed at 2, whatever the target position.
            TweenChangeCameraFOV(2f, moveTime);
            transform.DOKill();
            transform.DOMove(targetPos, moveTime).SetEase(Ease.Linear).SetLink(gameObject);
        }

        public void TweenChangeCameraFOV(float targetSize, float time)
        {
            // Keeps at most one size tween alive, so a new zoom replaces the old one instead of
            // both writing sizes.
            if (_changeTween != null)
            {
                _changeTween.Kill();
            }
            // Example: with _changeSize at 6, a call with (2, 0.25) passes linearly falling values
            // from 6 to 2 into ChangeCameraFOV over 0.25 seconds.
            _changeTween = DOTween.To(() => _changeSize, ChangeCameraFOV, targetSize, time).SetLink(gameObject).SetEase(Ease.Linear);
        }

        public void ChangeCameraFOV(float size = 6)
        {
            _changeSize = size;
            // Both cameras get the same size so the drag camera's view stays matched to the main
            // view.
            _mainCamera.GetComponent<CameraScreenAdapterV2>().CheckScaleApplyOrthographicSize(size);
            _dragCamera.GetComponent<CameraScreenAdapterV2>().CheckScaleApplyOrthographicSize(size);
        }

        public void ShakeCamera(float strength = 0.45f)
        {
            if (null == transform)
            {
                return;
            }
            // Passing true completes running tweens on the transform, so a move jumps to its end
            // position before the shake starts.
            transform.DOKill(true);
            // Shakes for 0.5 seconds with 10 vibrations, randomness 90, no snapping, and fading
            // out.
            transform.DOShakePosition(0.5f, strength, 10, 90, false, true).SetLink(gameObject);
        }

        protected HlLandCameraWidget(UnityEngine.Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _mainCamera = transform.GetComponent<UnityEngine.Camera>();
            // The drag camera is expected on the first child of this transform.
            _dragCamera = transform.GetChild(0).GetComponent<UnityEngine.Camera>();
        }

    }
}
