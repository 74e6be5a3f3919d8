/*
 * Drives the player's soldier. INIT_SOLDIER creates the widget and publishes the soldier's
 * transform and weapon point to FinalFightDataProxy. ROTATE then attaches, after a delay, the 3D
 * drag handler; on TV it also attaches remote-control listeners and a self-restarting attack loop.
 * With touch, pressing starts the attack loop, dragging clamps the soldier's X and picks a left or
 * right shoot pose, and releasing stops the loop. On TV, the left and right buttons tween the
 * soldier toward an edge while replaying the drag logic. Many notices switch everything on or off
 * through BeWork and BeUnWork.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class SoldierPartBlock : BlockMediator
    {
        public const string NAME = "SoldierPartBlock";

        private SoldierWidget _soldierWidget;

        /// <summary>
        /// Handle of the running attack coroutine, or null when none runs. Every start is guarded
        /// by a null check so two loops never run at once.
        /// </summary>
        private CoroutineID _attackCor;

        private Transform _soldierTrans;

        private FinalFightDataProxy _dataProxy;

        /// <summary>
        /// X position seen on the previous OnDrag call, used to tell which way the soldier moved.
        /// </summary>
        private float _tempX;

        /// <summary>
        /// Attack intervals indexed by _dataProxy.soldierAttackType. It holds a single entry, so
        /// that index must be 0.
        /// </summary>
        private float[] _attackTimeArr;

        private DragEvent3D _dragEvent3D;

        private bool _isTv;

        /// <summary>
        /// Mirrored into _dataProxy.isCanDrag each time it changes, so other parts can read the
        /// same flag.
        /// </summary>
        private bool _isCanDrag = true;

        /// <summary>
        /// When false, pointer down and pointer up send no guidance notices.
        /// GUIDANCE_OUT_WEAPON_AREA clears it and GUIDANCE_OUT_WEAPON_AREA_D sets it again.
        /// </summary>
        private bool _isSendMsg = true;

        public SoldierPartBlock() : base(NAME, null) { }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> notice = new List<string>();
            notice.Add(SoldierPartCmds.INIT_SOLDIER);
            notice.Add(SoldierPartCmds.HIT_SOLDIER);
            notice.Add(FinalFightCmds.FINAL_FIGHT_LAST_ATTACK);
            notice.Add(SoldierPartCmds.SOLDIER_WAIT_WEAPON);
            notice.Add(SoldierPartCmds.SOLDIER_IDLE);
            notice.Add(SoldierPartCmds.SOLDIER_CHANGE_MODEL);
            notice.Add(SoldierPartCmds.ROTATE);
            notice.Add(FinalFightCmds.FINAL_FIGHT_PREPARE_NEXT_STATE);
            notice.Add(FinalFightCmds.FINAL_FIGHT_ENTER_NEXT_STATE);
            notice.Add(FinalFightCmds.FINAL_FIGHT_SOLDIER_HIT_END);
            notice.Add(SoldierPartCmds.SOLDIER_DIE_STOP_ATTACK);
            notice.Add(SoldierPartCmds.CANCEL_NORMAL_ATTACK);
            notice.Add(FinalFightCmds.FINAL_FIGHT_ENEMY_DIE_CALL_BACK);
            notice.Add(SoldierPartCmds.GUIDANCE_OUT_WEAPON_AREA);
            notice.Add(SoldierPartCmds.GUIDANCE_OUT_WEAPON_AREA_D);
            notice.Add(FinalFightCmds.FINAL_FIGHT_BEGIN_WEAPON_GUIDANCE);
            notice.Add(FinalFightCmds.FINAL_FIGHT_END_WEAPON_GUIDANCE);
            notice.Add(SoldierPartCmds.SOLDIER_DIE);
            notice.Add(FinalFightCmds.FINAL_FIGHT_SOLDIER_RELIVE_END);
            notice.Add(FinalFightCmds.SET_SOLDIER_WORK);
            notice.Add(FinalFightCmds.SET_SOLDIER_UNWORK);
            return notice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case SoldierPartCmds.INIT_SOLDIER:
                    Init(args[0] as Transform);
                    break;
                case SoldierPartCmds.HIT_SOLDIER:
                {
                    // The second argument is optional and defaults to true when absent.
                    if(args.Length > 1)
                    {
                        _soldierWidget.BeHit((int)args[0], (bool)args[1]);
                    }
                    else
                    {
                        _soldierWidget.BeHit((int)args[0], true);
                    }
                    // Position updates stay off while the hit plays; FINAL_FIGHT_SOLDIER_HIT_END
                    // turns them back on.
                    _dragEvent3D.SetUpdatePositionState(false);
                    break;
                }
                case FinalFightCmds.FINAL_FIGHT_SOLDIER_HIT_END:
                    _soldierWidget.PlayAttack();
                    _dragEvent3D.SetUpdatePositionState(true);
                    break;
                case FinalFightCmds.FINAL_FIGHT_ENEMY_DIE_CALL_BACK:
                    BeUnWork();
                    break;
                case FinalFightCmds.FINAL_FIGHT_LAST_ATTACK:
                    // Remote input is detached before the final attack, so button presses can no
                    // longer move the soldier.
                    UnBindTvButton();
                    _soldierWidget.LastAttack();
                    break;
                case SoldierPartCmds.SOLDIER_IDLE:
                    _soldierWidget.Idle();
                    break;
                case SoldierPartCmds.SOLDIER_WAIT_WEAPON:
                    _soldierWidget.WaitWeapon();
                    break;
                case SoldierPartCmds.SOLDIER_CHANGE_MODEL:
                    _soldierWidget.ChangeModel();
                    break;                
                case SoldierPartCmds.ROTATE:
                    // Runs after 0.8 seconds. The null check skips the setup if INIT_SOLDIER has
                    // not delivered a transform by then.
                    ChineseCharacterUtility.Invoke(() =>
                    {
                        if(null == _soldierTrans)
                        {
                            return;
                        }
                        if(_isTv)
                        {
                            // These listeners stay until UnBindTvButton, which runs on LAST_ATTACK
                            // and on removal.
                            RemoteControlManager.Caster.Add("HandlePress", PressButton);
                            RemoteControlManager.Caster.Add("HandleRelease", ReleaseButton);
                            if (_attackCor == null)
                            {
                                _attackCor = ChineseCharacterUtility.StartCor(this, AttackCor());
                            }
                        }
                        // _dragEvent3D is assigned only here. Every path that touches it,
                        // including HIT_SOLDIER, BeWork, BeUnWork and the TV button handlers,
                        // needs this callback to have run first.
                        _dragEvent3D = GesturesExtension.OnDrag3D(_soldierTrans.gameObject, _dataProxy.MainCam, OnPointerDown, OnDrag, OnPointerUp);
                    }, 0.8f);
                    break;
                case FinalFightCmds.FINAL_FIGHT_PREPARE_NEXT_STATE:
                    _soldierWidget.nextStateBeInvisible = true;
                    BeUnWork();
                    break;
                case FinalFightCmds.FINAL_FIGHT_ENTER_NEXT_STATE:
                    _soldierWidget.nextStateBeInvisible = false;
                    BeWork();
                    break;
                case SoldierPartCmds.SOLDIER_DIE_STOP_ATTACK:
                    if(_attackCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_attackCor);
                        _attackCor = null;
                    }
                    break;
                case SoldierPartCmds.CANCEL_NORMAL_ATTACK:
                    _soldierWidget.CancelNormalAttack();
                    break;
                case SoldierPartCmds.GUIDANCE_OUT_WEAPON_AREA:
                    _isSendMsg = false;
                    BeUnWork();
                    break;
                case SoldierPartCmds.GUIDANCE_OUT_WEAPON_AREA_D:
                    // Unlike BeWork, this re-enables dragging but neither sets isCanAttack nor
                    // restarts the TV attack loop.
                    _isSendMsg = true;
                    _dragEvent3D.enabled = true;
                    _dragEvent3D.SetUpdatePositionState(true);
                    _isCanDrag = true;
                    _dataProxy.isCanDrag = true;
                    break;
                case FinalFightCmds.FINAL_FIGHT_BEGIN_WEAPON_GUIDANCE:
                    // While weapon guidance runs, the soldier cannot attack, and any normal attack
                    // or bullet already in flight is cleared.
                    _soldierWidget.isCanAttack = false;
                    _soldierWidget.CancelNormalAttack();
                    _soldierWidget.ResetBullet();
                    break;
                case FinalFightCmds.FINAL_FIGHT_END_WEAPON_GUIDANCE:
                    _soldierWidget.isCanAttack = true;
                    // Only TV restarts the loop here, because with touch the loop starts on the
                    // next pointer down.
                    if(_isTv && _attackCor == null)
                    {
                        _attackCor = ChineseCharacterUtility.StartCor(this, AttackCor());
                    }
                    break;
                case SoldierPartCmds.SOLDIER_DIE:
                    BeUnWork();
                    break;
                case FinalFightCmds.FINAL_FIGHT_SOLDIER_RELIVE_END:
                    BeWork();
                    break;
                case FinalFightCmds.SET_SOLDIER_WORK:
                    BeWork();
                    break;
                case FinalFightCmds.SET_SOLDIER_UNWORK:
                    BeUnWork();
                    break;
            }
        }

        /// <summary>
        /// Turns on dragging and attacking. On TV the attack loop resumes at once; with touch it
        /// waits for the next pointer down.
        /// </summary>
        private void BeWork()
        {
            _dragEvent3D.enabled = true;
            _dragEvent3D.SetUpdatePositionState(true);
            _soldierWidget.isCanAttack = true;
            _isCanDrag = true;
            _dataProxy.isCanDrag = true;
            if (_isTv && _attackCor == null)
            {
                _attackCor = ChineseCharacterUtility.StartCor(this, AttackCor());
            }
        }

        /// <summary>
        /// Flags are cleared before AutoUp, so a simulated release cannot be followed by a new
        /// press being accepted. On TV the attack loop is removed here; with touch the pointer-up
        /// path stops it.
        /// </summary>
        private void BeUnWork()
        {            
            _isCanDrag = false;
            _dataProxy.isCanDrag = false;
            _dragEvent3D.enabled = false;
            _dragEvent3D.SetUpdatePositionState(false);
            AutoUp();
            _soldierWidget.isCanAttack = false;
            _soldierWidget.CancelNormalAttack();
            _soldierWidget.ResetBullet();
            _soldierWidget.ResetShoot();
            if(_isTv && _attackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_attackCor);
                _attackCor = null;
            }
        }

        /// <summary>
        /// Publishes the soldier's transform and weapon shot point to the data proxy so other parts
        /// can aim at or from them.
        /// </summary>
        private void Init(Transform transform)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _soldierTrans = transform;
            _soldierWidget = this.AddWidget<SoldierWidget>(transform);
            _soldierWidget.Init();
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>(FinalFightDataProxy.NAME);
            _dataProxy.SetSoldierTransform(_soldierWidget.transform);
            _dataProxy.SetSoldierWeaponShotPos(_soldierWidget.SoldierWeaponPoint);
            _attackTimeArr = new float[]
            {
                _dataProxy.CurrentLevelData.soldierData.attackInterval
            };
        }

        /// <summary>
        /// Releasing left or right re-enables the drag handler that PressButton disabled, stops the
        /// tween, and finishes like a pointer up.
        /// </summary>
        private void ReleaseButton(object buttonObject)
        {
            RemoteControlButton key = (RemoteControlButton)buttonObject;
            if (key == RemoteControlButton.Left || key == RemoteControlButton.Right)
            {
                _dragEvent3D.enabled = true;
                _soldierTrans.DOKill();
                OnPointerUp(null);
            }
        }

        /// <summary>
        /// Presses are ignored when dragging is off or a button move is already running, because
        /// the move disables the handler.
        /// </summary>
        private void PressButton(object buttonObject)
        {
            if(!_isCanDrag || !_dragEvent3D.enabled)
            {
               return;
            }
            RemoteControlButton key = (RemoteControlButton)buttonObject;
            if (key == RemoteControlButton.Left || key == RemoteControlButton.Right)
            {
                OnPointerDown(null);
                _dragEvent3D.enabled = false;
                if (key == RemoteControlButton.Left)
                {
                    // The duration keeps a constant speed of clampX/2 units per second. Example:
                    // clampX 4 and x 1 gives (1+4)/2 = 2.5 s to reach -4; moving right, (4-1)/2 =
                    // 1.5 s.
                    float time = (_soldierTrans.transform.position.x + _dataProxy.clampX) / (_dataProxy.clampX/2);
                    // OnUpdate replays the drag logic each frame for clamping and the shoot pose.
                    // SetLink ties the tween's life to the soldier's GameObject.
                    _soldierTrans.DOMoveX(-_dataProxy.clampX, time).SetEase(Ease.Linear).SetLink(_soldierTrans.gameObject).OnUpdate(() =>
                    {
                        OnDrag(null);
                    });
                    _soldierWidget.PlayLeftShoot();
                }
                else
                {
                    float time = (_dataProxy.clampX - _soldierTrans.transform.position.x) / (_dataProxy.clampX / 2);
                    _soldierTrans.DOMoveX(_dataProxy.clampX, time).SetEase(Ease.Linear).SetLink(_soldierTrans.gameObject).OnUpdate(() =>
                    {
                        OnDrag(null);
                    });
                    _soldierWidget.PlayRightShoot();
                }
            }
        }

        /// <summary>
        /// Ends any press in progress. On TV it stops the tween and calls OnPointerUp directly;
        /// with touch it passes a synthetic PointerEventData to the drag handler.
        /// </summary>
        private void AutoUp()
        {
            if(_isTv)
            {
                _soldierTrans.DOKill();
                OnPointerUp(null);
                return;
            }
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            _dragEvent3D.OnPointerUp(eventData);
        }

        /// <summary>
        /// Attacks once, waits the interval, then starts a fresh copy and stores its handle.
        /// _attackCor therefore always names the live link, and RemoveCor can end the chain.
        /// Example: with an interval of 0.5, attacks fire at 0, 0.5 and 1.0 s.
        /// </summary>
        private IEnumerator AttackCor()
        {
            _soldierWidget.Attack();
            yield return Coro.Wait(_attackTimeArr[_dataProxy.soldierAttackType]);
            _attackCor = null;
            _attackCor = ChineseCharacterUtility.StartCor(this, AttackCor());
        }

        protected override void OnRegistered() { }

        /// <summary>
        /// Detaches the remote-control listeners so they do not outlive the block.
        /// </summary>
        protected override void OnRemoved()
        {
            UnBindTvButton();
        }

        public void UnBindTvButton()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", PressButton);
                RemoteControlManager.Caster.Remove("HandleRelease", ReleaseButton);
            }
        }

        /// <summary>
        /// Stops the guidance hint: the weapon hint during the first monster attack, the normal
        /// hint otherwise. On TV the attack loop is already running, so only touch starts it here.
        /// </summary>
        public void OnPointerDown(DragEvent3D eventData)
        {      
            if (!_isCanDrag)
            {
                return;
            }
            if(_isSendMsg)
            {
                if(_dataProxy.isFirstMonsterAttack)
                {
                    SendNotification(FinalFightCmds.FINAL_FIGHT_STOP_WEAPON_GUIDANCE);
                }
                else
                {
                    SendNotification(FinalFightCmds.FINAL_FIGHT_STOP_GUIDANCE);
                }
            }
            _soldierWidget.PlayAttack();
            if (!_isTv && _attackCor == null)
            {
                _attackCor = ChineseCharacterUtility.StartCor(this, AttackCor());
            }
        }

        public void OnDrag(DragEvent3D eventData)
        {           
            // Clamps X to the range -clampX to clampX and pins Y and Z to fixed values.
            _soldierTrans.position = new Vector3(Mathf.Clamp(_soldierTrans.position.x, -_dataProxy.clampX, _dataProxy.clampX), 0f, -3.95f);
            if(_dataProxy.isFirstMonsterAttack)
            {
                // targetX.x and targetX.y are the lower and upper bounds. Leaving that range once
                // clears isFirstMonsterAttack and sends OUT_AREA, so the notice fires only one
                // time.
                if (_soldierTrans.position.x > _dataProxy.targetX.y || _soldierTrans.position.x < _dataProxy.targetX.x)
                {
                    _dataProxy.isFirstMonsterAttack = false;
                    SendNotification(FinalFightCmds.OUT_AREA);
                }
            }
            // A change of 0.01 or less counts as still. Example: _tempX 1.00 and x 0.98 plays the
            // left shoot pose; x 0.995 resets the pose.
            if(_soldierTrans.position.x < _tempX - 0.01f)
            {
                _soldierWidget.PlayLeftShoot();
            }
            else if(_soldierTrans.position.x > _tempX + 0.01f)
            {
                _soldierWidget.PlayRightShoot();
            }
            else
            {
                _soldierWidget.ResetShoot();
            }
            _tempX = _soldierTrans.position.x;
        }

        /// <summary>
        /// Re-shows the guidance hint that pointer down stopped. With touch it also ends the attack
        /// loop; on TV the loop keeps running. Unlike OnPointerDown, it does not check _isCanDrag.
        /// </summary>
        public void OnPointerUp(DragEvent3D eventData)
        {
            if(_isSendMsg)
            {
                if (_dataProxy.isFirstMonsterAttack)
                {
                    SendNotification(FinalFightCmds.FINAL_FIGHT_WEAPON_GUIDANCE);
                }
                else
                {
                    SendNotification(FinalFightCmds.FINAL_FIGHT_GUIDANCE);
                }
            }            
            if(!_isTv && _attackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_attackCor);
                _attackCor = null;
            }
            _soldierWidget.ResetShoot();
        }
    }
}
