/*
 * Shows the target word as text and guides the player by voice to find it among the options.
 * FirstReadQuestion loads the word's audio, looked up by the displayed text, into _currentClip and
 * starts LoopShowGuide on the scene's coroutine runner. Each pass plays a fixed prompt, then the
 * word clip if one was found, then waits _loopIntervalTime before the force-change check.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerZTDYBarWidget : HlTowerQuestionBarBaseWidget
    {
        private TMP_Text _wordText;
        public override void InitQuestionBar(string[] str)
        {
            base.InitQuestionBar(str);
            // The audio lookup below uses this text, so str[0] is the word both shown and spoken.
            _wordText.text = str[0];
            FirstReadQuestion();
        }

        public override async void FirstReadQuestion()
        {
            base.FirstReadQuestion();
            if (_currentClip == null)
            {
                (bool result, var clip) = await _towerProxy.LoadWordAudioFormPronunciation(_wordText.text).SuppressCancellationThrow();
                _currentClip = clip;
            }

            // This check sits outside the load branch, so it also runs on the cached path, and a
            // widget disposed during the await never starts the loop.
            if (IsDisposed == true) return;
            if (_currentClip == null)
            {
                Log.Info("未找到目标读音：" + _wordText.text, Color.red);
            }

            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0f));
        }

        protected override IEnumerator LoopShowGuide(float delayTime)
        {
            yield return Coro.Wait(delayTime);
            while (_isInLoop)
            {
                //引导指导词
                _currentInfo = Audio.Voice.Play(
                    "homelandchallengetower.seg/audio/voice/vjld00021.ogg");
                yield return Coro.Wait(_currentInfo.Length);
                 //引导需要找得字音频
                if (_currentClip != null)
                {
                    _currentInfo = Audio.Voice.Play(_currentClip.name,_currentClip);
                    yield return Coro.Wait(_currentInfo.Length);
                }
                yield return Coro.Wait(_loopIntervalTime);
                CheckIsForceChangeQuestionGuide();
            }
        }

        /// <summary>
        /// Only replays the word clip, when one is loaded; no base behaviour runs here.
        /// </summary>
        public override void SetRightState()
        {
            //播放目标音频
            if(_currentClip!=null)
                Audio.Voice.Play(_currentClip.name,_currentClip);
        }

        protected HlTowerZTDYBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _wordText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
    }
}
