/*
 * Moves an elevator that carries the car between two levels when the car stops on its button. On
 * entry the widget blocks all input and car movement, parents the car to the button, flips _isUp
 * and centres the car. After a short pause it sets the Animator's isUp and starts a timer. When
 * that timer expires, the widget releases the car, refreshes the nav mesh and restores control.
 * Each ride swaps the off-mesh link's ends. When the car leaves through either side check box,
 * _isUp is set from the exit side and the link is swapped if the state changes. _isEnter blocks
 * overlapping rides.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using Babybus.Uno;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.VehicleWorld
{
    [FinderGenerator]
    public class StepButtonElevatorWidget : StepButtonWidget
    {

        #region Generated Content
        public const string AB = "vehicleworld/prefab/contraptions/stepbuttonelevator.prefab";

        private Animator _elevatorAnim;
        private Transform _elevator;
        private GameObject _leftBox;
        private GameObject _rightBox;
    
        protected override void InitFinder()
        {
            base.InitFinder();

            _elevator = BaseView.FindObject("宝莎拉蒂@电梯_NOani_0", this.transform).transform;
            _elevatorAnim = _elevator.GetComponent<Animator>();
            // The button and its trigger are reparented under a child of the elevator model so
            // they move with it; the prefab must contain that child path.
            _buttonTrans.SetParent(_elevator.GetChild(1).GetChild(0).GetChild(0));
            _triggerObj.transform.SetParent(_buttonTrans);
            _buttonTrans.SetLocalY(0.1322f);
            _buttonTrans.gameObject.SetActive(true);
            _leftBox = BaseView.FindObject("CheckStateBox_left", this.transform);
            _rightBox = BaseView.FindObject("CheckStateBox_right", this.transform);
            // The check boxes stay off until the first elevator entry has been saved.
            if (false == SaveDataProxy.IsFirstEnterElevator)
            {
                _leftBox.gameObject.SetActive(false);
                _rightBox.gameObject.SetActive(false);
            }
            
            _leftBox.HandleOnTriggerExitEvent(CheckLeftBoxExit);
            _rightBox.HandleOnTriggerExitEvent(CheckRightBoxExit);
            
            // Starts at the upper position unless AreaC is among the saved areas.
            _isUp = !SaveDataProxy.ContainAreas("AreaC");
            _elevatorAnim.SetBool("isUp", _isUp);
            // Re-applies isUp on enable, since Animator parameters do not survive deactivation by
            // default.
            gameObject.HandleOnEnableEvent(OnEnable);
            
        }
        #endregion

        private bool _isUp = true;
        private bool _isEnter;
        private Tween _elevatorAnimT;
        private GameObject _elevatorEffect;

        protected StepButtonElevatorWidget(Transform transform) : base(transform)
        {
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            // Re-triggers are ignored until AnimEndAction clears _isEnter.
            if (_isEnter)
            {
                return;
            }
            _isEnter = true;
            if (false == SaveDataProxy.IsFirstEnterElevator)
            {
                SaveDataProxy.IsFirstEnterElevator = true;
                _leftBox.gameObject.SetActive(true);
                _rightBox.gameObject.SetActive(true);
            }
            Facade.SendNotification(AppCmd.SHIELDING_ALL_OPERATION);
            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, false);
            // The car becomes a child of the button so it moves with the elevator.
            Facade.SendNotification(VehicleWorldCmds.CAR_SET_PARENT, _buttonTrans);
            
            
            base.TriggerEnterPerform(enterTrans);
    
            BtnPress();
            // Flips the target level; the Animator receives it only after the car has settled.
            _isUp = !_isUp;
            enterTrans.DOLocalRotate(Vector3.zero, 1);
            if (null == _elevatorEffect)
            {
                _elevatorEffect = EffectManager.Load("vehicleworld/effect/电梯按钮启动特效/电梯按钮启动特效.prefab", _buttonTrans).gameObject;
            }
            _elevatorEffect.SetActive(true);
            
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902093.ogg", false);
            
            // The car eases to the button's origin over 1 s; 0.3 s later the effect ends and the
            // ride animation starts.
            enterTrans.DOLocalMove(Vector3.zero, 1).OnComplete(() =>
            {
                DOTween.Sequence().InsertCallback(0.3f, () =>
                {
                    _elevatorEffect.SetActive(false);
                    _elevatorAnim.SetBool("isUp", _isUp);
                    RestartTween(true);

                    if (_isUp)
                    {
                        Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902005.ogg", false);
                    }
                    else
                    {
                        Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902006.ogg", false);
                    }
                });
            });

            
            // Swaps the link ends so navigation follows the elevator's new level.
            Transform startTrans = _offMeshLink.startTransform;
            _offMeshLink.startTransform = _offMeshLink.endTransform;
            _offMeshLink.endTransform = startTrans;
            _offMeshLink.UpdatePositions();
        }
        
        private void CheckBoxExit(object obj, Transform triggerBox, bool isRight)
        {
            Collider collider = obj as Collider;
            if (collider.name.Equals("Car"))
            {
                float diff = collider.transform.position.x - triggerBox.position.x;
                // Works out the state that matches the exit side: leaving the right box toward
                // smaller x, or the left box toward larger x, gives true. For example, with the
                // right box at x 10 and the car exiting at x 9, diff is -1 and targetDir is true.
                bool targetDir = isRight ? (diff < 0f) : (diff > 0f);
                // The ends are swapped only when the state changes, which keeps the link
                // consistent with _isUp.
                if (_isUp != targetDir)
                {
                    Transform startTrans = _offMeshLink.startTransform;
                    _offMeshLink.startTransform = _offMeshLink.endTransform;
                    _offMeshLink.endTransform = startTrans;
                    _offMeshLink.UpdatePositions();
                }

                _isUp = targetDir;
                _elevatorAnim.SetBool("isUp", _isUp);
                // Without the car, the timer runs but does not release any controls.
                RestartTween(false);
            }
        }

        private void CheckRightBoxExit(object obj)
        {
            CheckBoxExit(obj, _rightBox.transform, true);
        }

        private void CheckLeftBoxExit(object obj)
        {
            CheckBoxExit(obj, _leftBox.transform, false);
        }

        private void RestartTween(bool isWithCar)
        {
            // The wait matches the ride length for the direction: 1.833 s going up, 2 s going
            // down.
            float _delay = _isUp ? 1.833f : 2f;
            // Any earlier timer is killed so only the latest one fires.
            _elevatorAnimT?.Kill();
            _elevatorAnimT =  DOTween.Sequence().AppendInterval(_delay).AppendCallback(() =>
            {
                if (isWithCar)
                {
                    AnimEndAction();
                }
            });
        }

        private void AnimEndAction()
        {
            _isEnter = false;
            // Undoes the entry locks in reverse order, with a nav mesh refresh after the car is
            // released.
            Facade.SendNotification(VehicleWorldCmds.CAR_SET_PARENT);
            Facade.SendNotification(MapCmds.UPDATE_NAV_MESH);
            Facade.SendNotification(VehicleWorldCmds.CAR_MOVE_LIMIT, true);
            Facade.SendNotification(AppCmd.CANCEL_SHIELDING_ALL_OPERATION);

        }
        
        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            
            // The button rises when the car leaves.
            BtnUp();
            
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _leftBox.UnHandleOnTriggerExitEvent(CheckLeftBoxExit);
            _rightBox.UnHandleOnTriggerExitEvent(CheckRightBoxExit);
        }
        
        private void OnEnable()
        {
            _elevatorAnim.SetBool("isUp", _isUp);
        }
    }
}
