/*
 * Runs a drag-and-drop step where three coloured yarn-ball options are dragged onto six
 * caterpillar body slots. Init loads the three body textures, the six slot transforms and the
 * scene camera, and EnterThisStep builds the option widgets and shows them in the common option
 * bar. Each drop goes through OnHitResultMethod, which picks a free slot, removes it from
 * bobyTFList and animates the ball into it with PutBodyMethod. When the list empties, the option
 * bar and line window are closed and jiGameControl.EnterMakeTentacle runs after 0.3 s. Hint
 * coroutines replay a voice and drag guide while slots remain, and CancelGestureTip stops them
 * when an option is picked.
 */
using Babybus.Evo.Gestures;
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class JiMakeBody : BaseWidgetWithSObject
    {
        public JiGameControl jiGameControl;
        /// <summary>
        /// Filled in Init in the same texture order that SetOptions gives the three widgets, so the
        /// ball at option index i paints the body with colorReelTexs[i].
        /// </summary>
        public Texture[] colorReelTexs;
        public Renderer[] optionRenders;
        /// <summary>
        /// Guards the finishing block in PutBodyMethod so the switch to the next step fires once
        /// even if more placement callbacks run afterwards.
        /// </summary>
        private bool _isNextStep;
        private CoroutineID _coroutine1;
        private CoroutineID _coroutine2;

        public Camera UIcamera { get; private set; }
        private Camera _mainCamera;

        /// <summary>
        /// Slots still free: Init adds six, and each placement removes one before animating. Count
        /// 0 means every body part is placed, and the reset and hint code check this count.
        /// </summary>
        public List<Transform> bobyTFList = new List<Transform>();

        private Optionitem_Widget[] _optionWidgets;
        private List<ITimeHandler> _timer;

        protected JiMakeBody(Transform transform) : base(transform)
        {
        }

        #region Init Methods

        /// <summary>
        /// Must run before any drop, since OnHitResultMethod and the hints read _mainCamera and
        /// bobyTFList. Each slot entry is the first child of its named node, which is why
        /// PutBodyMethod uses hitTF.parent for the body and hitTF.GetChild(0) for the effect.
        /// </summary>
        public void Init()
        {
            colorReelTexs = new Texture[3];
            colorReelTexs[0] = AppCore.Res.Load<Texture>("z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫01.jpg")
                .Result;
            colorReelTexs[1] = AppCore.Res.Load<Texture>("z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫03.jpg")
                .Result;
            colorReelTexs[2] = AppCore.Res.Load<Texture>("z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫05.jpg")
                .Result;
            bobyTFList.Add(transform.Find("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫001").GetChild(0));
            bobyTFList.Add(transform.Find("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫002").GetChild(0));
            bobyTFList.Add(transform.Find("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫003").GetChild(0));
            bobyTFList.Add(transform.Find("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫004").GetChild(0));
            bobyTFList.Add(transform.Find("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫005").GetChild(0));
            bobyTFList.Add(transform.Find("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫006").GetChild(0));
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }

        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #region public Methods

        /// <summary>
        /// Closes the option bar if it is still open so it does not stay on screen after this
        /// widget is gone.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
        }

        public void EnterThisStep()
        {
            SetOptions();
        }

        public void OnSelectMethod()
        {
            CancelGestureTip();
        }

        /// <summary>
        /// Raycasts from the drop point through the scene camera, keeping only colliders whose name
        /// contains the marker string. Each hit is projected to screen space and then into
        /// UI-camera world space so it can be compared with the dragged option's UI position.
        /// </summary>
        public void OnHitResultMethod(DragEvent2D option, int index)
        {
            var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(option.PointerEventData.position), 10000f);
            var optionObj = option.transform;
            var optionPosi = optionObj.position;
            var minDis = -1f;
            Transform minTF = null;
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.name.Contains("毛线团Col"))
                {
                    var hitTF = hits[i].collider.transform;
                    var hitSPos = _mainCamera.WorldToScreenPoint(hitTF.position);
                    var hitWPos = AppCore.UI.uiCamera.ScreenToWorldPoint(hitSPos);
                    var dis = Vector3.Distance(optionPosi, hitWPos);
                    // The first matching hit seeds the minimum, so the -1 start value is never
                    // compared. For example, hits at distances 40 then 25 leave the second hit as
                    // minTF.
                    if (!minTF)
                    {
                        minDis = dis;
                        minTF = hitTF;
                    }
                    else
                    {
                        if (dis < minDis)
                        {
                            minDis = dis;
                            minTF = hitTF;
                        }
                    }
                }
            }

            // A drop that hits no marked collider still counts while a slot is free: the first
            // free slot is taken, so the ball is never rejected for missing the target.
            if (minTF == null)
            {
                if (bobyTFList.Count != 0)
                {
                    minTF = bobyTFList[0];
                    if (bobyTFList.Contains(minTF))
                    {
                        bobyTFList.Remove(minTF);
                    }

                    PutBodyMethod(index, optionObj, minTF);
                }
                else
                {
                    ResetOptionMethod(index, optionObj);
                }
            }
            else
            {
                if (bobyTFList.Count != 0)
                {
                    // A hit on a slot that is already filled is redirected to the first free one.
                    // For example, with slot 001 filled and 002 to 006 free, a drop on 001 fills
                    // 002.
                    if (!bobyTFList.Contains(minTF))
                        minTF = bobyTFList[0];
                    if (bobyTFList.Contains(minTF))
                    {
                        bobyTFList.Remove(minTF);
                    }

                    PutBodyMethod(index, optionObj, minTF);
                }
                else
                {
                    ResetOptionMethod(index, optionObj);
                }
            }
        }

        #endregion

        #region private Methods

        /// <summary>
        /// The caller has already removed hitTF from bobyTFList. The ball moves to the slot's UI
        /// position over 0.2 s while it scales to 1.4 after a 0.1 s delay, and the callback then
        /// turns it into a body part.
        /// </summary>
        private void PutBodyMethod(int index, Transform optionObj, Transform hitTF)
        {
            // 放置音效特效
            Audio.Sound.Play("z_0x51e0.seg/audio/sound/sfxcgxzji13801.ogg");
            var hitSPos = _mainCamera.WorldToScreenPoint(hitTF.position);
            var hitWPos = AppCore.UI.uiCamera.ScreenToWorldPoint(hitSPos);

            DOTween.Sequence()
                .SetLink(gameObject)
                .Append(optionObj.DOMove(hitWPos, 0.2f)
                    .SetEase(Ease.InQuad)
                    .SetLink(gameObject)
                )
                .Join(optionObj.DOScale(Vector3.one * 1.4f, 0.2f)
                    .SetEase(Ease.OutFlash)
                    .SetDelay(0.1f)
                    .SetLink(gameObject)
                )
                .AppendCallback(() =>
                {
                    // Plays the effect, hides the dragged ball and shows the textured segment
                    // before ResetOptionMethod. Because of this order, a fresh ball only pops back
                    // in when slots remain.
                    jiGameControl.PlayCharacterEFandAudio(false, hitTF.GetChild(0));
                    optionObj.gameObject.SetActive(false);
                    jiGameControl.caterpiller.ShowBody(hitTF.parent, colorReelTexs[index]);
                    ResetOptionMethod(index, optionObj);
                    // The last placement closes the line window, hides the option bar, stops hints
                    // and hands control on after 0.3 s.
                    if (bobyTFList.Count == 0 && !_isNextStep)
                    {
                        if (AppCore.UI.IsShowing(UIs.Wnd0X51e0Line))
                        {
                            AppCore.UI.Close(UIs.Wnd0X51e0Line);
                        }

                        _isNextStep = true;
                        // 隐藏毛线团选择题框
                        AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
                        CancelGestureTip();
                        ChineseCharacterUtility.Invoke(RefSObject, () => { jiGameControl.EnterMakeTentacle(); }, 0.3f);
                    }
                })
                ;
        }

        /// <summary>
        /// Switches the effect object, the second child of the slot's parent, off before on so an
        /// effect that is already active plays again from the start.
        /// </summary>
        private void PlayPutEF(Transform hitTF)
        {
            var ef = hitTF.parent.GetChild(1).gameObject;
            if (ef.activeInHierarchy)
                ef.SetActive(false);
            ef.SetActive(true);
        }

        /// <summary>
        /// Puts the option back at its origin with zero scale and pops it in over 0.1 s. It then
        /// starts the 5 s hint and keeps its id in _coroutine1 so that picking the next option
        /// cancels it. With no free slots, nothing happens.
        /// </summary>
        private void ResetOptionMethod(int index, Transform optionObj)
        {
            if (bobyTFList.Count != 0)
            {
                optionObj.localScale = Vector3.zero;
                optionObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                optionObj.gameObject.SetActive(true);
                optionObj.DOScale(Vector3.one, 0.1f)
                    .SetLink(optionObj.gameObject);
                if (bobyTFList.Count != 0)
                {
                    _coroutine1 = ChineseCharacterUtility.StartCor(RefSObject, GetstureTip());
                }
            }
        }

        #endregion

        #region 提示器

        /// <summary>
        /// Runs once, 1 s after the bar appears. It plays the voice, draws a drag guide from 100
        /// units below option 0's grandparent to the first free slot (except on TV), and highlights
        /// option 0.
        /// </summary>
        private IEnumerator FirstGestureTip()
        {
            yield return Coro.Wait(1f);

            if (bobyTFList.Count != 0)
            {
                Audio.Voice.Play("z_0x51e0.seg/audio/voice/vxzji002.ogg");
                if (!ChineseCharacterUtility.IsTV())
                {
                    var startPos =
                        AppCore.UI.UICamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(bobyTFList[0].position));
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide",
                        _optionWidgets[0].transform.parent.parent.position - Vector3.up * 100, startPos, true);
                }

                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", 0);
            }
        }

        /// <summary>
        /// Stops the stored hint coroutines and clears both the option highlight and the drag
        /// guide.
        /// </summary>
        private void CancelGestureTip()
        {
            ChineseCharacterUtility.RemoveCor(_coroutine1);
            ChineseCharacterUtility.RemoveCor(_coroutine2);
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Random.Range with int bounds gives 0, 1 or 2, one per widget. The index is chosen before
        /// the 5 s wait, and the free-slot check runs after it.
        /// </summary>
        private IEnumerator GetstureTip()
        {
            var index = UnityEngine.Random.Range(0, 3);
            yield return Coro.Wait(5f);

            if (bobyTFList.Count != 0)
            {
                Audio.Voice.Play("z_0x51e0.seg/audio/voice/vxzji002.ogg");

                if (!ChineseCharacterUtility.IsTV())
                {
                    var startPos =
                        AppCore.UI.UICamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(bobyTFList[0].position));
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide",
                        _optionWidgets[index].transform.parent.parent.position - Vector3.up * 100,
                        startPos, true);
                }

                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", index);
            }
        }

        #endregion

        /// <summary>
        /// Cancels the timers in _timer, then schedules TipVoice to run after startTime seconds and
        /// then every 5 s.
        /// </summary>
        public void InvokeTipVoice(float startTime = 5)
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_timer);
            ChineseCharacterUtility.InvokeRepeating(RefSObject, TipVoice, startTime, 5, 0);
        }

        private void TipVoice()
        {
            Audio.Voice.Play("z_0x51e0.seg/audio/voice/vxzji002.ogg");
        }

        #region 选项组件

        /// <summary>
        /// Async void, so callers do not wait for it. Each delay uses SuppressCancellationThrow and
        /// returns normally when Token is cancelled. The IsDisposed check after every await is what
        /// stops the remaining steps.
        /// </summary>
        public async void SetOptions()
        {
            // 毛线团选项
            var optionPrefab = await AppCore.Res.LoadAsync<GameObject>(
                "z_0x51e0.seg/prefab/optionitem_maoxian.prefab", Token);
            if (IsDisposed) return;

            _optionWidgets = new Optionitem_Widget[3];
            for (int i = 0; i < 3; i++)
            {
                var optionObj = GameObject.Instantiate(optionPrefab.Result, transform);
                var widget = AddWidget<Optionitem_Widget>(optionObj.transform);
                _optionWidgets[i] = widget;
            }

            // Gives the three widgets the same textures as colorReelTexs, so the option index
            // passed to OnHitResultMethod selects the matching body colour.
            _optionWidgets[0].transform.GetComponentInChildren<Renderer>().material.mainTexture =
                AppCore.Res.Load<Texture>("z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫01.jpg").Result;
            _optionWidgets[1].transform.GetComponentInChildren<Renderer>().material.mainTexture =
                AppCore.Res.Load<Texture>("z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫03.jpg").Result;
            _optionWidgets[2].transform.GetComponentInChildren<Renderer>().material.mainTexture =
                AppCore.Res.Load<Texture>("z_0x51e0.seg/texture/新汉字-新字教学-第37课角色-毛线团毛毛虫05.jpg").Result;

            // The option bar window is handed the widgets as an OptionItemObjBaseWidget array, in
            // the same order as _optionWidgets.
            var optionBaseWidgets = new OptionItemObjBaseWidget[3];

            for (int i = 0; i < 3; i++)
            {
                optionBaseWidgets[i] = _optionWidgets[i];
            }

            // 显示选项栏
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();

            if (IsDisposed) return;
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, optionBaseWidgets, 1.6f);

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();

            if (IsDisposed) return;
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();

            if (IsDisposed) return;
            // The coroutine id is not stored here, so CancelGestureTip only clears its highlight
            // and guide.
            ChineseCharacterUtility.StartCor(RefSObject, FirstGestureTip());
        }

        #endregion
    }
}
