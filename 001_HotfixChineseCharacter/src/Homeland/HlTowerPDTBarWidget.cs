/*
 * Question bar that shows a word with its pinyin and loops a spoken guide. InitFinder finds the
 * word and pinyin texts by child index. InitQuestionBar fills them, keeps the third string for
 * pronunciation and calls FirstReadQuestion. FirstReadQuestion loads that string's clip once and
 * starts LoopShowGuide. Each guide cycle plays a prompt, the clip when one exists, a second prompt
 * and the loop interval.
 */
namespace Hotfix.ChineseCharacter.Homeland
{
    using System;
    using System.Collections;
    using ILRuntime.Redstone;
    using App;
    using XPI;
    using UnityEngine;
    using TMPro;
    using Cysharp.Threading.Tasks;

    /// <summary>
    /// 拼读看看
    /// </summary>
    public class HlTowerPDTBarWidget : HlTowerQuestionBarBaseWidget
    {
        private string _specialStr;
            
        /// <summary>
        /// Child 0 holds the word and child 1 the pinyin; InitFinder must run before
        /// InitQuestionBar.
        /// </summary>
        private TMP_Text _wordText;
        private TMP_Text _pinyinText;

        protected HlTowerPDTBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _wordText = transform.GetChild(0).GetComponent<TMP_Text>();
            _pinyinText = transform.GetChild(1).GetComponent<TMP_Text>();
        }

        /// <summary>
        /// str needs at least three entries: [0] is shown as the word, [1] as pinyin, and [2] is
        /// only used to load a pronunciation.
        /// </summary>
        public override void InitQuestionBar(string[] str)
        {
            base.InitQuestionBar(str);

            _wordText.text = str[0];
            _pinyinText.text = str[1];
            _specialStr = str[2];
            // Moves the bar down by 20 units from its parent's origin on every call.
            transform.localPosition = Vector3.up * -20;
            _pinyinText.gameObject.SetActive(true);

            FirstReadQuestion();
        }

        #region 开始音频引导

        /// <summary>
        /// The clip is loaded only while _currentClip is null, so later calls reuse it. If the
        /// widget is disposed during the load, it returns before starting the coroutine. A clip
        /// that still cannot be found is only logged, and the guide runs without it.
        /// </summary>
        public override async void FirstReadQuestion()
        {
            base.FirstReadQuestion();
            
            if (_currentClip == null)
            {
                _currentClip = (await _towerProxy.LoadWordAudioFormPronunciation(_specialStr).SuppressCancellationThrow()).Item2;

                if (IsDisposed) return;
            }
            
            if (_currentClip == null)
            {
                XPI.Log.Info("未找到目标读音：" + _specialStr, Color.red);
            }
            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0));
        }
        
        /// <summary>
        /// delayTime is waited once, before the first cycle; FirstReadQuestion passes 0.
        /// </summary>
        protected override IEnumerator LoopShowGuide(float delayTime)
        {
            yield return Coro.Wait(delayTime);
            while (_isInLoop)
            {
                _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00017.ogg");
                // 等待音频播放完成
                yield return Coro.Wait(_currentInfo.Length);

                if (_currentClip != null)
                {
                    _currentInfo = Audio.Voice.Play(_currentClip.name, _currentClip);
                    // 等待音频播放完成
                    yield return Coro.Wait(_currentInfo.Length);
                }

                _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00018.ogg");
                // 等待音频播放完成
                yield return Coro.Wait(_currentInfo.Length);

                // 设置一个等待循环的时间
                yield return Coro.Wait(_loopIntervalTime);

                // 中断当前引导并重新开始时，刷新引导
                CheckIsForceChangeQuestionGuide();
            }
        }
        #endregion
    }
}
