/*
 * Carries the car through a two-stage flying-house ride. The first trigger entry arms a flight:
 * when the per-move update sees the car within 1 unit of the house, FlyMethod parents the car to
 * the house, plays the close animation, flies the house to TargetPos, slides the car out and lays
 * out the quads for the landing. A later entry arms the fall only when IsGetPropOrCoin returns
 * true. The fall coroutine plays the board animation backwards, bursts the balloons, drops the
 * house to GoundPos, hides it and releases the car. Both paths block input and car movement at the
 * start, and SetCarMove restores them. ResetConstraption returns the house and its flags to the
 * starting state.
 */
using Babybus.Uno;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;


namespace Hotfix.VehicleWorld
{
    public class CtpFlyHouseWidget:ContraptionWidget
    {
        public GameObject CMVCam { get; private set; }
        public GameObject StartPos { get; private set; }
        public GameObject TargetPos { get; private set; }
        public GameObject GoundPos { get; private set; }
        public GameObject LeftQuad { get; private set; }
        public GameObject RightQuad{ get; private set; }
        public GameObject CenterQuad { get; private set; }
        public GameObject DisappearEF { get; private set; }
        /// <summary>
        /// _balloonEFList and _balloonEFParentList share indices: effect i belongs under parent i.
        /// Balloons without a child add no entry to either list.
        /// </summary>
        private List<GameObject> _balloonList = new List<GameObject>();
        private List<GameObject> _balloonEFList = new List<GameObject>();
        private List<Transform> _balloonEFParentList = new List<Transform>();

        /// <summary>
        /// Placeholders replaced in Initialize by the lengths of the close and open clips.
        /// </summary>
        private float _closeHouseTime = 1f;
        private float _openBroadTime = 1f;
        /// <summary>
        /// The quads are moved to these local positions after the flight; the original positions
        /// are kept for reset.
        /// </summary>
        private Vector3 _localRightQuadPos = new Vector3(-1.25f, 0.4f, 0);
        private Vector3 _localCenterQuadPos = new Vector3(-0.6f, 0.7f, 0.02f);

        public const string AB = "vehicleworld/prefab/contraptions/ctpflyhouse.prefab";
        protected Transform _houseTrans;
        private Animator _houseAnim;
        private Transform _carTrans;
        /// <summary>
        /// _isInContraption decides whether an entry means flight or fall. The two ready flags are
        /// set by the trigger and cleared by UpdateCheck when it acts on them.
        /// </summary>
        private bool _isReadyFly;
        private bool _isReadyFallDown;
        private bool _isInContraption;
        private Vector3 _oriLocalRightQuadPos;
        private Vector3 _oriLocalCenterQuadPos;
        private SimpleEvent _update;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _coroutineID;
        private SArea _sArea;

        /// <summary>
        /// 是否携带道具与道具箱
        /// </summary>
        private bool IsGetPropOrCoin()
        {
            // Returns false at the first binding that has posData. Only when none has data does it
            // clear the list and return true, so later calls on the empty list also return true.
            for (int i = 0; i < bindingPosWidget.Count; i++)
            {
                if (bindingPosWidget[i].posData != null)
                {
                    return false;
                }
            }
            bindingPosWidget.Clear();
            return true;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _update = new SimpleEvent();
            _update.AddListener(UpdateCheck);
            _sArea = SGlobal.CurrentScene.GetArea("MapArea");
            // The trigger follows the house as it moves.
            _triggerObj.transform.SetParent(_houseTrans);
            _houseAnim = _houseTrans.GetChild(0).GetComponent<Animator>();
            _closeHouseTime = Utility.GetClipLengthByName(_houseAnim, "气球板_探索_打开_1收板子");
            _openBroadTime = Utility.GetClipLengthByName(_houseAnim, "气球板_探索_打开_3打开");
            var houseChildCount = _houseAnim.transform.childCount;
            // Takes the last four children of the animator object, from last to first, so that
            // object needs at least four children.
            for (int i = houseChildCount-1; i >= houseChildCount - 4; i--)
            {
                var balloon = _houseAnim.transform.GetChild(i);
                _balloonList.Add(balloon.gameObject);
                if(balloon.childCount>0)
                {
                    _balloonEFList.Add(balloon.GetChild(0).gameObject);
                    _balloonEFParentList.Add(balloon);
                }
            }
            LeftQuad.SetActive(true);
            CenterQuad.SetActive(true);
            RightQuad.SetActive(true);
            // Read after the quads are activated, and restored by ResetConstraption.
            _oriLocalRightQuadPos = RightQuad.transform.localPosition;
            _oriLocalCenterQuadPos = CenterQuad.transform.localPosition;
        }

        public override void ResetConstraption()
        {
            gameObject.SetActive(true);
            _houseAnim.gameObject.SetActive(true);
            _houseTrans.position = StartPos.transform.position;
            _isInContraption = false;
            _isReadyFly = false;
            _isReadyFallDown = false;
            // Pre-flight layout: the right quad is hidden and the left and centre quads are shown.
            RightQuad.SetActive(false);
            CenterQuad.SetActive(true);
            LeftQuad.SetActive(true);
            RightQuad.transform.localPosition = _oriLocalRightQuadPos;
            CenterQuad.transform.localPosition = _oriLocalCenterQuadPos;
            ShowBalloons(false);
            ShowBalloonEffects(false);
            DisappearEF.SetActive(false);
        }

        private void ShowBalloonEffects(bool isShow)
        {
            for (int i = 0; i < _balloonEFParentList.Count; i++)
            {
                // When hidden, an effect goes back under its balloon. When shown, it is moved
                // under the house so it stays visible after ShowBalloons(false) deactivates the
                // balloons.
                if(!isShow)
                {
                    _balloonEFList[i].SetActive(false);
                    _balloonEFList[i].transform.SetParent(_balloonEFParentList[i]);
                }
                else
                {
                    _balloonEFList[i].SetActive(true);
                    _balloonEFList[i].transform.SetParent(_houseTrans);
                }
            }
        }

        private void ShowBalloons(bool isShow)
        {
            for (int i = 0; i < _balloonList.Count; i++)
            {
                _balloonList[i].SetActive(isShow);
            }
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            _carTrans = enterTrans;
            // Only the first entry registers _update for per-move checks; the fall coroutine
            // unregisters it.
            if(!_isInContraption)
            {
                _isReadyFly = true;
                _isInContraption = true;
                AppCore.Facade.SendNotification("movecarcmds_add_update_with_car_move", _update);
            }
            else
            {
                if (IsGetPropOrCoin())
                {
                    _isReadyFallDown = true;
                }
            }
        }

        public void UpdateCheck()
        {
            if (_isReadyFly)
            {
                // A squared distance below 1 means within 1 unit. The fall check uses 1.44, which
                // means within 1.2 units.
                if(Vector3.SqrMagnitude(_carTrans.position - _houseTrans.position) < 1)
                {
                    _isReadyFly = false;
                    FlyMethod();
                }
            }
            else if(_isReadyFallDown)
            {
                if (Vector3.SqrMagnitude(_carTrans.position - _houseTrans.position) < 1.2f*1.2f)
                {
                    _isReadyFallDown = false;
                    // The coroutine ID is kept so DisposeHandleEvnet can stop it.
                    _coroutineID=_sArea.Coroutine.Add(_sArea, FallDownMethod());
                }
            }
        }
        private IEnumerator FallDownMethod()
        {
            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _houseTrans);
            _carTrans.DOMove(_houseTrans.position, 0.5f);
            _carTrans.DOLocalRotate(Vector3.up * 90, 0.2f);
            // The Animator is frozen, and the tween sets the open clip's normalized time from 1
            // down to 0 over its length, so the clip plays in reverse. The wait that follows
            // matches that length.
            _houseAnim.speed = 0f;
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902016.ogg");
            DOTween.To(()=> 1f, x => _houseAnim.Play("气球板_探索_打开_3打开", 0, x)
            , 0, _openBroadTime);
            yield return Coro.Wait(_openBroadTime);
            ShowBalloonEffects(true);
            yield return Coro.Wait(0.1f);
            ShowBalloons(false);
            yield return Coro.Wait(0.3f);
            // Sets a 0.5s camera blend before the virtual camera is disabled.
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.5f);
            ChangeSpecificCamera(false);
            _houseAnim.speed = 1f;
            _houseAnim.SetTrigger("SpreadOut");
            // A 0.25s bouncing drop; the wait after it matches, then the disappear effect and
            // camera shake start.
            _houseTrans.DOMove(GoundPos.transform.position, 0.25f).SetEase(Ease.OutBounce);
            yield return Coro.Wait(0.25f);
            DisappearEF.SetActive(true);
            AppCore.Facade.SendNotification("camerascmds_shake_camera", 0.25f, 2.5f, 1.5f);
            yield return Coro.Wait(0.15f);
            _houseAnim.gameObject.SetActive(false);
            yield return Coro.Wait(0.1f);
            // Sent without a parent argument once the house is hidden, before control is restored.
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
            AppCore.Facade.SendNotification("mapcmds_car_landed", false);
            SetCarMove();
            AppCore.Facade.SendNotification("movecarcmds_remove_update_with_car_move", _update);
            gameObject.SetActive(true);
        }

        private void FlyMethod()
        {
            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", _houseTrans);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 1f);
            _carTrans.DOMove(_houseTrans.position, 0.5f);
            // The car turns to -90 degrees local Y here, while the fall path uses +90.
            _carTrans.DOLocalRotate(- Vector3.up * 90, 0.2f);
            ShowBalloons(true);
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902015.ogg");
            _houseAnim.SetTrigger("Close");
            LeftQuad.SetActive(false);
            CenterQuad.SetActive(true);
            RightQuad.SetActive(false);
            // An empty tween used as a timer that fires 0.65s before the close clip would end. For
            // example, a 1.5s clip gives 0.85s.
            DOTween.To(() => 0, x => { }, 1, _closeHouseTime - 0.65f).OnComplete(() =>
            {
                _triggerObj.transform.SetParent(_houseTrans);
                _houseAnim.SetTrigger("Fly");
                // The house flies for 1.6s. On arrival the car is set to 270 degrees local Y, the
                // Open trigger fires, and after _openBroadTime-0.7s the car slides to local X -1.8
                // over 1.2s. Then the quads take the landing layout and control returns.
                _houseTrans.DOMove(TargetPos.transform.position, 1.6f).SetEase(Ease.InOutSine).OnComplete(() =>
                {
                    _carTrans.localEulerAngles = new Vector3(0, 270, 0);
                    _carTrans.DOLocalMoveX(-1.8f, 1.2f).SetEase(Ease.InOutQuad).SetDelay(_openBroadTime-0.7f).OnComplete(() =>
                    {
                        RightQuad.transform.localPosition = _localRightQuadPos;
                        CenterQuad.transform.localPosition = _localCenterQuadPos;
                        LeftQuad.SetActive(false);
                        CenterQuad.SetActive(true);
                        RightQuad.SetActive(true);
                        SetCarMove();
                        AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
                    });
                    _houseAnim.SetTrigger("Open");
                });
            });
        }

        private void ChangeSpecificCamera(bool isChange)
        {
            // True makes the virtual camera follow the car and activates it; false only
            // deactivates it.
            if(isChange)
            {
                CMVCam.GetComponent<CinemachineVirtualCamera>().Follow = _carTrans;
                CMVCam.SetActive(true);
            }
            else
            {
                CMVCam.SetActive(false);
            }
        }

        private void SetCarMove()
        {
            // Reverses the blocking done at the start of FlyMethod and FallDownMethod: it updates
            // the nav mesh, lifts the movement limit and cancels input shielding.
            AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
            AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
        }

        public override void DisposeHandleEvnet()
        {
            base.DisposeHandleEvnet();
            // The removal runs only if the fall coroutine was started.
            if (_coroutineID != null && _sArea != null)
            {
                _sArea.Coroutine.Remove(_coroutineID);
            }
        }

        protected CtpFlyHouseWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child 1 is the house, and every quad is looked up under it.
            _houseTrans = transform.GetChild(1);
            CMVCam = BaseView.FindObject("CMVCam", transform);
            StartPos = BaseView.FindObject("StartPos", transform);
            TargetPos = BaseView.FindObject("TargetPos", transform);
            GoundPos = BaseView.FindObject("GoundPos", transform);
            LeftQuad = BaseView.FindObject("宝莎拉蒂@气球板_NOani_0/宝莎拉蒂-山村-飞屋02/Quad (2)", _houseTrans);
            CenterQuad = BaseView.FindObject("宝莎拉蒂@气球板_NOani_0/宝莎拉蒂-山村-飞屋01/Quad", _houseTrans);
            RightQuad = BaseView.FindObject("宝莎拉蒂@气球板_NOani_0/宝莎拉蒂-山村-飞屋03/Quad (1)", _houseTrans);
            DisappearEF = BaseView.FindObject("飞屋/气球房消失特效", transform);
        }
    }
}
