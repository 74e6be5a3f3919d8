/*
 * Runs a pull-and-discard interaction on five clamp targets, with a second input path for TV
 * remote control. Initialize wraps the fluoroscopy, bin, tweezers and targets; Init wires the
 * tweezers callbacks; StartInteraction plays the opening sequence and then enables the tweezers,
 * so the three must run in that order. Each pulled target goes through OnPullOutATooth,
 * GetDropBinReady and DropInBin. These steps share _currentPullTarget, _pullCount and, on TV,
 * _currentIndex. Once _pullCount reaches the target count, HideAllStuff retracts the tools and
 * calls the finish callback. GameTickBase is a separate base widget that holds tweens, a finish
 * callback and guidance hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using App;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Res;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x722a
{
    /// <summary>
    /// On touch devices the player drags the tweezers to a target and then to the bin; on TV the
    /// remote picks a target index and the tweezers move and pull on their own.
    /// </summary>
    public class CureFeetWoundController : BaseWidgetWithSObject
    {
        public GameObject CharacterEffect { get; private set; }

        /// <summary>
        /// Created in Initialize from the objects found in InitFinder; not usable before Initialize
        /// runs.
        /// </summary>
        public FluoroscopyControlWidget fluoroscopy;
        public Bin bin;
        public TweezersTool tweezers;
        
        /// <summary>
        /// Nothing in this class assigns it, so the pull effect block in OnPullOutATooth runs only
        /// if other code sets it.
        /// </summary>
        public Transform OutEffect { get; private set; }

        public Transform NearCameraPoint { get; private set; }

        public GameObject FluoroscopyObj { get; private set; }
        public GameObject BinObj { get; private set; }
        public GameObject TweezersObj { get; private set; }
        public GameObject TargetLists { get; private set; }
        public GameObject HelpCameras { get; private set; }

        /// <summary>
        /// When true, each target's paired swollen object is hidden the moment that target is
        /// pulled.
        /// </summary>
        public bool isNeedCloseHurtPart = true;
        public bool isHideFluoroscopy = true;
        /// <summary>
        /// Cleared by OnClamp after the first successful clamp, which ends the guide for good.
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// Holds five targets in child order; _currentIndex and the TV path-name switch both index
        /// into this order.
        /// </summary>
        public List<ClampTarget> targetList;
        public ClampTarget targetHintTrans;

        private ChickenController _boy;
        
        /// <summary>
        /// Null means no target is held and OnHitTarget looks for a new one; DropInBin sets it back
        /// to null after the target reaches the bin.
        /// </summary>
        private ClampTarget _currentPullTarget;
        private Action _finishCallback;
        /// <summary>
        /// Incremented on each pull, before the drop; DropInBin compares it with targetList.Count
        /// to decide when everything is done.
        /// </summary>
        private int _pullCount = 0;

        /// <summary>
        /// Used only on touch devices: while true, a tweezers hit on the bin starts DropInBin.
        /// </summary>
        private bool _isWaitToDropTooth = false;
        private GameObject _currentSwollen;

        private string _guidanceVoice;

        /// <summary>
        /// Keyed by collider name, so OnHitTarget and the TV path switch can map a hit or an index
        /// to its target; duplicate names would make Dictionary.Add throw during Initialize.
        /// </summary>
        private Dictionary<string, ClampTarget> _clampTargetDic;

        public string character;

        private bool _isTv = false;
        /// <summary>
        /// Starts at 4, so TV focus begins on the last target.
        /// </summary>
        private int _currentIndex = 4;
        /// <summary>
        /// Only created on TV, inside the delayed call in Initialize.
        /// </summary>
        private List<int> _isAutoFinishIndex;

        /// <summary>
        /// Gates remote input; it becomes true after the opening sequence and after each automatic
        /// move, and false while an automatic pull is running.
        /// </summary>
        private bool _canPressButton = false;

        protected CureFeetWoundController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The target group stays hidden here until SetCameraPos shows it, one second after the
        /// camera move.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            FluoroscopyObj = BaseView.FindObject("透视仪", transform);
            BinObj = BaseView.FindObject("垃圾桶", transform);
            TweezersObj = BaseView.FindObject("镊子", transform);
            TargetLists = BaseView.FindObject("透视仪/脚/汉字-新字教学-汉字爪-道具-爪子", transform);
            TargetLists.SetActive(false);
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
            NearCameraPoint = BaseView.FindObject("近景镜头", outParent).transform;
            HelpCameras = BaseView.FindObject("近景镜头/辅助相机", outParent);
        }

        /// <summary>
        /// _isTv is read before base.Initialize so it is already set during base setup and the
        /// delayed TV binding.
        /// </summary>
        protected override void Initialize()
        {
            _isTv = ChineseCharacterUtility.IsTV();
            base.Initialize();
            fluoroscopy = AddWidget<FluoroscopyControlWidget>(FluoroscopyObj.transform);
            bin = AddWidget<Bin>(BinObj.transform);
            tweezers = AddWidget<TweezersTool>(TweezersObj.transform);
            targetList = new List<ClampTarget>();
            _clampTargetDic = new Dictionary<string, ClampTarget>();
            // TargetLists must have at least ten children: child i (0–4) is a target and child i+5
            // is that target's swollen object.
            for (int i = 0; i < 5; i++)
            {
                var clampTarget = AddWidget<ClampTarget>(TargetLists.transform.GetChild(i));
                clampTarget.Swollen = TargetLists.transform.GetChild(i + 5).gameObject;
                targetList.Add(clampTarget);
                _clampTargetDic.Add(clampTarget.Coll.name, clampTarget);
            }

            fluoroscopy.GetReady();
            tweezers.Out(true);

            // Delayed by 2 on RefSObject; the handle is kept so OnDispose can cancel a binding
            // that has not fired yet.
            _waitBindTvButton = ChineseCharacterUtility.Invoke(RefSObject, 2, () =>
            {
                if (_isTv)
                {
                    _isAutoFinishIndex = new List<int>();
                    _tvMeshPart = tweezers.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
                    _tvMeshPart.SetActive(false);
                    BindTvButton();
                }
            });
            
        }

        /// <summary>
        /// Async void, so Init does not wait for it. The parent is activated while the prefab
        /// loads, then deactivated once the instance is set up, so the effect is hidden until a
        /// pull reactivates it. If the load returns null, the parent stays active.
        /// </summary>
        private async void LoadCharacterEffect()
        {
            CharacterEffect.gameObject.SetActive(true);
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (res != null)
            {
                var effect = UnityEngine.Object.Instantiate<GameObject>(res.Result, CharacterEffect.transform);
                var c = AddWidget<CharacterEffectWidget>(effect.transform);
                c.GetCharacterEffect(character, CharacterEffectType.少位移字);
                c.SetFaceColor(new Color(0.9529f, 0.2117f, 0.1254f, 1));
                c.SetOutLineColor(ColorType.白色);
                CharacterEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Needs Initialize first, because the tweezers widget is created there. The tweezers start
        /// non-interactable; SetCameraPos enables them at the end of the opening sequence.
        /// </summary>
        public void Init(Camera uiCam, Camera cam, ChickenController boy,string guidanceVoice,Action finishCallback)
        {
            _boy = boy;
            _guidanceVoice = guidanceVoice;
            _finishCallback = finishCallback;
            tweezers.InitTool(cam, "刺", true, OnHitTarget);
            tweezers.isAutoHint = true;
            tweezers.SetHintCallback(() =>
            {
                Audio.Voice.Play(_guidanceVoice);
            });
            tweezers.AddCallbacks(null, null, OnUpTool);
            tweezers.SetInteractable(false);
            // The guide always points at the second target, targetList[1].
            if (isNeedGuide)
            {
                targetHintTrans = targetList[1];
                tweezers.SetClampCallback(OnDown, OnClamp, OnUp);
            }
            LoadCharacterEffect();
        }

        /// <summary>
        /// Clamp callbacks for the guide: the hint is shown on press, stopped on release, and
        /// removed entirely after the first clamp.
        /// </summary>
        void OnDown()
        {
            if (isNeedGuide)
            {
                targetHintTrans.Hint(new Vector3(1.5f,1.5f,1.5f),0.5f);
            }
        }

        void OnClamp()
        {
            if (isNeedGuide)
            {
                isNeedGuide = false;
                targetHintTrans.StopHint();
                tweezers.SetClampCallback(null, null, null);
            }
        }

        void OnUp()
        {
            if (isNeedGuide)
            {
                targetHintTrans.StopHint();
            }
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, SetCameraPos());
        }

        /// <summary>
        /// Opening timeline: the camera moves for 0.7, targets appear one second later, then the
        /// fluoroscopy shows. After the fluoroscopy duration plus one more second, remote input
        /// opens and the tweezers slide in. Only after the tweezers' own in-duration do they become
        /// interactable and give one hint.
        /// </summary>
        IEnumerator SetCameraPos()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
            yield return Coro.Wait(0.7f);
            
            ChineseCharacterUtility.Invoke(RefSObject, ()=>
            {
                TargetLists.SetActive(true);
            }, 1f);
            HelpCameras.SetActive(true);

            fluoroscopy.StartShow();
            Audio.Sound.Play("z_0x722a.seg/audio/sound/sfxcgxzkou00204.ogg");
            yield return Coro.Wait(fluoroscopy.inOutDuration);
            ChineseCharacterUtility.Invoke(RefSObject, ()=>fluoroscopy.transform.Find("通用显示器打开").gameObject.SetLayer(11,true), 0.1f);
            
            _boy.StopAnim();

            yield return Coro.Wait(fluoroscopy.inOutDuration + 1);
            _canPressButton = true;

            tweezers.In(false);
            if (_isTv)
            {
                _tvMeshPart.SetActive(false);
                // Focuses the remote on targetList[4], the starting index.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, targetList[_currentIndex].gameObject);
            }
            yield return Coro.Wait(tweezers.inOutDuration);
            ChineseCharacterUtility.ChangeLayer(tweezers.TweezersObj.transform, 12);
            tweezers.SetInteractable(true);
            tweezers.HintOnce();
        }

        /// <summary>
        /// Has two phases. With no target held, a hit on a known collider name claims that target:
        /// its collider and the tweezers' hit check are turned off, and OnPullOutATooth is queued.
        /// Unknown names are ignored. While waiting to drop, only a bin hit counts, and the flag is
        /// cleared first so that a second hit cannot start DropInBin twice.
        /// </summary>
        void OnHitTarget(Collider hitColl)
        {
            if (_currentPullTarget == null)
            {
                _clampTargetDic.TryGetValue(hitColl.name, out _currentPullTarget);
                if (_currentPullTarget == null)
                {
                    return ;
                }
                _currentSwollen = _currentPullTarget.Swollen;
                _currentPullTarget.SetCollState(false);
                tweezers.SettHit(false);
                tweezers.TouchTarget(_currentPullTarget, OnPullOutATooth);
            }
            else if(_isWaitToDropTooth)
            {
                if (tweezers.CheckHitTarget("垃圾筒") != null)
                {
                    _isWaitToDropTooth = false;
                    bin.StopHint();
                    bin.HideHintEffect();
                    ChineseCharacterUtility.StartCor(RefSObject, DropInBin());
                }
            }
        }

        /// <summary>
        /// Called by the tweezers once a target is pulled, by hand or through AutoPullOut on TV. It
        /// retargets the tweezers to the bin name and re-enables hits so the bin can be found next.
        /// </summary>
        void OnPullOutATooth()
        {
            if (isNeedCloseHurtPart)
            {
                _currentSwollen = _currentPullTarget.Swollen;
                _currentSwollen.SetActive(false);
            }
            
            // Reused interactions play the character pronunciation; others play this step's own
            // voice clip. DropInBin makes the same choice.
            if(AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(character))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            else 
            {
                Audio.Voice.Play("z_0x722a.seg/audio/voice/vxzzhua004.ogg");
            }
            _pullCount++;
            if (null != OutEffect)
            {
                OutEffect.gameObject.SetActive(false);
                OutEffect.position = _currentPullTarget.Target.position;
                OutEffect.eulerAngles = _currentPullTarget.Target.eulerAngles;
                OutEffect.gameObject.SetActive(true);
            }
            tweezers.ResetTargetName("垃圾");
            tweezers.SettHit(true);
            
            // The effect is switched off before being switched on so it restarts even if it was
            // already showing.
            CharacterEffect.transform.position = _currentPullTarget.Target.position + new Vector3(0,0.4f,-2);
            if (CharacterEffect.activeSelf)
            {
                CharacterEffect.SetActive(false);
            }
            CharacterEffect.SetActive(true);
            ChineseCharacterUtility.StartCor(RefSObject, GetDropBinReady());
        }

        /// <summary>
        /// The bin slides in only for the first pull (_pullCount == 1); later pulls find it already
        /// there.
        /// </summary>
        IEnumerator GetDropBinReady()
        {
            if (_pullCount == 1)
            {
                bin.In();
                yield return Coro.Wait(0.3f);
            }

            // TV path: move to the bin, drop, and mark the index done. For example, if index 4 was
            // just done, the finished list is [4] and CheckNextIndex(true) gives (4+1)%5 = 0. When
            // all five are finished, the remote is unbound instead.
            if (_isTv)
            {
                tweezers.AutoToBin(bin.transform.position + new Vector3(0.6f,2.23f));
                yield return Coro.Wait(0.5f);
                ChineseCharacterUtility.StartCor(RefSObject, DropInBin());
                yield return Coro.Wait(0.4f);
                
                _isAutoFinishIndex.Add(_currentIndex);
                if (_isAutoFinishIndex.Count < 5)
                {
                    CheckNextIndex(true);
                    tweezers.AutoMoveNext(targetList[_currentIndex].transform.position + new Vector3(0.8f,-0.5f), null);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, targetList[_currentIndex].gameObject);
                    yield return Coro.Wait(0.5f);
                    _canPressButton = true;
                }
                else
                {
                    UnBindTvButton();
                }
            }
            else
            {
                _isWaitToDropTooth = true;
                bin.ShowHintEffect();
                bin.StartHint();
            }
        }
        
        void OnUpTool(PointerEventData eventdata)
        {
        }

        /// <summary>
        /// The effect is moved above the bin, then the target is dropped and put in the bin.
        /// _currentPullTarget is cleared after the 0.3 wait; this reopens the first phase of
        /// OnHitTarget. If targets remain, the tweezers are switched back to the target name.
        /// </summary>
        IEnumerator DropInBin()
        {
            CharacterEffect.transform.position = bin.transform.position + new Vector3(0.5f,2.2f,-2);
            if (CharacterEffect.activeSelf)
            {
                CharacterEffect.SetActive(false);
            }
            CharacterEffect.SetActive(true);
            tweezers.Drop(null);
            yield return Coro.Wait(0.1f);
            _currentPullTarget.gameObject.SetLayer(11, true);
            bin.StopHint();
            bin.HideHintEffect();
            bin.PutInBin(_currentPullTarget.Target);
            
            if(AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(character))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            else 
            {
                Audio.Voice.Play("z_0x722a.seg/audio/voice/vxzzhua004.ogg");
            }
            yield return Coro.Wait(0.3f);
            _currentPullTarget = null;
            if (_pullCount >= targetList.Count)
            {
                yield return Coro.Wait(0.3f);
                PullAllTeeth();
            }
            else
            {
                tweezers.ResetTargetName("刺");
                tweezers.SettHit(true);
                tweezers.SetInteractable(true);
            }
        }

        void PullAllTeeth()
        {
            ChineseCharacterUtility.StartCor(RefSObject, HideAllStuff());
        }

        /// <summary>
        /// Steps run in a fixed order: bin and tweezers leave, then the fluoroscopy hides if
        /// enabled, and the finish callback runs last.
        /// </summary>
        IEnumerator HideAllStuff()
        {
            bin.Out();
            tweezers.Out(false);
            yield return Coro.Wait(0.2f);
            if (isHideFluoroscopy)
            {
                fluoroscopy.Hide();
                yield return Coro.Wait(0.5f);
            }
            tweezers.Hide();
            FinishPullOutTeeth();
        }

        void FinishPullOutTeeth()
        {
            _finishCallback?.Invoke();
        }

        #region TV遥控
        private ITimeHandler _waitBindTvButton = null;
        private GameObject _tvMeshPart;

        /// <summary>
        /// Registers a per-frame update and both remote handlers; UnBindTvButton removes the same
        /// three, once all targets are done or on dispose.
        /// </summary>
        private void BindTvButton()
        {
            gameObject.HandleUpdateEvent(OnUpdate);
            RemoteControlManager.Caster.Add("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseButton);
        }

        /// <summary>
        /// Releasing the mouse button is replayed as a confirm press and release, so clicks go
        /// through the remote path.
        /// </summary>
        private void OnUpdate()
        {
            if (Input.GetMouseButtonUp(0))
            {
                OnPressButton(RemoteControlButton.SureButtonDown);
                OnReleaseButton(RemoteControlButton.SureButtonDown);
            }
        }

        private void UnBindTvButton()
        {
            gameObject.UnHandleUpdateEvent(OnUpdate);
            RemoteControlManager.Caster.Remove("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseButton);
        }
        
        /// <summary>
        /// Any direction button steps backward one unfinished index, whatever its direction.
        /// Confirm closes input and moves the tweezers beside the current target. It then maps the
        /// index to a collider name and auto-pulls, which ends in OnPullOutATooth and
        /// GetDropBinReady.
        /// </summary>
        void OnPressButton(object buttonObj)
        {
            if (!_canPressButton) return;
            tweezers.StopHint();
            var buttonType = (RemoteControlButton)buttonObj;
            //上下左右
            if (buttonType == RemoteControlButton.DirectionButtonUp 
                || buttonType == RemoteControlButton.DirectionButtonDown 
                || buttonType == RemoteControlButton.DirectionButtonLeft || buttonType == RemoteControlButton.DirectionButtonRight)
            {
                CheckNextIndex(false);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",TVRemoteProxy.DefaultManifestName, targetList[_currentIndex].gameObject);
                _tvMeshPart.SetActive(false);
            }
            else if (buttonType == RemoteControlButton.SureButtonDown)
            {
                
                RemoteControlManager.IsShowCursor = false;
                _canPressButton = false;
                tweezers.AutoMoveNext(targetList[_currentIndex].transform.position + new Vector3(0.6f,-0.3f), () =>
                {
                    string path = null;
                    switch (_currentIndex)
                    {
                        case 0:
                            path = "新汉字-新字教学-汉字爪-公鸡受伤-刺1";
                            break;
                        case 1:
                            path = "新汉字-新字教学-汉字爪-公鸡受伤-刺2";
                            break;
                        case 2:
                            path = "新汉字-新字教学-汉字爪-公鸡受伤-刺3";
                            break;
                        case 3:
                            path = "新汉字-新字教学-汉字爪-公鸡受伤-刺4";
                            break;
                        case 4:
                            path = "新汉字-新字教学-汉字爪-公鸡受伤-刺5";
                            break;
                    }

                    // These names must match the collider names stored in _clampTargetDic during
                    // Initialize.
                    _currentPullTarget = _clampTargetDic[path];
                    tweezers.TouchTarget(_currentPullTarget, OnPullOutATooth);
                    tweezers.AutoPullOut();
                });
            }
        }

        /// <summary>
        /// Steps the index with wraparound and then recurses past finished indices. For example,
        /// backward from 0 gives (0-1+5)%5 = 4; if 4 is finished, it recurses to 3.
        /// </summary>
        void CheckNextIndex(bool add)
        {
            if (add)
            {
                _currentIndex = (_currentIndex + 1) % targetList.Count;
            }
            else
            {
                if (_currentIndex - 1 < 0)
                {
                    _currentIndex = (_currentIndex - 1 + targetList.Count) % targetList.Count;
                }
                else
                {
                    _currentIndex = (_currentIndex - 1) % targetList.Count;
                }
            }

            //自动完成不执行的跳过
            if (_isAutoFinishIndex.Contains(_currentIndex))
            {
                CheckNextIndex(add);
            }
        }

        /// <summary>
        /// Restarts the tweezers hint that OnPressButton stopped.
        /// </summary>
        void OnReleaseButton(object buttonObj)
        {
            tweezers.StartHint();
        }

        /// <summary>
        /// Unbinds the remote on TV and cancels the delayed binding if it is still pending.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
            if (_waitBindTvButton != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitBindTvButton);
            }
        }

        #endregion
    }
    
    /// <summary>
    /// Keeps tweens to kill on finish or disable, plus a finish callback; Init must run before
    /// GameFinish, since _tweenList is created there.
    /// </summary>
    public class GameTickBase : InteractionBaseWidget
    {
        protected List<Tween> _tweenList;
        
        private Action _finishCallBack;

        protected GameTickBase(Transform transform) : base(transform)
        {
        }

        public virtual void Init(Action finishCallBack)
        {
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
        }

        public virtual void OnDownCallBack()
        {
            StopGuidance();
        }

        /// <summary>
        /// In this base class, Guidance with isHintOnce false does nothing, so this takes effect
        /// only through an override.
        /// </summary>
        public virtual void OnUpCallBack()
        {
            Guidance(false, null, true);
        }

        /// <summary>
        /// Kills every tracked tween without completing it, then shows the finish effect and
        /// invokes the callback.
        /// </summary>
        public virtual void GameFinish()
        {
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill(false);
            }
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            _finishCallBack?.Invoke();
        }
        /// <summary>
        /// 汉字：她、说、木、红
        /// </summary>
        public enum ClassState
        {
            她,
            说,
            木,
            红,
        }

        public virtual void Finger()
        {
        }

        /// <summary>
        /// Only a hint-once request can log a missing voice or call Finger; this base version never
        /// plays the voice itself.
        /// </summary>
        public virtual void Guidance(bool isHintOnce, string guidanceVoice, bool isNeedFinger = true)
        {
            if (isHintOnce)
            {
                if (guidanceVoice == null)
                {
                    Log.Info("需要传入引导语音,目前参数为" + guidanceVoice);
                }
                if (isNeedFinger)
                {
                    Finger();
                }
            }
            else
            {
            }
        }
        
        public virtual void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        protected void ChangeBGM(string bgmName)
        {
           
        }
        
        /// <summary>
        /// Checks for null because Init may not have run before the widget is disabled.
        /// </summary>
        protected virtual void OnDisable()
        {
            if (_tweenList != null && _tweenList.Count > 0)
            {
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill(false);
                }
            }
        }
        
        /// <summary>
        /// A struct, so Init must be called on the instance that is later used; a copy made after
        /// Init shares the same dictionary reference.
        /// </summary>
        public struct ShotData
        {
            public Dictionary<int, int> _stateData;
            public void Init()
            {
                /*
                 * key 存射击物体的编号
                 * value 存射击得到的状态
                 */
                _stateData = new Dictionary<int, int>();
            }
            /// <summary>
            /// 存储射击数据
            /// </summary>
            public void SetShotData(int caterNum,int state)
            {
                // One state per object number: an existing key is overwritten rather than added
                // again.
                if (_stateData.ContainsKey(caterNum))
                {
                    _stateData[caterNum] = state;
                }
                else
                {
                    _stateData.Add(caterNum,state);
                }
            }
            /// <summary>
            /// 检查,  检查字段是否存在
            /// </summary>
            public bool CheckShotData(int state)
            {
                // Returns true only when no stored object has this state; for example, with {1:2},
                // state 2 gives false and state 3 gives true.
                if (_stateData.ContainsValue(state))
                {
                    return false;
                }
                return true;
            }
        }
    }
}
