/*
 * Question bar that reads a word within a word group aloud and can show pinyin. InitQuestionBar
 * stores the target word and the group, clears the display text, then starts FirstReadQuestion.
 * FirstReadQuestion loads the term audio from HomelandProxy once, then schedules LoopShowGuide.
 * While _isInLoop is set, the loop plays a fixed prompt voice, then the term clip, waits the
 * interval and checks for a forced guide change. SetPintYin fills the cleared text afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland {
    public class HlTowerTYXCBarWidget : HlTowerQuestionBarBaseWidget {
        private string _targetWord;
        private string _currentWordGroup;
        
        //题目
        private TMP_Text _wordText;
        
        public override void InitQuestionBar(string[] str) {
            base.InitQuestionBar(str);
            _targetWord = str[0];
            _currentWordGroup = str[1];
            // Cleared so SetPintYin builds the text from empty for each new question.
            _wordText.text = "";
            FirstReadQuestion();
        }
        
        public override async void FirstReadQuestion() {
            base.FirstReadQuestion();
            if (_currentClip == null) {
                // The third argument is false here, while the TYZC bar passes true for the same
                // call.
                _currentClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(
                    _targetWord, _currentWordGroup, false).SuppressCancellationThrow()).Result;
                // Stops if the widget was disposed while the audio was loading.
                if (IsDisposed) {
                    return;
                }
            }
            if (_currentClip == null) {
                XPI.Log.Info($"未找到目标读音：{_targetWord}   {_currentWordGroup}", Color.red);
            }
            // Runs even without a clip, so only the prompt voice loops.
            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0f));
        }
        
        protected override IEnumerator LoopShowGuide(float delayTime) {
            yield return Coro.Wait(delayTime);
            while (_isInLoop) {
                //播放说一说
                _currentInfo = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00277.ogg", false);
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
        
        /// <summary>
        /// Each entry is appended after a space. For example, {"ni","hao"} on cleared text gives "
        /// ni hao", with a leading space. A second call appends again instead of replacing.
        /// </summary>
        public void SetPintYin(string[] pinyin) {
            for (int i = 0; i < pinyin.Length; i++) {
                _wordText.text += " " + pinyin[i];
            }
        }

        #region 通用
        protected HlTowerTYXCBarWidget(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            _wordText = transform.GetChild(0).GetComponent<TMP_Text>();
        }
        #endregion
    }

}
