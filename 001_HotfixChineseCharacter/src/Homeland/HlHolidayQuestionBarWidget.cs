/*
 * Shows the prompt for one holiday question and voices it. ShowBar builds the displayed text and
 * the string to read. ReadWord then loads that clip through HomelandProxy and either plays it once
 * or starts TipVoice. TipVoice replays it from a scene coroutine in a cycle: play, wait for the
 * clip's length, wait 5 s, then start again. StopRead removes that coroutine and bumps
 * _stopVersion, so a load that is still in flight cannot restart the loop. InitBar must run before
 * the first readout, because LoopReadQuestion drives the speaker icon it creates.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System.Collections;
using Hotfix.ChineseCharacter.Table;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayQuestionBarWidget : HlNormalClickBaseWidget
    {
        private WordLibrary _targetWord;
        /// <summary>
        /// Holds the text that is voiced: a two-character term for 听音组词 questions, and the target
        /// character alone otherwise.
        /// </summary>
        private string _readWord;
        /// <summary>
        /// This is true only while the clip itself is sounding inside LoopReadQuestion. ReadWord
        /// ignores calls during that time but not during the 5 s gap.
        /// </summary>
        private bool _isPlaying;
        private AudioClip _wordAudioClip;
        private PlayAudioIconWidget _playAudioIconWidget;
        private ITimeHandler _invokeHandler;
        private CoroutineID _loopCor;
        /// <summary>
        /// StopRead increments this; ReadWord captures it before its await and drops the looped tip
        /// if it has changed in the meantime.
        /// </summary>
        private int _stopVersion;
        /// <summary>
        /// Passed with every loop coroutine to the scene scheduler; it is created in Initialize and
        /// disposed with the widget.
        /// </summary>
        protected ISObject _refSObject;
        private GameObject[] _soundWaves;
        private TMP_Text _text;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _refSObject?.Dispose();
        }
        
        public void InitBar()
        {
            _playAudioIconWidget = AddWidget<PlayAudioIconWidget>(BaseView.FindObject("喇叭", transform).transform);
            _playAudioIconWidget.SetSoundWaves(_soundWaves);
            SetIsIgnoreScale(true);
        }


        public void ShowBar(QuestionType questionType,WordLibrary word)
        {
            // Clearing the cached clip makes ReadWord load the audio for the new word.
            _wordAudioClip = null;
            _targetWord = word;
            if (questionType == QuestionType.听音组词)
            {
                //构建词语
                string word2str = string.Empty;
                // The first term of exactly two characters is used as the term to voice.
                for (int i = 0; i < _targetWord.Terms.Length; i++)
                {
                    if (_targetWord.Terms[i].Length == 2)
                    {
                        word2str = _targetWord.Terms[i];
                        break;
                    }
                }
                //拼音
                string[] pinyins = Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_targetWord, word2str);

                // index is the target character's position inside the term. At 0 the pinyin fills
                // the first slot; otherwise it fills the second. For example, with term "AB" and
                // target "B", index is 1 and the text becomes A( pinyin of B ).
                int index = word2str.IndexOf(_targetWord.WORD);
                if (index == 0)
                {
                    _text.text = string.Format("( <color=#FB9532><font=0>{0}</font></color> ){1}", pinyins[index], word2str[1]);
                }
                else
                {
                    _text.text = string.Format("{0}( <color=#FB9532><font=0>{1}</font></color> )", word2str[0], pinyins[index]);
                }
                // The whole two-character term is voiced, not just the target character.
                _readWord = word2str;
            }
            else
            {
                _readWord = _targetWord.WORD;
                // All other question types show only the character's pinyin and voice the
                // character.
                _text.text = "<font=0>" + _targetWord.Pinyin + "</font>";
            }
            SetIsCanClick(true);
            // Reading with the tip starts the repeating prompt loop.
            ReadWord(true);
        }

        public void StopRead()
        {
            if (_loopCor != null)
            {
                _isPlaying = false;
                SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }
            // This is bumped even when no loop is running, so a pending ReadWord load cannot start
            // a loop afterwards.
            _stopVersion++;
        }

        public bool CheckIsRight(string word)
        {
            return _targetWord.WORD == word;
        }

        public string GetRightWord()
        {
            // Besides returning the answer, this reveals it on the bar and voices it once.
            SetRightState();
            return _targetWord.WORD;
        }

        private void SetRightState()
        {
            // Shows the read text followed by a fixed character tinted #EFFFEC. Clearing the clip
            // makes ReadWord(false) load the non-tip audio.
            _text.text = _readWord + "<color=#EFFFEC>空</color>";
            _wordAudioClip = null;
            ReadWord(false);
        }

        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            // Tapping the bar replays the word with the tip, which restarts the loop.
            ReadWord(true);
        }

        public async void ReadWord(bool isNeedTip = true)
        {
            // Returns while a looped clip is sounding, so repeated taps do not overlap playback.
            if (_isPlaying) return;
            int stopVersion = _stopVersion;
            //通过proxy管理 加载和释放
            if (_wordAudioClip == null)
            {
                // Terms longer than one character are loaded by target character and term; the
                // non-tip path passes false as the extra argument.
                if (_readWord.Length > 1)
                {
                    if (isNeedTip)
                    {
                        var result = await Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _readWord).SuppressCancellationThrow();
                        _wordAudioClip = result.Item2;
                    }
                    else
                    {
                        var result = await Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _readWord, false).SuppressCancellationThrow();
                        _wordAudioClip = result.Item2;
                    }
                }
                else
                {
                    // Single characters use LoadWordAudio, which is keyed by the character alone.
                    var result = await Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordAudio(_readWord).SuppressCancellationThrow();
                    _wordAudioClip = result.Item2;
                }
            }
            // The widget may have been disposed while the load was awaited.
            if (IsDisposed) return;
            if (_wordAudioClip == null)
            {
                XPI.Log.Info("未加载到音频：" + _readWord, UnityEngine.Color.red);
                return;
            }
            if (isNeedTip)
            {
                // Skips the loop if StopRead ran during the load, for example after an answer was
                // already chosen.
                if (stopVersion != _stopVersion) return;
                TipVoice();
            }
            else
            {
                // This plays once and is not tracked by _isPlaying.
                Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip);
            }
        }

        private void TipVoice()
        {
            // Any running loop is removed first, so at most one loop exists.
            if (_loopCor != null)
            {
                _isPlaying = false;
                SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }
            // Each cycle ends by calling TipVoice again, which schedules a fresh coroutine instead
            // of looping in place.
            _loopCor = SGlobal.CurrentScene.Coroutine.Add(_refSObject, LoopReadQuestion());
        }
        
        /// <summary>
        /// For a 1.2 s clip, the icon animates and _isPlaying stays true for 1.2 s, then comes a 5
        /// s gap, so the word repeats every 6.2 s.
        /// </summary>
        private IEnumerator LoopReadQuestion()
        {
            _isPlaying = true;
            var sound = Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip);
            var time = sound.Length;
            _playAudioIconWidget.Play(time);
            yield return Coro.Wait(time);
            _isPlaying = false;
            yield return Coro.Wait(5f);
            TipVoice();
        }


        #region GenerateCode
        protected HlHolidayQuestionBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The two wave objects are handed to the speaker icon in InitBar.
            _soundWaves = new GameObject[2];
            _soundWaves[0] = BaseView.FindObject("喇叭/喇叭纹1", transform);
            _soundWaves[1] = BaseView.FindObject("喇叭/喇叭纹2", transform);
            _text = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
            // Auto-sizing keeps the text between sizes 30 and 50.
            _text.enableAutoSizing = true;
            _text.fontSizeMin = 30;
            _text.fontSizeMax = 50;
        }

        #endregion

    }
}
