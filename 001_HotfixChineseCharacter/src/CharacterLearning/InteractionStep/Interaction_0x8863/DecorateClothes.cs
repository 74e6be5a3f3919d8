/*
 * Runs a dress-up step in which three decorations are added to a piece of clothing from an option
 * bar. InitStep must run first. It stores the camera and the finish callback, shows the confirm
 * mark window, takes the three decorations from a sibling object named "clothes", and attaches a
 * scale widget and an audio hint widget. StartStep then loads three option prefabs and shows them
 * in the common option bar. Each OnHitScarf reveals and animates one decoration and counts it,
 * while OnSelect and OnDrop start or stop hints. Confirming, or reaching three hits, hides the UI
 * and runs the finish callback after 0.3 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class DecorateClothes : BaseWidgetWithSObject
    {
        public bool          isTv;
        public GameObject[]  decorations;
        public PlaceScaleWidget scale;
        private Camera       _uiCam;
        /// <summary>
        /// Counts decoration hits so far. OnDrop uses it to choose a hint, and OnHitScarf confirms
        /// automatically once it reaches 3.
        /// </summary>
        private int          _currentSelectIndex;
        public bool          canHint = true;
        private Action       _finish;

        private AudioHintManagerWidget _audioHint;
        
        private List<ITimeHandler> _timer;
        public void InitStep(Camera uiCam, Action callback)
        {
            _currentSelectIndex = 0;
            _uiCam              = uiCam;
            _finish             = callback;
            AppCore.UI.Show(UIs.WndConfirmMark);
            // "clothes" is looked up under this widget's parent, and its first three children
            // become decorations 0 to 2, so it must have at least three children.
            Transform clothes = transform.parent.Find("clothes");
            decorations    = new GameObject[3];
            decorations[0] = clothes.GetChild(0).gameObject;
            decorations[1] = clothes.GetChild(1).gameObject;
            decorations[2] = clothes.GetChild(2).gameObject;
            scale          = AddWidget<PlaceScaleWidget>(clothes);
            scale.duration = 0.1f;
            scale.scaleRate = new Vector3(1.15f, 0.9f, 0.9f);
            scale.scaleRate2 = new Vector3(1.08f, 1f, 0.95f);
            _audioHint     = AddWidget<AudioHintManagerWidget>(transform);
        }

        public void StartStep()
        {
            SetOptions();
        }

        public void OnSelect()
        {
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_CONFIRM_BUTTON);
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_COMMON_OPTION);
        }

        public void OnDrop()
        {
            // Once any decoration has been placed, a drop points the child at the confirm button;
            // before that, it restarts the voice hint instead.
            if (_currentSelectIndex > 0)
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.HINT_CONFIRM_BUTTON);
                return;
            }

            _audioHint.StartHint("z_0x8863.seg/audio/voice/vxzyi005.ogg");
         }

        public void OnHitScarf(int index)
        {
            Audio.Sound.Play("z_0x8863.seg/audio/sound/sfxcgxzyi07203.ogg");
            decorations[index].gameObject.SetActive(true);
            // Normalising (0, 0.7, 0) gives the unit up vector, so the decoration moves 0.75 units
            // up and then 0.75 back down. The second tween starts after 0.1 s and overlaps the
            // first, and because both are blendable the net offset is zero.
            var to = new Vector3(0f, 0.7f, 0).normalized;
            Transform t = decorations[index].gameObject.transform;
            t.DOBlendableMoveBy(to * .75f, 0.22f).SetEase(Ease.OutFlash).SetLink(gameObject);
            t.DOBlendableMoveBy(-to * .75f, 0.22f)
                .SetEase(Ease.OutFlash).SetDelay(0.1f).SetLink(gameObject).OnComplete(() =>
                {
                    scale.Scale();
                    // Only decoration 1 is moved to layer 12, and only when it is active in the
                    // hierarchy.
                    if(decorations[1].gameObject.activeInHierarchy)
                        ChineseCharacterUtility.ChangeLayer(decorations[1].transform, 12);
                    AppCore.Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
                });
            
            // When isTv is set, the confirm button is never shown here, so the step only ends
            // through the automatic confirm on the third hit.
            if (!isTv)
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_CONFIRM_BUTTON);
                AppCore.Facade.SendNotification(InteractionStepCmds.HINT_CONFIRM_BUTTON);
            }

            // Nothing prevents the same index from being hit again, so three hits on one
            // decoration also reach 3 and confirm.
            _currentSelectIndex++;
            if (_currentSelectIndex >= 3)
            {
                OnClickConfirm();
            }
            _audioHint.StopHint(false);
         }

        public async void SetOptions()
        {
            // The first tuple element is the cancellation flag and is discarded. The options array
            // keeps the order of the three load requests, and that order sets the order of the
            // items in the bar.
            var (_, options) = await UniTask.WhenAll(new[]
            {
                AppCore.Res.LoadAsync<GameObject>("z_0x8863.seg/prefab/optionitem_bear.prefab", Token).AsUniTask(),
                AppCore.Res.LoadAsync<GameObject>("z_0x8863.seg/prefab/optionitem_collar.prefab", Token).AsUniTask(),
                AppCore.Res.LoadAsync<GameObject>("z_0x8863.seg/prefab/optionitem_necktie.prefab", Token).AsUniTask()
            }).SuppressCancellationThrow();

            // Every await is followed by this check, so a widget disposed during loading or
            // waiting neither creates items nor shows windows.
            if (IsDisposed)
            {
                return;
            }
            
            OptionItem_Widget[] items = new OptionItem_Widget[3];
            for (int i = 0; i < 3; i++)
            {
                var prefabs = GameObject.Instantiate(options[i].Result, parent:transform);
                var widget  = AddWidget<OptionItem_Widget>(prefabs.transform);
                items[i] = widget;
            }
            
            // The items are copied into an array of the base type, which is what the option bar
            // window is given.
            OptionItemObjBaseWidget[] opt = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                opt[i] = items[i];
            }
            
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), cancellationToken: Token).SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }
            
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, opt, 1.6f);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), cancellationToken: Token).SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }
            
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_COMMON_OPTION_BAR);
            AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION);
        }
        
        public void OnClickConfirm()
        {
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_CONFIRM_BUTTON);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_CONFIRM_BUTTON);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
            // The callback runs through a coroutine tied to RefSObject after a 0.3 s wait, and it
            // is skipped if null.
            WaitToFireAciton(0.3f, _finish);
            _audioHint.StopHint(false);
            ChineseCharacterUtility.CancelInvokeRepeating(_timer);
        }
        
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.CancelInvokeRepeating(_timer);
            // Each window is closed only if it is still showing, so disposing after a confirm, or
            // before InitStep has shown anything, avoids a second close.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }

            if (AppCore.UI.IsShowing(UIs.WndConfirmMark))
            {
                AppCore.UI.Close(UIs.WndConfirmMark);
            }
        }
        
        
    #region widget

        protected DecorateClothes(Transform transform) : base(transform)
        {
        }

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
