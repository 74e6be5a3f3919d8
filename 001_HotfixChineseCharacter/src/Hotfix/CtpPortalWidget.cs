/*
 * Runs one of four linked portals in the vehicle world: when a car touches the entry trigger,
 * saved area progress decides whether the portal is open, and an open portal shows its effect and
 * stops blocking the nav mesh. TriggerEnterPerform then runs a timed DOTween sequence. It drives
 * the car into this portal, fades a white mask over the screen, snaps the car to the paired portal
 * (A with D, B with C) and drives it out. Notifications block input around the trip. Portal A also
 * keeps a tunnel trigger pair that hides the portal while the car is in the tunnel; the portal is
 * restored on exit, after which the pair is removed for good.
 */
using App;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class CtpPortalWidget : ContraptionWidget
    {  
        /// <summary>
        /// Which portal this instance is; WhichPortal sets it from the object name, and both the
        /// open check and the destination pairing switch on it.
        /// </summary>
        private enum PortalPos
        {
            A,
            B,
            C,
            D
        }

        public GameObject TransferEnterObj { get; private set; }
        
        public GameObject EnterTunnelBoxTrigger { get; private set; }
        
        public GameObject ExitTunnelBoxTrigger { get; private set; }
        
        public GameObject PortalGo { get; private set; }
        
        public GameObject MaskGo { get; private set; }
        
        public Image MaskImg { get; private set; }

        public const string AB = "vehicleworld/prefab/contraptions/ctpportal.prefab";
        
        /// <summary>
        /// Fixed world positions of the four portals: the car is driven to its own portal's point,
        /// then snapped to the paired one.
        /// </summary>
        private Vector3 _portalA = new Vector3(49.41f, 1.8f, 1.7f);
        
        private Vector3 _portalB = new Vector3(88.37f, -3.44f, -24.44f);
        
        private Vector3 _portalC = new Vector3(-35.54f, 0.06f, 8.3f);
        
        private Vector3 _portalD = new Vector3(-32.74f, -5.19f, -43.6f);
        
        private Vector3 _targetV3 = Vector3.zero;

        private Vector3 _curV3 = Vector3.zero;
        
        /// <summary>
        /// Exit point used only when leaving portal C; the car arrives at B and drives toward this
        /// fixed point instead of B plus a Z offset.
        /// </summary>
        private Vector3 _targetBOffsetV3 = new Vector3(85f, -3.45f, -28.8f);

        /// <summary>
        /// Duration of the snap move to the destination; it runs under the fully white mask.
        /// </summary>
        private float _transferTime = 0.05f;
        
        /// <summary>
        /// Duration of both the drive into the portal and the drive out of the destination.
        /// </summary>
        private float _transferEndTime = 1.2f;

        /// <summary>
        /// Only ever set to true in this file, by IsShowEffect when the required areas are saved;
        /// TriggerEnterPerform does nothing until then.
        /// </summary>
        private bool _isOpen = false;

        private Transform _carTrans;

        private NavMeshObstacle _nmo;

        private Transform _transferEffect;

        private GameObject _transferEnterEffect;

        private PortalPos _curPos;

        /// <summary>
        /// Tunnel state for portal A: 0 not entered, 1 inside with the portal hidden, 2 exited with
        /// the tunnel triggers removed.
        /// </summary>
        private int _isEnterTunnel = 0;

        /// <summary>
        /// 传送门根据脚本位置获取静态枚举
        /// </summary>
        private void WhichPortal()
        {
            // Checked in the order A, B, C; any name without those markers falls through to D,
            // e.g. "Portal_B01" gives B and "Portal" gives D.
            if (transform.name.Contains("A0"))
            {
                _curPos = PortalPos.A;
            }
            else if (transform.name.Contains("B0"))
            {
                _curPos = PortalPos.B;
            }
            else if (transform.name.Contains("C0"))
            {
                _curPos = PortalPos.C;
            }
            else
            {
                _curPos = PortalPos.D;
            }
        }

        /// <summary>
        /// Reads _curPos, so it depends on WhichPortal having run in InitFinder. Every portal
        /// listens on its entry trigger. Only A keeps the tunnel triggers; the others disable them.
        /// </summary>
        public override void InitIdleStatus()
        {
            TransferEnterObj.HandleOnTriggerEnterEvent(TransferEnter);
            TransferEnterObj.HandleOnTriggerExitEvent(TransferExit);
            
            if (_curPos == PortalPos.A)
            {
                EnterTunnelBoxTrigger.HandleOnTriggerEnterEvent(EnterTunnel);
                ExitTunnelBoxTrigger.HandleOnTriggerEnterEvent(ExitTunnel);
                PortalGo = FindObject("宝莎拉蒂-主场景-传送门", transform);
                _nmo = PortalGo.GetComponent<NavMeshObstacle>();
            }
            else
            {
                EnterTunnelBoxTrigger.SetActive(false);
                ExitTunnelBoxTrigger.SetActive(false);
            }

            // A, B and C look up the portal child and its NavMeshObstacle; D leaves _nmo null, so
            // IsShowEffect never toggles an obstacle for D.
            if (_curPos == PortalPos.B || _curPos == PortalPos.C)
            {  
                PortalGo = FindObject("宝莎拉蒂-主场景-传送门", transform);
                _nmo = PortalGo.GetComponent<NavMeshObstacle>();
            }
        }

        public override void DisposeHandleEvnet()
        {
            TransferEnterObj.UnHandleOnTriggerEnterEvent(TransferEnter);
            TransferEnterObj.UnHandleOnTriggerExitEvent(TransferExit);
            
            // At state 2, ExitTunnel has already unhooked both tunnel handlers, so unhooking is
            // skipped.
            if (_curPos == PortalPos.A && _isEnterTunnel != 2)
            {
                EnterTunnelBoxTrigger.UnHandleOnTriggerEnterEvent(EnterTunnel);
                ExitTunnelBoxTrigger.UnHandleOnTriggerEnterEvent(ExitTunnel);
            }
        }

        /// <summary>
        /// Hides the portal effect when an object whose name contains "Car" leaves the entry
        /// trigger; the effect is kept for reuse, not unloaded.
        /// </summary>
        private void TransferExit(object obj)
        {
            var trans = ((Collider)obj).transform;
            if (!trans.name.Contains("Car"))
            {
                return;
            }

            if (_transferEffect != null)
            {
                _transferEffect.gameObject.SetActive(false);
            }
        }

        private void TransferEnter(object obj)
        {
            var trans = ((Collider)obj).transform;
            if (!trans.name.Contains("Car"))
            {
                return;
            }
            
            IsShowEffect();
        }

        /// <summary>
        /// 进入未开放隧道之前，替换传送门，取消碰撞检测(接收触发到隧道口事件)
        /// </summary>
        /// <param name="obj"></param>
        private void EnterTunnel(object obj)
        {
            var trans = ((Collider)obj).transform;
            if (!trans.name.Contains("Car"))
            {
                return;
            }
            
            // The 0 to 1 step happens once, so re-entering the tunnel trigger while inside does
            // nothing.
            if (_isEnterTunnel == 0)
            {
                _isEnterTunnel = 1;
                PortalGo.SetActive(false);
            }
        }

        /// <summary>
        /// 离开未开放隧道之后，恢复传送门，恢复碰撞检测(接收触发离开隧道口事件)
        /// </summary>
        /// <param name="obj"></param>
        private void ExitTunnel(object obj)
        {
            var trans = ((Collider)obj).transform;
            if (!trans.name.Contains("Car"))
            {
                return;
            }

            if (_isEnterTunnel == 1)
            {
                // Moving to 2 makes the tunnel a one-time sequence: the portal is shown again, and
                // both triggers are unhooked and disabled.
                _isEnterTunnel = 2;
                PortalGo.SetActive(true);
                EnterTunnelBoxTrigger.UnHandleOnTriggerEnterEvent(EnterTunnel);
                ExitTunnelBoxTrigger.UnHandleOnTriggerEnterEvent(ExitTunnel);
                EnterTunnelBoxTrigger.SetActive(false);
                ExitTunnelBoxTrigger.SetActive(false);
            }
        }
        
        private void IsShowEffect()
        {
            // A and D open once AreaD is saved; B and C need both AreaB and AreaC.
            switch (_curPos)
            {
                case PortalPos.A:
                    if (SaveDataProxy.ContainAreas("AreaD"))
                    {
                        _isOpen = true;
                    }

                    break;
                case PortalPos.B:
                    if (SaveDataProxy.ContainAreas("AreaC")&&SaveDataProxy.ContainAreas("AreaB"))
                    {
                        _isOpen = true;
                    }
                
                    break;
                case PortalPos.C:
                    if (SaveDataProxy.ContainAreas("AreaB")&&SaveDataProxy.ContainAreas("AreaC"))
                    {
                        _isOpen = true;
                    }
                
                    break;
                case PortalPos.D:
                    if (SaveDataProxy.ContainAreas("AreaD"))
                    {
                        _isOpen = true;
                    }
                
                    break;
            }

            if (_nmo != null)
            {
                // An open portal disables its obstacle so the car can path into it; a closed one
                // keeps blocking.
                _nmo.enabled = !_isOpen;
            }

            if (_isOpen )
            {
                if (_transferEffect == null)
                {
                    // The effect loads once, under the second child, and its third child (the
                    // enter flash) stays hidden until a transfer starts. On later visits the
                    // loaded effect is just reactivated.
                    _transferEffect =  App.Main.EffectManager.Load("vehicleworld/effect/传送门特效/传送门特效.prefab",transform.GetChild(1));
                    _transferEnterEffect = _transferEffect.GetChild(2).gameObject;
                    _transferEnterEffect.SetActive(false);
                }
                else
                {
                    _transferEffect.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// An open portal always has _transferEnterEffect loaded, because IsShowEffect sets _isOpen
        /// before it loads the effect.
        /// </summary>
        public override void TriggerEnterPerform(Transform enterTrans)
        {
            if (!_isOpen)
            {
                return;
            }

            CarProxy cp = Facade.GetProxy<CarProxy>("CarProxy");
            // Skips the transfer while the CarProxy reports one in progress, so a second trigger
            // hit during the sequence starts nothing.
            if (cp.isTransfering)
            {
                return;
            }
            
            base.TriggerEnterPerform(enterTrans);
            
            _transferEnterEffect.SetActive(true);
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902092.ogg", false);
            _carTrans = enterTrans;
           
            // Input is shielded and car movement limited before the car is parented to this
            // portal; the 3.0 s callback undoes all of these.
            Facade.SendNotification("appcmd_shielding_all_operation");
            
            Facade.SendNotification("vehicleworldcmds_car_move_limit",false);
            
            Facade.SendNotification("vehicleworldcmds_car_set_parent",transform);
            
            Facade.SendNotification("movecarcmds_car_transfer");

            // Pairs each portal with its partner: _curV3 is where the car is driven in, _targetV3
            // is where it reappears.
            switch (_curPos)
            {
                case PortalPos.A:
                    _curV3 = _portalA;
                    _targetV3 = _portalD;
                    break;
                case PortalPos.B:
                    _curV3 = _portalB;
                    _targetV3 = _portalC;
                    break;
                case PortalPos.C:
                    _curV3 = _portalC;
                    _targetV3 = _portalB;
                    break;
                case PortalPos.D:
                    _curV3 = _portalD;
                    _targetV3 = _portalA;
                    break;
            }
            
            // The car faces its own portal point and drives there over 1.2 s, while the sequence
            // below overlaps that move.
            _carTrans.LookAt(_curV3);
            
            _carTrans.DOMove(_curV3, _transferEndTime).SetLink(gameObject);

            // Exit point after arrival. Leaving A gives D plus (0,0,-5.35) =
            // (-32.74,-5.19,-48.95); leaving D gives A plus (0,0,-4.35) = (49.41,1.8,-2.65);
            // leaving C uses _targetBOffsetV3.
            var moveV3 = Vector3.zero;
            if (_curPos == PortalPos.C)
            {
                moveV3 = _targetBOffsetV3;
            }
            else if (_curPos == PortalPos.A)
            {
                moveV3 = _targetV3 + new Vector3(0, 0, -5.35f);
            }
            else
            {
                moveV3 = _targetV3 + new Vector3(0, 0, -4.35f);
            }

            DOTween.Sequence().
                InsertCallback(0.3f, ()=>
                {
                    // From 0.3 s the mask fades from clear to white over 0.6 s, so it is fully
                    // white at 0.9 s, when the snap happens.
                    MaskGo.SetActive(true);
                    MaskImg.color = Color.clear;
                    MaskImg.DOColor(Color.white, 0.6f).SetLink(gameObject);
                    
                }).
                InsertCallback(0.9f,    ()=>
                {
                    // The drive in is killed before it ends, and the car jumps to the destination
                    // in 0.05 s while hidden.
                    _carTrans.DOKill();
                    _carTrans.DOMove(_targetV3, _transferTime).SetLink(gameObject);
                }).
                InsertCallback(1.6f,     ()=>
                {
                    // At 1.6 s the nav mesh is rebuilt for the new obstacle state, the car is
                    // unparented (no transform passed), and the mask fades back out over 0.3 s.
                    Facade.SendNotification("mapcmds_update_nav_mesh");
                    Facade.SendNotification("vehicleworldcmds_car_set_parent");
                    _carTrans.LookAt(moveV3);
                    
                    MaskImg.DOColor(Color.clear, 0.3f).SetLink(gameObject).OnComplete(()=>
                    {
                        MaskGo.SetActive(false);
                    });
                }).
                InsertCallback(1.8f,     ()=>
                {
                    // From 1.8 s the car drives out to moveV3 for 1.2 s, finishing at the same 3.0
                    // s as the final callback.
                    _transferEnterEffect.SetActive(false);
                    
                    _carTrans.DOKill();
                    _carTrans.LookAt(moveV3);
                    _carTrans.DOMove(moveV3, _transferEndTime);
                }).
                InsertCallback(3.0f, ()=>
                {
                    // Ends the transfer state and lifts the input shielding and movement limit set
                    // at the start.
                    Facade.SendNotification("movecarcmds_car_transfer_end");

                    Facade.SendNotification("appcmd_cancel_shielding_all_operation");
                    
                    Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                    
                    Facade.SendNotification("mapcmds_show_map_menu_guide_btn");
                });
        }

        /// <summary>
        /// Instances are built by passing the portal's root transform to the base widget.
        /// </summary>
        protected CtpPortalWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TransferEnterObj = FindObject("TransferEnterObj", transform);
            EnterTunnelBoxTrigger = FindObject("EnterTunnelBoxTrigger", transform);
            ExitTunnelBoxTrigger = FindObject("ExitTunnelBoxTrigger", transform);
            MaskGo = FindObject("Canvas", transform);
            // The mask image is the first child of the "Canvas" object.
            MaskImg = MaskGo.transform.GetChild(0).GetComponent<Image>();
            // Runs last so _curPos is set from the name before InitIdleStatus reads it.
            WhichPortal();
        }
    }
}
