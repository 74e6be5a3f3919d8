/*
 * Finish-line trigger shared by the dragon boat and swimming modes. SetFinalData picks, by holiday
 * type, the name fragments of the player and AI racers, the camera widget from the matching proxy
 * and the settlement notification, and it has to run before anything enters the trigger. A
 * matching racer plays the 断开 animation and sends the notification, with true for the player or
 * false for the AI. The line then ignores further entries until ShowFinal re-arms it.
 */
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayFinalWidget : BaseWidget
    {
        private bool _hasGetPlayer;

        private HlHolidayCameraBaseWidget _cameraBaseWidget;

        private string _checkPlayerName;

        private string _checkEnemyName;

        private string _startSettlementCmd;

        private Animator _animator;

        private BoxCollider _checkBoxCollider;

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Other holiday types leave the names, camera widget and notification unset.
        /// </summary>
        public void SetFinalData(HolidayType holidayType)
        {
            switch (holidayType)
            {
                case HolidayType.端午节:
                    _checkPlayerName = "玩家龙舟";
                    _checkEnemyName = "AI龙舟";
                    _cameraBaseWidget = AppCore.Facade.GetProxy<HlDragonBoatProxy>(HlDragonBoatProxy.NAME)
                        ._cameraWidget;
                    _startSettlementCmd = "homelanddragonboatcmds_start_settlement_scene";
                    break;
                case HolidayType.游泳比赛:
                    _checkPlayerName = "玩家对象";
                    _checkEnemyName = "AI对象";
                    _cameraBaseWidget = AppCore.Facade.GetProxy<HlSwimmingGameProxy>("HlSwimmingGameProxy")
                        ._cameraWidget;
                    _startSettlementCmd = "homelandswimminggamecmds_start_settlement_scene";
                    break;
            }
        }

        private void OnTriggerEnter(object obj)
        {
            // Once a matching racer has been latched, later collisions on this run change nothing.
            if (_hasGetPlayer)
            {
                return;
            }
            // Names are matched with Contains, so any collider whose object name includes the
            // fragment counts.
            var otherCollider = obj as Collider;
            if (otherCollider != null && otherCollider.transform.name.Contains(_checkPlayerName))
            {
                Log.Info("检测到" + _checkPlayerName + " 结束");
                _animator.SetTrigger("断开");
                _hasGetPlayer = true;
                AppCore.Facade.SendNotification(_startSettlementCmd, true);
            }
            
            if (otherCollider != null && otherCollider.transform.name.Contains(_checkEnemyName))
            {
                Log.Info("检测到" + _checkEnemyName + " 结束");
                _animator.SetTrigger("断开");
                //在相机外面多动画时间
                if (!CheckCurrenCameraArea())
                {
                    _animator.speed = 5;
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _animator.speed = 1f; }, 1, true);
                }
                _hasGetPlayer = true;
                AppCore.Facade.SendNotification(_startSettlementCmd, false);
            }
        }

        public bool CheckCurrenCameraArea()
        {
            // Always uses the race camera (type 2), whether or not it is the active one. The
            // result is true when any part of the collider's bounding box is inside that camera's
            // frustum.
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(_cameraBaseWidget.GetCurrentCamera(2));
            return GeometryUtility.TestPlanesAABB(planes, _checkBoxCollider.bounds);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Re-arms the latch, moves the line to posx on x while keeping y and z, and resets the
        /// animation to 待机 before the object is shown.
        /// </summary>
        public void ShowFinal(float posx)
        {
            _hasGetPlayer = false;
            transform.position = new Vector3(posx, transform.position.y, transform.position.z);
            _animator.SetTrigger("待机");
            gameObject.SetActive(true);
        }

        public void HideFinal()
        {
            gameObject.SetActive(false);
        }

        protected HlHolidayFinalWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            //遇到终点终止游戏
            _animator = BaseView.FindObject("汉字@终点线_赛龙舟_NOani_0", transform).GetComponent<Animator>();
            // The same collider raises the trigger events and supplies the bounds tested in
            // CheckCurrenCameraArea.
            _checkBoxCollider = gameObject.GetComponent<BoxCollider>();
        }
    }
}
