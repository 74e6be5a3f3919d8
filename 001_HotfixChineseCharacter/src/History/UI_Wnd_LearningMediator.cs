/*
 * Drives a learning popup: Init wires the view and an option group widget, and Show pauses the
 * other audio channels and scales the content in before asking the group for its first word. The
 * widget's selected callback enters SelectWordItem, which resets the UI and starts Load, which
 * then starts LoadCharacterVideo. The video player's prepared or error event then runs
 * PlayWordAnimation. That timed sequence shows the video or a static image, then the character, a
 * highlighted term and a sentence typed over up to three lines, and finally asks the group for the
 * next word. Close restores the audio channels and hides the window.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main.TinyModule.Video;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Video;
    using XPI;
    using Babybus.Evo.Gestures;
    using TMPro;
    using Hotfix.ChineseCharacter.Table;

    public class UI_Wnd_LearningMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_LearningMediator";
        private readonly UI_Wnd_LearningView _view;
        private LearningWordOptionGroupWidget _optionGroupWidget;
        private Tween _typeWordsTween;
        private Tween _tween;
        /// <summary>
        /// The current character wrapped in a TextMeshPro color tag; it replaces the plain
        /// character inside the term and sentence text so the character stands out.
        /// </summary>
        private string _colorfulCurrentWord;
        /// <summary>
        /// Reused buffer of sentence chunks, cleared on every TypeSentence call.
        /// </summary>
        private List<string> _sentences;

        /// <summary>
        /// Narration played with the video; it may be null, and then only the video length sets the
        /// timing.
        /// </summary>
        private AudioClip _wordDescriptionAudioClip;
        private LearningProxy _learningProxy;
        private WordLibrary _currentWordLibrary;
        private Color _showWordColor;
        /// <summary>
        /// Incremented on every selection. Load and LoadCharacterVideo read it before awaiting and
        /// stop if it changed, so a slow load for an earlier word cannot overwrite the clips of the
        /// current one.
        /// </summary>
        private int _loadVersion;

        #region Audio

        private AudioClip _wordClip;
        private AudioClip _termClip;
        private AudioClip _sentenceClip;

        #endregion

        #region Show UI

        private TextMeshProUGUI _wordText;
        private TextMeshProUGUI _termText;

        /// <summary>
        /// 分别是一行的例句
        /// </summary>
        private TextMeshProUGUI[] _sentenceTexts;
        private Texture2D _wordTexture;
        /// <summary>
        /// The sprite the background had at Init, put back after the video or fallback image fades
        /// out.
        /// </summary>
        private Sprite _wordBackgroundSprite;

        #endregion

        public UI_Wnd_LearningMediator(object viewComponent) : base(NAME, viewComponent) { _view = viewComponent as UI_Wnd_LearningView; }
        public override List<string> ListenNotices() { return null; }
        public override void HandleNotices(string name, object[] args) { }
        public override void OnInitData() { Init(); }
        public override void OnShowed() { Show(); }

        #region 界面业务

        public void Init()
        {
            _learningProxy = AppCore.Facade.GetProxy<LearningProxy>("LearningProxy");

            // The view's first data entry must be a WordLibrary array, or this cast throws.
            var wordLibraries = (WordLibrary[])_view.data[0];
            _wordText = _view.WordText_TextMeshProUGUI;
            _termText = _view.TermText_TextMeshProUGUI;

            // The same color as the hex value in the rich-text tag set in SelectWordItem.
            _showWordColor = new Color32(195, 96, 42, 255);

            var sentenceParentTrans = _view.SentenceParent.transform;
            var childCount = sentenceParentTrans.childCount;
            _sentenceTexts = new TextMeshProUGUI[childCount];
            for (var i = 0; i < childCount; i++)
            {
                // Each child of SentenceParent is a line container whose first child holds the
                // text. The container is toggled to show or hide a line, so the child count limits
                // how many lines can exist.
                _sentenceTexts[i] = sentenceParentTrans.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>();
            }
            _wordBackgroundSprite = _view.WordBackground_Image.sprite;
            _optionGroupWidget = AddWidget<LearningWordOptionGroupWidget>(_view.LearningWordOptionGroup.transform);
            _sentences = new List<string>();
            _optionGroupWidget.Init(wordLibraries);
            _optionGroupWidget.SetSelectedCallback(SelectWordItem);
            #region Button


            _view.CloseButton.OnClick(Close);

            #endregion

        }

        public void Show()
        {
            // Silences every other channel so only LearningVoice is heard; Close unpauses them.
            Audio.CharacterVoice.Pause();
            Audio.Voice.Pause();
            Audio.Bgm.Pause();
            Audio.Sound.Pause();
            ResetInfo();
            _optionGroupWidget.Show();
            var closebtn = _view.CloseButton;
            // The close button stays hidden until the scale-in ends; only then are controls
            // enabled and the first word played.
            closebtn.SetActive(false);
            _view.Mask_Image.DOFade(1f, 0.5f).SetLink(_view.Mask);
            var tran = _view.Content.transform;
            _tween = tran.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                closebtn.SetActive(true);
                _optionGroupWidget.EnableControl();
                _optionGroupWidget.PlayNextWord();
            }).SetLink(tran.gameObject);
        }

        /// <summary>
        /// Any exception other than cancellation escapes this async void method, because only
        /// cancellation is suppressed.
        /// </summary>
        private async void SelectWordItem(WordLibrary data)
        {
            _currentWordLibrary = data;
            // Bumped before loading so any load already in flight sees a newer version and
            // discards its result.
            _loadVersion++;
            var word = data.WORD;
            ResetInfo();
            Audio.LearningVoice.StopAll(false, true);
            _colorfulCurrentWord = $"<color=#C3602AFF>{word}</color>";
            //加载语音&动画
            var result = await Load(data).SuppressCancellationThrow();
        }


        /// <summary>
        /// 重置数据
        /// </summary>
        private void ResetInfo()
        {
            // Hides the video surface and drops the background alpha to zero at once, so nothing
            // from the previous word stays visible.
            _view.RawImage.gameObject.SetActive(false);
            _view.WordBackground.transform.DOKill();
            _view.WordBackground_Image.DOFade(0, 0).SetLink(_view.WordBackground);
            _tween?.Kill();
            _typeWordsTween?.Kill();
            _wordText.DOKill();
            _termText.DOKill();
            _wordText.text = string.Empty;
            _termText.text = string.Empty;
            // Clears and hides every sentence line; TypeSentence reactivates only the lines it
            // needs.
            for (var i = 0; i < _sentenceTexts.Length; i++)
            {
                _sentenceTexts[i].DOKill();
                _sentenceTexts[i].text = string.Empty;
                _sentenceTexts[i].transform.parent.gameObject.SetActive(false);
            }
            Audio.LearningVoice.StopAll(false, true);
        }

        /// <summary>
        /// Awaits the clips and texture one after another and uses only the first term and the
        /// first sentence, so each list needs at least one entry.
        /// </summary>
        private async UniTask Load(WordLibrary data)
        {
            string word = data.WORD;
            var version = _loadVersion;
            var wordClip = await _learningProxy.LoadWordClip(word); //取当前生字的的音频
            var termClip = await _learningProxy.LoadTermClip(word, data.Terms[0]);
            var sentenceClip = await _learningProxy.LoadSentenceClip(word, data.Sentences[0]);
            var wordTexture = await _learningProxy.LoadCharacterTex(word);
            // Checked only after all four awaits; results for a word that has since been replaced
            // are dropped.
            if (version != _loadVersion) return;
            _wordClip = wordClip;
            _termClip = termClip;
            _sentenceClip = sentenceClip;
            _wordTexture = wordTexture;

            // This does not start the animation itself; PlayWordAnimation runs from the video
            // player's prepared or error event.
            await LoadCharacterVideo(data.Lesson, data.WORD).SuppressCancellationThrow();
        }

        /// <summary>
        /// The first wait is the longer of narration and video, minus the 0.5 s fade. For example,
        /// with 4 s of narration and a 3 s video: fade out at 3.5 s, swap to the character at 4 s,
        /// play the word clip at 4.5 s. The term follows the word clip's length plus 0.5 s, the
        /// sentence follows the term clip plus 0.5 s, and the next word follows the sentence clip
        /// plus 1.5 s.
        /// </summary>
        private void PlayWordAnimation(bool isLoadVideoFail = false)
        {
            var image = _view.WordBackground_Image;
            if (isLoadVideoFail)
            {
                // The rect is fixed at 512 by 512, so the texture must be at least that size.
                image.sprite = Sprite.Create(_wordTexture, new Rect(0f, 0f, 512f, 512f), Vector2.zero); //这里如果png图改成512的，就直接用srite贴到ui上就行，不用每次根据Texture2D生成Sprite
                image.DOFade(1f, 0.5f).SetLink(image.gameObject);
            }
            else
            {
                //有视频就直接播视频
                _view.TransparentVideoPlayer.Play();
                _view.RawImage.gameObject.SetActive(true);
            }

            var wordDescriptionAudioClip = 0f;
            if (_wordDescriptionAudioClip != null)
            {
                wordDescriptionAudioClip = _wordDescriptionAudioClip.length;
                Audio.LearningVoice.Play(_wordDescriptionAudioClip.name, _wordDescriptionAudioClip);
            }
            //旁白和视频谁长以谁为准,旁白空了就以视频为准
            var videoClipLength = isLoadVideoFail ? 0f : (float)_view.TransparentVideoPlayer.Player.length;
            var tween = wordDescriptionAudioClip > videoClipLength ? wordDescriptionAudioClip : videoClipLength;
            // The sequence is stored in _tween so ResetInfo and Close can kill it, and it is
            // linked to the RawImage object.
            _tween = DOTween.Sequence().AppendInterval(tween - 0.5f).AppendCallback(() => { image.DOFade(0f, 0.5f).SetLink(image.gameObject); }).AppendInterval(0.5f).AppendCallback(
                 () =>
                 {
                     _view.RawImage.gameObject.SetActive(false);
                     image.sprite = _wordBackgroundSprite;
                     image.DOFade(1f, 0.5f).SetLink(image.gameObject); //为了展示效果，和更换图片加个淡入
                     _wordText.text = _currentWordLibrary.WORD;
                     _wordText.DOColor(_showWordColor, 0.5f).SetLink(_wordText.gameObject);
                 }
             ).AppendInterval(0.5f).AppendCallback(() =>
             {
                 // 播放生字相关语音
                 Audio.LearningVoice.Play(_wordClip.name, _wordClip);
             }).AppendInterval(_wordClip.length + 0.5f).AppendCallback(() =>
             {
                 ShowTerm(_currentWordLibrary);
             }).AppendInterval(_termClip.length + 0.5f).AppendCallback(() =>
             {
                 TypeSentence(_currentWordLibrary);
             }).AppendInterval(_sentenceClip.length + 1.5f).AppendCallback(() => { _optionGroupWidget.PlayNextWord(); }).SetLink(_view.RawImage.gameObject);
        }

        private void ShowTerm(WordLibrary data)
        {
            // Skipped if the term text has been destroyed.
            if (_termText == null) return;
            var term = data.Terms[0];
            var word = data.WORD;
            Audio.LearningVoice.Play(_termClip.name, _termClip);
            // Replace swaps every occurrence of the character for its colored form, and rich text
            // lets DOText type the tag without showing it.
            term = term.Replace(word, _colorfulCurrentWord);
            _termText.text = term;
            _typeWordsTween = _termText.DOText(term, _termClip.length, true).SetLink(_termText.gameObject);
        }

        private void TypeSentence(WordLibrary data)
        {
            // If any line's text component is missing, no sentence is shown.
            foreach (var t in _sentenceTexts)
            {
                if (t == null) return;
            }
            var content = data.Sentences[0];
            var word = data.WORD;
            // The sentence is cut into 6-character lines, at most 3, and the last line takes the
            // remainder. For example, 14 characters give ceil(14/6)=3 lines of 6, 6 and 2; 20
            // characters give 4, capped to 3, with a last line of 8.
            var sentencesNum = Mathf.CeilToInt(content.Length / 6f);
            if (sentencesNum > 3)
            {
                sentencesNum = 3;
            }
            _sentences.Clear();
            for (var i = 0; i < sentencesNum; i++)
            {
                if (i == sentencesNum - 1)
                {
                    _sentences.Add(content.Substring(i * 6, content.Length - i * 6));
                }
                else
                {
                    _sentences.Add(content.Substring(i * 6, 6));
                }
                _sentenceTexts[i].transform.parent.gameObject.SetActive(true);
            }
            var length = _sentenceClip.length;
            Audio.LearningVoice.Play(_sentenceClip.name, _sentenceClip);
            for (var i = 0; i < _sentences.Count; i++)
            {
                // Highlighting happens after splitting, so the character is colored only where it
                // lies whole inside one line.
                _sentences[i] = _sentences[i].Replace(word, _colorfulCurrentWord);
                // Each line types for length/num seconds and starts after i times that. A 6 s clip
                // over 3 lines types each line for 2 s, starting at 0, 2 and 4 s, so typing fills
                // the clip.
                _sentenceTexts[i].DOText(_sentences[i], length / sentencesNum, true).SetEase(Ease.Linear).SetDelay(i * length / sentencesNum).SetLink(_sentenceTexts[i].gameObject);
            }
        }

        #endregion

        #region Button

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void Close()
        {
            Audio.CharacterVoice.UnPause();
            Audio.Voice.UnPause();
            Audio.Bgm.UnPause();
            Audio.Sound.UnPause();

            // Stops any pending word sequence and typing so no callback fires after the window
            // starts closing.
            _tween?.Kill();
            _typeWordsTween?.Kill();
            Audio.LearningVoice.StopAll(false, true);
            _optionGroupWidget.DisableControl();
            _optionGroupWidget.SetLastItemNull();
            _view.Content.transform.DOScale(0, 0.5f).SetLink(_view.Content);
            _view.CloseButton.SetActive(false);
            // The window is hidden and the close notification sent only after the 1 s mask fade
            // finishes.
            _view.Mask_Image.DOFade(0, 1f).SetLink(_view.Mask_Image.gameObject).OnComplete(() =>
            {
                AppCore.UI.Hide(Misc.UIs.WndLearning);
                SendNotification("historystorycmds_close_learning_ui");
            });
        }
        /// <summary>
        /// 加载弹出UI视频资源
        /// </summary>
        private async UniTask LoadCharacterVideo(int lesson, string character)
        {
            var version = _loadVersion;
            var descriptionClip = await _learningProxy.LoadWordDescriptionAudio(character);
            // Skips the video setup if the mediator was destroyed while the narration loaded.
            if (Destroyed) return;
            if (version != _loadVersion) return;
            _wordDescriptionAudioClip = descriptionClip;
            var player = _view.TransparentVideoPlayer;
            // Points the player at this lesson and character's video; the handlers below react to
            // its preparation or failure.
            player.Initialize(_learningProxy.GetWordVideoPath(lesson, character));
            // Handlers are removed before being added, so each load keeps a single subscription.
            player.OnSetupTexture -= OnSetupTexture;
            player.OnPrepared -= OnPrepareCompleted;
            player.Player.errorReceived -= OnErrorReceived;
            player.OnSetupTexture += OnSetupTexture;
            player.OnPrepared += OnPrepareCompleted;
            player.Player.errorReceived += OnErrorReceived;
        }

        /// <summary>
        /// Routes the player's frames into the RawImage that PlayWordAnimation shows.
        /// </summary>
        private void OnSetupTexture(Texture texture) { _view.RawImage.texture = texture; }
        private void OnErrorReceived(VideoPlayer source, string message)
        {
            Log.Info($"视频播放失败:{message}", Color.yellow);
            // When the video fails, the static character texture is shown and the timing relies on
            // narration length alone.
            PlayWordAnimation(true);
        }

        private void OnPrepareCompleted() { PlayWordAnimation(); }

        #endregion
    }
}
