/*
 * Turns a water wheel by 90 degrees about its local X axis in repeating cycles while no car is on
 * it. Each cycle is a 1.5s curved turn then a 2s pause; the collider and walk area are off from
 * the cycle's start and come back at 1s. At the end of a cycle _rotateT is cleared and a new cycle
 * starts only if the car is not on. An exiting car restarts the cycle if none is running.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CtpWaterWheelWidget : ContraptionWidget
    {
        public const string AB = "vehicleworld/prefab/contraptions/ctpwaterwheel.prefab";

        private Transform _waterWheel;
        private BoxCollider _box;
        private GameObject _walkArea;

        /// <summary>
        /// Set by any enter, but cleared only by an exiting object whose name contains "Car".
        /// </summary>
        private bool _isCarOn;
        /// <summary>
        /// Null means no cycle is running; the exit handler uses this so a second cycle is never
        /// started on top of one.
        /// </summary>
        private Tween _rotateT;

        protected override void Initialize()
        {
            base.Initialize();
            RotateWaterWheelSelf();
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            _isCarOn = true;
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            if (exitTrans.name.Contains("Car"))
            {
                _isCarOn = false;
                if (_rotateT == null)
                {
                    RotateWaterWheelSelf();
                }
            }
        }

        private void RotateWaterWheelSelf()
        {
            // The car cannot stand on or walk over the wheel while it turns.
            SetBoxCollider(false);
            Sequence s = DOTween.Sequence();
            AnimationCurve curve = AppCore.ComplexData.GetCurve("DoubleOutBackCurve");
            // One cycle lasts 1.5s of turning plus a 2s pause, 3.5s in all.
            s.Append(_waterWheel.DORotate(new Vector3(90, 0, 0), 1.5f, RotateMode.LocalAxisAdd).SetEase(curve))
                .AppendInterval(2f)
                .OnComplete(() =>
                {
                    // Cleared before CheckRotateSelf, so a car exit during the stop can start the
                    // next cycle.
                    _rotateT = null;
                    CheckRotateSelf();
                });
            // Re-enabled at 1s, 0.5s before the turn ends.
            s.InsertCallback(1f, () => { SetBoxCollider(true); });
            _rotateT = s;
        }

        private void CheckRotateSelf()
        {
            if (!_isCarOn)
            {
                RotateWaterWheelSelf();
            }
        }

        private void SetBoxCollider(bool isEnable)
        {
            _box.enabled = isEnable;
            _walkArea.SetActive(isEnable);
        }


        #region 初始化

        protected CtpWaterWheelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _waterWheel = BaseView.FindObject("宝莎拉蒂-山村-机关-转轮01", transform).transform;
            // The collider comes from the base widget's trigger object, so switching it off also
            // stops that trigger.
            _box = _triggerObj.transform.GetComponent<BoxCollider>();
            _walkArea = BaseView.FindObject("水车可行走区域", transform);
        }

        #endregion
    }
}
