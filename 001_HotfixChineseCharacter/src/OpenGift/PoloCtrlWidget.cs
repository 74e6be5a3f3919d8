/*
 * Runs one round of picking the right word among three or four water-ball items. Init stores the
 * callbacks and starts an asynchronous prefab load that creates the items. SetPoloItem then puts
 * the right word in a random slot and fills the other slots with error words. Each item reports a
 * bullet hit back through CheckTarget, which plays the right or wrong effects and sound and
 * notifies the caller. BindTVButton and the unbind helpers add or remove the items' click objects
 * as remote-control buttons through facade notifications, and the animation methods hide or morph
 * all items together.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PoloCtrlWidget : BaseWidget
    {
        /// <summary>
        /// Filled only when the prefab load in LoadPoloWidget succeeds and null until then, so
        /// every method that indexes it needs that load to have finished.
        /// </summary>
        private PoloItemWidget[] _poloItemWidgets;
        /// <summary>
        /// Receives the delay computed in CheckTarget, so the caller can time its follow-up to the
        /// water effect.
        /// </summary>
        private Action<float>                 _hitRightPoloCallBack;
        private Action                        _hitErrorPoloCallBack;

        /// <summary>
        /// Set by SetPoloItem; CheckTarget compares the hit item's text to it, so an error word
        /// equal to it would also count as a right hit.
        /// </summary>
        private string          _rightWord;
        private int             _rightPoloIndex;
        /// <summary>
        /// Adds _targetCount / 49 seconds to the water delay in CheckTarget.
        /// </summary>
        private int             _targetCount;
        public GameObject       ErrorEffect { get; set; }

        /// <summary>
        /// Passed to each item while LoadPoloWidget runs, so SetPointerCallBack has to be called
        /// before the loaded items are initialised for them to receive it.
        /// </summary>
        private Action<Transform> _clickAction;

        protected PoloCtrlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ErrorEffect = BaseView.FindObject("射错特效", transform);
        }

        public void Init(int targetCount, Action<float> hitRightPoloCallBack, Action hHitErrorPoloCallBack,
                         int           length, Transform       waterEffectParent)
        {
            _targetCount           = targetCount;
            _hitRightPoloCallBack  = hitRightPoloCallBack;
            _hitErrorPoloCallBack  = hHitErrorPoloCallBack;
            // LoadPoloWidget is async void and is not awaited, so Init returns before the items
            // exist.
            LoadPoloWidget(length, waterEffectParent);
        }

        // 设置泡泡球指针事件
        public void SetPointerCallBack(Action<Transform> clickAction)
        {
            _clickAction = clickAction;
        }
        
        // 释放资源
        protected override void OnDispose()
        {
            UnbindTVButton();
        }

        public async void LoadPoloWidget(int length, Transform waterEffectParent)
        {
            string itemPath;
            // Any length below 4 becomes 3 and any other length becomes 4, and the matching prefab
            // is chosen; for example 2 gives three items and 6 gives four.
            if (length < 4)
            {
                length   = 3;
                itemPath = "opengiftshootingpolo.seg/prefab/poloitemthree.prefab";
            }
            else
            {
                length   = 4;
                itemPath = "opengiftshootingpolo.seg/prefab/poloitemfour.prefab";
            }

            var res = await AppCore.Res.LoadAsync<GameObject>(itemPath, Token);
            if (res.IsLoaded)
            {
                // The instance must have at least length children, because child i becomes item i.
                var parents = UnityEngine.Object.Instantiate(res.Result, transform).transform;
                _poloItemWidgets = new PoloItemWidget[length];
                for (var i = 0; i < length; i++)
                {
                    var polo = AddWidget<PoloItemWidget>(parents.GetChild(i));
                    // Each item gets its own slot index and CheckTarget as its hit callback, so a
                    // hit reports which slot was struck.
                    polo.Init(i, length, CheckTarget,_clickAction);
                    polo.SetRightWaterEffectParent(waterEffectParent);
                    _poloItemWidgets[i] = polo;
                }
            }
        }

        public void CheckTarget(int index)
        {
            // The struck item is hidden at once, whether the answer is right or wrong.
            _poloItemWidgets[index].Hide(0);
            if (_rightWord == _poloItemWidgets[index].Text_TextMeshPro.text)
            {
                var waterDelay = 0.3f;
                // The middle slots get the longer base delay: indices 1 and 2 with four items,
                // index 1 with three. For example, four items, index 2 and _targetCount 7 give
                // 0.35 + 7/49 ≈ 0.493 seconds.
                if (_poloItemWidgets.Length > 3)
                {
                    if (index      == 1 ||
                        index == 2) waterDelay = 0.35f;
                }
                else if (index == 1) waterDelay = 0.35f;
                waterDelay += (_targetCount / 49f);
                _poloItemWidgets[index].RightEffectSwitch(true);
                _poloItemWidgets[index].ShowRightWaterEffect(waterDelay);
                Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01133.ogg", false);
                _hitRightPoloCallBack?.Invoke(waterDelay);
                // After a right hit, every item's button is removed and the cursor is hidden,
                // which ends remote input for the round.
                UnbindTVButton();
            }
            else
            {
                // The shared error effect is hidden and then shown, so each wrong hit starts it
                // from the hidden state.
                EffectManager.HideHolders(ErrorEffect.name, ErrorEffect);
                EffectManager.ShowHolders(ErrorEffect.name, ErrorEffect);
                Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01132.ogg", false);
                _poloItemWidgets[index].ErrorEffectSwitch(true);
                // Only the wrong item's button is removed, so the remaining items can still be
                // selected.
                UnbindTVButton(_poloItemWidgets[index].clickPolo);
                // After two seconds the remote's default item is set again; SetLink stops the
                // sequence if this widget's object is destroyed first.
                DOTween.Sequence()
                       .AppendInterval(2)
                       .AppendCallback(SetDefaultButton)
                       .SetLink(gameObject);
                _hitErrorPoloCallBack?.Invoke();
            }
        }

        public Vector3 GetRightPoloGuidePos()
        {
            // _rightPoloIndex is only set by SetPoloItem and defaults to slot 0. Besides returning
            // the position, GetGuidedPos also makes that item's click object the remote's default
            // item.
            return _poloItemWidgets[_rightPoloIndex].GetGuidedPos();
        }

        #region 动画

        public void HideAllPolo(float duration = 0.3f)
        {
            for (var i = 0; i < _poloItemWidgets.Length; i++)
            {
                _poloItemWidgets[i].Hide(duration);
            }
        }

        /// <summary>
        /// 所有隐藏的泡泡显示&变身
        /// </summary>
        public float AllPoloMorph(bool isNeedHideTextMesh = false, float duration = 0.1f, float delay = 0.65f)
        {
            // Each item plays its morph and scales back up. Its text is scaled to zero and then
            // restored to full size after delay seconds; with isNeedHideTextMesh the zeroing
            // happens immediately, otherwise it waits 0.53 seconds.
            for (var i = 0; i < _poloItemWidgets.Length; i++)
            {
                var tempPolo = _poloItemWidgets[i];
                tempPolo.DoMorph();
                tempPolo.Show(duration);
                var tempText = tempPolo.Text.transform;
                if (isNeedHideTextMesh)
                {
                    tempText.DOScale(0, 0).SetLink(tempText.gameObject);
                    tempText.DOScale(1, 0).SetDelay(delay).SetLink(tempText.gameObject);
                }
                else
                {
                    tempText.DOScale(0, 0).SetDelay(0.53f).SetLink(tempText.gameObject);
                    tempText.DOScale(1, 0).SetDelay(delay).SetLink(tempText.gameObject);
                }
            }

            // Only the show duration is returned, not the text delay.
            return duration;
        }

        #endregion

        public void SetPoloItem(string rightWord, string[] errorWords)
        {
            var length = _poloItemWidgets.Length;
            // Random.Range with int bounds excludes the upper bound, so the right slot falls in 0
            // to length - 1.
            _rightPoloIndex                      = Random.Range(0, length);
            _poloItemWidgets[_rightPoloIndex].Text_TextMeshPro.text = rightWord;
            _rightWord                           = rightWord;
            // errorWords needs length - 1 entries, which fill the other slots in order; for
            // example, three items with the right word at slot 1 put errorWords[0] at slot 0 and
            // errorWords[1] at slot 2.
            var errorWordIndex = 0;
            for (var i = 0; i < _poloItemWidgets.Length; i++)
            {
                if (i != _rightPoloIndex)
                {
                    _poloItemWidgets[i].Text_TextMeshPro.text = errorWords[errorWordIndex];
                    errorWordIndex++;
                }
            }
        }

        private void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // The Unity null check on the first item's object skips the removal loop once the
                // items are destroyed, as on dispose; the cursor is hidden in either case.
                if (_poloItemWidgets != null && null != _poloItemWidgets[0].gameObject)
                {
                    for (var i = 0; i < _poloItemWidgets.Length; i++)
                    {
                        UnbindTVButton(_poloItemWidgets[i].clickPolo);
                    }
                }
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void UnbindTVButton(GameObject obj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // 移除按键
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button",
                    new object[] { TVRemoteProxy.DefaultManifestName, obj });
                // 鼠标光标开关
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void SetDefaultButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Unlike BindTVButton, this passes only the manifest name and no item.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                    new object[] { TVRemoteProxy.DefaultManifestName });
            }
        }

        public void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Collects every item's click object so that all of them are added in one
                // notification; the first one becomes the default item.
                var polo = new GameObject[_poloItemWidgets.Length];
                for (var i = 0; i < _poloItemWidgets.Length; i++)
                {
                    polo[i] = _poloItemWidgets[i].clickPolo;
                }
                // 添加按键
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons",
                    new object[] { TVRemoteProxy.DefaultManifestName, polo });
                // 设置默认按键
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item",
                    new object[] { TVRemoteProxy.DefaultManifestName, polo[0] });
                // 鼠标光标开关
                RemoteControlManager.IsShowCursor = true;

                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_navigation_mode",
                    new object[] { TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Both });
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_warp_around",
                    new object[] { TVRemoteProxy.DefaultManifestName, 0, true });
            }
        }
    }
}
