/*
 * Shows one question prompt and plays the target word's audio, repeating it until stopped. ShowBar
 * chooses what to voice and display: for the 听音组词 type it uses the word's first two-character term
 * and shows the target character's pinyin in brackets, otherwise it uses the word itself with its
 * pinyin. ReadWord loads the clip on demand through HomelandProxy and caches it, then either
 * starts the repeating prompt loop (TipVoice and LoopReadQuestion) or plays the clip once.
 * StopRead removes the loop and bumps _stopVersion, so a load that is still awaiting cannot
 * restart the loop afterwards. InitBar relies on the speaker and sound-wave objects that
 * InitFinder looks up.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using Hotfix.ChineseCharacter.Table;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDefenceQuestionBarWidget : HlNormalClickBaseWidget
    {
        /// <summary>
        /// Word being asked about; CheckIsRight compares answers against its WORD, and ShowBar
        /// replaces it for each new question.
        /// </summary>
        private WordLibrary _targetWord;
        /// <summary>
        /// Text that is actually voiced, either a two-character term or the word itself; a length
        /// above 1 makes ReadWord load term audio instead of single-word audio.
        /// </summary>
        private string _readWord;
        /// <summary>
        /// True from TipVoice until the clip's length has elapsed, so clicks during playback return
        /// early in ReadWord; it is cleared before the 5 second pause, so a click in that pause
        /// replays at once.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Cached clip for _readWord; null forces ReadWord to load again, which ShowBar and
        /// SetRightState rely on to pick up new audio.
        /// </summary>
        private AudioClip _wordAudioClip;
        private PlayAudioIconWidget _playAudioIconWidget;
        private ITimeHandler _invokeHandler;
        /// <summary>
        /// Handle of the running prompt loop in the scene's coroutine runner, or null when no loop
        /// is running.
        /// </summary>
        private ILRSCoroutine.CoroutineID _loopCor;
        /// <summary>
        /// Incremented by every StopRead; ReadWord records it before awaiting and skips the tip
        /// loop if it changed meanwhile.
        /// </summary>
        private int _stopVersion;
        /// <summary>
        /// Owner passed with every loop coroutine; created in Initialize and disposed in OnDispose.
        /// </summary>
        protected ISObject _refSObject;
        private GameObject[] _soundWaves;
        private TMPro.TMP_Text _text;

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
            // The speaker icon becomes a child widget and receives both sound-wave objects, so
            // LoopReadQuestion can animate it for a clip's length.
            _playAudioIconWidget = this.AddWidget<PlayAudioIconWidget>(FindObject("喇叭", transform).transform);
            _playAudioIconWidget.SetSoundWaves(_soundWaves);
            SetIsIgnoreScale(true);
        }

        public void ShowBar(QuestionType questionType, WordLibrary word)
        {
            _wordAudioClip = null;
            _targetWord = word;

            if (questionType == QuestionType.听音组词)
            {
                // Stays empty if no term has exactly two characters, otherwise it holds the first
                // such term.
                var readWords = string.Empty;

                for (var i = 0; i < _targetWord.Terms.Length; i++)
                {
                    if (_targetWord.Terms[i].Length == 2)
                    {
                        readWords = _targetWord.Terms[i];
                        break;
                    }
                }

                var pinyins = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_targetWord, readWords);
                // Position of the target character inside the term, which chooses the bracket side
                // and the pinyin entry; for term "XY" with target "Y", idx is 1 and the text
                // becomes "X( pinyin of Y )".
                var idx = readWords.IndexOf(_targetWord.WORD);

                if (idx == 0)
                {
                    _text.text = $"( <color=#FB9532><font=0>{pinyins[idx]}</font></color> ){readWords[1]}";
                }
                else
                {
                    _text.text = $"{readWords[0]}( <color=#FB9532><font=0>{pinyins[idx]}</font></color> )";
                }

                _readWord = readWords;
            }
            else
            {
                _readWord = _targetWord.WORD;
                _text.text = $"<font=0>{_targetWord.Pinyin}</font>";
            }

            SetIsCanClick(true);
            // Reads in tip mode, so showing a question immediately starts the repeating prompt.
            ReadWord();
        }

        public void StopRead()
        {
            if (_loopCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }

            // Bumping the version cancels the tip loop of any ReadWord call still awaiting its
            // audio load.
            _stopVersion++;
            _isPlaying = false;
            // Stops all voice playback, not only this bar's clip.
            Audio.Voice.StopAll();
        }

        public bool CheckIsRight(string word)
        {
            return _targetWord.WORD == word;
        }

        /// <summary>
        /// Besides returning the answer, this switches the bar to its answered state and plays the
        /// word once.
        /// </summary>
        public string GetRightWord()
        {
            SetRightState();
            return _targetWord.WORD;
        }

        private void SetRightState()
        {
            // The prompt is replaced by the full read text; clearing the cache makes
            // ReadWord(false) load the term audio with its last argument false and play it once
            // without looping.
            _text.text = $"{_readWord}<color=#EFFFEC>空</color>";
            _wordAudioClip = null;
            ReadWord(false);
        }

        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            ReadWord();
        }

        /// <summary>
        /// This is async void, so callers cannot await it or see its exceptions. A canceled load
        /// yields a null clip through SuppressCancellationThrow, which reaches the log-and-return
        /// branch.
        /// </summary>
        public async void ReadWord(bool isNeedTip = true)
        {
            if (_isPlaying)
            {
                return;
            }

            int stopVersion = _stopVersion;
            if (_wordAudioClip == null)
            {
                if (_readWord.Length > 1)
                {
                    if (isNeedTip)
                    {
                        (var xb, var clip) = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _readWord, true).SuppressCancellationThrow();
                        _wordAudioClip = clip;
                    }
                    else
                    {
                        (var xb, var clip) = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _readWord, false).SuppressCancellationThrow();
                        _wordAudioClip = clip;
                    }
                }
                else
                {
                    (var xb, var clip) = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordAudio(_readWord).SuppressCancellationThrow();
                    _wordAudioClip = clip;
                }
            }

            // The widget may be disposed while the load is awaited; touching its fields after that
            // is avoided.
            if (IsDisposed)
            {
                return;
            }

            if (_wordAudioClip == null)
            {
                Log.Info($"未加载到音频：{_readWord}", Color.red);
                return;
            }

            if (isNeedTip)
            {
                // Only the looping path checks the version; the one-shot path below plays even
                // after a StopRead.
                if (stopVersion != _stopVersion) return;
                TipVoice();
            }
            else
            {
                Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip);
            }
        }

        /// <summary>
        /// Any existing loop is removed first, so a bar never runs two prompt loops at once.
        /// </summary>
        private void TipVoice()
        {
            if (_loopCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }

            _isPlaying = true;
            _loopCor = SGlobal.CurrentScene.Coroutine.Add(_refSObject, LoopReadQuestion());
        }

        /// <summary>
        /// Plays the clip, animates the speaker for the clip's length, waits that long and clears
        /// _isPlaying, waits 5 more seconds, then calls TipVoice, which replaces this coroutine
        /// with a fresh one; the cycle ends only through StopRead or another TipVoice.
        /// </summary>
        IEnumerator LoopReadQuestion()
        {
            var len = Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip).Length;
            _playAudioIconWidget.Play(len);
            yield return Coro.Wait(len);
            _isPlaying = false;
            yield return Coro.Wait(5f);
            TipVoice();
        }

        protected HlLandDefenceQuestionBarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Two sound-wave objects are handed to the speaker icon in InitBar.
            _soundWaves = new GameObject[2];
            _soundWaves[0] = FindObject("喇叭/喇叭纹1", transform);
            _soundWaves[1] = FindObject("喇叭/喇叭纹2", transform);
            _text = FindObject("Text (TMP)", transform).GetComponent<TMPro.TMP_Text>();
            // Auto-sizing between 30 and 72 lets the longer bracketed term prompt fit the same
            // text box as a single pinyin.
            _text.enableAutoSizing = true;
            _text.fontSizeMin = 30f;
            _text.fontSizeMax = 72f;
        }
    }
}
