/*
 * Runs a pull-and-dispose mini-game. Three ClampTarget widgets under "Fluoroscope/Contain" are
 * pulled out with a TweezersTool and dropped into a Bin, and then the scene is packed away and a
 * finish callback runs. Init(string) loads the character effect and readies the fluoroscopy and
 * tweezers. Init(Camera, Camera, ...) wires the tweezers callbacks, and StartInteraction plays the
 * intro and makes the tool interactable. On touch, a hit on a target starts a pull and a later hit
 * on "垃圾筒" drops it; on TV, remote arrows move _currentIndex and Ok triggers an automatic pull,
 * move and drop. Every drop is checked against _pullCount to decide whether the step is finished.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using UnityEngine.EventSystems;
using Hotfix.ChineseCharacter;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3
{
    public class CureFeetWoundController : BaseWidgetWithSObject
    {
        /// <summary>
        /// When true, the pulled target's Swollen object is deactivated at the moment it is
        /// extracted.
        /// </summary>
        public bool isNeedCloseHurtPart = false;

        public GameObject CharacterEffect { get; private set; }
        public Transform OutEffect { get; private set; }

        public Transform NearCameraPoint { get; private set; }
        public GameObject HelpCameras { get; private set; }

        /// <summary>
        /// fluoroscopy, bin and tweezers are not assigned in this class, yet both Init overloads
        /// and every later step dereference them, so they must be set first.
        /// </summary>
        public FluoroscopyControlWidget fluoroscopy;
        public Bin bin;
        public TweezersTool tweezers;
        public List<ClampTarget> targetList;
        /// <summary>
        /// Maps the names "刺1", "刺2" and "刺3" to the same widgets held in targetList, so both a
        /// collider hit and a TV index resolve to a ClampTarget.
        /// </summary>
        private Dictionary<string, ClampTarget> _clampTargetDic;

        /// <summary>
        /// When true, HideAllStuff hides the fluoroscopy and waits an extra 0.5 s before calling
        /// the finish callback.
        /// </summary>
        public bool isHideFluoroscopy = false;

        /// <summary>
        /// Target that pulses while guidance is on; the second Init sets it to targetList[1].
        /// </summary>
        public ClampTarget targetHintTrans;
        private LittleBoyControl _boy;
        /// <summary>
        /// Target the tweezers are working on. Null means nothing is held, which OnHitTarget uses
        /// to choose between starting a pull and dropping into the bin.
        /// </summary>
        private ClampTarget _currentPullTarget;
        private Action _finishCallback;

        /// <summary>
        /// Counts extracted targets. A value of 1 brings the bin in, and reaching targetList.Count
        /// ends the step.
        /// </summary>
        private int _pullCount;
        /// <summary>
        /// Touch-only flag, true between extraction and the drop; a hit on "垃圾筒" is acted on only
        /// while it is set.
        /// </summary>
        private bool _isWaitToDropTooth;
        private GameObject _currentSwollen;
        private string _guidanceVoice;
        private bool _isTv;
        /// <summary>
        /// TV selection index into targetList. It starts at 2, so Ok picks "刺3" first unless an
        /// arrow key moves it.
        /// </summary>
        private int _currentIndex = 2;
        /// <summary>
        /// Indices already finished on TV. CheckNextIndex skips them, and GetDropBinReady uses
        /// their count to detect completion.
        /// </summary>
        private List<int> _isAutoFinishIndex;
        /// <summary>
        /// Gates remote presses. It is set after the intro and after each automatic move, and
        /// cleared on Ok so that presses during an automatic pull are ignored.
        /// </summary>
        private bool _canPressButton;
        private bool _isNeedAutoDumpTooth;
        /// <summary>
        /// Handle for the delayed BindTvButton call; OnDispose cancels it when set.
        /// </summary>
        private ITimeHandler _waitBindTvButton;
        private GameObject _tvMeshPart;
        public bool isNeedGuide = true;

        protected CureFeetWoundController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CharacterEffect = BaseView.FindObject("Bandage/字特效", transform);
        }

        /// <summary>
        /// targetList and _clampTargetDic are filled in the same order, so index 0, 1 and 2 match
        /// "刺1", "刺2" and "刺3". The Ok switch in OnPressButton depends on this pairing.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            targetList = new List<ClampTarget>();
            _clampTargetDic = new Dictionary<string, ClampTarget>();
            targetList.Add(AddWidget<ClampTarget>(transform.Find("Fluoroscope/Contain/刺1")));
            _clampTargetDic.Add("刺1", targetList[0]);
            targetList.Add(AddWidget<ClampTarget>(transform.Find("Fluoroscope/Contain/刺2")));
            _clampTargetDic.Add("刺2", targetList[1]);
            targetList.Add(AddWidget<ClampTarget>(transform.Find("Fluoroscope/Contain/刺3")));
            _clampTargetDic.Add("刺3", targetList[2]);

            _isAutoFinishIndex = new List<int>();
        }

        public void Init(string character)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            LoadCharacterEffect(character);
            fluoroscopy.GetReady();
            tweezers.Out();

            if (_isTv)
            {
                // Fixed child path into the tweezers model; it breaks if that hierarchy changes.
                _tvMeshPart = tweezers.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
                tweezers.transform.position = new Vector3(1.33f, -4, 14.82f);
                tweezers.ResetLocalPos();
                // Remote events are bound only after a 2 s delay, which keeps presses out of the
                // intro.
                _waitBindTvButton = ChineseCharacterUtility.Invoke(RefSObject, () => { BindTvButton(); }, 2);
                _tvMeshPart.SetActive(false);
            }
        }

        private void BindTvButton()
        {
            // Registers the per-frame Update and both remote events; UnBindTvButton removes the
            // same three.
            gameObject.HandleUpdateEvent(Update);
            RemoteControlManager.Caster.Add("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Add("HandleRelease", OnReleaseButton);
        }

        /// <summary>
        /// On TV, a mouse or touch release is turned into an Ok press followed by a release, so a
        /// tap acts like the remote's Ok button.
        /// </summary>
        private void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                OnPressButton(RemoteControlButton.Ok);
                OnReleaseButton(RemoteControlButton.Ok);
            }
        }

        private void UnBindTvButton()
        {
            gameObject.UnHandleUpdateEvent(Update);
            RemoteControlManager.Caster.Remove("HandlePress", OnPressButton);
            RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseButton);
        }

        private void OnPressButton(object buttonObj)
        {
            // Unlike the other buttons, the press is dropped here when presses are not allowed.
            if (!_canPressButton)
            {
                return;
            }

            tweezers.StopHint();
            var buttonEvnet = (RemoteControlButton)buttonObj;
            // All four arrows step the selection backward by one (CheckNextIndex(false)), skipping
            // finished targets, and move the TV focus to the newly selected target.
            if (buttonEvnet == RemoteControlButton.Left || buttonEvnet == RemoteControlButton.Up ||
                buttonEvnet == RemoteControlButton.Right || buttonEvnet == RemoteControlButton.Down)
            {
                _tvMeshPart.SetActive(false);
                CheckNextIndex(false);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                    targetList[_currentIndex].gameObject);
            }
            else if (buttonEvnet == RemoteControlButton.Ok)
            {
                RemoteControlManager.IsShowCursor = false;
                var name = "";
                switch (_currentIndex)
                {
                    case 0:
                        name = "刺1";
                        break;
                    case 1:
                        name = "刺2";
                        break;
                    case 2:
                        name = "刺3";
                        break;
                }
                // The switch turns the index into a dictionary key. It relies on _currentIndex
                // staying within 0 to 2.
                _currentPullTarget = _clampTargetDic[name];
                _currentSwollen = _currentPullTarget.Swollen;
                tweezers.TouchTarget(_currentPullTarget, OnPullOutATooth);
                tweezers.AutoPullOut();
                // Stays false until GetDropBinReady has finished the automatic drop and move.
                _canPressButton = false;
            }
        }

        private void OnReleaseButton(object buttonObj)
        {
            if (tweezers != null)
            {
                // Restarts the tweezers hint that OnPressButton stopped.
                tweezers.StartHint();
            }
        }

        /// <summary>
        /// The tool first looks for targets named "刺". After a pull, ResetTargetName switches it to
        /// "垃圾" so the bin can be hit, and DropInBin switches it back. The tool stays
        /// non-interactable until SetCameraPos finishes.
        /// </summary>
        public void Init(Camera camera, Camera cam, LittleBoyControl boy, Action finishCallback)
        {
            _boy = boy;
            _finishCallback = finishCallback;

            tweezers.UICam = camera;
            tweezers.InitTool(cam, "刺", true, OnHitTarget);
            tweezers.SetHintCallback(null);
            tweezers.AddCallbacks(null, null, OnUpTool);
            tweezers.SetInteractable(false);

            // Guidance hooks: OnDown pulses targetHintTrans, OnClamp ends guidance for good, and
            // OnUp stops the pulse.
            if (isNeedGuide)
            {
                targetHintTrans = targetList[1];
                tweezers.SetClampCallback(OnDown, OnClamp, OnUp, OnTouchAndUp);
            }
        }

        private void OnDown()
        {
            if (isNeedGuide)
            {
                targetHintTrans.Hint(new Vector3(1.5f, 1.5f, 1.5f), 0.5f);
            }
        }

        private void OnClamp()
        {
            if (isNeedGuide)
            {
                isNeedGuide = false;
                targetHintTrans.StopHint();
            }
        }

        private void OnUp()
        {
            if (isNeedGuide)
            {
                targetHintTrans.StopHint();
            }
        }

        /// <summary>
        /// If the item came out on release, it is dropped straight into the bin, with the target
        /// reparented under this transform; otherwise the tweezers are told the pull went far
        /// enough.
        /// </summary>
        private void OnTouchAndUp(Boolean isPullOut)
        {
            _isNeedAutoDumpTooth = true;
            XPI.Log.Info("OnTouchAndUp");
            if (isPullOut)
            {
                XPI.Log.Info("0");
                _isWaitToDropTooth = false;
                bin.StopHint();
                bin.HideHintEffect();
                tweezers.SettHit(false);
                ChineseCharacterUtility.StartCor(RefSObject, DropInBin(true));
            }
            else
            {
                tweezers.OnPullEnough();
            }
        }

        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, SetCameraPos());
        }

        /// <summary>
        /// Intro timeline: the camera moves for 0.7 s and the fluoroscopy shows with the UpUI
        /// camera on. After inOutDuration + 0.1 s, a sound plays, the foot model appears and the
        /// boy freezes. After a further inOutDuration + 1 s, presses are allowed and the tweezers
        /// come in. After the tweezers' inOutDuration, the helper cameras appear and the tool
        /// becomes interactable.
        /// </summary>
        private IEnumerator SetCameraPos()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
            yield return Coro.Wait(0.7f);
            fluoroscopy.StartShow();
            
            AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.UpUI_Cam_Camera.enabled = true;
            
            yield return Coro.Wait(fluoroscopy.inOutDuration + 0.1f);

            Audio.Sound.Play("z_0x8db3.seg/audio/sound/sfxcgxzkou00204.ogg");
            fluoroscopy.transform.Find("脚模型").gameObject.SetActive(true);
            
            // _boy comes from the second Init, so that must run before StartInteraction.
            _boy.StopAnim();
            
            yield return Coro.Wait(fluoroscopy.inOutDuration + 1f);
            _canPressButton = true;
            tweezers.In();

            if (_isTv)
            {
                _tvMeshPart.SetActive(false);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                    targetList[_currentIndex].gameObject);
            }

            AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.UpUI_Cam_Camera.enabled = false;
            yield return Coro.Wait(tweezers.inOutDuration);
            HelpCameras.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(tweezers.TweezersObj.transform, 14);
            tweezers.SetInteractable(true);
            tweezers.HintOnce();
            tweezers.StartHint();
        }
        
        private void OnHitTarget(Collider hitColl)
        {
            // The key is the name of the collider's grandparent, so colliders must sit two levels
            // below an object named "刺1", "刺2" or "刺3". Any other hit leaves _currentPullTarget
            // null and is ignored.
            if (_currentPullTarget == null)
            {
                _clampTargetDic.TryGetValue(hitColl.transform.parent.parent.name, out _currentPullTarget);
                if (_currentPullTarget == null)
                {
                    return;
                }

                _currentSwollen = _currentPullTarget.Swollen;
                // Turns off the target's collider and the tweezers' hit testing while the pull is
                // in progress.
                _currentPullTarget.SetCollState(false);
                tweezers.SettHit(false);
                tweezers.TouchTarget(_currentPullTarget, OnPullOutATooth);
            }
            else if (_isWaitToDropTooth && tweezers.CheckHitTarget("垃圾筒") != null)
            {
                _isWaitToDropTooth = false;
                bin.StopHint();
                bin.HideHintEffect();
                ChineseCharacterUtility.StartCor(RefSObject, DropInBin(false));
            }
        }

        /// <summary>
        /// Completion callback passed to tweezers.TouchTarget; it runs once per extracted target.
        /// </summary>
        private void OnPullOutATooth()
        {
            if (isNeedCloseHurtPart)
            {
                // _currentSwollen is set when a thorn is picked, by a touch hit or the remote Ok button.
                _currentSwollen.SetActive(false);
            }

            _pullCount += 1;
            // OutEffect is optional. Toggling it off and on restarts it at the target's position
            // and rotation.
            if (null != OutEffect)
            {
                OutEffect.gameObject.SetActive(false);
                OutEffect.position = _currentPullTarget.Target.position;
                OutEffect.eulerAngles = _currentPullTarget.Target.eulerAngles;
                OutEffect.gameObject.SetActive(true);
            }

            // Retargets the tool to "垃圾" and turns hit testing back on so the bin can now be
            // detected.
            tweezers.ResetTargetName("垃圾");
            tweezers.SettHit(true);
            CharacterEffect.transform.position = _currentPullTarget.Target.position + new Vector3(0, 0.4f, -2);
            // Deactivating before activating restarts the effect if it is still visible from an
            // earlier pull.
            if (CharacterEffect.activeSelf)
            {
                CharacterEffect.SetActive(false);
            }

            CharacterEffect.SetActive(true);
            Audio.Sound.Play("z_0x8db3.seg/audio/sound/sfxcgxzzu05904.ogg");
            ChineseCharacterUtility.ChangeLayer(CharacterEffect.gameObject.transform, 13);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            ChineseCharacterUtility.StartCor(RefSObject, GetDropBinReady());
        }

        private IEnumerator GetDropBinReady()
        {
            // Only the first extraction brings the bin in; later pulls reuse it.
            if (_pullCount == 1)
            {
                bin.In();
                yield return Coro.Wait(0.3f);
            }

            if (_isTv)
            {
                tweezers.AutoToBin(bin.transform.position + new Vector3(0.6f, 2.23f, 0));
                yield return Coro.Wait(0.5f);
                ChineseCharacterUtility.StartCor(RefSObject, DropInBin(false));
                yield return Coro.Wait(0.4f);
                _isAutoFinishIndex.Add(_currentIndex);
                // With no arrow presses: index 2 finishes and gives [2], and the next index is
                // (2+1)%3 = 0. Then 0 finishes, giving [2,0] and next index 1. When 1 finishes the
                // count is 3, so the remote is unbound.
                if (_isAutoFinishIndex.Count < 3)
                {
                    CheckNextIndex(true);
                    tweezers.AutoMoveNext(targetList[_currentIndex].transform.position + new Vector3(0.8f, -0.5f, 0));
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                        TVRemoteProxy.DefaultManifestName, targetList[_currentIndex].gameObject);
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
                // On touch, the player must now drag to the bin, which OnHitTarget handles.
                _isWaitToDropTooth = true;
                bin.ShowHintEffect();
                bin.StartHint();
            }
        }

        /// <summary>
        /// Wraps in both directions. For example, index 0 stepping backward gives (0-1+3)%3 = 2. It
        /// recurses while it lands on a finished index, so at least one unfinished index must
        /// remain or the recursion never stops.
        /// </summary>
        private void CheckNextIndex(bool add)
        {
            if (add)
            {
                _currentIndex = (_currentIndex + 1) % targetList.Count;
            }
            else
            {
                if (_currentIndex - 1 < 0)
                {
                    _currentIndex = ((_currentIndex - 1) + targetList.Count) % targetList.Count;
                }
                else
                {
                    _currentIndex = (_currentIndex - 1) % targetList.Count;
                }
            }

            if (_isAutoFinishIndex.Contains(_currentIndex))
            {
                CheckNextIndex(add);
            }
        }


        private void OnUpTool(PointerEventData eventdata)
        {
        }

        /// <summary>
        /// Shows the character effect at the bin and replays the pronunciation. After the tweezers
        /// drop, it waits 0.1 s and puts the target's Target into the bin. After 0.3 s more it
        /// clears _currentPullTarget so that the next hit starts a new pull.
        /// </summary>
        private IEnumerator DropInBin(bool isNeedGotoPlace)
        {
            _isNeedAutoDumpTooth = false;
            CharacterEffect.transform.position = bin.transform.position + new Vector3(0.5f, 2.2f, -2);
            if (CharacterEffect.activeSelf)
            {
                CharacterEffect.SetActive(false);
            }

            CharacterEffect.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(CharacterEffect.gameObject.transform, 13);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            if (isNeedGotoPlace)
            {
                // Used when the item was pulled out on release. The target is moved under this
                // transform before being binned.
                _currentPullTarget.transform.SetParent(transform);
            }

            tweezers.Drop();
            yield return Coro.Wait(0.1f);
            ChineseCharacterUtility.ChangeLayer(_currentPullTarget.gameObject.transform, 13);
            bin.StopHint();
            bin.HideHintEffect();
            bin.PutInBin(_currentPullTarget.Target, false);
            yield return Coro.Wait(0.3f);
            _currentPullTarget = null;
            // All targets are extracted (3 here), so after a short pause the step winds down.
            if (_pullCount >= targetList.Count)
            {
                yield return Coro.Wait(0.3f);
                tweezers.StopHint();
                PullAllTeeth();
            }
            else
            {
                // Touch path: restores the "刺" target name and lets the tool pick the next target.
                tweezers.ResetTargetName("刺");
                tweezers.SettHit(true);
                tweezers.SetInteractable(true);
            }
        }

        private void PullAllTeeth()
        {
            ChineseCharacterUtility.StartCor(RefSObject, HideAllStuff());
        }

        /// <summary>
        /// Sends the bin and tweezers out and optionally hides the fluoroscopy, then hides the
        /// tweezers and calls the finish callback.
        /// </summary>
        private IEnumerator HideAllStuff()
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

        private void FinishPullOutTeeth()
        {
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Loads the prefab synchronously through Result and instantiates it under CharacterEffect.
        /// It needs InitFinder to have found "Bandage/字特效", and it leaves the effect inactive until
        /// a pull shows it.
        /// </summary>
        private void LoadCharacterEffect(string character)
        {
            GameObject playAnim = UnityEngine.Object.Instantiate(
                AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result,
                CharacterEffect.transform);

            CharacterEffectWidget characterEffect = AddWidget<CharacterEffectWidget>(playAnim.transform);
            characterEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffect.SetFaceColor(ColorType.粉色);
            characterEffect.SetOutLineColor(Color.white);
            CharacterEffect.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancels the delayed bind if it has not fired yet.
            if (_isTv)
            {
                UnBindTvButton();
            }
            if (_waitBindTvButton != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitBindTvButton);
            }
        }

        /// <summary>
        /// Must run before StartInteraction, because SetCameraPos uses NearCameraPoint and
        /// HelpCameras.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            NearCameraPoint = BaseView.FindObject("Camera", outParent).transform;
            HelpCameras = BaseView.FindObject("Camera/辅助相机 (1)", outParent);
        }
    }
}
