/*
 * Runs one quiz bar: InitBar stores the question type, target word and callbacks, attaches a
 * play-audio icon to the top button and sizes the option array. ShowBar scales the bar in, then
 * unlocks the options, reads the word aloud and lets the top button reread it. Choosing an option
 * goes through OnClickOptionCallback, which stops any reading, marks the options, plays voice and
 * sound, and after a delay rereads the word and reports the choice. Reading loads the clip once,
 * then a coroutine replays it with a 5 s pause until StopInvokeTip cancels it on a choice, on hide
 * or on dispose.
 */
using System;
using System.Collections;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 试题问号条
    /// </summary>
    public class HlQuestionBarBaseWidget : BaseWidget
    {
        /// <summary>
        /// Target scale for ShowBar's 0.125 s linear tween.
        /// </summary>
        protected float _panelScale = 0.925f;

        protected QuestionType _questionType;
        protected WordLibrary _targetWord;                      // 正确词语
        protected string _readWord;                             // 读出来的词语
        protected HlQuestionOptionBaseWidget[] _options;

        protected Action<string> _completeQuestionCallback;
        protected Action _showTipPicCallBack;
        protected Action _hideTipPicCallBack;

        /// <summary>
        /// True only while the clip itself is playing; during the 5 s pause it is false, so a
        /// ReadWord call then restarts the loop at once.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Cached after the first successful load and never cleared, so later ReadWord calls skip
        /// loading.
        /// </summary>
        private AudioClip _wordAudioClip;
        private PlayAudioIconWidget _playAudioIconWidget;
        /// <summary>
        /// Handle of the delayed reread-and-report call started in OnClickOptionCallback;
        /// StopInvokeTip cancels it but does not set it to null.
        /// </summary>
        private ITimeHandler _invokeHandler;

        /// <summary>
        /// ID of the repeating read coroutine, or null when no loop runs.
        /// </summary>
        private ILRSCoroutine.CoroutineID _loopCor;

        /// <summary>
        /// Owner of the coroutines and delayed calls started here; disposed in OnDispose after they
        /// are stopped.
        /// </summary>
        protected ISObject _refSObject;
        protected GameObject _bottomPart;                   // 底部节点
        protected Button _topButton;
        protected TMP_Text _barPinYinText;
        protected TMP_Text _barWordText;
        protected GameObject[] _soundWaves;
        protected Transform _optionParent;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();

            _bottomPart = BaseView.FindObject("大底板/Image", this.transform);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops the pending call and the read loop before _refSObject is disposed below.
            StopInvokeTip();
            
            (_refSObject as IDisposable)?.Dispose();
        }

        /// <summary>
        /// 初始化问号条
        /// </summary>
        public virtual void InitBar(Sprite norSprite, QuestionType questionType, WordLibrary word, System.Collections.Generic.List<string> items,
            Action<string> completeQuestionCallback, Action showTipPic, Action hideTipPic)
        {
            _questionType = questionType;
            _targetWord = word;
            
            _completeQuestionCallback = completeQuestionCallback;
            _showTipPicCallBack = showTipPic;
            _hideTipPicCallBack = hideTipPic;

            _playAudioIconWidget = AddWidget<PlayAudioIconWidget>(_topButton.transform);
            _playAudioIconWidget.SetSoundWaves(_soundWaves);
            
            // Takes the world x and y as local x and y and forces local z to -500.
            transform.localPosition = new Vector3(this.transform.position.x, this.transform.position.y, -500);
            // Length equals the item count; ShowBar and OnClickOptionCallback index every slot, so
            // each must hold an option before either runs.
            _options = new HlQuestionOptionBaseWidget[items.Count];
        }

        /// <summary>
        /// 显示拼音条
        /// </summary>
        public void ShowBar()
        {
            // SetLink kills the tween with the GameObject, so OnComplete never runs on a destroyed
            // bar.
            transform.DOScale(_panelScale, 0.125f).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = 0; i < _options.Length; i++)
                {
                    _options[i].SetIsCanClick(true);
                }
                ReadWord();
                
                _topButton.gameObject.OnClick(ReadWord);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 隐藏拼音条
        /// </summary>
        public void HideBar()
        {
            StopInvokeTip();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Clearing _isPlaying here keeps the next ReadWord from being blocked by a loop that was
        /// stopped mid-clip.
        /// </summary>
        private void StopInvokeTip()
        {
            if (_invokeHandler != null)
            {
                _invokeHandler.CancelInvoke();
            }
            
            if (_loopCor != null)
            {
                _isPlaying = false;
                SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }
        }

        public void SetShowBottomPart(bool isShow)
        {
            _bottomPart.SetActive(isShow);
        }

        /// <summary>
        /// 点击汉字回调
        /// </summary>
        protected void OnClickOptionCallback(string word)
        {
            StopInvokeTip();
            
            // 回调
            bool isRight = _targetWord.WORD == word;
            for (int i = 0; i < _options.Length; i++)
            {
                if (isRight)
                {
                    _options[i].SetIsCanClick(false);
                }
                
                if (_options[i].Word == word)
                {
                    _options[i].SetIsCanClick(false);
                    if (isRight)
                    {
                        _options[i].SetRightState();
                        _hideTipPicCallBack?.Invoke();
                    }
                    else
                    {
                        _options[i].SetWrongState();
                        _showTipPicCallBack?.Invoke();
                    }
                }
            }
            
            // 语音+音效播报
            var voiceLength = PlayOptionVoice(isRight);
            PlayOptionSound(isRight);
            
            // Delay is the voice length plus 0.2 s, e.g. a 1.5 s voice gives 1.7 s; the word is
            // then reread (restarting the loop) and the chosen word is reported whether right or
            // wrong.
            _invokeHandler = ChineseCharacterUtility.Invoke(_refSObject, () =>
            {
                ReadWord();
                
                _completeQuestionCallback?.Invoke(word);
            }, voiceLength + 0.2f);
        }

        /// <summary>
        /// 播放选项语音
        /// </summary>
        protected virtual float PlayOptionVoice(bool isRight)
        {
            // Clip length in seconds, used by the caller to time the follow-up call.
            float length = 0;
            if (isRight)
            {
                length = Audio.Voice.Play("homeland.seg/audio/voice/vjld00041.ogg", false).Length;
            }
            else
            {
                length = Audio.Voice.Play("homeland.seg/audio/voice/vjld00015.ogg", false).Length;
            }

            return length;
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        protected virtual void PlayOptionSound(bool isRight)
        {
            if (isRight)
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01002.ogg", false);
            }
            else
            {
                Audio.Sound.Play("_com/audio/sound/sfxcgty01003.ogg", false);
            }
        }

        /// <summary>
        /// 设置正确状态
        /// </summary>
        protected virtual void SetBarRightState()
        {
            // Shows the full target word in the bar's word text.
            _barWordText.text = _targetWord.WORD;
        }

        /// <summary>
        /// 读词语
        /// </summary>
        protected async void ReadWord()
        {
            // 正在播放中，则不播放
            if (_isPlaying) 
                return;

            if (_wordAudioClip == null)
            {
                // Text longer than one character loads term audio keyed by the target word and
                // _readWord; a single character loads per-character audio.
                // SuppressCancellationThrow returns a tuple whose Item2 is the clip, left default
                // on cancellation.
                if (_readWord.Length > 1)
                {
                    // 词语
                    _wordAudioClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                                .LoadWordTermAudio(_targetWord.WORD, _readWord, true)
                                .SuppressCancellationThrow())
                        .Item2;
                }
                else
                {
                    // 单个字
                    _wordAudioClip = (await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy")
                                .LoadWordAudio(_readWord)
                                .SuppressCancellationThrow())
                        .Item2;
                }
            }
            
            // The widget may have been disposed while the load was awaited.
            if (IsDisposed)
                return;
            
            // A missing clip is logged and TipVoice is skipped. LoopReadQuestion reads
            // _wordAudioClip.name, so it expects a clip to be present.
            if (_wordAudioClip == null)
            {
                Log.Info("未加载到音频：" + _readWord, Color.red);
                return;
            }
            
            // 播放
            TipVoice();
        }

        private void TipVoice()
        {
            // 循环播放语音
            if (_loopCor != null)
            {
                // Removes the running loop so only one coroutine replays the clip at a time.
                _isPlaying = false;
                SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
                _loopCor = null;
            }
            _loopCor = _refSObject.StartCor(LoopReadQuestion());
        }

        private IEnumerator LoopReadQuestion()
        {
            _isPlaying = true;
            // Plays the clip under its own name and takes its length for the icon and the wait.
            var length = Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip).Length;
            _playAudioIconWidget.Play(length);
            yield return Coro.Wait(length);
            _isPlaying = false;
            
            // After 5 s of silence TipVoice removes this coroutine's ID and starts a new one, so a
            // 2 s clip replays every 7 s until stopped.
            yield return Coro.Wait(5f);
            TipVoice();
        }

        #region 节点处理
		
        protected HlQuestionBarBaseWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child 0 is the top button, with pinyin text, word text and a sound-wave group as its
            // children 0 to 2; child 1 holds the "Options" node.
            _topButton = transform.GetChild(0).GetComponent<Button>();
            _barPinYinText = transform.GetChild(0).GetChild(0).GetComponent<TMP_Text>();
            _barWordText = transform.GetChild(0).GetChild(1).GetComponent<TMP_Text>();
            _soundWaves = new[]
            {
                transform.GetChild(0).GetChild(2).GetChild(0).gameObject,
                transform.GetChild(0).GetChild(2).GetChild(1).gameObject,
            };
            _optionParent = transform.GetChild(1).Find("Options");
        }

        #endregion
    }
}
