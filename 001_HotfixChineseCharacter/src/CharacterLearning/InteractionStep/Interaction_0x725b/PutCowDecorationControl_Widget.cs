/*
 * Runs the decorating phase: it builds three option items from a prefab and three sprites, hands
 * them to the common option bar, and counts how many decorations are on the cow. Calls to OnDrop
 * and OnSelect become notifications that start or stop option hints, show or hint the confirm
 * button, and show or hide a drag guide. The expected order is Initialize, which starts the option
 * load, then InitPutDecoration, then StartDecorate once the options exist. state goes 0, then 1
 * after StartDecorate, then 2 just before the finish callback, and a third decoration confirms
 * automatically.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    /// <summary>
    /// 0x725b Interaction_0x725b PutCowDecorationControl_Widget
    /// </summary>
    public class PutCowDecorationControl_Widget : BaseWidgetWithSObject
    {
        private OptionItemObjBaseWidget[] _options;
        private CowControl_Widget _cow;
        /// <summary>
        /// 0 before decorating, 1 once the option bar is up, and 2 when the phase has finished.
        /// </summary>
        public int state = 0;
        
        /// <summary>
        /// Number of decorations now shown on the cow; OnHitCow raises it and OnClickDecoration
        /// lowers it.
        /// </summary>
        private int _decorationCount;
        private Action _finishCallback;
        /// <summary>
        /// Target of the drag guide, in UI-camera world space.
        /// </summary>
        private Vector3 _cowScreenPos;

        protected override void Initialize()
        {
            base.Initialize();
            // InitOptions is async void, so Initialize returns before the options exist.
            _isTv = ChineseCharacterUtility.IsTV();
            InitOptions();
            _isShowingGuide=false;
        }

        public void InitPutDecoration(CowControl_Widget cow, Action finishCallback)
        {
            _cow = cow;
            _finishCallback = finishCallback;
            // Projects a point one unit above the cow through the scene camera to screen pixels,
            // then back through the UI camera, so the guide can point at the cow in UI space. This
            // is computed once, here.
            _cowScreenPos = AppCore.UI.UICamera.ScreenToWorldPoint(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera.WorldToScreenPoint(_cow.transform.position + Vector3.up * 1));
            _cow.InitDecoration(OnClickDecoration);
        }

        private async void InitOptions()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("z_0x725b.seg/prefab/decorationitem.prefab", Token);
            if(IsDisposed)
                return;
            // Loads the three sprites together; Item2 holds them in the order d1, d2, d3, and
            // option i gets sprite i.
            IRes<Sprite>[] sprites = (await UniTask.WhenAll(AppCore.Res.LoadAsync<Sprite>("z_0x725b.seg/ui/d1.png", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Sprite>("z_0x725b.seg/ui/d2.png", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Sprite>("z_0x725b.seg/ui/d3.png", Token).AsUniTask()).SuppressCancellationThrow()).Item2;
            if(IsDisposed)
                return;
            _options=new OptionItemObjBaseWidget[3];
            for (int i = 0; i < _options.Length; i++)
            {
                // Each option is instantiated under this widget, sized to its sprite and kept
                // hidden until the option bar shows it.
                _options[i] = AddWidget<OptionItemObjBaseWidget>(UnityEngine.Object.Instantiate(res.Result, transform).transform);
                var img = _options[i].transform.GetComponent<UnityEngine.UI.Image>();
                img.sprite = sprites[i].Result;
                img.SetNativeSize();
                _options[i].gameObject.SetActive(false);
                // Waits 100 ms between items and stops if the widget is disposed meanwhile. Slots
                // stay null until they are filled, so the array is not complete until about 200 ms
                // after the loads.
                await UniTask.Delay(100, cancellationToken: Token).SuppressCancellationThrow();
                if(IsDisposed)
                    return;
            }
            sprites = null;
        }

        public async void StartDecorate()
        {
            // Passes the three option widgets to the common option bar window and waits for it to
            // open.
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _options, 1.5f, OptionUsedType.消失);
            if(IsDisposed)
                return;
            // The show notification goes out 0.5 s later, while state becomes 1 straight away.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () => AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar"));
            state = 1;
        }

        /// <summary>
        /// Hints option 0 once, starts the repeating option hint, and then shows a drag guide from
        /// option 0.
        /// </summary>
        public void StartHint()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once",0);
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", 0);
            ShowGuide(0);
        }

        public void Hinted(int index)
        {
            Audio.Voice.Play("z_0x725b.seg/audio/voice/vxzniu004.ogg", false);
            ShowGuide(index);
        }

        private bool _isShowingGuide;
        private bool _isTv;

        /// <summary>
        /// Does nothing on TV. _isShowingGuide stops a second guide from being sent until HideGuide
        /// clears it, which happens when an option is selected.
        /// </summary>
        void ShowGuide(int index)
        {
            if (_isTv)
            {
                return;
            }
            if (!_isShowingGuide)
            {
                // Payload is the option's position as the start, the cow's UI position as the
                // target, and true.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide",new object[]{_options[index].transform.position,_cowScreenPos,true});
                _isShowingGuide = true;
            }
        }

        void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowingGuide = false;
        }
        
        /// <summary>
        /// Reached either from the confirm button or automatically on the third decoration. It
        /// hides the confirm button and the option bar, then finishes after 0.5 s.
        /// </summary>
        public void OnClickConfirm()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_confirm_button");
            _cow.StopDecoration();
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            _currentCorutine=ChineseCharacterUtility.StartCor(RefSObject, WaitToFinish());
        }

        private CoroutineID _currentCorutine;
        IEnumerator WaitToFinish()
        {
            yield return Coro.Wait(0.5f);
            state = 2;
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// The count is checked before OnHitCow raises it. First drop: count is 0, so the option
        /// hint restarts, and the count becomes 1. Second drop: count is 1, so the confirm button
        /// is hinted, and the count becomes 2. Third drop: the button is hinted, the count reaches
        /// 3 and OnHitCow confirms.
        /// </summary>
        public void OnDrop(int obj)
        {
            if (_decorationCount > 0)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hint_confirm_button");
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            }
            OnHitCow(obj);
        }
        
        /// <summary>
        /// Selecting an option removes the drag guide and stops the option hint; the confirm button
        /// is hinted only when at least one decoration is on.
        /// </summary>
        public void OnSelect(int obj)
        {
            HideGuide();
            if (_decorationCount > 0)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hint_confirm_button");
            }
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        /// <summary>
        /// index is the option index and also picks the decoration in the cow's list. Below three
        /// the step continues: the option hint restarts, the confirm button is shown and hinted,
        /// and the cow reacts, squirming for index 0 and jumping for any other index.
        /// </summary>
        private void OnHitCow(int index)
        {
            _cow.ShowDecoration(index);
            _decorationCount++;
            if (_decorationCount >= 3)
            {
                OnClickConfirm();
            }
            else
            {
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
                AppCore.Facade.SendNotification("interactionstepcmds_show_confirm_button");
                AppCore.Facade.SendNotification("interactionstepcmds_hint_confirm_button");
                if (index == 0)
                {
                    _cow.PlaySquirm();
                }
                else
                {
                    _cow.PlayJump();
                }
            }

            // Played on every hit, including the third one that confirms.
            Audio.Sound.Play("z_0x725b.seg/audio/sound/sfxcgxzniu01004.ogg", false);
        }
        
        /// <summary>
        /// Handed to the cow through InitDecoration. It hides that decoration and lowers the count;
        /// at zero nothing is left to confirm, so the confirm button is hidden.
        /// </summary>
        private void OnClickDecoration(int index)
        {
            _cow.HideDecoration(index);
            _decorationCount--;
            if (_decorationCount == 0)
            {
                AppCore.Facade.SendNotification("interactionstepcmds_hide_confirm_button");
            }
        }
    
        #region UI_AutoBind

        protected PutCowDecorationControl_Widget(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
           
        }

        #endregion
    }
}
