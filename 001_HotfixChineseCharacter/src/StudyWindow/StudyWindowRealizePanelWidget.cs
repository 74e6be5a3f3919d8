/*
 * Drives a study panel for one Chinese character. RefreshPanel looks up the word's table row and
 * fills in the character, its pinyin, two terms and one sentence, with the key parts highlighted,
 * then sizes the term area and the sentence underline rows. Clicking the character, a term or the
 * sentence loads that audio through the proxy on first use and then plays it. Term and sentence
 * playback run as scene coroutines that reveal the text one character at a time in a follow-along
 * overlay. The play button shows an animation through either an AVPro MediaPlayer or a transparent
 * VideoPlayer, picked once in InitVideo; with auto-play on, its end starts the chain term1 → term2
 * → sentence. One _currentState field guards re-entry: each play path calls StopStep first, and
 * async load callbacks act only if the state still matches.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Video;
using RenderHeads.Media.AVProVideo;
using App.Main.TinyModule.Video;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using Babybus.Evo.ScriptEngine;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    /// <summary>
    /// 汉字识写--认识
    /// </summary>
    public class StudyWindowRealizePanelWidget : BaseWidget
    {
        /// <summary>
        /// Rich-text opening tags for the key text, each closed later with "&lt;/color&gt;".
        /// _normalKeyColor marks the static texts and _followKeyColor marks the key characters
        /// during follow-along playback.
        /// </summary>
        private readonly string _normalKeyColor = "<color=#F78181FF>";
        private readonly string _followKeyColor = "<color=#E73E3EFF>";
        /// <summary>
        /// A fully transparent color tag. The unread tail of a follow-along string is wrapped in
        /// it, so that tail keeps its layout space but stays invisible.
        /// </summary>
        private readonly string _clearColor = "<color=#00000000>";
        /// <summary>
        /// Punctuation and spacing characters. They are left out of the sentence timing count, get
        /// no wait of their own during follow-along, and decide the line count of a 14-character
        /// sentence in SetSentenceLine. Matching compares single-character strings.
        /// </summary>
        private readonly List<string> _exceptStr = new List<string>() { ",", "。", "～", "~", "…", "（", "）", "-", "“", "”", "：", "，", "？", "?", "！", "\" ", "、", ".", " ", ";", "；", "—", "─", "《", "》", "‘", "’", "@" };
        protected StudyWindowProxy _proxy;
        /// <summary>
        /// The step now playing, or None when idle. Every play path sets it before starting and
        /// checks it again inside async callbacks, so a stale load does not play over a newer step.
        /// </summary>
        protected PlayState _currentState;
        private Table.WordLibrary _wordData;
        private string _term1;
        private string _term2;
        private string _sentence;
        private string _sentenceWithPoint;
        private StringBuilder _stringBuilder;
        /// <summary>
        /// When true, the end of the animation starts the term1 → term2 → sentence chain. It is
        /// protected, so subclasses can change it.
        /// </summary>
        protected bool _isAutoPlayAfterAni = true;
        /// <summary>
        /// True while the auto chain runs. Each manual click clears it, so the chain stops after
        /// the current step.
        /// </summary>
        private bool _isAniProcess;
        /// <summary>
        /// Set by BeginPlay and cleared by CloseAnimation. It keeps a second prepare event from
        /// restarting the animation timer.
        /// </summary>
        private bool _isBeginPlay;
        /// <summary>
        /// Handles of coroutines added to the current scene. StopStep and OnDispose use them to
        /// remove the coroutines.
        /// </summary>
        private CoroutineID _playTerm1Coroutine;
        private CoroutineID _playTerm2Coroutine;
        private CoroutineID _playSentenceCoroutine;
        private CoroutineID _playAgainCoroutine;

        //词音释视的音频，视频，图片
        private bool _isLoadingWordClip;
        /// <summary>
        /// Each clip is cached for the current word and dropped by ClearInfo when the word changes.
        /// The paired flag is true while a load is pending, so a second click does not start
        /// another load.
        /// </summary>
        private AudioClip _wordClip;
        private bool _isLoadingTerm1Clip;
        private AudioClip _term1Clip;
        private bool _isLoadingTerm2Clip;
        private AudioClip _term2Clip;
        private bool _isLoadingSentenceClip;
        private AudioClip _sentenceClip;
        private bool _isLoadAnimation;
        private AudioClip _wordDescriptionClip;
        /// <summary>
        /// Chooses the AVPro path (MediaPlayer + DisplayUGUI) over the
        /// VideoPlayer/TransparentVideoPlayer path. InitVideo sets it false on Harmony or
        /// preinstall builds.
        /// </summary>
        private bool _isAVP = true;
        private DisplayUGUI _displayUGUI;
        private MediaPlayer _mediaPlayer;
        private Texture2D _wordTexture;
        private RawImage _aniImage;
        private RawImage _textureImage;
        private VideoPlayer _aniVideo;
        private TransparentVideoPlayer _aniTransparentVideo;
        private Button _playButton;
        private Button _wordButton;
        private TMP_Text _pinyinText;
        private TMP_Text _wordText;
        private RectTransform _termRect;
        private TMP_Text _term1Text;
        private TMP_Text _term2Text;
        private TMP_Text _term1FollowText;
        private TMP_Text _term2FollowText;
        private Button _term1Button;
        private Button _term2Button;
        private RectTransform[] _sentenceLines;
        private TMP_Text _sentenceText;
        private TMP_Text _sentenceFollowText;
        private Button _sentenceButton;

        /// <summary>
        /// Playback steps, of which only one is current at a time: 字 is the single-character audio,
        /// 动画 the animation, 词语1 and 词语2 the two terms, and 句子 the sentence.
        /// </summary>
        protected enum PlayState
        {
            None,
            字,
            动画,
            词语1,
            词语2,
            句子
        }

        protected StudyWindowRealizePanelWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Gets the shared proxy, wires the video events and button listeners, and subscribes to
        /// application pause. It relies on the component fields that InitFinder fills. OnDispose
        /// removes the button and pause listeners added here.
        /// </summary>
        protected override void Initialize()
        {
            _proxy = AppCore.Facade.GetProxy<StudyWindowProxy>(nameof(StudyWindowProxy));
            _stringBuilder = new StringBuilder();
            InitVideo();
            _playButton.onClick.AddListener(OnClickPlayButton);
            _wordButton.onClick.AddListener(OnClickWordButton);
            _term1Button.onClick.AddListener(OnClickTerm1Button);
            _term2Button.onClick.AddListener(OnClickTerm2Button);
            _sentenceButton.onClick.AddListener(OnClickSentencePlayButton);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void InitFinder()
        {
            // The AVPro player and its display share one object, and the VideoPlayer and
            // TransparentVideoPlayer share another, so each path shows or hides a single
            // GameObject.
            _mediaPlayer = BaseView.FindObject("文字动画AVP", transform).GetComponent<MediaPlayer>();
            _displayUGUI = BaseView.FindObject("文字动画AVP", transform).GetComponent<DisplayUGUI>();
            _aniVideo = BaseView.FindObject("文字动画", transform).GetComponent<VideoPlayer>();
            _aniTransparentVideo = BaseView.FindObject("文字动画", transform).GetComponent<TransparentVideoPlayer>();
            _aniImage = BaseView.FindObject("文字动画/文字动画Image", transform).GetComponent<RawImage>();
            _textureImage = BaseView.FindObject("字形Image", transform).GetComponent<RawImage>();
            _wordButton = BaseView.FindObject("田字格", transform).GetComponent<Button>();
            // The play button, pinyin and character text sit under the grid button, so hiding
            // _wordButton during the animation hides them too.
            _playButton = BaseView.FindObject("播放", _wordButton.transform).GetComponent<Button>();
            _pinyinText = BaseView.FindObject("拼音", _wordButton.transform).GetComponent<TMP_Text>();
            _wordText = BaseView.FindObject("Text (TMP)", _wordButton.transform).GetComponent<TMP_Text>();
            _termRect = BaseView.FindObject("详细介绍/组词", transform).GetComponent<RectTransform>();
            _term1Text = BaseView.FindObject("详细介绍/组词/词语1/Text", transform).GetComponent<TMP_Text>();
            _term2Text = BaseView.FindObject("详细介绍/组词/词语2/Text", transform).GetComponent<TMP_Text>();
            _term1FollowText = BaseView.FindObject("详细介绍/组词/词语1/Text跟读", transform).GetComponent<TMP_Text>();
            _term2FollowText = BaseView.FindObject("详细介绍/组词/词语2/Text跟读", transform).GetComponent<TMP_Text>();
            _term1Button = BaseView.FindObject("详细介绍/组词/词语1", transform).GetComponent<Button>();
            _term2Button = BaseView.FindObject("详细介绍/组词/词语2", transform).GetComponent<Button>();
            var sentenceTran = BaseView.FindObject("详细介绍/句子/句子行", transform).transform;

            // Each child of the sentence-line container is one underline row. SetLine shows the
            // first N rows and positions rows 0–2, so the container needs at least three children.
            _sentenceLines = new RectTransform[sentenceTran.childCount];
            for (int i = 0; i < _sentenceLines.Length; i++)
            {
                _sentenceLines[i] = sentenceTran.GetChild(i).GetComponent<RectTransform>();
            }
            _sentenceText = BaseView.FindObject("详细介绍/句子/Text", transform).GetComponent<TMP_Text>();
            _sentenceFollowText = BaseView.FindObject("详细介绍/句子/Text跟读", transform).GetComponent<TMP_Text>();
            _sentenceButton = BaseView.FindObject("详细介绍/句子", transform).GetComponent<Button>();
        }

        protected override void OnDispose()
        {
            // Returns early if the GameObject is already destroyed. Otherwise it removes the
            // listeners, ends the auto chain, stops the four coroutines and detaches the AVPro
            // event.
            if (gameObject == null)
                return;
            _playButton.onClick.RemoveAllListeners();
            _wordButton.onClick.RemoveAllListeners();
            _term1Button.onClick.RemoveAllListeners();
            _term2Button.onClick.RemoveAllListeners();
            _sentenceButton.onClick.RemoveAllListeners();
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            _isAniProcess = false;
            StopCoroutineID(_playTerm1Coroutine);
            StopCoroutineID(_playTerm2Coroutine);
            StopCoroutineID(_playSentenceCoroutine);
            StopCoroutineID(_playAgainCoroutine);
            OnDisposeVideo();
        }

        public virtual void RefreshPanel(string word)
        {
            // A request for the word already shown does nothing, so repeated calls keep the cached
            // clips and any running playback.
            if (_wordData != null && _wordData.WORD == word)
            {
                return;
            }
            // For a new word: look up the row, stop the current step, drop every cached clip, then
            // rebuild the texts. The row needs at least one term and one sentence; a second term
            // is optional.
            _wordData = Hotfix.Table.Finder.Get<Table.WordLibrary>(word);
            StopStep();
            ClearInfo();
            _wordText.text = word;
            _pinyinText.text = _wordData.Pinyin;
            _term1 = _wordData.Terms[0];
            _term2 = _wordData.Terms.Length > 1 ? _wordData.Terms[1] : string.Empty;
            //组词 ，句子
            if (_term1.Length + _term2.Length > 4)
            {
                _termRect.sizeDelta = new Vector2((500 + (_term1.Length + _term2.Length - 4) * 30), _termRect.sizeDelta.y);
            }
            else
            {
                _termRect.sizeDelta = new Vector2(500, _termRect.sizeDelta.y);
            }
            _stringBuilder.Clear();
            _stringBuilder.Append(_term1);
            // Every occurrence of the character inside the term is wrapped in the normal key
            // color. For example, term "大人" for "大" becomes "<color=#F78181FF>大</color>人".
            _stringBuilder.Replace(_wordData.WORD, _normalKeyColor + _wordData.WORD + "</color>");
            _term1Text.text = _stringBuilder.ToString();
            if (!string.IsNullOrEmpty(_term2))
            {
                _stringBuilder.Clear();
                _stringBuilder.Append(_term2);
                _stringBuilder.Replace(_wordData.WORD, _normalKeyColor + _wordData.WORD + "</color>");
                _term2Text.text = _stringBuilder.ToString();
            }
            else
            {
                _term2Text.text = string.Empty;
            }
            _sentence = _wordData.Sentences[0];
            _stringBuilder.Clear();
            _stringBuilder.Append(_sentence);
            // Appends the first sentence mark, or "。" when there is none. _sentenceWithPoint keeps
            // this plain text with its end mark and is used for line layout and follow-along
            // timing.
            if (_wordData.SentenceMarks != null && _wordData.SentenceMarks.Length > 0)
            {
                _stringBuilder.Append(_wordData.SentenceMarks[0]);
            }
            else
            {
                _stringBuilder.Append("。");
            }
            _sentenceWithPoint = _stringBuilder.ToString();
            // In the static sentence the whole first term is highlighted, not only the character.
            _stringBuilder.Replace(_term1, _normalKeyColor + _term1 + "</color>");
            _sentenceText.text = _stringBuilder.ToString();
            SetSentenceLine(_sentenceWithPoint);
        }

        public void BindTVButton(string name)
        {
            // Registers the play button with the TV remote controller under the given name.
            // UnBindTVButton sends the matching removal.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", name, 1, _playButton.gameObject);
        }

        public void SetDefaultItem(string name, bool isFirst)
        {
            // Makes the play button the default remote-control item when it is already the current
            // item or when isFirst is set.
            if (Babybus.Evo.RemoteControl.RemoteControlManager.CurrentManifest.CurrentItem == _playButton.gameObject || isFirst)
            {
                ChineseCharacterUtility.SetTVDefault(name, _playButton.gameObject);
            }
        }

        public void UnBindTVButton(string name)
        {
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", name, 1, _playButton.gameObject);
        }

        /// <summary>
        /// 停止协程
        /// </summary>
        /// <param name="coroutineID"></param>
        private void StopCoroutineID(CoroutineID coroutineID)
        {
            if (coroutineID != null)
            {
                // The null-conditional calls make this a no-op when there is no current scene or
                // no coroutine scheduler.
                SGlobal.CurrentScene?.Coroutine?.Remove(coroutineID);
                coroutineID = null;
            }
        }

        /// <summary>
        /// 清除录音信息
        /// </summary>
        private void ClearInfo()
        {
            // Resets every audio cache and loading flag, so the next click loads audio for the new
            // word. _wordTexture is not touched here.
            _isLoadingWordClip = false;
            _wordClip = null;
            _isLoadingTerm1Clip = false;
            _term1Clip = null;
            _isLoadingTerm2Clip = false;
            _term2Clip = null;
            _isLoadingSentenceClip = false;
            _sentenceClip = null;
            _isLoadAnimation = false;
            _wordDescriptionClip = null;
        }

        private async void LoadWordClip(Action callback)
        {
            // Captures the word before the await and drops the result if the widget was disposed
            // or the word changed in the meantime. In that case RefreshPanel's ClearInfo has
            // already reset the flag for the new word.
            _isLoadingWordClip = true;
            var str = _wordData.WORD;
            var clip = await _proxy.LoadWordAudio(str);
            if (IsDisposed)
            {
                return;
            }
            if (str != _wordData.WORD)
            {
                return;
            }
            _wordClip = clip;
            // The callback runs before the loading flag clears, while _wordClip is already set.
            callback?.Invoke();
            _isLoadingWordClip = false;
        }

        private async void LoadTerm1Clip(Action callback)
        {
            // Same pattern as LoadWordClip, loading the first term's audio for the captured word.
            _isLoadingTerm1Clip = true;
            var str = _wordData.WORD;
            var clip = await _proxy.LoadWordTermAudio(str, _term1);
            if (IsDisposed)
            {
                return;
            }
            if (str != _wordData.WORD)
            {
                return;
            }
            _term1Clip = clip;
            callback?.Invoke();
            _isLoadingTerm1Clip = false;
        }

        private async void LoadTerm2Clip(Action callback)
        {
            // With no second term there is nothing to load, so the callback runs at once and
            // _term2Clip stays null.
            if (string.IsNullOrEmpty(_term2))
            {
                callback?.Invoke();
                return;
            }
            // Same pattern as LoadWordClip, loading the second term's audio.
            _isLoadingTerm2Clip = true;
            var str = _wordData.WORD;
            var clip = await _proxy.LoadWordTermAudio(str, _term2);
            if (IsDisposed)
            {
                return;
            }
            if (str != _wordData.WORD)
            {
                return;
            }
            _term2Clip = clip;
            callback?.Invoke();
            _isLoadingTerm2Clip = false;
        }

        private async void LoadSentenceClip(Action callback)
        {
            // Same pattern as LoadWordClip, loading the first sentence's audio by its unmarked
            // text.
            _isLoadingSentenceClip = true;
            var str = _wordData.WORD;
            var clip = await _proxy.LoadWordSentenceAudio(str, _sentence);
            if (IsDisposed)
            {
                return;
            }
            if (str != _wordData.WORD)
            {
                return;
            }
            _sentenceClip = clip;
            callback?.Invoke();
            _isLoadingSentenceClip = false;
        }

        /// <summary>
        /// 设置文本上行高
        /// </summary>
        /// <param name="str"></param>
        private void SetSentenceLine(string str)
        {
            // A sentence made only of CJK ideographs (U+4E00–U+9FA5) gets 7 per line, so 15
            // characters give ceil(15/7) = 3 lines. Any other character, including the appended
            // "。", sends it to the length rules below.
            var isRegulation = Regex.IsMatch(str, @"^[\u4e00-\u9fa5]+$");
            if (isRegulation)
            {
                SetLine(Mathf.CeilToInt(str.Length * 1f / 7));
                return;
            }
            // For mixed text, under 8 characters takes one line, 8–13 take two, and 15 or more
            // take three.
            if (str.Length < 8)
            {
                SetLine(1);
                return;
            }
            if (str.Length >= 8 && str.Length < 14)
            {
                SetLine(2);
                return;
            }
            // At exactly 14 characters, three lines are used when the character at index 7 is in
            // _exceptStr, and two lines otherwise.
            if (str.Length == 14)
            {
                if (_exceptStr.Contains(str[7].ToString()))
                {
                    SetLine(3);
                }
                else
                {
                    SetLine(2);
                }
                return;
            }
            SetLine(3);
        }

        /// <summary>
        /// 设置句子行数
        /// </summary>
        /// <param name="lineSum"></param>
        private void SetLine(int lineSum)
        {
            // Shows the first lineSum rows and hides the rest. A lineSum larger than the row count
            // shows all rows.
            for (int i = 0; i < _sentenceLines.Length; i++)
            {
                _sentenceLines[i].gameObject.SetActive(i < lineSum);
            }

            // Fixed row positions: one line at y −171, two at −131 and −211, and three at −91,
            // −171 and −251. The rows are 80 apart and centred on −171. Any lineSum other than 1
            // or 2 uses the three-row layout.
            if (lineSum == 1)
            {
                _sentenceLines[0].anchoredPosition3D = new Vector3(220, -171, 0);
                return;
            }
            if (lineSum == 2)
            {
                _sentenceLines[0].anchoredPosition3D = new Vector3(220, -131, 0);
                _sentenceLines[1].anchoredPosition3D = new Vector3(220, -211, 0);
                return;
            }
            _sentenceLines[0].anchoredPosition3D = new Vector3(220, -91, 0);
            _sentenceLines[1].anchoredPosition3D = new Vector3(220, -171, 0);
            _sentenceLines[2].anchoredPosition3D = new Vector3(220, -251, 0);
        }

        public void OnShow()
        {
            // Showing the panel again stops whatever step was left running.
            StopStep();
        }

        public void StopStep()
        {
            // Cancels only the work tied to the current state. The animation loses its timer and
            // closes the video, and term and sentence steps clear their overlay and remove their
            // coroutine. All of these also stop voice audio. 字 has no coroutine, so nothing is
            // stopped for it. The state always ends as None.
            switch (_currentState)
            {
                case PlayState.动画:
                    StopCoroutineID(_playAgainCoroutine);
                    CloseAnimation();
                    Audio.Voice.StopAll(false);
                    break;
                case PlayState.词语1:
                    _term1FollowText.text = string.Empty;
                    StopCoroutineID(_playTerm1Coroutine);
                    Audio.Voice.StopAll(false);
                    break;
                case PlayState.词语2:
                    _term2FollowText.text = string.Empty;
                    StopCoroutineID(_playTerm2Coroutine);
                    Audio.Voice.StopAll(false);
                    break;
                case PlayState.句子:
                    _sentenceFollowText.text = string.Empty;
                    StopCoroutineID(_playSentenceCoroutine);
                    Audio.Voice.StopAll(false);
                    break;
                case PlayState.字:
                    break;
            }
            _currentState = PlayState.None;
        }

        /// <summary>
        /// 点击图片
        /// </summary>
        public virtual void OnClickWordButton()
        {
            // A repeat click is ignored while 字 is current. That state lasts only while the clip
            // loads, because playing resets it to None at once.
            if (_currentState == PlayState.字)
            {
                return;
            }
            // A manual click ends any auto chain.
            _isAniProcess = false;
            StopStep();
            _currentState = PlayState.字;
            if (_wordClip == null)
            {
                // A load already in flight will play the clip from its own callback, since that
                // callback checks for 字, so this click only needs to set the state.
                if (_isLoadingWordClip)
                {
                    return;
                }
                LoadWordClip(() =>
                {
                    // The clip plays only if no other step took over while it was loading.
                    if (_currentState == PlayState.字)
                    {
                        Audio.Voice.Play(_wordClip.name, _wordClip);
                        _currentState = PlayState.None;
                    }
                });
                return;
            }
            Audio.Voice.Play(_wordClip.name, _wordClip);
            _currentState = PlayState.None;
        }

        public virtual void OnClickTerm1Button()
        {
            // A repeat click on the running term is ignored. Otherwise the click ends the auto
            // chain and plays term1 without the initial pause.
            if (_currentState == PlayState.词语1)
            {
                return;
            }
            _isAniProcess = false;
            PlayTerm1Clip(false);
        }

        public virtual void OnClickTerm2Button()
        {
            if (_currentState == PlayState.词语2)
            {
                return;
            }
            _isAniProcess = false;
            PlayTerm2Clip();
        }

        public virtual void OnClickSentencePlayButton()
        {
            if (_currentState == PlayState.句子)
            {
                return;
            }
            _isAniProcess = false;
            PlaySentenceClip();
        }

        private void PlaySentenceClip()
        {
            // Shared by the sentence button and the auto chain. It stops the previous step, marks
            // 句子, and starts PlaySentence either directly or from the load callback.
            if (_currentState == PlayState.句子)
            {
                return;
            }
            StopStep();
            _currentState = PlayState.句子;
            if (_sentenceClip == null)
            {
                if (_isLoadingSentenceClip)
                {
                    return;
                }
                LoadSentenceClip(() =>
                {
                    if (_currentState == PlayState.句子)
                    {
                        _playSentenceCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlaySentence());
                    }
                });
                return;
            }
            if (_currentState == PlayState.句子)
            {
                _playSentenceCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlaySentence());
            }
        }

        /// <summary>
        /// 播放句子
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerator PlaySentence()
        {
            // If the panel's GameObject is inactive, the step ends without playing anything.
            if (!gameObject.activeSelf)
            {
                _currentState = PlayState.None;
                yield break;
            }
            float duration = _sentenceClip.length;
            Audio.Voice.Play(_sentenceClip.name, _sentenceClip);
            // Counts the characters not in _exceptStr. Each gets an equal share of the clip,
            // rounded to 0.1 s: a 3.0 s clip over 8 counted characters gives 0.375, Round(3.75)/10
            // = 0.4 s.
            int sum = 0;
            for (int i = 0; i < _sentenceWithPoint.Length; i++)
            {
                if (!_exceptStr.Contains(_sentenceWithPoint[i].ToString()))
                {
                    sum++;
                }
            }
            //每个子运行时间
            float ave = Mathf.Round((duration * 1f / sum) * 10) / 10;
            // Start of the first term inside the sentence, or −1 if it is absent. Only that first
            // occurrence gets the follow color.
            int index = _sentenceWithPoint.Contains(_term1) ? _sentenceWithPoint.IndexOf(_term1) : -1;
            StringBuilder builder1 = new StringBuilder();
            // builder1 holds the revealed prefix and builder2 the unread rest. Each pass moves one
            // character across, so the full string length and layout stay the same.
            StringBuilder builder2 = new StringBuilder(_sentenceWithPoint);
            for (int i = 0; i < _sentenceWithPoint.Length; i++)
            {
                // The final punctuation is not revealed on a pass of its own.
                if (i == _sentenceWithPoint.Length - 1 && _exceptStr.Contains(_sentenceWithPoint[i].ToString()))
                {
                    continue;
                }
                if (index != -1 && i >= index && i < (index + _term1.Length))
                {
                    builder1.Append(string.Format("{0}{1}</color>", _followKeyColor, _sentenceWithPoint[i]));
                }
                else
                {
                    builder1.Append(_sentenceWithPoint[i]);
                }
                builder2.Remove(0, 1);
                // On the second-to-last character, if it is not punctuation and the last one is,
                // the end mark is revealed together with it. The last pass then skips, so the
                // sentence finishes without a separate step for the mark.
                if (i == _sentenceWithPoint.Length - 2)
                {
                    if (!_exceptStr.Contains(_sentenceWithPoint[i].ToString()))
                    {
                        if (_exceptStr.Contains(_sentenceWithPoint[i + 1].ToString()))
                        {
                            builder1.Append(_sentenceWithPoint[i + 1]);
                            builder2.Remove(0, 1);
                        }
                    }
                }
                // The overlay text is the prefix plus the rest wrapped in the transparent color.
                // The rest stays invisible but keeps its place.
                _stringBuilder.Clear();
                _stringBuilder.Append(builder1);
                _stringBuilder.Append(_clearColor);
                _stringBuilder.Append(builder2);
                _stringBuilder.Append("</color>");
                _sentenceFollowText.text = _stringBuilder.ToString();
                // Only counted characters wait, so punctuation appears with no pause, matching the
                // share computed above.
                if (!_exceptStr.Contains(_sentenceWithPoint[i].ToString()))
                {
                    yield return Coro.Wait(ave);
                }
            }
            // Whatever clip time is left after sum × ave is waited out before the overlay clears.
            // Rounding can leave a negative remainder, and that wait is then skipped.
            duration -= (sum * ave);
            if (duration > 0)
            {
                yield return Coro.Wait(duration);
            }
            _sentenceFollowText.text = string.Empty;
            _currentState = PlayState.None;
            // The sentence is the last link of the auto chain, so it only ends the chain.
            if (_isAutoPlayAfterAni && _isAniProcess)
                _isAniProcess = false;
        }

        /// <summary>
        /// 播放词语1
        /// </summary>
        private void PlayTerm1Clip(bool isWait)
        {
            // isWait adds a 0.3 s pause before the audio. The animation-end path passes true and
            // the button passes false.
            if (_currentState == PlayState.词语1)
            {
                return;
            }
            StopStep();
            _currentState = PlayState.词语1;
            if (_term1Clip == null)
            {
                if (_isLoadingTerm1Clip)
                {
                    return;
                }
                LoadTerm1Clip(() =>
                {
                    if (_currentState == PlayState.词语1)
                    {
                        _playTerm1Coroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayTerm1(isWait));
                    }
                });
                return;
            }
            if (_currentState == PlayState.词语1)
            {
                _playTerm1Coroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayTerm1(isWait));
            }
        }

        protected virtual IEnumerator PlayTerm1(bool isWait)
        {
            // If the panel's GameObject is inactive, the step ends without playing anything.
            if (!gameObject.activeSelf)
            {
                _currentState = PlayState.None;
                yield break;
            }
            if (isWait)
                yield return Coro.Wait(0.3f);
            float duration = _term1Clip.length;
            Audio.Voice.Play(_term1Clip.name, _term1Clip);
            //每个子运行时间
            float ave = Mathf.Round((duration / _term1.Length) * 10) / 10;
            StringBuilder builder1 = new StringBuilder();
            StringBuilder builder2 = new StringBuilder(_term1);
            for (int i = 0; i < _term1.Length; i++)
            {
                // A character gets the follow color when its one-character string equals WORD.
                if (_term1[i].ToString() == _wordData.WORD)
                {
                    builder1.Append(string.Format("{0}{1}</color>", _followKeyColor, _term1[i]));
                }
                else
                {
                    builder1.Append(_term1[i]);
                }
                builder2.Remove(0, 1);
                _stringBuilder.Clear();
                _stringBuilder.Append(builder1);
                _stringBuilder.Append(_clearColor);
                _stringBuilder.Append(builder2);
                _stringBuilder.Append("</color>");
                _term1FollowText.text = _stringBuilder.ToString();
                yield return Coro.Wait(ave);
            }
            // After 3 × 0.7 = 2.1 s on a 2.0 s clip the remainder is −0.1, so no extra wait
            // follows.
            duration -= (_term1.Length * ave);
            if (duration > 0)
            {
                yield return Coro.Wait(duration);
            }
            _term1FollowText.text = string.Empty;

            // In the auto chain it waits 0.3 s, then resets to None so the guard in the next step
            // passes, and moves on to the second term.
            if (_isAutoPlayAfterAni && _isAniProcess)
            {
                yield return Coro.Wait(0.3f);
                _currentState = PlayState.None;
                PlayTerm2Clip();
            }
            else
                _currentState = PlayState.None;
        }

        /// <summary>
        /// 播放词语2
        /// </summary>
        private void PlayTerm2Clip()
        {
            // With no second term, the auto chain skips straight to the sentence. Outside the
            // chain, an empty second term does nothing.
            if (string.IsNullOrEmpty(_term2))
            {
                if (_isAutoPlayAfterAni && _isAniProcess)
                {
                    PlaySentenceClip();
                }
                return;
            }
            if (_currentState == PlayState.词语2)
            {
                return;
            }
            // Otherwise the same flow as PlayTerm1Clip, without the pause option.
            StopStep();
            _currentState = PlayState.词语2;
            if (_term2Clip == null)
            {
                if (_isLoadingTerm2Clip)
                {
                    return;
                }
                LoadTerm2Clip(() =>
                {
                    if (_currentState == PlayState.词语2)
                    {
                        _playTerm2Coroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayTerm2());
                    }
                });
                return;
            }
            if (_currentState == PlayState.词语2)
            {
                _playTerm2Coroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayTerm2());
            }
        }

        protected virtual IEnumerator PlayTerm2()
        {
            // Mirrors PlayTerm1 without the initial pause, and in the auto chain hands over to the
            // sentence after 0.3 s.
            if (!gameObject.activeSelf)
            {
                _currentState = PlayState.None;
                yield break;
            }
            float duration = _term2Clip.length;
            Audio.Voice.Play(_term2Clip.name, _term2Clip);
            //每个子运行时间
            float ave = Mathf.Round((duration / _term2.Length) * 10) / 10;
            StringBuilder builder1 = new StringBuilder();
            StringBuilder builder2 = new StringBuilder(_term2);
            for (int i = 0; i < _term2.Length; i++)
            {
                if (_term2[i].ToString() == _wordData.WORD)
                {
                    builder1.Append(string.Format("{0}{1}</color>", _followKeyColor, _term2[i]));
                }
                else
                {
                    builder1.Append(_term2[i]);
                }
                builder2.Remove(0, 1);
                _stringBuilder.Clear();
                _stringBuilder.Append(builder1);
                _stringBuilder.Append(_clearColor);
                _stringBuilder.Append(builder2);
                _stringBuilder.Append("</color>");
                _term2FollowText.text = _stringBuilder.ToString();
                yield return Coro.Wait(ave);
            }
            duration -= (_term2.Length * ave);
            if (duration > 0)
            {
                yield return Coro.Wait(duration);
            }
            _term2FollowText.text = string.Empty;

            if (_isAutoPlayAfterAni && _isAniProcess)
            {
                yield return Coro.Wait(0.3f);
                _currentState = PlayState.None;
                PlaySentenceClip();
            }
            else
                _currentState = PlayState.None;
        }

        /// <summary>
        /// 初始化视频
        /// </summary>
        private void InitVideo()
        {
            // Harmony and preinstall builds use the VideoPlayer path. The choice is made once
            // here, and every video method branches on _isAVP.
            if (ChineseCharacterUtility.IsHarmony() || ChineseCharacterUtility.IsPreinstall())
            {
                _isAVP = false;
            }
            if (_isAVP)
            {
                // AVPro reports readiness and errors through one callback, HandeEvent. The other
                // path uses separate prepared, texture and error events.
                _mediaPlayer.Events.AddListener(HandeEvent);
            }
            else
            {
                _aniTransparentVideo.OnPrepared += OnPlayerPrepared;
                _aniTransparentVideo.OnSetupTexture += OnSetupTexture;
                _aniVideo.errorReceived += VideoPlayError;
            }
        }

        /// <summary>
        /// 移除视频
        /// </summary>
        private void OnDisposeVideo()
        {
            if (_isAVP)
            {
                _mediaPlayer.Events.RemoveListener(HandeEvent);
            }
        }

        /// <summary>
        /// 处理Events
        /// </summary>
        /// <param name="mp"></param>
        /// <param name="eventType"></param>
        /// <param name="code"></param>
        private void HandeEvent(MediaPlayer mp, MediaPlayerEvent.EventType eventType, ErrorCode code)
        {
            // ReadyToPlay and Error go to the same handlers the VideoPlayer path uses, and other
            // event types are ignored.
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.ReadyToPlay:
                    {
                        OnPlayerPrepared();
                        break;
                    }
                case MediaPlayerEvent.EventType.Error:
                    {
                        VideoPlayError(null, code.ToString());
                        break;
                    }
            }
        }

        private void OnSetupTexture(Texture texture)
        {
            // The texture goes to the animation image only on the VideoPlayer path. It always goes
            // to the static glyph image, which BeginPlay shows when the video is blocked.
            if (!_isAVP)
            {
                _aniImage.texture = texture;
            }
            _textureImage.texture = texture;
        }

        private void VideoPlayError(VideoPlayer player, string message)
        {
            // Logs the message, then ends the animation as failed.
            XPI.Log.Info("视频播放错误:" + message, Color.magenta);
            OnVideoPlayEnd(true);
        }

        protected virtual void OnVideoPlayEnd(bool isWrong)
        {
            // On a failure the voice audio is stopped, but only if the animation step is still
            // current.
            if (_currentState == PlayState.动画 && isWrong)
            {
                Audio.Voice.StopAll(false);
            }
            CloseAnimation();
            _currentState = PlayState.None;
            // With auto-play on, the chain starts at term1 with its 0.3 s pause, and it does so
            // after an error as well.
            if (_isAutoPlayAfterAni)
            {
                _isAniProcess = true;
                PlayTerm1Clip(true);
            }
        }

        public virtual void OnClickPlayButton()
        {
            // Works from any state: it stops the current step, hides the static glyph and the grid
            // button, and shows the player with a clear color so nothing appears before playback.
            StopStep();
            _currentState = PlayState.动画;
            _isAniProcess = false;
            _textureImage.gameObject.SetActive(false);
            if (_isAVP)
            {
                _displayUGUI.color = Color.clear;
                _mediaPlayer.gameObject.SetActive(true);
            }
            else
            {
                _aniImage.gameObject.SetActive(false);
                _aniTransparentVideo.gameObject.SetActive(true);
            }
            _wordButton.gameObject.SetActive(false);
            // The first play for a word loads the description audio, texture and video, and the
            // player's prepare event then starts playback. Later plays reuse them and start
            // directly.
            if (_wordDescriptionClip == null)
            {
                LoadAnimation();
            }
            else
            {
                OnPlayerPrepared();
            }
        }

        private void OnPlayerPrepared()
        {
            // A prepare event during playback is ignored. An earlier BeginPlay that has not begun
            // is cancelled so only one timer ends the animation.
            if (_isBeginPlay)
            {
                return;
            }
            StopCoroutineID(_playAgainCoroutine);
            _playAgainCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, BeginPlay());
        }

        /// <summary>
        /// 视屏开始播放
        /// </summary>
        /// <returns></returns>
        private IEnumerator BeginPlay()
        {
            // Set until CloseAnimation, so OnPlayerPrepared ignores a second prepare event.
            _isBeginPlay = true;
            // Shows the glyph texture, starts the video, then waits the longer of the video and
            // the description audio so neither is cut off. A 4 s video with 5.2 s of audio ends
            // after 5.2 s.
            OnSetupTexture(_wordTexture);
            //视频时长
            float duration;
            float audioDuration = 0;
            if (_isAVP)
            {
                _mediaPlayer.Rewind(true);//重置
                _displayUGUI.color = Color.white;
                _mediaPlayer.Play();//播放
                // For a word flagged by CheckBlockVideo the video still plays but is hidden, and
                // the static glyph is shown instead. The wait still uses the video duration.
                var isBlock = _proxy.CheckBlockVideo(_wordData.WORD);
                if (!isBlock)
                {
                    _displayUGUI.enabled = true;
                }
                else
                {
                    _displayUGUI.enabled = false;
                    _textureImage.gameObject.SetActive(true);
                }
                duration = (float)_mediaPlayer.Info.GetDuration();
            }
            else
            {
                var isBlock = _proxy.CheckBlockVideo(_wordData.WORD);
                if (!isBlock)
                {
                    _aniImage.gameObject.SetActive(true);
                }
                else
                {
                    _aniImage.gameObject.SetActive(false);
                    _textureImage.gameObject.SetActive(true);
                }
                _aniTransparentVideo.Play();
                duration = (float)_aniTransparentVideo.Player.length;
            }
            if (_wordDescriptionClip != null)
            {
                // The length comes from the value Audio.Voice.Play returns. Without a description
                // clip, audioDuration stays 0 and only the video length counts.
                audioDuration = Audio.Voice.Play(_wordDescriptionClip.name, _wordDescriptionClip).Length;
            }
            if (duration > audioDuration)
            {
                yield return Coro.Wait(duration);
            }
            else
            {
                yield return Coro.Wait(audioDuration);
            }
            OnVideoPlayEnd(false);
        }

        /// <summary>
        /// 关闭视频播放
        /// </summary>
        private void CloseAnimation()
        {
            // Clears _isBeginPlay so the next prepare event can start playback again, stops and
            // hides the player, and brings back the grid button.
            _isBeginPlay = false;
            if (_isAVP)
            {
                _mediaPlayer.Stop();
                _displayUGUI.color = Color.clear;
                _mediaPlayer.gameObject.SetActive(false);
            }
            else
            {
                // Stops the underlying player if it is playing, and the wrapper if it is prepared.
                if (_aniTransparentVideo.Player != null && _aniTransparentVideo.Player.isPlaying)
                {
                    _aniTransparentVideo.Player.Stop();
                }
                if (_aniTransparentVideo.IsPrepared)
                {
                    _aniTransparentVideo.Stop();
                }
                _aniImage.gameObject.SetActive(false);
                _aniTransparentVideo.gameObject.SetActive(false);
            }
            _textureImage.gameObject.SetActive(false);
            _wordButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// 加载识写动画
        /// </summary>
        private async void LoadAnimation()
        {
            // Loads the description audio, the glyph texture and the video, checking for disposal
            // after each await. AVPro loads straight into the player; the other path gets a path
            // and initializes the wrapper with it.
            _isLoadAnimation = true;
            var str = _wordData.WORD;
            var clip = await _proxy.LoadWordDescriptionAudio(str);
            if (IsDisposed)
            {
                return;
            }
            var texture = await _proxy.LoadWordTexture(str);
            _wordTexture = texture;
            if (IsDisposed)
            {
                return;
            }
            if (_isAVP)
            {
                // A failed AVPro load stops here and leaves _wordDescriptionClip null, so the next
                // play click loads again.
                var isSucceed = await _proxy.LoadWordVideo(_mediaPlayer, str);
                if (!isSucceed || IsDisposed)
                {
                    return;
                }
            }
            else
            {
                var videoPath = await _proxy.GetWordVideoPathAsync(str);
                if (IsDisposed)
                {
                    return;
                }
                _aniTransparentVideo.Initialize(videoPath);
            }
            OnSetupTexture(_wordTexture);
            // The texture and video are already applied, but the clip is kept only if the word is
            // still the same.
            if (str != _wordData.WORD)
            {
                return;
            }
            _wordDescriptionClip = clip;
            _isLoadAnimation = false;
        }

        private void OnApplicationPause(object o)
        {
            // Only the VideoPlayer path reacts to application pause, and o carries the pause flag
            // as a bool.
            if (_isAVP)
            {
                return;
            }
            bool pauseStatus = (bool)o;
            if (_aniTransparentVideo == null)
            {
                return;
            }
            if (_currentState == PlayState.动画)
            {
                //关键帧过程中不处理
                return;
            }
            // Nothing is paused or resumed until the wrapper is prepared. Pausing happens only
            // while it plays, and any resume calls Play.
            if (!_aniTransparentVideo.IsPrepared)
            {
                return;
            }
            if (pauseStatus)
            {
                if (_aniTransparentVideo.Player.isPlaying)
                {
                    _aniTransparentVideo.Pause();
                }
            }
            else
            {
                _aniTransparentVideo.Play();
            }
        }
    }
}
