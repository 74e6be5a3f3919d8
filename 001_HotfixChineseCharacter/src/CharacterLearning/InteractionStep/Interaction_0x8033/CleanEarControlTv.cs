/*
 * Runs an ear-cleaning step in which each ClampTarget in targetList is pressed once, pulled out
 * and dropped into the bin; when the last one lands, the scene is torn down and the finish
 * callback fires. Callers wire it in order: FindOutside, then InitFluoroscopy (which sets
 * targetList and readies the fluoroscopy), then Init, then StartInteraction. A press travels from
 * a DragEvent3DWidget into OnDown, which records the target, removes its remote button and starts
 * a chain of coroutines on RefSObject: pull-out, bin show, drop, and the completion check. The
 * remote-control region exposes the targets as buttons for directional navigation and removes each
 * one once it has been used.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8033
{
    public class CleanEarControlTv : BaseWidgetWithSObject
    {
        public GameObject HelpCameras { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Transform NearCameraPoint { get; private set; }

        /// <summary>
        /// Targets already pressed, in press order; the last entry decides which drop coroutine
        /// runs the completion step.
        /// </summary>
        private List<DragEvent3D> _finishTarget = new List<DragEvent3D>();
        private FluoroscopyControlWidget _fluoroscopy;
        private Bin _bin;
        public ClampTarget[] targetList;
        public ClampTarget targetHintTrans;
        public bool isNeedGuide = true;
        private LittleGirlControl _girl;
        private System.Action _finishCallback;
        /// <summary>
        /// Counts pulls started; it is compared with targetList.Length once a target has been
        /// dropped into the bin.
        /// </summary>
        private int _pullCount;
        private Camera _cam;

        /// <summary>
        /// True between BindTVButton and the full UnbindTVButton, so single-button removal is
        /// skipped once all buttons are gone.
        /// </summary>
        private bool _isBindTVButton;

        protected CleanEarControlTv(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CharacterEffect = BaseView.FindObject("拔出耳字", transform);
        }

        public void FindOutside(Transform outParent)
        {
            HelpCameras = BaseView.FindObject("近景镜头/辅助相机", outParent);
            NearCameraPoint = BaseView.FindObject("近景镜头", outParent).transform;
        }

        public void InitFluoroscopy(FluoroscopyControlWidget fluoroscopyControlWidget, ClampTarget[] clamps,
            Transform bin, Transform tweezer, Transform iw)
        {
            _fluoroscopy = fluoroscopyControlWidget;
            // The tweezer passed in is only hidden here, and the iw parameter is not stored.
            tweezer.gameObject.SetActive(false);
            targetList = clamps;
            _bin = AddWidget<Bin>(bin);
            // Readies the fluoroscopy right away, so _fluoroscopy must be non-null at this point.
            Start();
        }

        public void Start()
        {
            _fluoroscopy.GetReady();
        }

        public void Init(Camera cam, LittleGirlControl girl, System.Action finishCallback)
        {
            _cam = cam;
            _girl = girl;
            _finishCallback = finishCallback;

            // With the guide on, the hint and default remote item is the second target, so
            // targetList needs at least two entries and must already be set by InitFluoroscopy.
            // With the guide off, targetHintTrans must be assigned from outside, because
            // ShowAllStuff dereferences it.
            if (isNeedGuide)
                targetHintTrans = targetList[1];
        }

        public void StartInteraction()
        {
            RefSObject.StartCor(ShowAllStuff());
        }

        private bool _isBinShowed;
        private bool _isWaitBinShowed;

        private IEnumerator ShowAllStuff()
        {
            // Each wait below matches the step before it: 0.7 s for the camera move, the
            // fluoroscopy's inOutDuration, and the voice clip's length. Targets only become
            // pressable after all of these have finished.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", NearCameraPoint, 0.7f);
            yield return ILRuntime.Redstone.Coro.Wait(0.7f);
            _fluoroscopy.StartShow();
            Audio.Sound.Play("z_0x8033.seg/audio/sound/sfxcgxzkou00204.ogg");
            yield return ILRuntime.Redstone.Coro.Wait(_fluoroscopy.inOutDuration);
            _girl.StopAnim();
            yield return ILRuntime.Redstone.Coro.Wait(0.75f);

            yield return ILRuntime.Redstone.Coro.Wait(Audio.Voice.Play("z_0x8033.seg/audio/voice/vxzer003.ogg")
                .Length);
            HelpCameras.SetActive(true);

            AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(targetHintTrans.Target.position));

            //添加拖拽检测
            for (int i = 0; i < targetList.Length; i++)
            {
                var dragWidget = AddWidget<DragEvent3DWidget>(targetList[i].transform);
                // Only a press callback is supplied, and position updating is turned off, so
                // pressing a target does not drag it.
                dragWidget.SetDrag(_cam, OnDown).SetUpdatePositionState(false);
            }

            BindTVButton();
            SetDefaultButton(targetHintTrans.gameObject);
        }

        private void OnDown(DragEvent3D item)
        {
            // Both flags are true only during the 0.3 s bin entrance in GetDropBinReady, so
            // presses made then are ignored.
            if (_isBinShowed && _isWaitBinShowed)
            {
                return;
            }

            // A target can be pulled only once; repeat presses on it are dropped here.
            if (_finishTarget.Contains(item)) return;

            for (int i = 0; i < targetList.Length; i++)
            {
                if (targetList[i].gameObject == item.gameObject)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    // Disabling the drag component and removing its remote button keep the used
                    // target from being chosen again by touch or by remote.
                    item.enabled = false;
                    _finishTarget.Add(item);
                    UnbindTVButton(targetList[i]);

                    OnPullOutATooth(targetList[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// 将这一步的图层都设置为属于这一步的图层，因为目前来说耳朵本身有两层，会过渡交融
        /// </summary>
        public void ChangeLayer(int layer)
        {
            for (int i = 0; i < targetList.Length; i++)
            {
                targetList[i].transform.ChangeLayer(layer);
            }
        }

        private void OnPullOutATooth(ClampTarget target)
        {
            XPI.Log.Info("拔出: " + target.gameObject.name);
            target.ResetShape();
            // Moves the Target 0.2 units along the clamp's up vector, so the pulled part sits
            // clear of its slot before the pull-out animation plays.
            target.Target.Translate(target.transform.up * 0.2f);
            target.PlayPullOut();
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            _pullCount++;
            // The effect object is switched off, moved 2.5 units toward negative z in front of the
            // target, and switched back on, so it reappears at each new pull position.
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = target.Target.position + new Vector3(0, 0, -2.5f);
            CharacterEffect.SetActive(true);
            //演示动画完成后，则垃圾桶弹出
            RefSObject.StartCor(GetDropBinReady(target));
        }

        private IEnumerator GetDropBinReady(ClampTarget target)
        {
            // Only the first pull brings the bin in and waits for it; later pulls go straight to
            // the drop.
            if (_isBinShowed == false)
            {
                _isBinShowed = true;
                _isWaitBinShowed = true;
                _bin.In();
                yield return ILRuntime.Redstone.Coro.Wait(0.3f);
                _isWaitBinShowed = false;
            }

            //隐藏垃圾桶的提示效果
            _bin.StopHint();
            _bin.HideHintEffect();
            RefSObject.StartCor(DropInBin(true, target));
        }

        private IEnumerator DropInBin(bool isNeedGotoPlace, ClampTarget target)
        {
            if (isNeedGotoPlace)
            {
                // Reparents the target under this widget so it is no longer attached to its
                // original parent while it is dropped.
                target.transform.SetParent(transform);
            }

            yield return ILRuntime.Redstone.Coro.Wait(0.1f);
            target.transform.ChangeLayer(13);
            //隐藏垃圾桶的提示效果
            _bin.StopHint();
            _bin.HideHintEffect();
            // PutInBin returns a duration, and the coroutine waits that long before the
            // pronunciation plays.
            yield return ILRuntime.Redstone.Coro.Wait(_bin.PutInBin(target.Target, null, isNeedGotoPlace));
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return ILRuntime.Redstone.Coro.Wait(0.3f);

            // Several drop coroutines can overlap, so the finish is run only by the one for the
            // most recently pressed target, and only after every target has been pulled. For
            // example, with three targets, the third press makes _pullCount 3, and only that
            // target's drop calls PullAllTeeth.
            if (_pullCount >= targetList.Length && target.gameObject == _finishTarget[_finishTarget.Count - 1].gameObject)
            {
                yield return ILRuntime.Redstone.Coro.Wait(0.3f);
                PullAllTeeth();
            }
        }

        private void PullAllTeeth()
        {
            // Hides the remote cursor before the teardown coroutine starts, so it is no longer
            // shown during the outro.
            RemoteControlManager.IsShowCursor = false;
            RefSObject.StartCor(HideAllStuff());
        }

        private IEnumerator HideAllStuff()
        {
            UnbindTVButton();
            RemoveButtonConfig();
            _bin.Out();
            // Called without an argument, this restores the head's original material.
            _girl.SetEar();
            yield return ILRuntime.Redstone.Coro.Wait(0.2f);
            _girl.StartAnim();
            _fluoroscopy.Hide();
            yield return ILRuntime.Redstone.Coro.Wait(0.8f);
            FinishPullOutTeeth();
        }

        private void FinishPullOutTeeth()
        {
            _finishCallback?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops any pending intro, drop or teardown coroutine before the remote buttons and
            // config are removed.
            RefSObject.RemoveAllCor();
            UnbindTVButton();
            RemoveButtonConfig();
        }

        #region 遥控器功能

        /// <summary>
        /// 绑定遥控器按钮和按下时触发的时间
        /// </summary>
        private void BindTVButton()
        {
            _isBindTVButton = true;
            // Adds a fresh config component each time this runs. Each entry pairs a target with
            // the first child of its PullOutScalePoint as the anchor.
            var itemInfo = gameObject.AddComponent<RemoteControlItemConfig>();
            List<GameObject> itemsList = new List<GameObject>();
            for (int i = 0; i < targetList.Length; i++)
            {
                RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                info.item = targetList[i].gameObject;
                info.anchor = targetList[i].PullOutScalePoint.GetChild(0).gameObject;
                itemInfo.configs.Add(info);
                itemsList.Add(targetList[i].gameObject);
            }
            // The item config is sent before the buttons themselves are added.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",
                TVRemoteProxy.DefaultManifestName, itemInfo);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName,
                itemsList.ToArray());
        }

        private void RemoveButtonConfig()
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
        }

        /// <summary>
        /// 解除遥控器按钮的绑定
        /// </summary>
        private void UnbindTVButton()
        {
            _isBindTVButton = false;
            List<GameObject> itemsList = new List<GameObject>();
            for (int i = 0; i < targetList.Length; i++)
            {
                itemsList.Add(targetList[i].gameObject);
            }

            // Removes the buttons for every target, including ones already removed one by one in
            // OnDown.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", TVRemoteProxy.DefaultManifestName,
                itemsList.ToArray());
        }

        /// <summary>
        /// 解除遥控器按钮的绑定
        /// </summary>
        private void UnbindTVButton(ClampTarget item)
        {
            if(!_isBindTVButton) return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, item.gameObject);
        }

        /// <summary>
        /// 设置方向按键默认item
        /// </summary>
        private void SetDefaultButton(GameObject obj)
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",  TVRemoteProxy.DefaultManifestName, obj);
        }

        #endregion
    }
}
