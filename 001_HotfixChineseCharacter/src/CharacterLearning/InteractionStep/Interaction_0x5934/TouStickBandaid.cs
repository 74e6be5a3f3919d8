/*
 * Runs the bandage-picking stage. EnterThisStep loads three bandage option prefabs, wraps them as
 * option widgets, shows them in the common option bar, enables the target collider and starts the
 * repeating tip voice and option hint. OnSelect and OnHit take drag events: a hit plays a tween
 * that lands the bandage, then shows the matching bandAids entry, hides the wound and, after one
 * second, tells touGameController the game is over. Two timer lists hold the repeats, and
 * CancelTip stops both of them. Disposal closes the option bar if it is showing and destroys a
 * detached bandage.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections.Generic;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592b;
using static Hotfix.AppCore;
using DG.Tweening.Core;
using Vector3 = UnityEngine.Vector3;
using Cysharp.Threading.Tasks;
using Quaternion = UnityEngine.Quaternion;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class TouStickBandaid : BaseWidgetWithSObject
    {
        /// <summary>
        /// touGameController and bandAids are set from outside; OnHit reads both, so they must be
        /// set before a hit.
        /// </summary>
        public TouGameController touGameController;
        public Collider TargetCol { get; private set; }
        public GameObject Wound { get; private set; }
        public Transform PastePos { get; private set; }
        public Camera UICamera { get; private set; }

        /// <summary>
        /// Indexed by the digit read from the dragged option's child name, minus one.
        /// </summary>
        public Transform[] bandAids;
        //tv提示物体
        private OptionItem_bandageWidget[] _optionWidgets;
        private Transform _bandage;

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// _timer drives the tip sound and _timer2 the option hint pulse; CancelTip cancels
        /// whichever of them exists.
        /// </summary>
        private List<ITimeHandler> _timer;
        private List<ITimeHandler> _timer2;

        protected TouStickBandaid(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TargetCol = BaseView.FindObject("Fluoroscopy/Contain", transform).GetComponent<Collider>();
            Wound = BaseView.FindObject("Oldman/第9课角色-老爷爷4_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/Wound", transform);
        }
        public async void EnterThisStep()
        {
            // The three loads run in parallel, and SuppressCancellationThrow turns a cancelled
            // Token into a result instead of an exception.
            var setup_1 = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<GameObject>("z_0x5934.seg/prefab/optionitem_bandage1.prefab", Token)
                    .AsUniTask(),
                AppCore.Res.LoadAsync<GameObject>("z_0x5934.seg/prefab/optionitem_bandage2.prefab", Token)
                    .AsUniTask(),
                AppCore.Res.LoadAsync<GameObject>("z_0x5934.seg/prefab/optionitem_bandage3.prefab", Token)
                    .AsUniTask()
            ).SuppressCancellationThrow();
            if (IsDisposed) return;
            _optionWidgets = new OptionItem_bandageWidget[3];
            for (int i = 0; i < 3; i++)
            {
                // Item2 holds the loaded handles in request order, so option i comes from
                // optionitem_bandage(i+1).
                var optionObj = Object.Instantiate(setup_1.Item2[i]
                    .Result, this.transform);
                //加载时就添加至list中
                var widget = this.AddWidget<OptionItem_bandageWidget>(optionObj.transform);
                _optionWidgets[i] = widget;
            }

            // The option bar takes the base widget type, so the widgets are copied into an array
            // of that type.
            OptionItemObjBaseWidget[] _optionItemObjBaseWidgets = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                _optionItemObjBaseWidgets[i] = _optionWidgets[i];
            }

            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _optionItemObjBaseWidgets,1.6f);
            if (IsDisposed)
            {
                return;
            }
            // Each wait is followed by an IsDisposed check, because the widget can be disposed
            // during the pause.
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5),cancellationToken: Token)
                .SuppressCancellationThrow();
            if (IsDisposed) return;
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_COMMON_OPTION_BAR);

            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5),cancellationToken: Token)
                .SuppressCancellationThrow();
            if (IsDisposed) return;
            AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION);
            AppCore.Facade.SendNotification(InteractionStepCmds.SET_COMMON_OPTION_BAR, OptionUsedType.不自动控制);
            // InvokeTip cancels both timers before _timer2 is created below, so the hint timer
            // made next is not cancelled by it.
            InvokeTip(0f);
            // Random.Range with ints excludes the upper bound, so the hinted option is 0, 1 or 2.
            AppCore.Facade.SendNotification(InteractionStepCmds.HINT_COMMON_OPTION_ONCE, UnityEngine.Random.Range(0, 3));
            TargetCol.enabled = true;
            Audio.Voice.Play("z_0x5934.seg/audio/voice/vxztou005.ogg", loop: false);
            _timer2 = ChineseCharacterUtility.InvokeRepeating(RefSObject, () => { AppCore.Facade.SendNotification(InteractionStepCmds.HINT_COMMON_OPTION_ONCE, UnityEngine.Random.Range(0, 3)); },5, 5);
            await TaskUtil.Delay(0.5f, Token);
            // TV buttons are bound only when the widgets exist, and the first option becomes the
            // default remote selection.
            if (_optionWidgets is {})
            {
                if (_optionWidgets[0] != null)
                {
                    for (int i = 0; i < _optionWidgets.Length; i++)
                    {
                        _optionWidgets[i].BindTVButton();
                    }

                    _optionWidgets[0].SetDefaultTVButton();
                }
            }
        }

        public void OnSelect(DragEvent2D drag)
        {
            // Picking up a bandage stops both repeating timers and the hints; this class does not
            // restart them.
            CancelTip();
            // While dragged, the bandage's first child is tilted -45° and the bandage is enlarged
            // to 1.2x.
            drag.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, -45);
            drag.transform.localScale = Vector3.one * 1.2f;
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_COMMON_OPTION);
        }
        
        public void OnHit(DragEvent2D trans)
        {
            // An aspect ratio of at most 1 picks the smaller landing scales. For example,
            // 1080×1920 gives 0.5625, so 0.85 and then 0.71; 1920×1080 gives 1.37 and then 1.17.
            bool isOneScreen = 1.0f * Screen.width / Screen.height <= 1f;
            // One character at position 18 of the first child's name becomes a zero-based index; a
            // shorter name or a non-digit makes this throw.
            var indexTemp = trans.transform.GetChild(0).name.Substring(18, 1);
            var index = int.Parse(indexTemp) - 1;

            // Disabling the drag stops further dragging, and SetParent(null) moves the bandage to
            // the scene root, so OnDispose has to destroy it itself.
            trans.enabled = false;
            _bandage = trans.transform;
            _bandage.SetParent(null);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
            for (int i = 0; i < _optionWidgets.Length; i++)
            {
                _optionWidgets[i].UnbindTVButton();
            }
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
            }

            Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxztou05801.ogg",loop: false);
            // Moves to anchored (40, -30) in 0.3 s, overshoots in scale for 0.1 s, then settles in
            // 0.08 s after a 0.1 s delay. SetLink kills each tween when this widget's gameObject
            // is destroyed.
            _bandage.GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(40f, -30f, 0f), 0.3f).SetLink(gameObject).OnComplete
            (() =>
                {
                    _bandage.DOScale(isOneScreen ? 0.85f : 1.37f, 0.1f).SetEase(Ease.Linear).SetLink(gameObject);
                    _bandage.DOScale(isOneScreen ? 0.71f : 1.17f, 0.08f).SetEase(Ease.OutFlash).SetLink(gameObject).SetDelay(0.1f).OnComplete(() =>
                    {
                        //操作 当前的小人
                        AppCore.Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
                        // Only after landing is the matching bandage shown and the wound hidden.
                        // The dragged copy is destroyed 1 s later, just before GameOverMethod.
                        bandAids[index].gameObject.SetActive(true);
                        Wound.SetActive(false);
                        RefSObject.Invoke(()=> {
                            Object.Destroy(_bandage.gameObject);
                            touGameController.GameOverMethod();
                        }, 1f);
                    });
                }
            );
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The guard means disposal only closes the option bar when it is actually showing.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            // _bandage is set only in OnHit; once it has been destroyed, Unity's null check makes
            // this branch skip.
            if(_bandage != null)
            {
                UnityEngine.Object.Destroy(_bandage.gameObject);
            }
        }

        private void InvokeTip(float time = 0.5f)
        {
            CancelTip();
            // Cancelling first means repeated calls replace the tip timer instead of stacking a
            // second one.
            _timer = RefSObject.InvokeRepeating(PlayTipSound, time, 5);
        }

        private void CancelTip()
        {
            if (_timer is {})
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_timer);
            }

            if (_timer2 is {})
            {
                ChineseCharacterUtility.CancelInvokeRepeating( _timer2);
            }
        }

        private void PlayTipSound()
        {
            // The tip replays only when it is not already playing, so the repeat never overlaps a
            // longer clip.
            if (Audio.Voice.GetInfo("z_0x5934.seg/audio/voice/vxztou005.ogg") == null || !Audio.Voice.GetInfo("z_0x5934.seg/audio/voice/vxztou005.ogg").IsPlaying)
            {
                Audio.Voice.Play("z_0x5934.seg/audio/voice/vxztou005.ogg", loop: false);
            }
        }

        public void FindOutside(Transform outParent)
        {
            // Must be called with the outer root before PastePos or UICamera is read.
            PastePos = BaseView.FindObject("互动Canvas/PastePos", outParent).transform;
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }
    }
}
