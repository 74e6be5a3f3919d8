/*
 * Slides a horizontal strip of character items in from the left and back out, in response to two
 * show and hide notices. OnRegistered stores the bar's prefab X as the shown position and parks
 * the bar 800 units to the left. Widget setup loads the item prefab and two background sprites,
 * builds one item per lesson character from the premium proxy, and may add a reward item.
 * InitItems uses the scene proxy created in OnInitData, so OnInitData must run first. After each
 * slide-in finishes, the world position of each item's flower point is pushed into that scene
 * proxy.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningManager
{
    public class UI_Frm_PremiumCharacterProgressBarMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_PremiumCharacterProgressBarMediator";

        private readonly UI_Frm_PremiumCharacterProgressBarView _view;

        /// <summary>
        /// _showX is the anchored X from the prefab layout, and _hideX sits 800 units further left;
        /// both are set in OnRegistered.
        /// </summary>
        private float _showX;
        private float _hideX;
        
        /// <summary>
        /// Lets Show and Hide act only on a real change of state; the Hide completion callback also
        /// reads it.
        /// </summary>
        private bool _isShowing;
        private int _length;
        
        /// <summary>
        /// Holds one widget per lesson character, in the order of LessonCharacterLearnInfos; it
        /// stays null until the item prefab has loaded.
        /// </summary>
        private PremiumCharacterProgressItemWidget[] _items;
        
        /// <summary>
        /// Scene proxy that gets the item count from InitFlowerPoints and each item's world
        /// position from SetFlowerPointPositon.
        /// </summary>
        private CharacterProgressBarProxy _proxy;

        public UI_Frm_PremiumCharacterProgressBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_PremiumCharacterProgressBarView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                CharacterLearningPremiumCmds.SHOW_CHARACTER_PROGRESS_BAR,
                CharacterLearningPremiumCmds.HIDE_CHARACTER_PROGRESS_BAR
            };
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case CharacterLearningPremiumCmds.SHOW_CHARACTER_PROGRESS_BAR:
                    Show();
                    break;
                case CharacterLearningPremiumCmds.HIDE_CHARACTER_PROGRESS_BAR:
                    Hide();
                    break;
            }
        }

        /// <summary>
        /// Creates and registers the scene proxy that InitItems and the Show callback use later.
        /// </summary>
        public override void OnInitData()
        {
            _proxy = new CharacterProgressBarProxy();
            AppCore.Facade.RegisterSceneProxy(_proxy);   
        }

        public override void OnInitWidget()
        {
            InitItems();
        }

        /// <summary>
        /// The bar starts hidden, for example a prefab X of 120 gives _hideX = -680.
        /// </summary>
        protected override void OnRegistered()
        {
            _isShowing = false;
            
            Vector2 pos = _view.Bar_RectTransform.anchoredPosition;
            _showX = pos.x;
            _hideX = _showX - 800;
            pos.x = _hideX;
            _view.Bar_RectTransform.anchoredPosition = pos;
        }

        protected override void OnRemoved()
        {
            
        }

        /// <summary>
        /// Runs as async void, so callers do not wait for it. A Destroyed check follows every await
        /// so the view is not touched after teardown.
        /// </summary>
        private async void InitItems()
        {
            CharacterLearningPremiumProxy proxy
                = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
            CharacterLearnInfo[] infos = proxy.LessonCharacterLearnInfos;
            
            _length = infos.Length;

            // The flower point slots are sized to the character count before any loading, so later
            // position updates use indices 0 to _length - 1.
            _proxy.InitFlowerPoints(_length);
            
            bool isLearned = false;
            
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(
                "characterlearningpremiummanager.seg/prefab/premiumcharacterprogressitem.prefab", Token);
            
            if (Destroyed)
            {
                return;
            }

            // Both sprites load in parallel. SuppressCancellationThrow turns a cancelled Token
            // into a tuple with a default result, so sprites is null on cancel and the next check
            // returns.
            IRes<Sprite>[] sprites = (await UniTask.WhenAll(
                AppCore.Res.LoadAsync<Sprite>("_segment#characterlearningmanager/ui/characterprogressbar/yellow.png", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Sprite>("_segment#characterlearningmanager/ui/characterprogressbar/green.png", Token).AsUniTask())
                .SuppressCancellationThrow()).Item2;

            if (Destroyed || null == sprites)
            {
                return;
            }

            // When the item prefab did not load, no items are built, but the learned mark, width
            // and background sprite below are still set.
            if (res.IsLoaded)
            {
                _items = new PremiumCharacterProgressItemWidget[_length];

                for (int i = 0; i < _length; i++)
                {
                    _items[i] = AddWidget<PremiumCharacterProgressItemWidget>(GameObject.Instantiate(res.Result, _view.BackGround_RectTransform).transform);
                    // Items are spaced 83 units apart, so index 3 sits at 249; only the last item
                    // gets false as the third argument.
                    _items[i].Init(infos[i].character, i * 83, i < _length - 1);

                    bool tempLearned = infos[i].isHasFlower;
                    // isLearned becomes true once any character has a flower, and stays true.
                    if (tempLearned && !isLearned)
                    {
                        isLearned = true;
                    }

                    _items[i].IsShowBubble(tempLearned);
                }
            }

            _view.LearnedSign.SetActive(isLearned);
            // Each item takes 80 units plus a 3 unit gap between neighbours, which matches the 83
            // unit spacing; for example, 5 items give 400 + 12 = 412.
            _view.BackGround_RectTransform.SetWidth(80 * _length + 3 * (_length - 1));
            // The second loaded sprite (green path) is used when any character is learned,
            // otherwise the first (yellow path).
            _view.BackGround_Image.sprite = isLearned ? sprites[1].Result : sprites[0].Result;

            if (!proxy.IsNeedShowReward)
            {
                return;
            }

            IRes<GameObject> rewardRes = await AppCore.Res.LoadAsync<GameObject>(
                "_segment#characterlearningmanager/prefab/rewardprogressitem.prefab", Token);

            if (Destroyed || null == rewardRes || null == rewardRes.Result)
            {
                return;
            }

            // The reward item is parented to Bar rather than to the background that holds the
            // character items.
            RewardProgressItemWidget reward = AddWidget<RewardProgressItemWidget>(GameObject.Instantiate(rewardRes.Result, _view.Bar_RectTransform).transform);

            // A cancelled load also yields a null sprite, which falls into the gift branch if the
            // mediator is still alive.
            Sprite rewardSprite = (await proxy.GetRewardSprite().SuppressCancellationThrow()).Item2;

            if (Destroyed)
            {
                return;
            }

            if (null == rewardSprite)
            {
                reward.ShowGift();
            }
            else
            {
                reward.SetReward(rewardSprite);
                reward.ShowReward();
            }
        }

        public void Show()
        {
            if (_isShowing)
            {
                return;
            }

            _isShowing = true;
            _view.Bar.SetActive(true);

            // Killing the running tween stops a half-done Hide from fighting this slide. SetLink
            // ties the new tween to Bar's lifetime.
            _view.Bar_RectTransform.DOKill();
            // Flower positions are recorded only after the slide ends, because the items are still
            // moving while the tween runs.
            _view.Bar_RectTransform.DOAnchorPosX(_showX, 0.5f).SetLink(_view.Bar).OnComplete(() =>
            {
                // _items is null when the slide ends before InitItems has built them, and then no
                // positions are sent.
                if (null != _view.Bar && _items != null)
                {
                    for (int i = 0; i < _items.Length; i++)
                    {
                        if (_items[i] != null)
                        {
                            _proxy.SetFlowerPointPositon(i, _items[i].FlowerPoint.transform.position);
                        }
                    }
                }
            });
        }

        private void Hide()
        {
            if (!_isShowing)
            {
                return;
            }

            _isShowing = false;

            _view.Bar_RectTransform.DOKill();
            // Bar is deactivated only if no Show has started since this Hide.
            _view.Bar_RectTransform.DOAnchorPosX(_hideX, 0.5f).SetLink(_view.Bar).OnComplete(() =>
            {
                if (!_isShowing)
                {
                    _view.Bar.SetActive(false);
                }
            });
        }
    }
}
