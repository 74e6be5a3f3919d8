/*
 * Shows a fill-in-the-blank prompt for one character. Init must run first: it finds proxies and UI
 * parts, remembers the designed scale, shrinks the widget to zero and wires a click that replays
 * audio only while _canClick is set. ShowListenAndFillButton picks a term, loads its term clip and
 * combined clip, and writes the term with the character replaced by "(  )" and its pinyin above
 * the gap. It then grows the widget back and enables clicks. PlayWord plays _clickAudioClip, which
 * the two replace methods swap for the term clip.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    using System;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using TMPro;
    using static XPI.Res;
    using UnityEngine;
    using Audio = Hotfix.Audio;
    using Babybus.Evo.Gestures;
	
	/// <summary>
    /// 单词点击按钮-听音填空
    /// </summary>
    public class UtCfListenAndFillButton : BaseWidget
    {
        private PlayAudioIconWidget _audioIcon;
        private ResourceUtilityProxy _resourceUtility;
        /// <summary>
        /// Designed scale captured in Init; the show tween grows back to it.
        /// </summary>
        private Vector3 _scale;
        private string _word;
        private AudioClip _clip;   //主音频文件
        private bool _canClick; //可以点击的标志
        private string _term;//当前展示的词语
        private UnitTestingProxy _proxy;
        private TextMeshProUGUI _titleText;
        private TextMeshProUGUI _pinYinText;
        private RectTransform _pinYinRect; //拼音的位置需要微调
        private AudioClip _clickAudioClip;      //对应点击后的音频资源 

        protected UtCfListenAndFillButton(Transform trans) : base(trans)
        {
        }

        /// <param name="isAR">如果是ar模式则直接隐藏当前的布局，UI不展示</param>
        public void Init(bool isAR)
        {
			_proxy = AppCore.Facade.GetProxy<UnitTestingProxy>(nameof(UnitTestingProxy));
            var audio = BaseView.FindObject("喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audio.transform);
            _audioIcon.SetSoundWaves(audio.transform.Find("喇叭2").gameObject, audio.transform.Find("喇叭3").gameObject);
            _titleText = transform.Find("题目/Text (TMP)").GetComponent<TextMeshProUGUI>();
            _pinYinText = transform.Find("题目/拼音").GetComponent<TextMeshProUGUI>();
            _pinYinRect = transform.Find("题目/拼音").GetComponent<RectTransform>();

            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            _scale = transform.localScale;
            // In AR mode the object is inactive, but it is still shrunk and the click is still
            // wired.
            gameObject.SetActive(!isAR);
            transform.localScale = Vector3.zero;
            gameObject.OnClick(() =>
            {
                if (_canClick)
                {
                    PlayWord();
                }
            });
        }

        public async void ShowListenAndFillButton(string word, Action callback)
        {
            _titleText.text = "";
            _word = word;
            //随机取一个词语
            var terms = _proxy.GetCurrentWordData(_word).Terms;
            // Range with int bounds excludes 2, so with two or more terms index 0 or 1 is picked;
            // later terms are never chosen.
            _term = terms[terms.Length >= 2 ? UnityEngine.Random.Range(0, 2) : 0];
            // Cancellation comes back as a flag instead of an exception; the clip is stored even
            // when canceled.
            var (isCanceled, clip) = await _resourceUtility.LoadWordTermAudio(_word, _term).SuppressCancellationThrow();
            _clip = clip;

            if (!isCanceled && !IsDisposed)
            {   //加载当前+拼音的音频
                (isCanceled, _clickAudioClip) = await _resourceUtility.LoadWordCombineTermAudio(_word, _term).SuppressCancellationThrow();

                if (!isCanceled && !IsDisposed)
                {
                    var pinyins = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy)).GetTermPinyins(_word, _term);
                    // Index of the character in the term; the pinyin list is read per character at
                    // that index.
                    var charIndex = _term.IndexOf(_word);
                    _pinYinText.text = pinyins[charIndex];
                    var title = "(  )";
                    var replace = _term;
                    // E.g. word "人", term "大人": charIndex 1, the title becomes "大(  )" and the
                    // pinyin is pinyins[1].
                    replace = replace.Remove(charIndex, 1);
                    replace = replace.Insert(charIndex, title);
                    _titleText.text = replace;
                    // Longer terms place pinyin at -59 + 59 × charIndex, so index 0, 1 and 2 give
                    // -59, 0 and 59; two-character terms use -33 or 33.
                    if (_term.Length > 2)
                    {
                        _pinYinRect.anchoredPosition = new Vector2(-59f + charIndex * 59, 82f);
                    }
                    else
                    {
                        _pinYinRect.anchoredPosition = new Vector2(charIndex == 0 ? -33f : 33f, 82f);
                    }

                    // Clicks stay blocked during the grow tween. The callback runs only after it
                    // completes, and never if a load was canceled or the widget disposed.
                    _canClick = false;
                    transform.DOScale(_scale, 0.5f).SetLink(gameObject).OnComplete(() =>
                    {
                        _canClick = true;
                        callback?.Invoke();
                    });
                }
            }
        }

        /// <summary>
        /// 播放 当前的单词
        /// </summary>
        public float PlayWord()
        {
            // Returns the clip length in seconds, or 0 when nothing was played.
            if (_word == null) return 0;
            if (_clickAudioClip == null)
            {
                // If the clip is not loaded yet, this starts a load and returns without sound; a
                // later click plays the loaded clip.
                SetClip(_word);
                return 0;
            }

            Audio.CharacterVoice.Play(_clickAudioClip.name, _clickAudioClip, null);
            _audioIcon.Play(_clickAudioClip.length);
            return _clickAudioClip.length;
        }

        /// <summary>
        /// 替换成短句
        /// </summary>
        public void ReplaceVoice()
        {
            // Unlike ReplaceVoiceOnly, this also fills the blank by showing the whole term.
            if (_clip != null)
            {
                _clickAudioClip = _clip;
                _titleText.text = _term;
            }
        }

        /// <summary>
        /// 替换成短句
        /// </summary>
        public void ReplaceVoiceOnly()
        {
            if (_clip != null)
            {
                _clickAudioClip = _clip;
            }
        }

        /// <summary>
        /// Its result lands in _clickAudioClip whenever the load finishes; a canceled load is
        /// ignored.
        /// </summary>
        private async void SetClip(string word)
        {
            (_, _clickAudioClip) = await _resourceUtility.LoadWordCombineTermAudio(word, this._term, null).SuppressCancellationThrow();
        }

        public void HideListenAndFillButton()
        {
            _canClick = false;
            // Killing the show tween stops its OnComplete from turning clicks back on after this
            // hide.
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
    }
}
