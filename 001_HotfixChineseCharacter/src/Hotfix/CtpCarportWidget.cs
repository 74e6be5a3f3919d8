/*
 * Moves a car into or out of a carport when it enters the trigger. Colliders named without "Car"
 * are ignored. The first arrival flagged in InitFinder, or a car that GameProxy records as having
 * come from the carport, takes the Leave path; any other car takes GoCarport. Both paths block all
 * input and car movement by notification, open the doors and tween the car, and input is restored
 * in the tween completion callbacks. GameProxy.isEnterFormCarport alternates between the two
 * paths.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.VehicleWorld
{
    public class CtpCarportWidget : ContraptionWidget
    {
        public GameObject DoorR { get; private set; }

        public GameObject DoorL { get; private set; }

        public GameObject Effect { get; private set; }

        public GameObject OutDoor { get; private set; }

        public const string AB = "vehicleworld/prefab/contraptions/ctpcarport.prefab";

        Transform _car;
        /// <summary>
        /// Set in InitFinder when the first car is not yet owned but its sequence should play;
        /// Leave clears it, so it applies once.
        /// </summary>
        bool _isFirstCome;
        Animator _openAni;
        /// <summary>
        /// True from the start of GoCarport until the move-in tween finishes; both GoCarport and
        /// Leave do nothing while it is set.
        /// </summary>
        bool _isOpening;
        GameObject _effectGo;
        GameProxy _gameProxy;

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            if (!enterTrans.name.Contains("Car"))
            {
                return;
            }
            // The base trigger logic runs only for car colliders.
            base.TriggerEnterPerform(enterTrans);

            _car = enterTrans;
            if (_isFirstCome || _gameProxy.isEnterFormCarport)
            {
                Leave();
            }
            else
            {
                GoCarport();
            }
        }

        void GoCarport()
        {
            if (_isOpening)
            {
                return;
            }
            _isOpening = true;

            // Set at once, so the next qualifying trigger enter takes the Leave branch.
            _gameProxy.isEnterFormCarport = true;

            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            OpenDoor();
            CarMoveIn();
        }

        void CarMoveIn()
        {
            // The car turns to face Effect over 1 s, then moves onto it over 1.5 s, so input stays
            // blocked for about 2.5 s.
            _car.DOLookAt(Effect.transform.position, 1f).OnComplete(() =>
            {
                _car.DOMove(Effect.transform.position, 1.5f).OnComplete(() =>
                {
                    AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
                    AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                    // Snaps to the exact position and a 180-degree Y rotation after the tween.
                    _car.position = Effect.transform.position;
                    _car.rotation = Quaternion.Euler(0f, 180f, 0f);
                    _isOpening = false;
                    _effectGo.SetActive(false);
                    CloseDoor(true);
                    AppCore.Facade.SendNotification("appcmd_hide_guide");

                    // Map场景进入Garage
                    if (_gameProxy.gameState == GameProxy.GameSate.Map)
                    {
                        // The state becomes Garage only when the current state is Map.
                        _gameProxy.SetGameState(GameProxy.GameSate.Garage);
                    }

                    AppCore.UI.Close(UIs.WndGuideDragCar);
                });
            });
        }

        void CarMoveOut()
        {
            // Moves to OutDoor over 1.5 s, then restores input and the car collider, shows the
            // task and sends the completion notification.
            _car.DOMove(OutDoor.transform.position, 1.5f).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                AppCore.Facade.SendNotification("mapcmds_set_show_task", true);
                AppCore.Facade.SendNotification("movecarcmds_set_car_collider", true);

                // 引导选择车
                AppCore.Facade.SendNotification("calculatecarposcmds_car_jump_out_complete");
            });
        }

        void OpenDoor(bool isOpened = false)
        {
            // The default plays the sound, the effect and the door clip from its start; true
            // places the doors at ±1.23 on x directly instead.
            if (!isOpened)
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6900032.ogg", false);
                _effectGo.SetActive(true);
                _openAni.enabled = true;
                _openAni.Play("预演", 0, 0f);
            }
            else
            {
                DoorL.transform.localPosition = new Vector3(1.23f, 0f, 0f);
                DoorR.transform.localPosition = new Vector3(-1.23f, 0f, 0f);
            }
        }

        void Leave()
        {
            if (_isOpening)
            {
                return;
            }

            _gameProxy.isEnterFormCarport = false;
            _isFirstCome = false;

            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            // The car is turned to 180 degrees on Y before the doors open.
            _car.rotation = Quaternion.Euler(0f, 180f, 0f);
            OpenDoor();
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6900033.ogg", false);
            // Timeline: the car starts moving out at 2.5 s and reaches OutDoor at 4 s, when the
            // doors start their 1 s close.
            DOTween.Sequence().InsertCallback(2.5f, () =>
            {
                CarMoveOut();
            }).InsertCallback(4f, () =>
            {
                CloseDoor(false);
            });
        }

        void CloseDoor(bool isForce = false)
        {
            // Disabling the animator stops it driving the door transforms that are set next.
            _openAni.enabled = false;
            // The forced close after entering snaps the doors shut; the close during Leave tweens
            // them over 1 s.
            if (isForce)
            {
                DoorL.transform.localPosition = Vector3.zero;
                DoorR.transform.localPosition = Vector3.zero;
            }
            else
            {
                DoorL.transform.DOLocalMove(Vector3.zero, 1f);
                DoorR.transform.DOLocalMove(Vector3.zero, 1f);
            }
        }

        /// <summary>
        /// Enables the base trigger's box collider after a 1 s wait, started from InitFinder.
        /// </summary>
        System.Collections.IEnumerator WaitGuide()
        {
            yield return Coro.Wait(1f);
            _triggerObj.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CtpCarportWidget"/> class.
        /// </summary>
        protected CtpCarportWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Inits the finder. Usually in the form "Transform XXXXX; void InitFinder(){ this.XXXXX = this.transform.Find("%XXXXX"); }".
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            DoorR = FindObject("DoorR", transform);
            DoorL = FindObject("DoorL", transform);
            Effect = FindObject("Effect", transform);
            OutDoor = FindObject("OutDoor", transform);
            _openAni = transform.GetComponent<Animator>();

            _effectGo = FindObject("起点传送门特效(Clone)", transform);

            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");

            if (!_gameProxy.isGetTheFirstCar && _gameProxy.isNeedPlayGetFirstCar)
            {
                _isFirstCome = true;
            }

            // The coroutine runs on the current scene's coroutine list.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, WaitGuide());
        }
    }
}
