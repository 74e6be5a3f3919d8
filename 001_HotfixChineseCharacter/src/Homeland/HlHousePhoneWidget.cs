/*
 * Handles a phone piece of furniture that, once unlocked, plays a feedback animation, effect,
 * sound and subtitle on each click. InitFurniture looks up the animator, collider and effect
 * before awaiting the base setup. A locked phone only grows slightly on press. After an unlocked
 * click, one stored DOTween sequence turns the collider back on 1.3 s later. A new click replaces
 * that sequence and disposal kills it.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHousePhoneWidget : HlHouseFurnitureBaseWidget
    {
        private Animator _animator;
        private BoxCollider _boxCollider;
        /// <summary>
        /// Only the latest cooldown sequence is kept, so it can be killed on the next click or on
        /// dispose.
        /// </summary>
        private Tween _playAnimTween;
        private GameObject _phoneEffect;

        protected HlHousePhoneWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            SetInteractiveState(gameObject);
            SetIsCanClick(true);
            _animator = BaseView.FindObject("汉字@手机_NOani_0", transform).GetComponent<Animator>();
            _boxCollider = transform.GetComponent<BoxCollider>();
            _phoneEffect = BaseView.FindObject("汉字@手机_NOani_0/手机_1/手机_2/手机反馈特效", transform);
            var state = await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
        }


        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveInteractiveState(gameObject);
            _playAnimTween?.Kill();
        }

        /// <summary>
        /// Shows the phone model after the base normal state, unless the widget was disposed during
        /// the await.
        /// </summary>
        public override async UniTask SetNormalState()
        {
            var state=await base.SetNormalState().SuppressCancellationThrow();
            if (IsDisposed) return;
            BaseView.FindObject("汉字@手机_NOani_0", transform).SetActive(true);
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            // Only a locked phone scales on press; an unlocked one gets its feedback from the
            // animation on release.
            if (_isLock)
            {
                transform.DOKill();
                transform.DOScale(_oriScale * 1.2f, 0.125f).SetEase(Ease.Linear).SetLink(gameObject);
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!opb) return;
            base.ClickUp(data);
            if (CheckIsIgnoreClick(data.position)) return;

            // Locked clicks end here after base.ClickUp with no further effect.
            if (!_isLock)
            {
                HouseProxy.SendInteractive(toolName);
                Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01059.ogg");
                EffectManager.HideHolders("手机反馈特效", _phoneEffect);
                EffectManager.ShowHolders("手机反馈特效", _phoneEffect);
                // Turning the Animator off and on, then playing layer 0 at normalized time 0,
                // restarts the feedback clip from its start on every click.
                _animator.enabled = false;
                _animator.enabled = true;
                _animator.Play("手机_精灵之家_反馈", 0, 0.0f);
                // The collider stays off for 1.3 s. Killing the previous sequence first leaves
                // only one pending re-enable, and SetLink ties the sequence to the GameObject.
                _boxCollider.enabled = false;
                _playAnimTween?.Kill();
                var animTween = DOTween.Sequence();
                animTween.AppendInterval(1.3f).AppendCallback(() =>
                {
                    _boxCollider.enabled = true;
                }).SetLink(gameObject);
                _playAnimTween = animTween;
                // The subtitle sits at (-0.2, 0.6, 0) from the phone, passed without the extra
                // arguments the candle uses.
                AppCore.Facade.SendNotification("homelandspritehousecmds_show_subtitle", toolName, transform.position + new Vector3(-0.2f, 0.6f, 0));
                ReadToolName();
            }
        }
        
        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position + Vector3.down * 0.5f, 2f);

            // Starts the new effect 0.5 below the phone, sets the new state 0.1 s later, and
            // returns a fixed 0.6.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { SetNewState(); }, 0.1f, true);
            return 0.6f;
        }

    }
}
