/*
 * Loads the content and audio for each question type and opens its box. Each loader sets
 * _currentBox and _showBoxImage, fills text or images from the proxies, awaits the clips it needs,
 * checks Destroyed after the awaits, and for the voice types points _currentSpeakerObjs at that
 * box's speaker waves. It then scales the box to one over 0.5 s; on completion it enables taps,
 * runs PlayerCheck for the type so feedback plays once without a tap, and invokes the caller's
 * callback. ShowBox does not await any loader, so that callback is its only completion signal.
 */
#region

using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using App.Main;
using Random = UnityEngine.Random;

#endregion

namespace Hotfix.ChineseCharacter.UnitTesting
{
    //载入逻辑
    public partial class UI_Wnd_SkewerImagineBoxMediator : ViewMediator
    {
        #region 听字辩音

        private async void ShowCharacterBox(Action callback)
        {
            _currentBox = _characterBox;
            _showBoxImage = _currentBox.Find("背景/背景图").GetComponent<Image>();
            _listenText.text = _proxy.GetCurrentWordPinYin(_proxy.GetCurrentWord());
            // SuppressCancellationThrow turns a cancelled load into a (cancelled, result) tuple
            // instead of an exception. Item2 is then the default, so the clips may be null and
            // ClickPlayVoice falls back to 0.5 s.
            var audioTuple = await _resourceUtilityProxy
                .LoadWordAudio(_proxy.GetCurrentWord())
                .SuppressCancellationThrow();
            // Both clip fields are assigned before the Destroyed check, so they are set even when
            // the loader exits early.
            _characterAudioClip = _currentAudioClip = audioTuple.Item2;
            if (Destroyed)
                return;
            // Feedback for this box blinks the speaker objects Init collected from the 喇叭 node.
            _currentSpeakerObjs = _characterSpeakerObjs;
            _characterBox
                .DOScale(Vector3.one, 0.5f)
                .OnComplete(() =>
                {
                    _showBoxImage.raycastTarget = true;
                    PlayerCheck(AnswerQuestionType.听音辨字);
                    callback?.Invoke();
                })
                .SetLink(_characterBox.gameObject);
        }

        #endregion

        #region 听音组词

        /// <summary>
        /// Picks a term for the 听音组词 box, preferring one of at most two characters. A random entry
        /// is taken; if it is longer than two, the list copy is passed to OutOfOrder and the first
        /// entry of length two or less is returned, else the last entry in that order. Example: for
        /// {"大人", "大家伙"} with "大家伙" drawn, the scan returns "大人". terms must be non-empty:
        /// Random.Range(0, 0) gives 0 and index 0 of an empty list throws.
        /// </summary>
        private string GetTerm(string[] terms)
        {
            var termList = new List<string>(terms);
            var term = termList[Random.Range(0, termList.Count)];
            if (term.Length > 2)
            {
                termList.OutOfOrder();
                for (var i = 0; i < termList.Count; i++)
                {
                    term = termList[i];
                    if (term.Length <= 2)
                        return term;
                }
            }

            return term;
        }

        private async void ShowTermVoiceBox(Action callback)
        {
            _currentBox = _termBox;
            _showBoxImage = _currentBox.Find("背景/背景图").GetComponent<Image>();
            var word = _proxy.GetCurrentWord();
            var terms = _proxy.GetCurrentWordData(word).Terms;
            var term = GetTerm(terms);
            _currentTerm = term;
            var pinYins = _proxy.GetTermPinyins(word, term);
            // index is where the current word sits in the term, and pinYins is read at that same
            // position. The word must occur in the term, since IndexOf returns -1 otherwise and
            // the lookup throws.
            var index = term.IndexOf(word);
            var pinYin = pinYins[index];
            var tuple = _proxy.GetFontColor();
            var colorValue = tuple.Item1;
            var fontValue = tuple.Item2;
            // The pinyin, wrapped in parentheses with TextMeshPro rich-text color and font tags
            // from GetFontColor, replaces the word in the term. Example: term 大人, word 人, index 1,
            // pinyin rén gives 大( <color=#…><font=…>rén</font></color> ).
            var pinYinStr =
                $"( <color=#{colorValue}><font={fontValue}>{pinYin}</font></color> )";
            var termStr = term;
            termStr = termStr.Remove(index, 1);
            termStr = termStr.Insert(index, pinYinStr);
            _termTmp.text = termStr;
            _currentText = _termTmp;
            // A term longer than two characters gets 40 for pinyin over three letters, else 45; a
            // shorter term gets 45 or 55. Example: 大人 with rén (three letters) gets 55.
            if (term.Length > 2)
            {
                if (pinYin.Length > 3)
                {
                    _termTmp.fontSize = 40;
                }
                else
                {
                    _termTmp.fontSize = 45;
                }
            }
            else
            {
                if (pinYin.Length > 3)
                {
                    _termTmp.fontSize = 45;
                }
                else
                {
                    _termTmp.fontSize = 55;
                }
            }
                

            // Only _currentAudioClip is set here; _characterAudioClip stays null from ShowBox, so
            // PlayCharacterVoice returns 0.5 for this type.
            var audioTuple = await _resourceUtilityProxy
                .LoadWordAudio(word)
                .SuppressCancellationThrow();
            _currentAudioClip = audioTuple.Item2;
            if (Destroyed)
                return;
            _currentSpeakerObjs = _termSpeakerObjs;
            _termBox
                .DOScale(Vector3.one, 0.5f)
                .OnComplete(() =>
                {
                    _showBoxImage.raycastTarget = true;
                    PlayerCheck(AnswerQuestionType.听音组词);
                    callback?.Invoke();
                })
                .SetLink(_termBox.gameObject);
        }

        #endregion

        #region 看图识字

        private async void ShowImageBox(Action callback)
        {
            _currentBox = _imageBox;
            _showBoxImage = _currentBox.Find("背景/背景图").GetComponent<Image>();
            var word = _proxy.GetCurrentWord();
            var rawImage = _rawImage;
            // The hint texture is applied before the Destroyed check; a cancelled load leaves the
            // RawImage texture null.
            var tuple = await _resourceUtilityProxy
                .LoadWordHintTexture(word).SuppressCancellationThrow();
            rawImage.texture = tuple.Item2;
            if (Destroyed)
                return;
            var audioTuple = await _resourceUtilityProxy
                .LoadWordAudio(word)
                .SuppressCancellationThrow();
            _characterAudioClip = _currentAudioClip = audioTuple.Item2;
            if (Destroyed)
                return;
            _imageBox
                .DOScale(Vector3.one, 0.5f)
                .OnComplete(() =>
                {
                    _showBoxImage.raycastTarget = true;
                    ClickPlayVoice();
                    PlayerCheck(AnswerQuestionType.看图识字);
                    callback?.Invoke();
                })
                .SetLink(_imageBox.gameObject);
        }

        #endregion

        #region 看图填词

        private async void ShowLookAndFillBox(Action callBack)
        {
            _currentBox = _lookAndFill;
            _showBoxImage = _currentBox.Find("背景/背景图").GetComponent<Image>();
            var word = _proxy.GetCurrentWord();
            var cellImage = _currentBox.Find("题目/图").GetComponent<Image>();
            var tmp = _currentBox.Find("题目/词组").GetComponent<TextMeshProUGUI>();
            var terms = _proxy.GetCurrentWordData(word).Terms;
            // With two or more terms one of the first two is picked at random, since int
            // Random.Range excludes its max; with one term, index 0. An empty array throws.
            var term = terms[terms.Length >= 2 ? Random.Range(0, 2) : 0];
            _currentTerm = term;
            // Pinyin here comes from TableDataProxy, fetched from the facade by name, rather than
            // from _proxy.
            var pinYins = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetTermPinyins(word, term);
            var index = term.IndexOf(word);
            var pinYin = pinYins[index];
            var tuple = _proxy.GetFontColor();
            var colorValue = tuple.Item1;
            var fontValue = tuple.Item2;
            var pinYinStr =
                $"( <color=#{colorValue}><font={fontValue}>{pinYin}</font></color> )";
            if (term.Length > 2)
            {
                if (pinYin.Length > 3)
                {
                    tmp.fontSize = 40;
                }
                else
                {
                    tmp.fontSize = 45;
                }
            }
            else
            {
                if (pinYin.Length > 3)
                {
                    tmp.fontSize = 45;
                }
                else
                {
                    tmp.fontSize = 55;
                }
            }
                

            term = term.Remove(index, 1);
            term = term.Insert(index, pinYinStr);

            tmp.text = term;
            _currentText = tmp;
            // The clip is the word-in-term audio for _currentTerm, which still holds the plain
            // term after term was rewritten with markup.
            var audioTuple = await _resourceUtilityProxy
                .LoadWordCombineTermAudio(word, _currentTerm)
                .SuppressCancellationThrow();
            _currentAudioClip = audioTuple.Item2;
            if (Destroyed)
                return;
            var cellTuple = await _proxy.GetTermSprite(word, _currentTerm).SuppressCancellationThrow();
            var sprite = cellTuple.Item2;
            if (Destroyed)
                return;
            // Without a sprite the image is made fully transparent, so any sprite left from an
            // earlier question is not seen.
            if (sprite != null)
            {
                cellImage.sprite = sprite;
                cellImage.color = Color.white;
            }
            else
                cellImage.color = Color.clear;

            // The character clip is the same term clip, so PlayCharacterVoice and ClickPlayVoice
            // play the same audio for this type.
            _characterAudioClip = _currentAudioClip;
            _lookAndFill
                .DOScale(Vector3.one, 0.5f)
                .OnComplete(() =>
                {
                    _showBoxImage.raycastTarget = true;
                    PlayerCheck(AnswerQuestionType.看图填词);
                    callBack?.Invoke();
                })
                .SetLink(_lookAndFill.gameObject);
        }

        #endregion

        #region 听音填词

        private async void ShowListenAndFillBox(Action callBack)
        {
            _currentBox = _listenAndFill;
            _showBoxImage = _currentBox.Find("背景/背景图").GetComponent<Image>();
            
            var tmp = _currentBox.Find("题目/词组").GetComponent<TextMeshProUGUI>();
            var word = _proxy.GetCurrentWord();
            var terms = _proxy.GetCurrentWordData(word).Terms;
            var term = terms[terms.Length >= 2 ? Random.Range(0, 2) : 0];
            _currentTerm = term;
            var audioTuple = await _resourceUtilityProxy
                .LoadWordCombineTermAudio(word, _currentTerm)
                .SuppressCancellationThrow();
            _currentAudioClip = audioTuple.Item2;
            // Item1 is the cancellation flag from SuppressCancellationThrow; when it is set the
            // box is not opened and callBack is never invoked.
            var isFail = audioTuple.Item1;
            if (isFail||Destroyed)
                return;
            _characterAudioClip = _currentAudioClip;

            var pinYins = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetTermPinyins(word, term);
            var index = term.IndexOf(word);
            var pinYin = pinYins[index];
            var tuple = _proxy.GetFontColor();
            var colorValue = tuple.Item1;
            var fontValue = tuple.Item2;
            var pinYinStr =
                $"( <color=#{colorValue}><font={fontValue}>{pinYin}</font></color> )";
            
            term = term.Remove(index, 1);
            term = term.Insert(index, pinYinStr);

            tmp.text = term;
            _currentText = tmp;
            if (term.Length > 2)
            {
                if (pinYin.Length > 3)
                {
                    tmp.fontSize = 40;
                }
                else
                {
                    tmp.fontSize = 45;
                }
            }
            else
            {
                if (pinYin.Length > 3)
                {
                    tmp.fontSize = 45;
                }
                else
                {
                    tmp.fontSize = 55;
                }
            }

            // The speaker objects are gathered once from 喇叭 and reused on later questions. Child 0
            // is skipped and children 1 and 2 fill the two slots, so the node must have at most
            // three children.
            if (_listenAndFillSpeakerObjs == null)
            {
                var topRoot = _listenAndFill.transform.Find("喇叭");
                _listenAndFillSpeakerObjs = new GameObject[2];
                for (var i = 1; i < topRoot.childCount; i++)
                    // i-1  是从0到1  i 是从1到2
                    _listenAndFillSpeakerObjs[i - 1] = topRoot.GetChild(i).gameObject;
            }

            _currentSpeakerObjs = _listenAndFillSpeakerObjs;
            _listenAndFill
                .DOScale(Vector3.one, 0.5f)
                .SetLink(_listenAndFill.gameObject)
                .OnComplete(() =>
                {
                    _showBoxImage.raycastTarget = true;
                    PlayerCheck(AnswerQuestionType.听音填词);
                    callBack?.Invoke();
                });
        }

        #endregion

        #region 听音辨字判断

        private async void ShowListenAndJudgeBox(Action callBack)
        {
            _currentBox = _listenAndJudge;
            _showBoxImage = _currentBox.Find("背景/背景图").GetComponent<Image>();
            
            var word = _proxy.GetCurrentWord();
            var text = _currentBox.Find("题目/字").GetComponent<TextMeshProUGUI>();
            text.text = word;
            // _currentAudioClip gets the audio of _readCharacter, set by the
            // set_current_read_character notice, while the word's own clip becomes
            // _characterAudioClip. PlayJudgeAnswerCallBack switches from the first to the second
            // when the two differ.
            var audioTuple = await _resourceUtilityProxy
                .LoadWordAudio(_readCharacter)
                .SuppressCancellationThrow();
            //替换答案语音
            _currentAudioClip = audioTuple.Item2;
            if (Destroyed)
                return;
            var tipsAudioTuple = await _resourceUtilityProxy.LoadWordAudio(word)
                .SuppressCancellationThrow();
            var topRoot = _currentBox.transform.Find("喇叭");
            // A new PlayAudioIconWidget is added on each call and given 喇叭2 and 喇叭3 as its sound
            // waves; PlayTitleVoice and HideBox drive it through _audioIcon.
            _audioIcon = AddWidget<PlayAudioIconWidget>(topRoot);
            var voiceWaveObjs = new GameObject[2];
            voiceWaveObjs[0] = topRoot.transform.Find("喇叭2").gameObject;
            voiceWaveObjs[1] = topRoot.transform.Find("喇叭3").gameObject;
            _audioIcon.SetSoundWaves(voiceWaveObjs);
            if (Destroyed)
                return;
            _characterAudioClip = tipsAudioTuple.Item2;
            _listenAndJudge
                .DOScale(Vector3.one, 0.5f)
                .OnComplete(() =>
                {
                    _showBoxImage.raycastTarget = true;
                    PlayerCheck(AnswerQuestionType.听音辫字判断);
                    callBack?.Invoke();
                })
                .SetLink(_listenAndJudge.gameObject);
        }

        #endregion

        #region 选字填句

        private async UniTaskVoid ShowSentenceVoiceBox(Action callBack)
        {
            AppCore.Facade.SendNotification("segmentunittestingcmds_hide_top_center");
            // The token comes from _tokenRing under this method's name; OnRemoved disposes the
            // ring.
            var token = _tokenRing.GetToken(nameof(ShowSentenceVoiceBox));
            // The notification's handler fills these args: resTask to await, then resSentence,
            // resSentenceAudioClip and resBgLengthOffset, with the sentence laid out in tmp. 35
            // and 60 are passed as the pinyin and character text lengths.
            _loadSentenceVoiceInfoArgs = new LoadSentenceVoiceInfoArgs
            {
                token = token,
                tmp = _view.transform.Find("选字填句").GetComponentInChildren<TextMeshProUGUI>(),
                pinYinTextLength = 35,
                charTextLength = 60
            };
            AppCore.Facade.SendNotification("unittestingbasecmds_load_sentence_voice_info",
                _loadSentenceVoiceInfoArgs);
            await _loadSentenceVoiceInfoArgs.resTask;
            // The laid-out text is kept for TryPlaySentenceStarJump before ShowFinishTerm can
            // overwrite it.
            _originSentenceText = _loadSentenceVoiceInfoArgs.tmp.text;
            var area = _view.transform.Find("选字填句/背景/背景图")
                .GetComponent<RectTransform>();
            // Sets the background to its original width plus the offset returned for the laid-out
            // sentence.
            _sentenceBgWidth ??= area.sizeDelta.x;
            // The width is cached on first use only, so offsets do not accumulate: an 800
            // background with offset 120 becomes 920, and a later offset of 40 gives 840, not 960.
            var width = _sentenceBgWidth.Value + _loadSentenceVoiceInfoArgs.resBgLengthOffset;
            area.SetWidth(width);
            _currentBox = _view.transform.Find("选字填句");
            _showBoxImage = _currentBox.Find("背景/背景图").GetComponent<Image>();
            
            _currentTerm = _loadSentenceVoiceInfoArgs.resSentence;
            _currentAudioClip = _loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            _characterAudioClip = _loadSentenceVoiceInfoArgs.resSentenceAudioClip;
            _currentText = _view.transform.Find("选字填句").GetComponentInChildren<TextMeshProUGUI>();
            var speaker = _view.transform.Find("选字填句/背景/背景图/喇叭");
            var speakerObjs = new GameObject[2];
            // Same child layout rule as the 听音填词 speakers, but the array is rebuilt on every call.
            for (var i = 1; i < speaker.childCount; i++)
                speakerObjs[i - 1] = speaker.GetChild(i).gameObject;
            _currentSpeakerObjs = speakerObjs;
            _currentBox
                .DOScale(Vector3.one, 0.5f)
                .SetLink(_currentBox.gameObject)
                .OnComplete(() =>
                {
                    _showBoxImage.raycastTarget = true;
                    ClickPlayVoice();
                    PlayerCheck(AnswerQuestionType.选字填句);
                    callBack?.Invoke();
                });
        }

        #endregion
    }
}
