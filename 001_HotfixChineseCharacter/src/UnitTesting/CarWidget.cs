/*
 * Drives the car model in the driving unit test along path points held by the shared
 * UnitTestingDrivingProxy, whose moveSpeed, rotationSpeed and drivingPathInfo it reads on every
 * step. Initialize places the car at the start point facing the next one, and MoveAlongPath then
 * moves, turns and sends an arrival-check notification each step. ContinueDrive and UseItem switch
 * the proxy's speed between normal and item values. TryChangeShadowState fades a private shadow
 * material and plays the fly or landing sounds, cancelling the previous toggle through a recreated
 * token ring.
 */
using System.Collections.Generic;
using System.Threading;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

using static XPI.Aud;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class CarWidget : BaseWidget
    {
        public CarAniControl carAniControl;
        public List<PointInfos> _pathPointsInfo;
        private UnitTestingDrivingProxy _unitTestingDrivingProxy;
        private TokenRing _shadowTokenRing;
        private Material _shadowMat;
        /// <summary>
        /// Starts true, so the first call with true does nothing and only a hide starts the first
        /// fade.
        /// </summary>
        private bool _isShadowActive = true;
        /// <summary>
        /// The looping fly sound, kept so the landing sound and OnDispose can stop it.
        /// </summary>
        private IAudioPlaybackInfo _flyWaySound;

        public const string AB = "unittestingdriving.seg/prefab/car.prefab";

        protected override void Initialize()
        {
            _shadowTokenRing = TokenRing.Create();
            _unitTestingDrivingProxy = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(nameof(UnitTestingDrivingProxy));
            var drivingPathInfo = _unitTestingDrivingProxy.drivingPathInfo;

            // A path assigned to the public field before Initialize is kept, and only a null one
            // is filled from the proxy.
            _pathPointsInfo ??= drivingPathInfo.pathPointsInfo;
            transform.position = _pathPointsInfo[drivingPathInfo.StartPointIndex].pos;
            // Faces the point after the start, so the path needs at least StartPointIndex + 2
            // points.
            transform.LookAt(_pathPointsInfo[drivingPathInfo.StartPointIndex + 1].pos);

            carAniControl = new CarAniControl(this);
            carAniControl.PlayIdle();

            // Gives this widget its own material copy, so the alpha tweens in TryChangeShadowState
            // do not change other renderers' shadows.
            _shadowMat = new Material(Shadow_MeshRenderer.material);
            Shadow_MeshRenderer.material = _shadowMat;
        }

        public void MoveAlongPath()
        {
            // At zero speed the car neither turns nor sends the arrival notification.
            if (_unitTestingDrivingProxy.moveSpeed==0)
            {
                return;
            }
            // Past the last point the car stops. This check also keeps RotateTowardsDirection's
            // index in range.
            if (_unitTestingDrivingProxy.drivingPathInfo.nextPointIndex >= _pathPointsInfo.Count)
            {
                return;
            }
            var targetPosition = _pathPointsInfo[_unitTestingDrivingProxy.drivingPathInfo.nextPointIndex].pos;
            RotateTowardsDirection();
            // MoveTowards never passes the target. For example, a speed of 5 with a fixed step of
            // 0.02 moves 0.1 units per call.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, _unitTestingDrivingProxy.moveSpeed* Time.fixedDeltaTime);
            // This method never advances nextPointIndex. Deciding arrival and moving on is left to
            // whoever handles this notification.
            AppCore.Facade.SendNotification("unittestingdrivingbasecmds_arrive_point_judge");
        }

        public void ContinueDrive()
        {
            _unitTestingDrivingProxy.moveSpeed = _unitTestingDrivingProxy.GetNormalMoveSpeed();
            carAniControl.PlayDrive();
        }

        public void UseItem()
        {
            // Unpauses the animation before the item change starts.
            carAniControl.SetPause(false);
            UseItem(AppCore.Facade.GetProxy<UnitTestingDrivingProxy>(nameof(UnitTestingDrivingProxy)).NextItemType).Forget();
        }

        public void TryChangeShadowState(bool isShow)
        {
            if (_isShadowActive == isShow)
            {
                return;
            }

            _isShadowActive = isShow;

            // Disposes the ring that issued the last toggle's token before a new token goes to
            // this toggle's tween and sound task.
            _shadowTokenRing?.Dispose();
            _shadowTokenRing = TokenRing.Create();
            var token = _shadowTokenRing.GetToken(nameof(TryChangeShadowState));

            Color targetColor;
            // A shown shadow (alpha 0.6) means landing and plays the end sound. A hidden one
            // (alpha 0) means flying and starts the fly sound.
            if (isShow)
            {
                targetColor = new Color(0, 0, 0, 0.6f);
                PlayEndFlyWaySound(token).Forget();
            }
            else
            {
                targetColor = new Color(0, 0, 0, 0.0f);
                PlayFlyWaySound(token).Forget();
            }

            _shadowMat.DOColor(targetColor, 0.2f)
                .SetToken(token)
                .GetAwaiter();
        }


        private async UniTaskVoid PlayFlyWaySound(CancellationToken token)
        {
            var clip = Sound.Play("unittestingdriving.seg/audio/sound/sfxcgcs136.ogg");

            // If the token is cancelled during this wait, the loop below is never started.
            await UniTask.DelaySeconds(clip.Length, cancellationToken: token);
            _flyWaySound = Sound.Play("unittestingdriving.seg/audio/sound/sfxcgcs137.ogg",
                new PlayOptions()
                {
                    Loop = true,
                    FadeOptions = new FadeOptions(0, 0.3f)
                });
        }

        private async UniTaskVoid PlayEndFlyWaySound(CancellationToken token)
        {
            if (_flyWaySound != null)
            {
                _flyWaySound.Stop(false, true);
                // Waits 0.3 s after stopping the loop before the landing clip plays.
                await UniTask.DelaySeconds(0.3f,cancellationToken: token);
            }
            Sound.Play("unittestingdriving.seg/audio/sound/sfxcgcs138.ogg");
        }

        private async UniTaskVoid UseItem(DriveItemType driveItemType)
        {
            // The speed only changes after the car has switched to the item model and its
            // animation has started.
            await carAniControl.ChangeToItem(driveItemType);
            carAniControl.PlayUseItem(driveItemType);
            _unitTestingDrivingProxy.moveSpeed = _unitTestingDrivingProxy.GetItemMoveSpeed();
        }

        private void RotateTowardsDirection()
        {
            if (_unitTestingDrivingProxy.moveSpeed==0)
            {
                return;
            }
            Vector3 direction = (_pathPointsInfo[_unitTestingDrivingProxy.drivingPathInfo.nextPointIndex].pos - transform.position).normalized;
            if (direction != Vector3.zero)
            {
                // Turn rate grows with the angle to the target and is clamped to [0.5,
                // rotationSpeed]. With rotationSpeed 4, 50° gives 50/25*4 = 8, clamped to 4, and
                // 5° gives 0.8.
                var turnSpeed = Mathf.Clamp(Vector3.Angle(transform.forward, direction) / 25f * _unitTestingDrivingProxy.rotationSpeed, 0.5f, _unitTestingDrivingProxy.rotationSpeed);
                Quaternion targetRotation = Quaternion.LookRotation(direction);
                var tmpAngle = _pathPointsInfo[_unitTestingDrivingProxy.drivingPathInfo.nextPointIndex].angle.z;
                // The roll eases toward the point's stored z angle. With turnSpeed 4 and a step of
                // 0.02, t = 4, which LerpAngle clamps to 1, so the roll snaps to the target.
                var newZ = Mathf.LerpAngle(transform.eulerAngles.z, tmpAngle, turnSpeed * 50 * Time.fixedDeltaTime);

                var eulerAngles = targetRotation.eulerAngles;
                eulerAngles.z = newZ;
                var quaternion = Quaternion.Euler(eulerAngles);

                // With the same numbers, the Slerp factor is 4*0.02 = 0.08 of the remaining
                // rotation per step.
                transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, turnSpeed * Time.fixedDeltaTime);
            }
        }

        /// <summary>
        /// Stops the looping sound immediately as well, because it would otherwise keep playing
        /// after the widget is gone.
        /// </summary>
        protected override void OnDispose()
        {
            _shadowTokenRing?.Dispose();
            _flyWaySound?.Stop(false, true);
            carAniControl.Dispose(false);
        }

        public GameObject CarAndDuoBao { get; private set; }
        public GameObject DuoBao { get; private set; }
        public GameObject Car { get; private set; }
        public GameObject SuperCar { get; private set; }
        public GameObject Wing { get; private set; }
        public GameObject Rocket { get; private set; }
        public GameObject SpringShoes { get; private set; }
        public GameObject CameraFollowTarget { get; private set; }
        public GameObject XiaoDiDaPoint { get; private set; }
        public GameObject Shadow { get; private set; }
        public MeshRenderer Shadow_MeshRenderer { get; private set; }

        public CarWidget(Transform transform) : base(transform)
        {
        }

        protected CarWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CarAndDuoBao = FindObject("_CarAndDuoBao", transform);
            DuoBao = FindObject("_CarAndDuoBao/_DuoBao", transform);
            Car = FindObject("_CarAndDuoBao/_Car", transform);
            SuperCar = FindObject("_CarAndDuoBao/_SuperCar", transform);
            Wing = FindObject("_CarAndDuoBao/_Wing", transform);
            Rocket = FindObject("_CarAndDuoBao/_Rocket", transform);
            SpringShoes = FindObject("_CarAndDuoBao/_SpringShoes", transform);
            CameraFollowTarget = FindObject("_CameraFollowTarget", transform);
            XiaoDiDaPoint = FindObject("_XiaoDiDaPoint", transform);
            Shadow = FindObject("_Shadow", transform);
            // Initialize copies this renderer's material, so the _Shadow child must exist.
            Shadow_MeshRenderer = Shadow.GetComponent<MeshRenderer>();
        }
    }
}
