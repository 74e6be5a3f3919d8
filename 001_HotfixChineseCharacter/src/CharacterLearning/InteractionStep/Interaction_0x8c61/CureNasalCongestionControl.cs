/*
 * Runs the two-stage nose treatment: a laser tool clears the 堵塞物 targets, then a spray tool clears
 * the 红肿 targets, and ending the second stage calls the owner's finish callback. Init(cam,
 * finishCallback, character) wires both tools' hit, pointer-down and pointer-up callbacks, builds
 * the target lists and pre-builds hidden character effects. StartInteraction then runs
 * ShowAllStuff, which brings in the fluoroscope and the laser. Each hit pops one effect from a
 * stack, places it on the struck target and removes that target from its list. OnToolUp checks the
 * lists when the pointer lifts and moves on to ShowNextTool or HideAllStuff, while _isNextToolShow
 * records which stage is active.
 */
using System;
using ILRuntime.Redstone;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8c61
{
    public class CureNasalCongestionControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Assigned by the owning block before Init(cam, ...) runs, since Init and the stage
        /// coroutines call into each of these.
        /// </summary>
        public FluoroscopyControlWidget fluoroscopy;
        /// <summary>
        /// Targets still to be cleared in each stage; a target is removed when hit, and an empty
        /// list marks its stage as done in OnToolUp.
        /// </summary>
        public List<HitTargetItem> blockageList;
        public List<HitTargetItem> rednessList;
        public SprayTool sprayTool;
        public LaserTool laserTool;
        public string _character;
        /// <summary>
        /// Set in InitFinder to Fluoroscope/Contain; popped character effects are reparented here
        /// so they sit with the targets.
        /// </summary>
        public Transform EffectParent { get; private set; }
        public GameObject BlockEffectObjPre { get; private set; }
        public GameObject RednessEffectObjPre { get; private set; }

        /// <summary>
        /// False during the laser stage and set to true in OnToolUp when the spray stage begins;
        /// nothing resets it.
        /// </summary>
        private bool _isNextToolShow;
        /// <summary>
        /// Handle of the most recent stage coroutine, which FinishCure removes.
        /// </summary>
        private ILRSCoroutine.CoroutineID _currentCor;
        private Action _finishCallback;
        /// <summary>
        /// Stops ShowGuide from sending a second drag guide until HideGuide clears the flag on the
        /// next pointer down.
        /// </summary>
        private bool _isShowGuide;

        /// <summary>
        /// Hidden effects built in Init, one for each child of 绿色字特效 or 红色字特效, consumed one per
        /// blockage or redness hit; being stacks, they pop in reverse child order.
        /// </summary>
        private Stack<GameObject> _greenCharacterEff = new Stack<GameObject>();
        private Stack<GameObject> _redCharacterEff = new Stack<GameObject>();

        protected CureNasalCongestionControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            EffectParent = BaseView.FindObject("Fluoroscope/Contain", transform).transform;
        }

        /// <summary>
        /// Wraps the children of the 堵塞物 and 红肿 nodes as HitTargetItems in child order, so index 0
        /// is the first child and is the target that gets hinted and guided to; then readies the
        /// fluoroscope and calls Out(true) on both tools.
        /// </summary>
        public void Init()
        {
            blockageList = new List<HitTargetItem>();
            HitTargetItem item;
            Transform temp = transform.Find("Fluoroscope/Contain/堵塞物");
            for (int i = 0; i < temp.childCount; i++)
            {
                item = AddWidget<HitTargetItem>(temp.GetChild(i));
                blockageList.Add(item);
                item.disappearType = HitTargetDisappearType.缩放消失;
            }

            rednessList = new List<HitTargetItem>();
            temp = transform.Find("Fluoroscope/Contain/红肿");
            for (int i = 0; i < temp.childCount; i++)
            {
                item = AddWidget<HitTargetItem>(temp.GetChild(i));
                rednessList.Add(item);
                item.disappearType = HitTargetDisappearType.缩放消失;
            }

            fluoroscopy.GetReady();
            sprayTool.Out(true);
            laserTool.Out(true);
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Must run before StartInteraction. It binds the spray to 红肿 and OnHitRedness and the
        /// laser to 堵塞物 and OnHitBlockage, and leaves both tools non-interactable until their stage
        /// coroutine enables them; the parameterless Init runs afterwards, once the tools are set
        /// up.
        /// </summary>
        public void Init(Camera cam, Action finishCallback, string character)
        {
            _finishCallback = finishCallback;
            sprayTool.InitTool(cam, "红肿", true, OnHitRedness);
            sprayTool.SetUpCallback(OnToolUp);
            sprayTool.AddCallbacks(OnDownTool, null);
            sprayTool.SetInteractable(false);
            sprayTool.isAutoHint = true;
            sprayTool.SetCharacter(character);

            laserTool.SetUpCallback(OnToolUp);
            laserTool.InitTool(cam, "堵塞物", true, OnHitBlockage);
            laserTool.AddCallbacks(OnDownTool, null);
            laserTool.SetInteractable(false);
            laserTool.isAutoHint = true;

            Init();

            // Each child is stacked, and its 象字 child receives a character effect;
            // LoadCharacterEffect also deactivates the child, so the effect stays hidden until a
            // hit activates it.
            Transform load = transform.Find("绿色字特效");
            for (int i = 0; i < load.childCount; i++)
            {
                _greenCharacterEff.Push(load.GetChild(i).gameObject);
                LoadCharacterEffect(character, load.GetChild(i).transform.Find("象字"));
            }

            load = transform.Find("红色字特效");
            for (int i = 0; i < load.childCount; i++)
            {
                _redCharacterEff.Push(load.GetChild(i).gameObject);
                LoadCharacterEffect(character, load.GetChild(i).transform.Find("象字"));
            }
        }
        
        

        public void StartInteraction()
        {
            // The handle is stored so FinishCure can remove the coroutine.
            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, ShowAllStuff());
        }


        /// <summary>
        /// Shared pointer-down handler for both tools: it hides any guide and pulses the first
        /// remaining blockage. In the spray stage blockageList is already empty, so only the
        /// StartSpray(null) branch takes effect.
        /// </summary>
        private void OnDownTool(PointerEventData ed)
        {
            HideGuide();

            if (blockageList.Count > 0)
            {
                blockageList[0].StartHint();
            }

            if (_isNextToolShow)
            {
                sprayTool.StartSpray(null);
            }
        }

        /// <summary>
        /// Compares the struck collider with each remaining blockage; on a match it places a green
        /// effect at the target's position and rotation, fires the laser at the item, removes it
        /// from the list and requests the character's pronunciation.
        /// </summary>
        private void OnHitBlockage(Collider hitColl)
        {
            for (int i = 0; i < blockageList.Count; i++)
            {
                HitTargetItem item = blockageList[i];

                if (item.Coll == hitColl)
                {
                    GameObject charEff = _greenCharacterEff.Pop();
                    charEff.transform.parent = EffectParent;
                    charEff.transform.position = item.ItemTrans.position;
                    charEff.transform.rotation = item.ItemTrans.rotation;
                    charEff.SetActive(true);
                    laserTool.StartLaser(item);

                    blockageList.RemoveAt(i);
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                }
            }
        }

        /// <summary>
        /// Same flow for the spray stage, except that the effect's first child is activated 0.1 s
        /// later through WaitToAction, and the loop stops at the first match.
        /// </summary>
        private void OnHitRedness(Collider hitColl)
        {
            for (int i = 0; i < rednessList.Count; i++)
            {
                HitTargetItem item = rednessList[i];

                if (item.Coll == hitColl)
                {
                    GameObject charEff = _redCharacterEff.Pop();
                    charEff.transform.parent = EffectParent;
                    charEff.transform.position = item.ItemTrans.position;
                    charEff.transform.rotation = item.ItemTrans.rotation;
                    charEff.SetActive(true);
                    ChineseCharacterUtility.StartCor(RefSObject,
                        WaitToAction(0.1f,
                            () => { charEff.transform.GetChild(0).gameObject.SetActive(true); }));

                    sprayTool.StartSpray(item);
                    rednessList.RemoveAt(i);
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

                    break;
                }
            }
        }

        /// <summary>
        /// Waits delay seconds through Coro.Wait, then runs action; a null action is skipped.
        /// </summary>
        private IEnumerator WaitToAction(float delay, Action action)
        {
            yield return Coro.Wait(delay);
            action?.Invoke();
        }

        /// <summary>
        /// Pointer-up handler for both tools, which first stops every blockage pulse. Example:
        /// after the last blockage is hit, the list is empty and _isNextToolShow is false, so the
        /// laser is locked, sent out and ShowNextTool runs; later, with _isNextToolShow true and 红肿
        /// empty, the spray is locked and HideAllStuff ends the treatment. While targets remain,
        /// neither branch runs.
        /// </summary>
        private void OnToolUp()
        {
            for (int i = 0; i < blockageList.Count; i++)
            {
                blockageList[i].StopHint();
            }

            if (blockageList.Count <= 0 && !_isNextToolShow)
            {
                _isNextToolShow = true;
                laserTool.SetInteractable(false);
                laserTool.SetWorkState(false);
                laserTool.Out(false);
                _currentCor = ChineseCharacterUtility.StartCor(RefSObject, ShowNextTool());
            }
            else if (_isNextToolShow && rednessList.Count <= 0)
            {
                sprayTool.SetInteractable(false);
                sprayTool.SetWorkState(false);
                _currentCor = ChineseCharacterUtility.StartCor(RefSObject, HideAllStuff());
            }
        }

        /// <summary>
        /// Projects the active tool's hint or drag point and the first remaining target from the
        /// prop camera to the screen, then into the UI camera's world space, and sends a drag guide
        /// between the two points. The active list must still hold at least one target.
        /// </summary>
        private void ShowGuide()
        {
            if (!_isShowGuide)
            {
                var proxy = AppCore.Facade
                    .GetProxy<SceneCameraProxy>("SceneCameraProxy")
                    .mainCameraWidget
                    .Prop_Camera_Camera;

                Vector3 startPos;
                Vector3 endPos;

                if (_isNextToolShow)
                {
                    startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(proxy.WorldToScreenPoint(sprayTool.hintTrans.position));
                    endPos = AppCore.UI.uiCamera.ScreenToWorldPoint(proxy.WorldToScreenPoint(rednessList[0].ItemTrans.position));
                }
                else
                {
                    startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(proxy.WorldToScreenPoint(laserTool.dragTrans.position));
                    endPos = AppCore.UI.uiCamera.ScreenToWorldPoint(proxy.WorldToScreenPoint(blockageList[0].ItemTrans.position));
                }
                
                AppCore.Facade
                    .SendNotification("guidecmds_show_drag_guide", startPos, endPos, true);
                _isShowGuide = true;
            }
        }

        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
        }


        /// <summary>
        /// Waits the fluoroscope's inOutDuration plus 0.3 s, shows its Other child, and waits 1 s
        /// before bringing the laser in; 0.5 s later it enables the laser, registers ShowGuide as
        /// the laser's hint callback and shows the guide right away.
        /// </summary>
        private IEnumerator ShowAllStuff()
        {
            fluoroscopy.StartShow();
            yield return Coro.Wait(fluoroscopy.inOutDuration + 0.3f);

            fluoroscopy.transform.Find("Other").gameObject.SetActive(true);

            yield return Coro.Wait(1);
            laserTool.In();
            yield return Coro.Wait(0.5f);
            laserTool.SetWorkState(true);
            laserTool.SetInteractable(true);
            laserTool.StartHintEffect();
            laserTool.SetHintCallback(ShowGuide);
            ShowGuide();
        }

        /// <summary>
        /// Brings in the spray the same way, with a voice line on each hint. It then hides,
        /// disposes and nulls the laser; the first OnToolUp branch cannot run again because
        /// _isNextToolShow is already true.
        /// </summary>
        private IEnumerator ShowNextTool()
        {
            yield return Coro.Wait(0.3f);
            sprayTool.In();
            yield return Coro.Wait(0.5f);
            sprayTool.SetWorkState(true);
            sprayTool.SetInteractable(true);
            sprayTool.SetHintCallback(() =>
            {
                Audio.Voice.Play("z_0x8c61.seg/audio/voice/vxzxiang001.ogg");
                ShowGuide();
            });
            sprayTool.AddTVInput();
            ShowGuide();
            laserTool.Hide();
            laserTool.Dispose(false);
            laserTool = null;
            Audio.Voice.Play("z_0x8c61.seg/audio/voice/vxzxiang001.ogg");
        }
        
        /// <summary>
        /// Waits for the end of the frame, hides the fluoroscope, sends out whichever tool is
        /// active, waits 0.5 s, hides the laser only if it still exists, and then finishes.
        /// </summary>
        private IEnumerator HideAllStuff()
        {
            yield return new WaitForEndOfFrame();
            fluoroscopy.Hide();
            if (_isNextToolShow)
            {
                sprayTool.OutGently();
            }
            else
            {
                laserTool.Out();
            }

            yield return Coro.Wait(0.5f);
            
            if (laserTool != null)
            {
                laserTool.Hide();
            }

            FinishCure();
        }

        /// <summary>
        /// When reached from HideAllStuff, the tracked coroutine is the HideAllStuff coroutine
        /// itself; it is removed before the finish callback is invoked.
        /// </summary>
        private void FinishCure()
        {
            if (_currentCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_currentCor);
            }

            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Instantiates the shared character effect prefab under pos and sets it to show character
        /// as 叠字 with a white face and a green outline, then deactivates pos's parent so the whole
        /// effect waits hidden in its stack.
        /// </summary>
        private void LoadCharacterEffect(string character, Transform pos)
        {
            GameObject obj = UnityEngine.Object.Instantiate<GameObject>(AppCore.Res
                .Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
            CharacterEffectWidget effWidget = AddWidget<CharacterEffectWidget>(obj.transform);
            effWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            effWidget.SetFaceColor(ColorType.白色);
            effWidget.SetOutLineColor(Color.green);
            pos.parent.gameObject.SetActive(false);
        }
    }
}
