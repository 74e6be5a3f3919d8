/*
 * Runs the ear-cleaning interaction: tweezers grab each target in targetList, and each one is
 * dropped into the bin until all have been pulled, after which everything is hidden and the finish
 * callback runs. The expected call order is InitFluoroscopy to create the bin and tweezers,
 * FindOutside for the cameras, Init to wire the tweezers and the guide, and then StartInteraction.
 * OnHitTarget chooses a target, OnPullOutATooth counts the pull, GetDropBinReady either drops the
 * target right away or waits for a hit on the bin, and DropInBin deposits it and either re-arms
 * the tweezers or starts HideAllStuff. _currentPullTarget is non-null only while a target is held,
 * which decides whether a hit means picking up or dropping.
 */
using System.Collections;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using static Hotfix.Audio;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class CleanEarControl : BaseWidgetWithSObject
    {
        public GameObject HelpCameras { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        
        public Transform NearCameraPoint { get; private set; }
        
        private FluoroscopyControlWidget _fluoroscopy;
        private Bin _bin;
        public TweezersTool tweezers;
        public ClampTarget[] targetList;
        public ClampTarget targetHintTrans;
        private LittleGirlControl _girl;
        private ClampTarget _currentPullTarget;
        private System.Action _finishCallback;
        /// <summary>
        /// Counts pulled targets; the first pull brings the bin in, and reaching targetList.Length
        /// ends the interaction.
        /// </summary>
        private int _pullCount = 0;
        /// <summary>
        /// Set while a pulled target waits to be dropped by a tweezers hit on the bin.
        /// </summary>
        private bool _isWaitToDropTooth;
        private Camera _cam;
        public bool isNeedGuide = true;
        /// <summary>
        /// Set by OnTouchAndUp, so the next GetDropBinReady drops the target without waiting;
        /// DropInBin clears it.
        /// </summary>
        private bool _isNeedAutoDumpTooth = false;
        public void InitFluoroscopy(FluoroscopyControlWidget fluoroscopyControlWidget, ClampTarget[] clamps, Transform bin,Transform tweezer,Transform iw)
        {
            _fluoroscopy = fluoroscopyControlWidget;
            targetList = clamps;
            _bin = this.AddWidget<Bin>(bin);
            tweezers = AddWidget<TweezersTool>(tweezer);
            tweezers.FindOutside(iw);
            Start();
        }

        public void Start()
        {
            _fluoroscopy.GetReady();
            tweezers.Out(true);
        }

        protected CleanEarControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CharacterEffect = BaseView.FindObject("拔出耳字", transform);
        }
        public void FindOutside(Transform outParent)
        {
            HelpCameras = BaseView.FindObject("近景镜头/辅助相机",outParent);
            NearCameraPoint = BaseView.FindObject("近景镜头", outParent).transform;
        }

        public void Init(Camera cam, LittleGirlControl girl, System.Action finishCallback)
        {
            _cam = cam;
            _girl = girl;
            _finishCallback = finishCallback;
            tweezers.InitTool(cam, "耳屎",false, OnHitTarget);
            tweezers.AddCallbacks(null, null, OnUpTool);
            tweezers.SetInteractable(false);
            #region 拖拽手指
            if (isNeedGuide)
            {
                // The drag guide always points at targetList[1], and StartInteraction relies on
                // this field being set here.
                targetHintTrans = targetList[1];
                tweezers.SetClampCallback(OnDown, OnClamp, OnUp, OnTouchAndUp);
            }
            #endregion
        }

        #region 拖拽手指
        private void OnDown()
        {
            if (isNeedGuide)
            {
                targetHintTrans.Hint();
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
        }

        private void OnClamp()
        {
            if (isNeedGuide)
            {
                
                // The first successful clamp turns the guide off for good and keeps only the
                // touch-and-up callback.
                isNeedGuide = false;
                targetHintTrans.StopHint();
                tweezers.SetClampCallback(null, null, null, OnTouchAndUp);
            }
        }

        private void OnUp()
        {
            if (isNeedGuide)
            {
                targetHintTrans.StopHint();
                // The drag guide is shown again only if the finger was lifted before anything was
                // pulled or held.
                if (_pullCount == 0 && _currentPullTarget == null)
                {
                    // Scene positions go to screen space through the scene camera and back to
                    // world space through the UI camera, so the guide lines up on the UI layer.
                    var startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(tweezers.DragTrans.position));
                    var endPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(targetHintTrans.Target.position));
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide",startPos,endPos,true);
                }
            }
        }

        private void OnTouchAndUp(bool isPullOut)
        {
            _isNeedAutoDumpTooth = true;
            Log.Info("OnTouchAndUp");
            // A completed pull goes straight to DropInBin with the move to the bin rim; otherwise
            // the tweezers are told that the pull was enough.
            if (isPullOut)
            {
                Log.Info("0");
                _isWaitToDropTooth = false;
                _bin.StopHint();
                _bin.HideHintEffect();
                tweezers.SettHit(false);
                ChineseCharacterUtility.StartCor(RefSObject,DropInBin(true));
            }
            else
               tweezers.OnPullEnough(true);
        }
        #endregion

        public void StartInteraction()
        {
            _currentPullTarget = null;
            ChineseCharacterUtility.StartCor(RefSObject,ShowAllStuff());
        }

        private IEnumerator ShowAllStuff()
        {
            // Each wait matches the step before it, so the camera move, the fluoroscopy and the
            // voice finish before the tweezers come in.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",NearCameraPoint, 0.7f);
            yield return 0.7f.Wait();
            _fluoroscopy.StartShow();
            Sound.Play("z_0x8033.seg/audio/sound/sfxcgxzkou00204.ogg");
            yield return _fluoroscopy.inOutDuration.Wait();

            _girl.StopAnim();
            yield return 0.75f.Wait();
            yield return Voice.Play("z_0x8033.seg/audio/voice/vxzer003.ogg").Length.Wait();
            tweezers.In(false);
            yield return tweezers.inOutDuration.Wait();
            HelpCameras.SetActive(true);
            tweezers.SetInteractable(true);
            #region 拖拽手指
            tweezers.HintOnce();
            var startPos = AppCore.UI.UICamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(tweezers.DragTrans.position));
            var endPos = AppCore.UI.UICamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(targetHintTrans.Target.position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide",startPos,endPos,true);
            #endregion
        }

        public void ChangeLayer(int layer)
        {
            for (int i = 0; i < targetList.Length; i++)
            {
                ChineseCharacterUtility.ChangeLayer(targetList[i].transform, layer);
            }
        }
        private void OnHitTarget(Collider hitColl)
        {
            if (_currentPullTarget == null)
            {
                if (hitColl.name.Contains("耳屎"))
                {
                    // The index is the last character of the grandparent's name; for a name ending
                    // in "2" the target is targetList[2], so names must end in a single digit that
                    // is within range.
                    string tempS = hitColl.transform.parent.parent.name;
                    int index = int.Parse(tempS.Substring(tempS.Length - 1, 1));
                    _currentPullTarget = targetList[index];
                }

                if (_currentPullTarget == null)
                    return;
                // Disables the target's collider so the held target is not hit again while being
                // pulled.
                _currentPullTarget.SetCollState(false);
                tweezers.SettHit(false);
                tweezers.TouchTarget(_currentPullTarget, OnPullOutATooth);
            }
            else
            {
                // A hit only counts as a drop while a pulled target is waiting and the tweezers
                // are over the bin.
                if (_isWaitToDropTooth && tweezers.CheckHitTarget("垃圾筒") != null)
                {
                    _isWaitToDropTooth = false;
                    _bin.StopHint();
                    _bin.HideHintEffect();
                    ChineseCharacterUtility.StartCor(RefSObject,DropInBin(false));
                }
            }
        }
        private void OnPullOutATooth()
        {
            Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            _pullCount++;
            CharacterEffect.SetActive(false);
            // Places the effect 2.5 units toward the camera side on z from the target, and toggles
            // it so it restarts for each pull.
            CharacterEffect.transform.position = _currentPullTarget.Target.position + new Vector3(0, 0, -2.5f);
            CharacterEffect.SetActive(true);
            
            // After a pull the tweezers look for the bin instead of the ear targets; DropInBin
            // switches them back.
            tweezers.ResetTargetName("垃圾");
            tweezers.SettHit(true);
            ChineseCharacterUtility.StartCor(RefSObject,GetDropBinReady());
        }

        private IEnumerator GetDropBinReady()
        {
            // Only the first pull brings the bin in and waits 0.3 s for its move.
            if (_pullCount == 1)
            {
                _bin.In();
                yield return 0.3f.Wait();
            }
            if (_isNeedAutoDumpTooth)
            {
                _isWaitToDropTooth = false;
                _bin.StopHint();
                _bin.HideHintEffect();
                _isNeedAutoDumpTooth = false;
                ChineseCharacterUtility.StartCor(RefSObject,DropInBin(false));
            }
            else
            {
                _isWaitToDropTooth = true;
                _bin.ShowHintEffect();
                _bin.StartHint();
            }
        }
        private void OnUpTool(PointerEventData eventdata)
        {
        }

        private IEnumerator DropInBin(bool isNeedGotoPlace)
        {
            _isNeedAutoDumpTooth = false;
            
            if (isNeedGotoPlace&&_currentPullTarget!=null)
            {
                // With isNeedGotoPlace set, the held target is reparented under this widget before
                // the tweezers drop it.
                _currentPullTarget.transform.SetParent(transform);
            }
           tweezers?.Drop(null);
           yield return 0.1f.Wait();
            _bin?.StopHint();
            _bin?.HideHintEffect();

            if (_currentPullTarget!=null)
            {
                ChineseCharacterUtility.ChangeLayer(_currentPullTarget.transform,13);
                float waitTime = 0;
                 if (tweezers != null)
                     waitTime = _bin?.PutInBin(_currentPullTarget.Target, tweezers.RayPoint, isNeedGotoPlace) ?? 0;
                 yield return waitTime.Wait();
            }
           
            Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            yield return 0.3f.Wait();
            _currentPullTarget = null;
            // Once the pull count reaches the number of targets the interaction ends; otherwise
            // the tweezers are switched back to ear targets and made usable again.
            if (targetList != null && _pullCount >= targetList.Length)
            {
                yield return 0.3f.Wait();
                PullAllTeeth();
            }
            else
            {
                tweezers?.ResetTargetName("耳屎");
                tweezers?.SettHit(true);
                tweezers?.SetInteractable(true);
            }
        }

        private void PullAllTeeth()
        {
            ChineseCharacterUtility.StartCor(RefSObject,HideAllStuff());
        }

        private IEnumerator HideAllStuff()
        {
            _bin?.Out();
            tweezers?.Out(false);
            _girl?.SetEar(false);
            yield return 0.2f.Wait();
            _girl?.StartAnim();
            _fluoroscopy?.Hide();

            // Waits until just before the tweezers finish moving out, or 0.5 s if there are none;
            // with an inOutDuration of 0.3 it waits 0.25 s, hides the tweezers, then waits 0.2 s
            // more.
            yield return (tweezers?.inOutDuration - 0.05f ?? 0.5f).Wait();
            if (tweezers != null)
            {
                tweezers.Hide();
                if (tweezers.inOutDuration < 0.5)
                    yield return (0.5f - tweezers.inOutDuration).Wait();
            }
            FinishPullOutTeeth();
        }
        

        private void FinishPullOutTeeth()
        {
            _finishCallback?.Invoke();
        }
        protected override void OnDispose()
        {
            // Stops the coroutines of this interaction on RefSObject before the base class
            // disposes the widget.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            base.OnDispose();
            
        }
    }
    
}
