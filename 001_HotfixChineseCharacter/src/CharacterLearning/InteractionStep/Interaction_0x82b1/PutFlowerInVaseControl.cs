/*
 * Runs the put-flowers-in-vase step. EnterStep wraps each of the four flowers in a PickFlowerItem,
 * moves the camera, then the vase, then each flower into place. After that it enables dragging,
 * binds TV buttons and starts the hint loop. Each PutEvent counts a placed flower and restarts the
 * hints; the fourth one ends the step and sends the finish notification. Hints repeat every 7
 * seconds, choosing a random remaining flower and showing a click guide on TV or a drag guide
 * elsewhere. OnDispose cancels the timers and coroutines this class started.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public partial class PutFlowerInVaseControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Holds only flowers still left to place, because RemoveFlower takes items out of it.
        /// Index i matches _flowers[i] and pickFlowerTF[i] only until the first removal.
        /// </summary>
        public List<PickFlowerItem> pickFlowerItemList = new List<PickFlowerItem>();
        public GameObject DragAreaObj { get; private set; }
        public Transform CameraPosTF { get; private set; }
        public Transform VaseTF { get; private set; }
        public Transform VasePrePutPos { get; private set; }
        public Transform VasePickPosTF { get; private set; }

        private Vector3 _oriVasePos;
        public GameObject PutFlowerEF { get; private set; }
        public GameObject GameOverEF { get; private set; }
        public GameObject chineseEff;
        private Transform[] _flowers;
        public Transform[] pickFlowerTF;
        private Transform _camTrans;
        private Camera _cam;
        private bool _isCanPick;
        private PickFlowerItem _pickFlowerItem;
        /// <summary>
        /// Count of flowers put in the vase; when it reaches _flowers.Length (4), the step
        /// finishes.
        /// </summary>
        private int _putNum;
        private List<ITimeHandler> _repeating;
        private ITimeHandler _delayHandler;
        /// <summary>
        /// True until the first TV hint, which also makes the hinted flower the remote's default
        /// item.
        /// </summary>
        private bool _isFirstTip;
        private bool _isTV;
        private bool _isBindTVButton;


        protected override void Initialize()
        {
            base.Initialize();
            // The flower parent must have at least four children; GetChild throws otherwise.
            _flowers = new Transform[4];
            var parent = transform.Find("花Pick");
            for (int i = 0; i < 4; i++)
            {
                _flowers[i] = parent.GetChild(i);
            }
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = sceneCameraProxy.mainCameraWidget.Self_Camera;
            _camTrans = _cam.transform;
            // Chooses between the TV remote path and the touch drag-guide path for the whole step.
            _isTV = ChineseCharacterUtility.IsTV();
        }

        public void EnterStep(string character)
        {
            // Targets are children 1 to 4 of the pick position's parent; child 0 is skipped.
            pickFlowerTF = new Transform[4];
            var parent = VasePickPosTF.transform.parent;
            for (int i = 0; i < _flowers.Length; i++)
            {
                // Widgets are added on every call, so EnterStep is meant to run once per instance;
                // a second call would leave eight items in the list.
                pickFlowerItemList.Add(AddWidget<PickFlowerItem>(_flowers[i]));
                pickFlowerTF[i] = parent.GetChild(i + 1);
                pickFlowerItemList[i].SetLastPos(VaseTF.GetChild(i + 1), chineseEff, character);
            }
            _isFirstTip = true;
            DragAreaObj.SetActive(true);
            _oriVasePos = VaseTF.position;
            AddWidget<TransformCommonMethodWidget>(_camTrans).DoChangeToTarget(CameraPosTF, 0.5f,
                () =>
                {
                    // The camera tween can finish after disposal, so the callback stops here
                    // rather than touch destroyed objects.
                    if(IsDisposed)
                        return;
                    AppCore.UI.Close(UIs.WndCommonOptionBar);
                    AddWidget<TransformCommonMethodWidget>(VaseTF).DoChangeToTarget(VasePickPosTF, 0.5f);
                    ChineseCharacterUtility.StartCor(RefSObject, FlowersEnter(() =>
                        {
                            _isCanPick = true;
                            SetDragable(true);
                            BindTVButton();
                            // A start time of 0 plays the first hint at once instead of after the
                            // usual 7 seconds.
                            InvokeTip(0);
                        })
                    );
                });
        }

        /// <summary>
        /// Starts each flower's 0.5 s move 0.2 s after the previous one, then waits 0.3 s more.
        /// With four flowers, the action runs about 0.2 × 4 + 0.3 = 1.1 s after the start.
        /// </summary>
        private IEnumerator FlowersEnter(System.Action action = null)
        {
            for (int i = 0; i < _flowers.Length; i++)
            {
                AddWidget<TransformCommonMethodWidget>(_flowers[i]).DoChangeToTarget(pickFlowerTF[i], 0.5f);
                yield return Coro.Wait(0.2f);
            }
            yield return Coro.Wait(0.3f);
            action?.Invoke();
        }

        public void SetDragable(bool isDragable)
        {
            for (int i = 0; i < pickFlowerItemList.Count; i++)
            {
                pickFlowerItemList[i].SetDragable(isDragable);
            }
        }

        public void FlowerScale(float scale, bool isCancelPlayTip = false)
        {
            if (isCancelPlayTip)
            {
                CancelPlayTip();
            }
            // Killing running tweens first stops repeated calls from stacking scale animations;
            // SetLink ties the new tween to the vase object's lifetime.
            VaseTF.DOKill();
            VaseTF.DOScale(scale, 0.2f).SetLink(VaseTF.gameObject);
        }

        public void PutEvent()
        {
            // Rebinding refreshes the remote's buttons after a flower has been taken out of the
            // list.
            BindTVButton();
            PlayPutFlowerEF();
            _putNum += 1;
            // Restarts the hint timer, so the next hint comes 7 s after this placement.
            InvokeTip(7);
            if (_putNum == _flowers.Length)
            {
                UnbindTVButton();
                CancelPlayTip();
                _isCanPick = false;
                // After the last flower: wait 1.5 s, then a 0.5 s delay and a 0.5 s move of the
                // vase back to its original spot. The finish notification comes about 2.5 s after
                // the last placement.
                _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            VaseTF.DOMove(_oriVasePos, 0.5f).SetDelay(0.5f).SetLink(VaseTF.gameObject).OnComplete(() =>
                            {
                                AppCore.Facade.SendNotification("interaction_0x82b1cmds_finish_game");
                            });
                        }
                    ,
                    1.5f);
            }
        }

        public void PlayPutFlowerEF()
        {
            App.Main.EffectManager.PlayHolders("插花成功反馈特效", PutFlowerEF);
            Audio.Sound.Play("z_0x82b1.seg/audio/sound/sfxcgxzhua07303.ogg");
        }

        public void RemoveFlower(PickFlowerItem pickFlowerItem)
        {
            // Unbinding first means the removed item is still in the list, so it is unregistered
            // with the rest.
            UnbindTVButton();
            if (pickFlowerItemList.Contains(pickFlowerItem))
            {
                pickFlowerItemList.Remove(pickFlowerItem);
            }
        }

        public void CancelPlayTip()
        {
            // Null only before the first InvokeTip.
            if (_repeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_repeating);
            }
            for (int i = 0; i < pickFlowerItemList.Count; i++)
            {
                pickFlowerItemList[i].StopHint();
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        
        public void InvokeTip(float startTime = 7)
        {
            // Cancelling first keeps only one repeating timer alive.
            CancelPlayTip();
            _repeating = ChineseCharacterUtility.InvokeRepeating(RefSObject, () => { PlayPutFlowerTipSound(); },
                startTime, 7f, 0f);
        }

        private void PlayPutFlowerTipSound()
        {
            Audio.Voice.Play("z_0x82b1.seg/audio/voice/vxzhua004.ogg");
            ShakeFlowerTip();
        }

        private void ShakeFlowerTip()
        {
            if (pickFlowerItemList.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so every index is valid;
                // an empty list gives no hint at all.
                int index = Random.Range(0, pickFlowerItemList.Count);
                pickFlowerItemList[index].HintOnce();
                GestureTip(pickFlowerItemList[index].transform, VaseTF);
            }
        }
        
        private void GestureTip(Transform startTF, Transform endTF)
        {
            if (_isTV)
            {
                if (_isFirstTip)
                {
                    _isFirstTip = false;
                    SetDefaultButton(startTF.gameObject);
                }
                // On TV the guide points at the flower's TipPos child rather than the vase.
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", startTF.Find("TipPos").transform.position);
            }
            else
            {
                // Converts world positions through the scene camera to screen space, then back to
                // world space in the UI camera. The end point sits 0.5 units above the vase.
                var startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(startTF.position));
                var endPos = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    _cam.WorldToScreenPoint(endTF.position + Vector3.up * 0.5f));
                // The last value grows with the distance between the points divided by 250; for
                // example, points 500 apart give 2.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true,
                    Vector2.Distance(startPos, endPos) / 250);
            }
        }

        protected override void OnDispose()
        {
            // Unregisters remote buttons before base disposal; the guards inside make it a no-op
            // if they were never bound.
            UnbindTVButton();
            base.OnDispose();
            if (_repeating != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_repeating);
            }

            if (_delayHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
            }
            // Stops FlowersEnter if it is still running, so its callback cannot enable dragging
            // after disposal.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
