/*
 * Fill-in-the-blank bar: shows a word group with one character replaced by "（）" and places that
 * character's pinyin above the gap. InitQuestionBar builds the display text and positions the
 * pinyin, then calls FirstReadQuestion. FirstReadQuestion loads the term audio once and, only if a
 * clip exists, schedules LoopShowGuide, which repeats the clip with an interval while _isInLoop is
 * set. SetRightState reveals the full group.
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
    public class HlTowerTYZCBarWidget : HlTowerQuestionBarBaseWidget {
        private string _currentWordGroup;
        private string _targetWord;
        private string _targetPinYin;
        
        //题目
        private TMP_Text _pinYinText;
        private RectTransform _pinyinRect;
        private TMP_Text _wordText;
        private RectTransform _wordRect;
        
        /// <summary>
        /// str holds the word group, the target character and its pinyin, in that order.
        /// </summary>
        public override void InitQuestionBar(string[] str) {
            base.InitQuestionBar(str);
            _currentWordGroup = str[0];
            _targetWord = str[1];
            _targetPinYin = str[2];
            
            int currentTargetIndex = 0;
            Vector2 pinyinPos = _pinyinRect.anchoredPosition;
            string showWord = "";
            string showPinYin = "";
            // Set after the first match, so only the first occurrence of the target is blanked and
            // any later repeats are copied as-is.
            bool inFrontWordGroup = false;
            for (int i = 0; i < _currentWordGroup.Length; i++) {
                // Each character of the group is compared as a one-character string, so a target
                // longer than one character never matches. If nothing matches, currentTargetIndex
                // stays 0 and showPinYin stays empty.
                if (_currentWordGroup[i].ToString() == _targetWord && !inFrontWordGroup) {
                    currentTargetIndex = i;
                    showWord += "（）";
                    showPinYin = _targetPinYin;
                    inFrontWordGroup = true;
                    continue;
                }
                showWord += _currentWordGroup[i].ToString();
            }

            // Picks the pinyin x offset for the blank's slot. Trace: group "ABC" with target "B"
            // gives showWord "A（）C" and index 1, so x = 0. In a two-character group, index 0 gives
            // -45 and any other index gives 50.
            if (_currentWordGroup.Length == 2) {
                if (currentTargetIndex == 0) {
                    pinyinPos.x = -45;
                } else {
                    pinyinPos.x = 50;
                }
            } else if (_currentWordGroup.Length == 3) {
                if (currentTargetIndex == 0) {
                    pinyinPos.x = -100;
                } else if (currentTargetIndex == 1) {
                    pinyinPos.x = 0;
                }else {
                    pinyinPos.x = 100;
                }
            } else {
                // Groups of any other length only log, and the pinyin keeps its current x.
                XPI.Log.Error("词组大于三个字 没有配置");
            }
            _wordText.text = showWord;
            _pinYinText.text = showPinYin;
            _wordText.gameObject.SetActive(true);
            _pinyinRect.anchoredPosition = pinyinPos;
            _pinYinText.gameObject.SetActive(true);
            FirstReadQuestion();
        }
        
        public override async void FirstReadQuestion() {
            base.FirstReadQuestion();
            if (_currentClip == null) {
                _currentClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(
                    _targetWord, _currentWordGroup, true).SuppressCancellationThrow()).Result;
                if (IsDisposed) {
                    return;
                }
            }
            // Unlike the other bars, a missing clip returns here, so no guide loop starts at all.
            if (_currentClip == null) {
                XPI.Log.Info($"未找到目标读音：{_targetWord}   {_currentWordGroup}", Color.red);
                return;
            }
            _questionCor = SGlobal.CurrentScene?.Coroutine.Add(_refSObject, LoopShowGuide(0f));
        }
        
        /// <summary>
        /// This loop plays only the term clip, with no prompt voice before it.
        /// </summary>
        protected override IEnumerator LoopShowGuide(float delayTime) {
            yield return Coro.Wait(delayTime);
            while (_isInLoop) {
                if (_currentClip != null) {
                    _currentInfo = Audio.Voice.Play(_currentClip.name, _currentClip);
                    yield return Coro.Wait(_currentInfo.Length);
                }
                yield return Coro.Wait(_loopIntervalTime);
                CheckIsForceChangeQuestionGuide();
            
            }
        }

        public override void SetRightState() {
            base.SetRightState();
            // Replaces the "（）" text with the complete word group once the answer is right.
            _wordText.text = _currentWordGroup;
        }

        #region 通用
        protected HlTowerTYZCBarWidget(Transform transform) : base(transform) { }
        protected override void InitFinder() {
            base.InitFinder();
            _pinYinText = transform.GetChild(0).GetComponent<TMP_Text>();
            // The pinyin text must be child 0 and the word text child 1.
            _pinyinRect = _pinYinText.GetComponent<RectTransform>();
            _wordText = transform.GetChild(1).GetComponent<TMP_Text>();
            _wordRect = _wordText.GetComponent<RectTransform>();
        }
        #endregion
    }
}
