/*
 * Shows one question bar whose word audio is read aloud in a repeating guide. InitQuestionBar
 * stores the word used to look up the pronunciation, displays a separate question text, then
 * starts FirstReadQuestion. FirstReadQuestion loads the word's clip through the tower proxy the
 * first time only, then registers LoopShowGuide on the current scene's coroutine runner. While
 * _isInLoop stays set, the loop plays a fixed prompt voice, then the word clip, waits the loop
 * interval and calls CheckIsForceChangeQuestionGuide.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland {
    public class HlTowerTYBZBarWidget : HlTowerQuestionBarBaseWidget {
        private string _wordStr;
        
        //题目
        private TMP_Text _showText;
        
        /// <summary>
        /// str needs at least two entries: the first is the lookup word and the second is the
        /// displayed text. A shorter array throws IndexOutOfRangeException.
        /// </summary>
        public override void InitQuestionBar(string[] str) {
            base.InitQuestionBar(str);
            _wordStr = str[0];
            _showText.text = str[1];
            
            FirstReadQuestion();
        }
        
        public override async void FirstReadQuestion() {
            base.FirstReadQuestion();
            if (_currentClip == null) {
                // SuppressCancellationThrow turns a cancelled load into a result instead of an
                // exception, so cancellation leaves _currentClip null.
                _currentClip = (await _towerProxy.LoadWordAudioFormPronunciation(_wordStr).SuppressCancellationThrow()).Result;
                // The await can finish after the widget is gone, so return here before a coroutine
                // is scheduled on a disposed widget.
                if (IsDisposed) {
                    return;
                }
            }
            // A missing clip is only logged, and the loop still runs, playing just the prompt.
            if (_currentClip == null) {
                XPI.Log.Info("未找到目标读音：" + _wordStr, Color.red);
            }
            // _currentClip is kept once loaded, so later calls reuse it instead of loading the audio
            // again.
            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0f));
        }
        
        protected override IEnumerator LoopShowGuide(float delayTime) {
            yield return Coro.Wait(delayTime);
            while (_isInLoop) {
                //播放说一说
                _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00016.ogg", false);
                // Each wait lasts as long as the voice just played, so the prompt and the clip
                // never overlap.
                yield return Coro.Wait(_currentInfo.Length);
                //播放讲解
                if (_currentClip != null) {
                    _currentInfo = Audio.Voice.Play(_currentClip.name, _currentClip);
                    yield return Coro.Wait(_currentInfo.Length);
                }
                //循环时间
                yield return Coro.Wait(_loopIntervalTime);
                CheckIsForceChangeQuestionGuide();
            }
        }

        #region 通用
        protected HlTowerTYBZBarWidget(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            _showText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
        #endregion
    }

}
