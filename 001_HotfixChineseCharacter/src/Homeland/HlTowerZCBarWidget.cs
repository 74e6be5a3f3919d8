/*
 * Shows a question bar for a word taken from the first question string and loops a fixed voice
 * prompt while the question is open. FirstReadQuestion loads the word's audio once into _wordClip
 * and logs when none is found. It then starts LoopShowGuide on the current scene's coroutine
 * runner.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{ 
    public class HlTowerZCBarWidget : HlTowerQuestionBarBaseWidget
    {
        private string _word;
        private AudioClip _wordClip;
        private TMP_Text _wordText;

        public override void InitQuestionBar(string[] str)
        {
            base.InitQuestionBar(str);
            _word = str[0];
            FirstReadQuestion();
        }

        public override async void FirstReadQuestion()
        {
            base.FirstReadQuestion();
            if (_wordClip == null)
            {
                (bool result, var clip) = await _towerProxy.LoadWordAudioFormPronunciation(_word).SuppressCancellationThrow();
                _wordClip = clip;
                // The widget may be disposed during the await, so the loop is not started in that
                // case.
                if (IsDisposed == true) return;
            }

            if (_wordClip == null)
            {
                Log.Info("未找到目标读音：" + _word, Color.red);
            }

            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0f));
        }

        protected override IEnumerator LoopShowGuide(float delayTime)
        {
            yield return Coro.Wait(delayTime);
            while (_isInLoop)
            {
                _currentInfo = Audio.Voice.Play(
                    "homelandchallengetower.seg/audio/voice/vjld00281.ogg");
                // The prompt length and _loopIntervalTime are waited as one sum. For example, a 2
                // s clip and a 3 s interval give 5 s before the force-change check.
                yield return Coro.Wait(_currentInfo.Length + _loopIntervalTime);
                CheckIsForceChangeQuestionGuide();
            }
        }

        protected HlTowerZCBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
