/*
 * Hosts the free-write widget and drives two sequences around it: placing a new word to trace, and
 * playing a completion effect that flies to a screen point. CreateWord preloads the word and sends
 * an appear notification. It then waits for a sound and 0.2 seconds, builds the word with the pen
 * data and sends a finish notification, stopping after any await if the widget was disposed.
 * PlayCompleteEffect is a coroutine the caller must run. It converts the point and steps through
 * three effects over about 2.7 seconds.
 */
using System;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class WritePanelWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/writepanel.prefab";

        public FreeWriteWordSystemWidget freeWriteSystem;

        public GameObject wordFinishEffect;
        public GameObject wordTailEffect;
        public GameObject wordEndEffect;

        protected override void Initialize()
        {
            var freeWriteTran = transform.Find("自由写字");
            freeWriteSystem = AddWidget<FreeWriteWordSystemWidget>(freeWriteTran);            
        }

        public IEnumerator PlayCompleteEffect(Vector3 pos, bool isSuccess)
        {
            freeWriteSystem.guideFinger.localScale = Vector3.zero;
            // pos arrives as a screen point. It is turned into a world point with the UI camera
            // and flattened to z = 0.
            pos = AppCore.UI.uiCamera.ScreenToWorldPoint(pos);
            pos.z = 0;
            yield return PlayEffect(pos);
        }


        IEnumerator PlayEffect(Vector3 target)
        {
            // The tail effect gets moved along a curve, so its start position is saved here and
            // put back at the end for the next run.
            var origin = wordTailEffect.transform.position;

            App.Main.EffectManager.PlayHolders(wordFinishEffect.name, wordFinishEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01064.ogg", Token);
            yield return Coro.Wait(0.7f);
            App.Main.EffectManager.PlayHolders(wordTailEffect.name, wordTailEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01065.ogg", Token);
            CurveMover.Move(wordTailEffect, target, Vector3.up, 0.5f);
            yield return Coro.Wait(0.5f);
            // Sent once the tail has had its 0.5 seconds to reach the target, and before the end
            // effect plays there.
            AppCore.Facade.SendNotification("spritetraincommoncmds_write_complete_effect_end");

            App.Main.EffectManager.HideHolders(wordTailEffect.name, wordTailEffect);
            wordEndEffect.transform.position = target;
            App.Main.EffectManager.PlayHolders(wordEndEffect.name, wordEndEffect);
            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01066.ogg", Token);
            yield return Coro.Wait(1.5f);
            App.Main.EffectManager.HideHolders(wordFinishEffect.name, wordFinishEffect);
            App.Main.EffectManager.HideHolders(wordEndEffect.name, wordEndEffect);

            wordTailEffect.transform.position = origin;
        }
        

        public async void CreateWord(string word, PenData penData)
        {
            // Cancellation becomes a result instead of an exception, so the IsDisposed check that
            // follows is what ends the method.
            await freeWriteSystem.PreLoadWord(word).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("spritetraincommoncmds_play_word_appear_effect");
            await Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01060.ogg", Token);
            if (IsDisposed)
            {
                return;
            }
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f)).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            freeWriteSystem.CreatWord(penData);
            AppCore.Facade.SendNotification("spritetraincommoncmds_finish_create_word");
        }

        protected WritePanelWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            wordFinishEffect = BaseView.FindObject("书写完成特效", transform);
            wordTailEffect = BaseView.FindObject("通用UI光球拖尾01", transform);
            wordEndEffect = BaseView.FindObject("通用UI光球拖尾反馈01", transform);
        }
    }
}
