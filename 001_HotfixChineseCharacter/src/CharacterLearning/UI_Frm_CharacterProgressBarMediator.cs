/*
 * Drives a character progress bar that slides in and out horizontally. On registration it records
 * the bar's shown X, parks the bar 800 units to the left and creates a scene proxy. On data init
 * it asynchronously builds one item widget per character learning entry, colours each by learned
 * state, and can append a reward item at the end. Notices from the character-learning and
 * interaction-step commands slide the bar, recolour items, or hide it while an option bar is up.
 * Item clicks are forwarded as a notification carrying the item's index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using TMPro;
using DG.Tweening;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class UI_Frm_CharacterProgressBarMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_CharacterProgressBarMediator";
        private readonly UI_Frm_CharacterProgressBarView _view;

        /// <summary>
        /// _showX is the anchored X the prefab starts with and _hideX sits 800 units left of it;
        /// _isShowing records the requested state, not whether the tween has finished.
        /// </summary>
        private float _showX;
        private float _hideX;
        private bool _isShowing = false;
        /// <summary>
        /// Written by InitItems from the character learning info count and passed to
        /// InitFlowerPoints in OnRegistered.
        /// </summary>
        private int _length;
        /// <summary>
        /// Indexed by character position; stays null until the item prefab loads, which is why
        /// Show, Hide and UpdateItemState test it first.
        /// </summary>
        private CharacterProgressItemWidget[] _items;
        private CharacterProgressBarProxy _proxy;

        public UI_Frm_CharacterProgressBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            // The view component must be a UI_Frm_CharacterProgressBarView, since a failed cast
            // leaves _view null and OnRegistered reads it straight away.
            _view = viewComponent as UI_Frm_CharacterProgressBarView;
        }

        protected override void OnRegistered()
        {
            _isShowing = false;
            // Example: a bar placed at x = 120 gives _showX = 120 and _hideX = -680, and it starts
            // at -680 so the first Show slides it in.
            var pos = _view.Bar_RectTransform.anchoredPosition;
            _showX = pos.x;
            _hideX = _showX - 800;
            pos.x = _hideX;
            _view.Bar_RectTransform.anchoredPosition = pos;
            // Registered here and removed by the same string name in OnRemoved, so the proxy lives
            // exactly as long as this mediator.
            AppCore.Facade.RegisterSceneProxy(new CharacterProgressBarProxy());
            _proxy = AppCore.Facade.GetProxy<CharacterProgressBarProxy>("CharacterProgressBarProxy");
            _proxy.InitFlowerPoints(_length);
        }

        protected override void OnRemoved()
        {
            AppCore.Facade.RemoveProxy("CharacterProgressBarProxy");
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add("characterlearningcmds_show_character_progress_bar");
            noticeList.Add("characterlearningcmds_hide_character_progress_bar");
            noticeList.Add("characterlearningcmds_update_character_state");
            noticeList.Add("interactionstepcmds_show_common_option_bar");
            noticeList.Add("interactionstepcmds_hide_common_option_bar");
            noticeList.Add("interactionstepcmds_show_scroll_option_bar");
            noticeList.Add("interactionstepcmds_hide_scroll_option_bar");
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "characterlearningcmds_show_character_progress_bar":
                    Show();
                    break;
                case "characterlearningcmds_hide_character_progress_bar":
                    Hide();
                    break;
                case "characterlearningcmds_update_character_state":
                    UpdateItemState();
                    break;
                case "interactionstepcmds_hide_common_option_bar":
                case "interactionstepcmds_hide_scroll_option_bar":
                    // With no arguments the bar comes back; with args = { false } it stays hidden
                    // after the option bar closes.
                    if (args.Length == 0 || (bool)args[0])
                        Show();
                    break;
                case "interactionstepcmds_show_scroll_option_bar":
                // Any option bar appearing slides the progress bar away and disables its items.
                case "interactionstepcmds_show_common_option_bar":
                    Hide();
                    break;
            }
        }

        public override void OnInitData()
        {
            InitItems();
        }

        public override void OnInitWidget()
        {
            
        }

        /// <summary>
        /// Being async void, nothing awaits it, so each await is followed by a Destroyed check
        /// before widgets are touched.
        /// </summary>
        private async void InitItems()
        {
            var characterProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");
            var infos = characterProxy.CharacterLearnInfos;
            _length = infos.Length;

            var itemRes = await AppCore.Res.LoadAsync<GameObject>(
                "characterlearningmanager.seg/prefab/characterprogressitem.prefab", Token);
            if (Destroyed) return;

            // SuppressCancellationThrow yields a (cancelled, results) tuple; Item2 holds the
            // sprites in argument order, so indices 0, 1, 2 below are white, green, yellow.
            var texRes = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<Sprite>("_segment#characterlearningmanager/ui/characterprogressbar/white.png", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Sprite>("_segment#characterlearningmanager/ui/characterprogressbar/green.png", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Sprite>("_segment#characterlearningmanager/ui/characterprogressbar/yellow.png", Token).AsUniTask()
                ).SuppressCancellationThrow();

            // Item节点加载成功
            if (!Destroyed && null != itemRes.Result && itemRes.IsLoaded)
            {
                _items = new CharacterProgressItemWidget[infos.Length];
                var isTV = ChineseCharacterUtility.IsTV();

                // Items are parented to the bar in info order, one every 0.1 seconds, so item i
                // lines up with info i.
                for (var i = 0; i < infos.Length; i++)
                {
                    _items[i] = AddWidget<CharacterProgressItemWidget>(GameObject.Instantiate(itemRes.Result, _view.Bar_RectTransform).transform);
                    _items[i].Init(infos[i].character, i);
                    _items[i].SetClickCallback(ClickCharacterItem);
                    _items[i].whiteTex = texRes.Item2[0].Result;
                    _items[i].greenTex = texRes.Item2[1].Result;
                    _items[i].yellowTex = texRes.Item2[2].Result;

                    if (infos[i].isLearned)
                        _items[i].SetGreen();
                    else
                        _items[i].SetWhite();

                    // On TV items start unclickable, and Show's completion also skips enabling
                    // them, so they stay that way.
                    if (isTV)
                        _items[i].SetCanClick(false);

                    await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                    if (Destroyed) return;
                }

                // Runs after all items exist; a negative current index means no character is highlighted.
                if (characterProxy.CurCharacterIndex >= 0)
                    _items[characterProxy.CurCharacterIndex].SetYellow();
            }
            
            // Added after the character items, so the reward widget becomes the bar's last child.
            if (characterProxy.IsNeedShowReward) // 如果需要显示奖励，在进度条末尾添加奖励节点
            {
                var rewardRes = await AppCore.Res.LoadAsync<GameObject>(
                        "_segment#characterlearningmanager/prefab/rewardprogressitem.prefab", Token);
                
                if (!Destroyed && rewardRes != null && null != rewardRes.Result)
                {
                    var rewardItem = AddWidget<RewardProgressItemWidget>(
                        GameObject.Instantiate(rewardRes.Result, _view.Bar_RectTransform).transform);
                    
                    // Item2 is the sprite from the tuple; a null sprite falls back to the gift
                    // display.
                    var sprite = (await characterProxy.GetRewardSprite().SuppressCancellationThrow()).Item2;
                    if (Destroyed)
                        return;

                    if (null == sprite)
                    {
                        rewardItem.ShowGift();
                        return;
                    }
                    rewardItem.SetReward(sprite);
                    rewardItem.ShowReward();
                }
            }
        }

        /// <summary>
        /// DOKill stops any running slide so a reversal starts from the current position; SetLink
        /// ties the tween to the Bar object's lifetime. Clicks are enabled only when the slide
        /// completes, so items stay inert while moving.
        /// </summary>
        private void Show()
        {
            if (_isShowing)
                return;

            _isShowing = true;
            _view.Bar_RectTransform.DOKill();
            _view.Bar_RectTransform.DOAnchorPosX(_showX, 0.5f).SetLink(_view.Bar).OnComplete(() =>
            {
                if (!ChineseCharacterUtility.IsTV())
                {
                    if (null != _view.Bar && null != _items)
                    {
                        for (var i = 0; i < _items.Length; i++)
                        {
                            if (_items[i] != null)
                            {
                                _items[i].SetCanClick(true);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Unlike Show, clicks are disabled at once rather than after the tween.
        /// </summary>
        private void Hide()
        {
            if (!_isShowing)
                return;

            _isShowing = false;
            _view.Bar_RectTransform.DOKill();
            _view.Bar_RectTransform.DOAnchorPosX(_hideX, 0.5f).SetLink(_view.Bar);

            if (null != _items)
            {
                for (var i = 0; i < _items.Length; i++)
                {
                    if (_items[i] != null)
                    {
                        _items[i].SetCanClick(false);
                    }
                }
            }
        }

        /// <summary>
        /// Snaps to the hidden position with no tween, otherwise leaving the same state as Hide.
        /// </summary>
        private void HideImmediately()
        {
            _view.Bar_RectTransform.DOKill();
            var pos = _view.Bar_RectTransform.anchoredPosition;
            pos.x = _hideX;
            _view.Bar_RectTransform.anchoredPosition = pos;
            _isShowing = false;
            if (null != _items)
            {
                for (var i = 0; i < _items.Length; i++)
                {
                    if (_items[i] != null)
                    {
                        _items[i].SetCanClick(false);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the clicked item's index so the command side can pick that character.
        /// </summary>
        private void ClickCharacterItem(int index)
        {
            SendNotification("characterlearningcmds_chose_character_progress_bar_item", index);
        }

        /// <summary>
        /// Recolours from the proxy's current data: learned items turn green, plus a flower bubble
        /// when isHasFlower is set, others white, then the current index is overridden to yellow.
        /// Example: [learned, unlearned, unlearned] with CurCharacterIndex 1 gives green, yellow,
        /// white.
        /// </summary>
        private void UpdateItemState()
        {
            if (null == _items)
                return;
            
            var proxy = AppCore.Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");
            // Loops over the proxy's info count, so that count must match the _items length built
            // in InitItems.
            for (var i = 0; i < proxy.CharacterLearnInfos.Length; i++)
            {
                if (_items[i] != null)
                {
                    if (proxy.CharacterLearnInfos[i].isLearned)
                    {
                        _items[i].SetGreen();
                        if (proxy.CharacterLearnInfos[i].isHasFlower)
                        {
                            _items[i].ShowFlowerBubble();
                        }
                    }
                    else
                        _items[i].SetWhite();
                }
            }
            
            if (proxy.CurCharacterIndex >= 0 && null != _items[proxy.CurCharacterIndex])
            {
                _items[proxy.CurCharacterIndex].SetYellow();
            }
        }

        /// <summary>
        /// index must be within _items and its item must already exist.
        /// </summary>
        private void ShowFlowerBubble(int index)
        {
            _items[index].ShowFlowerBubble();
        }
    }
}
