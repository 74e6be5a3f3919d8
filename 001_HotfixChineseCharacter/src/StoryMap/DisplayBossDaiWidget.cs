/*
 * Plays a boss reveal: it loads two effect prefabs and two sound clips together, then plays both
 * effect holders with an intro sound, waits for a voice line, shows the boss for 6.66 seconds and
 * hides it again. InitFinder must run first, because Show reads GlowEffectHolder and Boss_Object.
 * Cancellation is detected from the value that SuppressCancellationThrow returns, and OnDispose
 * hides both holders by name.
 */
using System;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class DisplayBossDaiWidget : DisplayBossBaseWidget
    {
        public EffectHolder GlowEffectHolder { get; private set; }
        public UnityEngine.GameObject Boss_Object { get; private set; }
        protected DisplayBossDaiWidget(UnityEngine.Transform trans) : base(trans)
        {

        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The glow holder sits under the boss object. Show loads its Address and then plays it
            // by name under this widget's gameObject.
            GlowEffectHolder = transform.Find("汉字@呆呆大魔王_NOani_0/挂点_1").GetComponent<EffectHolder>();
            Boss_Object = transform.Find("汉字@呆呆大魔王_NOani_0").gameObject;
        }
        public override async UniTask Show(Action callback)
        {
            UniTask t1 = AppCore.Res.LoadAsync<UnityEngine.GameObject>(Self_EffectHolder.Address, Token).AsUniTask();
            UniTask t2 = AppCore.Res.LoadAsync<UnityEngine.GameObject>(GlowEffectHolder.Address, Token).AsUniTask();

            UniTask a1 = AppCore.Res.LoadAsync<UnityEngine.AudioClip>("storymapboss.seg/audio/sound/sfxcgdt01019.ogg", Token).AsUniTask();
            UniTask a2 = AppCore.Res.LoadAsync<UnityEngine.AudioClip>("storymapboss.seg/audio/sound/sfxcgdt01020.ogg", Token).AsUniTask();
            // Effect prefabs and both sounds load in parallel; a cancelled load ends the sequence
            // here.
            if (await UniTask.WhenAll(t1, t2, a1, a2).SuppressCancellationThrow())
            {
                return;
            }

            gameObject.SetActive(true);
            // The boss starts hidden, so it appears only after the voice line and a further 0.6 s
            // pause.
            Boss_Object.SetActive(false);
            EffectManager.PlayHolders(Self_EffectHolder.name, gameObject);
            EffectManager.PlayHolders(GlowEffectHolder.name, gameObject);
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01019.ogg");
            await Audio.Voice.PlayAsync("storymapboss.seg/audio/voice/vdt00016.ogg", Token);
            // A true result means the token was cancelled, so Show returns without hiding the
            // boss, playing the exit sound or invoking the callback.
            if (await UniTask.Delay(TimeSpan.FromSeconds(0.6f), cancellationToken: Token).SuppressCancellationThrow())
            {
                return;
            }

            Boss_Object.SetActive(true);
            if (await UniTask.Delay(TimeSpan.FromSeconds(6.66f), cancellationToken: Token).SuppressCancellationThrow())
            {
                return;
            }
            // These steps are skipped when the loads or a delay above were cancelled.
            Boss_Object.SetActive(false);
            Sound.Play("storymapboss.seg/audio/sound/sfxcgdt01020.ogg");
            // The callback fires together with the exit sound, one second before Show completes.
            callback?.Invoke();
            await UniTask.Delay(TimeSpan.FromSeconds(1), cancellationToken: Token).SuppressCancellationThrow();
        }
        /// <summary>
        /// Hides both holders by name, whether or not Show reached its end.
        /// </summary>
        protected override void OnDispose()
        {
            EffectManager.HideHolders(Self_EffectHolder.name);
            EffectManager.HideHolders(GlowEffectHolder.name);
        }
    }
}
