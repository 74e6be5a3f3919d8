/*
 * Drops a boss onto the map. It loads a landing sound and the show effect, places the widget seven
 * units up and stretched vertically, tweens it down over 0.5 s, then plays the sound and the
 * effect and springs the scale back to one. ShowEffectHolder is the first child's EffectHolder,
 * set in InitFinder, and BossFromSky needs it for loading.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapBossBaseWidget : BaseWidget
    {
        public EffectHolder ShowEffectHolder { get; private set; }
        protected StoryMapBossBaseWidget(Transform trans) : base(trans)
        {
        }
        protected override void InitFinder()
        {
            ShowEffectHolder = transform.GetChild(0).GetComponent<EffectHolder>();
        }
        public async UniTask BossFromSky()
        {
            var t1 = AppCore.Res.LoadAsync<UnityEngine.AudioClip>("storymapboss.seg/audio/sound/sfxcgdt01001.ogg", Token);
            var t2 = AppCore.Res.LoadAsync<UnityEngine.GameObject>(ShowEffectHolder.Address, Token);
            await t1;
            if (IsDisposed)
                return;
            await t2;
            if (IsDisposed)
                return;
            // The widget starts at y = 7, z = -4 with a y scale of 1.4. The 0.5 s InQuart move to
            // y = 0 makes the fall speed up until landing.
            transform.localPosition = new UnityEngine.Vector3(0, 7, -4f);
            transform.localScale = new UnityEngine.Vector3(1, 1.4f, 1);
            gameObject.SetActive(true);
            // SetLink ties the tween to the gameObject, so DOTween kills it when that object is
            // destroyed.
            transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InQuart).SetLink(gameObject);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            // Plays 0.2 s into the 0.5 s fall, using the clip that t1 has already loaded.
            Audio.Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01001.ogg", t1.Result.Result);
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            EffectManager.PlayHolders(ShowEffectHolder.name, gameObject);
            // At 0.5 s, when the fall ends, the y scale goes from 1.4 to 1 with OutElastic, which
            // gives a bounce on impact.
            transform.DOScale(1, 0.3f).SetEase(Ease.OutElastic).SetLink(gameObject);
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f), cancellationToken: Token).SuppressCancellationThrow();

        }
    }
}
