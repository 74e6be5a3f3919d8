/*
 * Plays a boss reveal sequence: it preloads two sound clips, activates the widget, then runs the
 * appear, display and disappear effects on timed delays while showing and hiding the boss's first
 * child object. InitFinder caches the boss object and its three effect children, and Show reads
 * all of them, so InitFinder must run before Show. The callback fires as the disappear effect
 * starts, and Show completes about 0.84 seconds later.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class DisplayBossBenWidget : DisplayBossBaseWidget
    {
        /// <summary>
        /// Effect objects found under Boss_Object in InitFinder; Show passes each one to
        /// EffectManager together with the holder name that matches it.
        /// </summary>
        GameObject _bigBearAppearEffect;
        GameObject _bigBearDisappearEffect;
        GameObject _bigBearDisplayEffect;
        public GameObject Boss_Object { get; private set; }
        protected DisplayBossBenWidget(Transform trans) : base(trans)
        {
            
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Boss_Object = transform.Find("汉字@新笨笨大魔王_NOani_0").gameObject;
            _bigBearAppearEffect = BaseView.FindObject("BigBearAppearEffect", Boss_Object.transform);
            _bigBearDisappearEffect = BaseView.FindObject("BigBearDisappearEffect", Boss_Object.transform);
            _bigBearDisplayEffect = BaseView.FindObject("BigBearDisplayEffect", Boss_Object.transform);
        }
        /// <summary>
        /// After each timed delay an IsDisposed check makes a widget disposed during the wait
        /// return instead of going on to toggle effects and objects.
        /// </summary>
        public override async UniTask Show(Action callback)
        {
            await UniTask.WhenAll(AppCore.Res.LoadAsync<AudioClip>("storymapboss.seg/audio/sound/sfxcgdt01019.ogg", Token).AsUniTask(),
                 AppCore.Res.LoadAsync<AudioClip>("storymapboss.seg/audio/sound/sfxcgdt01020.ogg", Token).AsUniTask()).SuppressCancellationThrow();
            gameObject.SetActive(true);
            // The boss's first child stays hidden through the appear effect and is shown only
            // after the voice line has finished playing.
            Boss_Object.transform.GetChild(0).gameObject.SetActive(false);
            EffectManager.ShowHolders("BigBearAppearEffect", _bigBearAppearEffect);
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01019.ogg");
            await UniTask.Delay(TimeSpan.FromSeconds(0.73f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            EffectManager.ShowHolders("BigBearDisplayEffect", _bigBearDisplayEffect);
            await Audio.Voice.PlayAsync("storymapboss.seg/audio/voice/vdt00034.ogg", Token);
            Boss_Object.transform.GetChild(0).gameObject.SetActive(true);
            await UniTask.Delay(TimeSpan.FromSeconds(5.63f), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
                return;
            EffectManager.HideHolders("BigBearDisplayEffect", _bigBearDisplayEffect);
            EffectManager.ShowHolders("BigBearDisappearEffect", _bigBearDisappearEffect);
            Boss_Object.transform.GetChild(0).gameObject.SetActive(false);
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01020.ogg");
            // The callback runs before the final 0.84 s wait, so the caller is notified while the
            // disappear effect and sound are still playing.
            callback?.Invoke();
            await UniTask.Delay(TimeSpan.FromSeconds(0.84f), cancellationToken: Token).SuppressCancellationThrow();
        }
    }
}
