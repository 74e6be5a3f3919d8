/*
 * Drives an HP bar from notifications, routing bar toggling, one-point damage, one-point healing
 * and a warning effect. HP starts at 64 and maps linearly onto the fill's anchored X, from -329 at
 * zero to 0 at full, animated with DOTween. Whenever HP crosses the heart limit of 20, the
 * mediator sends a notification turning heart/star spawning on or off. It sends a game-over
 * notification once when HP hits zero. A short invincible window after each heal blocks hits, and
 * each hit shows a broken-heart effect from a reused pool of cloned widgets.
 */
using static Hotfix.AppCore;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_HPBarMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_HPBarMediator";
        readonly UI_Wnd_HPBarView _view;
        private RectTransform _progressMoveRect;
        /// <summary>
        /// Kept in the range 0 to _maxHP; both hit paths return early at 0, and AddHP clamps at the
        /// top.
        /// </summary>
        private int _currentHP; // 当前血量
        /// <summary>
        /// Pixels of bar per HP point: 329 / 64 = 5.140625.
        /// </summary>
        private float _progressMoveDelta;
        /// <summary>
        /// Any nonzero value makes HitBattery ignore hits; ResetHpComplete sets it back to zero.
        /// </summary>
        private float _invincibleTime;
        private Tween _tweenProgressMove;
        private Tween _invincibleTimeTween;
        private Tween _hitHpTween;
        private Vector3 _hitCountPos;
        private MagicPotionProxy _magicPotionProxy;
        private List<HeartBrokenWidget> _heartBrokenWidgets;
        private int _heartLimit;
        private int _maxHP;
        private bool _isGameOver;
        public UI_Wnd_HPBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_HPBarView;
        }

        public override List<string> ListenNotices()
        {
            List<string> obs = new List<string>();
            obs.Add("unittestingmagicpotioncmds_hp_bar_add_hp");
            obs.Add("unittestingmagicpotioncmds_hp_bar_deduction_hp");
            obs.Add("unittestingmagicpotioncmds_hp_bar_switch");
            obs.Add("unittestingmagicpotioncmds_show_warning_effect");
            return obs;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "unittestingmagicpotioncmds_hp_bar_switch":
                    HpBarSwitch((bool) args[0]);
                    break;
                case "unittestingmagicpotioncmds_hp_bar_deduction_hp":
                    HitBattery();
                    break;
                case "unittestingmagicpotioncmds_hp_bar_add_hp":
                    AddHP();
                    break;
                case "unittestingmagicpotioncmds_show_warning_effect":
                    ShowWarningEffect();
                    break;
            }
        }

        public override void OnInitData()
        {
            Init();
        }

        protected override void OnRemoved()
        {
        }

        private void Init()
        {
            // DoHitHp reads IsNoInjuryState from this proxy, so Init must run before the first hit
            // notification.
            _magicPotionProxy = AppCore.Facade.GetProxy<MagicPotionProxy>("MagicPotionProxy");
            // 配置：爱心满的数量，爱心满之前继续加爱心要消爱心
            _heartLimit = 20;
            _maxHP = 64;
            _progressMoveRect = _view.ProgressMove_RectTransform;
            _currentHP = _maxHP;
            // Worked example: at 63 HP the bar target is -329 + 63 × 5.140625 = -5.140625, and at
            // 64 HP it is 0.
            _progressMoveDelta = 329f / _maxHP;
            _hitCountPos = new Vector3(-6.5f, 35.9f, 5);
            _heartBrokenWidgets = new List<HeartBrokenWidget>();
            // The template stays hidden; only clones made in ShowHeartBrokenEffect are shown.
            _view.HeartBrokenEffect.SetActive(false);
            // The bar starts hidden until a switch notification with true arrives.
            HpBarSwitch(false);
        }

        private void HpBarSwitch(bool isShow)
        {
            if (isShow)
            {
                // Moves the window to the first sibling slot, so Unity UI draws it before (behind)
                // its siblings.
                _view.transform.SetAsFirstSibling();
            }

            _view.ProgressObj.SetActive(isShow);
        }

        private void HitBattery()
        {
            // Hits are dropped while an invincible window is open or when HP is already zero.
            if (_invincibleTime != 0 || _currentHP == 0)
            {
                return;
            }

            DoHitHp();
        }

        private void ResetHpComplete()
        {
            // Killing the old sequence stops a stale callback from zeroing the timer early.
            if (_invincibleTimeTween != null)
            {
                _invincibleTimeTween.Kill();
            }
            // Waits _invincibleTime (0.1 s from AddHP) after the bar move finishes. Counting the
            // 0.1 s move, hits stay blocked for about 0.2 s after a heal.
            _invincibleTimeTween = DOTween.Sequence().AppendInterval(_invincibleTime).AppendCallback(()=>{
                _invincibleTime = 0;
            }).SetLink(_view.gameObject);
        }

        private void AddHP()
        {
            _invincibleTime = 0.1f;
            _currentHP += 1;
            if (_currentHP > _maxHP)
            {
                _currentHP = _maxHP;
            }

            float height = -329f + _currentHP * _progressMoveDelta;
            if (_tweenProgressMove != null)
            {
                _tweenProgressMove.Kill();
            }
            // Only the newest heal tween survives. A killed one skips its OnComplete, so the
            // latest heal alone decides spawn power and starts the reset timer.
            _tweenProgressMove = _progressMoveRect.DOAnchorPosX(height, 0.1f).OnComplete(() =>
            {
                // Above 20 HP heart/star spawning is switched off; SwitchHpFeedback switches it
                // back on at 20 or below.
                if (_currentHP > _heartLimit)
                {
                    AppCore.Facade.SendNotification("unittestingmagicpotioncmds_set_heart_star_spawn_power", new object[] { false });
                }
                ResetHpComplete();
            }).SetLink(_progressMoveRect.gameObject);
        }

        private void SwitchHpFeedback()
        {
            if (_currentHP <= _heartLimit)
            {
                AppCore.Facade.SendNotification("unittestingmagicpotioncmds_set_heart_star_spawn_power", new object[] { true });
            }

            if (_currentHP == 0)
            {
                GameOver();
            }
        }

        private void DoHitHp()
        {
            // Also skips damage while the proxy reports no-injury state, with no broken-heart
            // effect.
            if (_currentHP == 0 || _magicPotionProxy.IsNoInjuryState)
            {
                return;
            }

            if (_hitHpTween != null)
            {
                _hitHpTween.Kill();
                _hitHpTween = null;
            }
            _currentHP -= 1;
            ShowHeartBrokenEffect();
            if (_currentHP < 0)
            {
                GameOver();
                return;
            }

            float height = -329f + _currentHP * _progressMoveDelta;
            // SwitchHpFeedback is attached to both kill and completion, so a move cut short by the
            // next hit still reports for the HP value at that moment.
            _hitHpTween = _progressMoveRect.DOAnchorPosX(height, 0.1f).SetEase(Ease.Linear).OnKill(SwitchHpFeedback).OnComplete(SwitchHpFeedback).SetLink(_progressMoveRect.gameObject);
        }

        private void ShowWarningEffect()
        {
            var effect = _view.HitEffect;
            Audio.Sound.Play( "unittestingmagicpotionbase.seg/audio/sound/sfxcgcs054.ogg");
             App.Main.EffectManager.HideHolders(effect.name, effect);
            App.Main.EffectManager.ShowHolders(effect.name, effect);
        }

        private void ShowHeartBrokenEffect()
        {
            // Reuses the first pooled widget and takes it out of the list; widgets come back
            // through the AddHeartBrokenWidget callback.
            if (_heartBrokenWidgets.Count > 0)
            {
                var effectWidget = _heartBrokenWidgets[0];
                effectWidget.Show();
                _heartBrokenWidgets.Remove(effectWidget);
            }
            else
            {
                var effect = _view.HeartBrokenEffect;
                // The clone is parented next to the template, so it shares the template's layout
                // position.
                var newEffect = Object.Instantiate(effect, effect.transform.parent);
                var newEffectWidget = AddWidget<HeartBrokenWidget>(newEffect.transform);
                newEffectWidget.Init(AddHeartBrokenWidget);
                newEffectWidget.Show();
                _heartBrokenWidgets.Add(newEffectWidget);
            }
        }

        private void AddHeartBrokenWidget(HeartBrokenWidget widget)
        {
            // The Contains check keeps a widget from being listed twice when it hands itself back
            // more than once.
            if (!_heartBrokenWidgets.Contains(widget))
            {
                _heartBrokenWidgets.Add(widget);
            }
        }

        private void GameOver()
        {
            // Guards against sending the game-over notification more than once.
            if (_isGameOver)
            {
                return;
            }

            _isGameOver = true;
            AppCore.Facade.SendNotification("unittestingmagicpotioncmds_game_over_by_hp_over", new object[] { true });
        }
    }
}
