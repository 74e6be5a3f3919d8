/*
 * Builds and runs one old-word review question card. InitData wraps each child of Options as an
 * answer item, collects the speaker's animated children, hooks the background click, fills the
 * options and starts Show without awaiting it. Show picks a prompt builder from the proxy's
 * current question type; the builder loads images and audio and activates the card only if every
 * load succeeded. A right pick colors the item, reports progress and hides the card after a delay,
 * while a wrong pick hides that item and reports a wrong answer. Hide sends notifications and
 * either deactivates the card at once or scales it out first.
 */
using System.Collections.Generic;
using System.Linq;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using App.Main;
using Hotfix.ChineseCharacter.Table;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewQuestionbaseWidget : QuestionPanelWidgetBase
    {
        #region 生成组件代码
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject Options { get; private set; }
        public GameObject Laba { get; private set; }
        public Image Laba_Image { get; private set; }
        public GameObject TitleText { get; private set; }
        public TextMeshProUGUI TitleText_TextMeshProUGUI { get; private set; }
        public GameObject TitleImage { get; private set; }

        /// <summary>
        /// Looks up the named children under this widget's transform and caches their components,
        /// after the base class has found its own parts.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();  
            Bg = BaseView.FindObject("bg", transform);
            Bg_Image = Bg.GetComponent<Image>();
            Options = BaseView.FindObject("Options", transform);
            Laba = BaseView.FindObject("laba", transform);
            Laba_Image = Laba.GetComponent<Image>();
            TitleText = BaseView.FindObject("TitleText", transform);
            TitleText_TextMeshProUGUI = TitleText.GetComponent<TextMeshProUGUI>();
            TitleImage = BaseView.FindObject("TitleImage", transform);
        }
        #endregion

        /// <summary>
        /// Protected, so only derived classes call it directly; children are found in InitFinder
        /// and data is filled in by InitData.
        /// </summary>
        protected OldWordReviewQuestionbaseWidget(Transform transform) : base(transform)
        {
        }

        public override void InitData(WordLibrary currentCharacterData)
        {
    
            base.InitData(currentCharacterData);
            var tempTrans = Options.transform;
            var numberOfOptions = tempTrans.childCount;
            // Each child of Options becomes one answer item. SetOption gives index 0 the correct
            // word and indices 1 and up the four wrong words it requests, so five children use all
            // of them.
            _itemWidgets = new QuestionPanelItemWidget[numberOfOptions];
            // Kept in hierarchy order for TV focus binding, separate from the item array that
            // SetOption reorders.
            var GameObjects = new GameObject[numberOfOptions];
            for (int i = 0; i < numberOfOptions; i++)
            {
                var tempItemTrans = tempTrans.GetChild(i);
                GameObjects[i] = tempItemTrans.gameObject;
                _itemWidgets[i] = AddWidget<QuestionPanelItemWidget>(tempItemTrans);
            }
        
            tempTrans = Laba.transform;
            // Child 0 of the speaker holds no animated part. Children 1 and up are the animated
            // parts. PlaySpeakerAnimation uses _extraObjects[0] and _extraObjects[1], so the speaker needs at least
            // three children.
            numberOfOptions = tempTrans.childCount - 1;
            _extraObjects = new GameObject[numberOfOptions];
            for (int i = 0; i < numberOfOptions; i++)
            {
                _extraObjects[i] = tempTrans.GetChild(i + 1).gameObject;
            }
            // Tapping the background replays the speaker flash and the word clip notification.
            Bg.OnClick(OnClick);
        
            SetOption();
            // Show is fire-and-forget, so InitData returns and binds TV focus before the prompt
            // assets finish loading.
            Show();
            // Default focus goes to the first option child in the hierarchy, whichever word that
            // item ends up holding.
            _defaultButtonObj = GameObjects[0];
            this.AddBindTVConfig(this.gameObject, GameObjects, AppCore.UI.UICamera);
        }
        
        public override void SetOption()
        {
            base.SetOption();
            //设置正确选项
            _itemWidgets.OutOfOrder();
            // The array is reordered before slot 0 receives the correct word, so the on-screen
            // position of the answer follows that reordering.
            _itemWidgets[0].SetInfo(_normalColor, _currentCharacterData.WORD,AnswerRight);

            //设置错误选项
            var errorOptions = _proxy.GetRandomErrorWords(4, false);
            for (int i = 1; i < _itemWidgets.Length; i++)
            {
                _itemWidgets[i].SetInfo(_normalColor, errorOptions[i-1], AnswerError);
            }
        }
        
        protected override void AnswerRight(QuestionPanelItemWidget itemWidget)
        {
            base.AnswerRight(itemWidget);
            Audio.Sound.Play("oldwordreviewcommon.seg/audio/sound/sfxcgfx01008.ogg");
            // For the two fill-in types the title showed the term with pinyin in place of the
            // character; it now shows the full term.
            if (_proxy.GetCurrentQuestionType() == AnswerQuestionType.看图填词 ||
                _proxy.GetCurrentQuestionType() == AnswerQuestionType.听音填词)
            {
                TitleText_TextMeshProUGUI.text = _currentTerm;
            }
            itemWidget.Image.color = _rightColor;
            AppCore.Facade.SendNotification("oldWordreviewcmds_progress_up", itemWidget.transform.position);
            // Focus is unbound so no further option can be chosen during the hide delay.
            UnbindTVButton();
            // Hide runs after 1.6 s when ShowContinueLike is true, otherwise after 1 s; the link
            // to gameObject kills the delay if the card is destroyed first.
            DOTween.Sequence().AppendInterval((_proxy.ShowContinueLike()) ? 1.6f :1f).AppendCallback(Hide).SetLink(gameObject);
        }

        protected override void AnswerError(QuestionPanelItemWidget itemWidget)
        {
            base.AnswerError(itemWidget);
            Audio.Sound.Play("oldwordreviewcommon.seg/audio/sound/sfxcgfx01009.ogg");
            
            Audio.Voice.Play("oldwordreviewcommon.seg/audio/voice/vjld00015.ogg");
            
            // The wrong item is hidden so it cannot be picked again; the error color is still
            // applied afterwards.
            itemWidget.Hide();
            AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", false);
            itemWidget.Image.color = _errorColor;
        }

        public override async UniTaskVoid Show()
        {
            // A type with no case here builds no prompt, and the card is not activated by this
            // method.
            switch (_proxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                    await ShowListenQuest();
                    break;
                case AnswerQuestionType.象形字:
                    await ShowMatchingQuest();
                    break;
                case AnswerQuestionType.看图填词:
                    await PictureFillinWord();
                    break;
                case AnswerQuestionType.听音填词:
                    await ShowCombineQuest();
                    break;
                case AnswerQuestionType.听音辫字判断:
                    await ListenQuestJudge();
                    break;
            }
            // The speaker flash and the guide loop start even when a builder returned early and
            // the card stayed inactive.
            PlaySpeakerAnimation();
            StartGuide();
        }

        private async UniTask ShowMatchingQuest()
        {
            // SuppressCancellationThrow turns cancellation into a true flag instead of an
            // exception. IsDisposed is checked after every await because the widget can be
            // disposed while a load is pending.
            var (hintFailed,hintTexture) = await _resourceUtilityProxy.LoadWordHintTexture(_currentCharacterData.WORD).SuppressCancellationThrow();
            if (hintFailed||IsDisposed)
            {
                return;
            }
            
            // This path needs a RawImage on TitleImage, while PictureFillinWord uses an Image
            // component on it.
            TitleImage.GetComponent<RawImage>().texture = hintTexture;

            var (loadAudioF,audioClip) = await _resourceUtilityProxy.LoadWordAudio(_currentCharacterData.WORD).SuppressCancellationThrow();
            // _voiceClip and _titleVoiceClip are assigned even on failure, but each method returns before activating
            // the card if any load failed or the widget was disposed. A failed load therefore
            // leaves the card hidden.
            _voiceClip = audioClip;
            if (loadAudioF ||IsDisposed)
            {
                return;
            }
            // This prompt has a single clip, so _titleVoiceClip reuses _voiceClip.
            _titleVoiceClip = _voiceClip;
            gameObject.SetActive(true);
        }

        private async UniTask ShowListenQuest()
        {
            // The pinyin is written before the audio load, so it is already set even if the card
            // stays hidden.
            TitleText_TextMeshProUGUI.text = _currentCharacterData.Pinyin;
            var (loadAudioF,audioClip) = await _resourceUtilityProxy.LoadWordAudio(_currentCharacterData.WORD).SuppressCancellationThrow();
            _voiceClip = audioClip;
            if (loadAudioF ||IsDisposed)
            {
                return;
            }
            _titleVoiceClip = _voiceClip;
            TitleText.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Empty here, so a judge question shows nothing unless a derived class overrides this
        /// method.
        /// </summary>
        protected virtual async UniTask ListenQuestJudge()
        {
        }

        private async UniTask PictureFillinWord()
        {
            var terms = _currentCharacterData.Terms;
            //取词
            _currentTerm = terms[terms.Length >= 2 ? Random.Range(0, 2) : 0];

            var (loadSpriteFailed, termSprite) = await GetTermSprite(_currentCharacterData.WORD, _currentTerm).SuppressCancellationThrow();
            if (loadSpriteFailed || IsDisposed)
            {
                return;
            }
            TitleImage.GetComponent<Image>().sprite = termSprite;

            var (loadAudioFail,audioClip) = await _resourceUtilityProxy.LoadWordTermAudio(_currentCharacterData.WORD,_currentTerm).SuppressCancellationThrow();
            _voiceClip = audioClip;
            if (loadAudioFail ||IsDisposed)
            {
                return;
            }
            // Two clips are loaded: the term audio goes to _voiceClip and the combined term audio
            // to _titleVoiceClip.
            var (loadAudioF,audioClip1) = await _resourceUtilityProxy.LoadWordCombineTermAudio(_currentCharacterData.WORD,_currentTerm).SuppressCancellationThrow();
            _titleVoiceClip = audioClip1;
            if (loadAudioF ||IsDisposed)
            {
                return;
            }
            var pinyinList = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_currentCharacterData.WORD, _currentTerm);
            // IndexOf gives the first position of the character in the term, and pinyinList is
            // indexed by that position, one entry per character of the term.
            var index = _currentTerm.IndexOf(_currentCharacterData.WORD);
            var pinyin = $"( <color=#F8AB59><font={0}>{pinyinList[index]}</font></color> )";
            var replaceWord = _currentTerm;
            // The character is cut out and the colored pinyin markup is inserted at the same spot.
            // For a two-character term whose second character is WORD, index is 1 and the result
            // keeps character 0 followed by the bracketed pinyin.
            replaceWord = replaceWord.Remove(index, 1);
            replaceWord = replaceWord.Insert(index, pinyin);
            TitleText_TextMeshProUGUI.text = replaceWord;
            gameObject.SetActive(true);
        }

        private async UniTask ShowCombineQuest()
        {
            var temp = _currentCharacterData.Terms;
            //取词
            _currentTerm = temp[temp.Length >= 2 ? Random.Range(0, 2) : 0];

            // Unlike PictureFillinWord, this prompt has no image; the pinyin is looked up before
            // any audio is loaded.
            var pinyinList = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(_currentCharacterData.WORD, _currentTerm);
            var index = _currentTerm.IndexOf(_currentCharacterData.WORD);
            var (loadAudioF,termClip) = await _resourceUtilityProxy.LoadWordTermAudio(_currentCharacterData.WORD,_currentTerm).SuppressCancellationThrow();
            _voiceClip = termClip;
            if (loadAudioF ||IsDisposed)
            {
                return;
            }
            var (loadAudioFailed,combineClip) = await _resourceUtilityProxy.LoadWordCombineTermAudio(_currentCharacterData.WORD,_currentTerm).SuppressCancellationThrow();
            _titleVoiceClip = combineClip;
            if (loadAudioFailed ||IsDisposed)
            {
                return;
            }
            var pinyin = $"( <color=#F8AB59><font={0}>{pinyinList[index]}</font></color> )";
            var replaceWord = _currentTerm;
            replaceWord = replaceWord.Remove(index, 1);
            replaceWord = replaceWord.Insert(index, pinyin);
            TitleText_TextMeshProUGUI.text = replaceWord;
            gameObject.SetActive(true);
            
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        public async UniTask<Sprite> GetTermSprite(string word, string term)
        {
            // The catalog name uses the first character's code as four uppercase hex digits, then
            // lowercases it. For example, U+4E00 gives z_0x4e00_addition. The catalog load result
            // is ignored, and the sprite load runs either way.
            var segmentCatalogName = $"z_0x{((int)word[0]):X4}_addition".ToLower();
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy")
                .LoadSegmentCatalog(segmentCatalogName, ProjectID.CharacterLearning).SuppressCancellationThrow();
            //加载图片
            var (loadResFailed , res) = await AppCore.Res.LoadAsync<Sprite>($"{segmentCatalogName}.seg/normal/ui/{term}.png", Token).AsUniTask(true).SuppressCancellationThrow();
            // On cancellation or a missing result, a 1×1 texture sprite with a centered pivot is
            // returned, so callers always get a sprite.
            if (res == null || !res.IsLoaded || loadResFailed)
            {
                var texture = new Texture2D(1,1);
                return Sprite.Create(texture,new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            return res.Result;
        }
        
        public override void Hide()
        {
            AppCore.Facade.SendNotification("oldWordreviewcmds_hide_quest");
            // Both paths send the hide notification first. Inside a QuestionPanePop parent, the
            // card deactivates and reports the answer at once, without animation.
            if (transform.parent.gameObject.name.Contains("QuestionPanePop"))
            {
                gameObject.SetActive(false);
                AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", true);
                return;
            }

            // Scales to zero over 0.3 s with InBack. On completion it reports the answer,
            // deactivates and restores scale one, so the card is not zero-sized the next time it
            // is shown.
            transform.DOScale(Vector3.zero, 0.3f)
                .SetEase(Ease.InBack)
                .SetLink(gameObject)
                .OnComplete(() =>
                {
                    AppCore.Facade.SendNotification("oldWordreviewcmds_question_answer", true);
                    gameObject.SetActive(false);
                    transform.localScale = Vector3.one;

                });
        }

        protected override void StartGuide()
        {
            base.StartGuide();
            // Repeats forever: wait 5 s, flash the speaker, wait 1 s, so a flash starts about
            // every 6 s. Linking the loop to gameObject ends it with the card.
            _guideTween = DOTween.Sequence()
                .AppendInterval(5).AppendCallback(PlaySpeakerAnimation)
                .AppendInterval(1).SetLoops(-1)
                .SetLink(gameObject);
        }

        public void OnClick()
        {
            PlaySpeakerAnimation();
        }

        public void PlaySpeakerAnimation()
        {
            // A running flash is killed first so two sequences never toggle the same objects at
            // once.
            _extraTween?.Kill();
            AppCore.Facade.SendNotification("opengiftcommoncmds_play_word_clip");
            // At 0 s both parts hide, at 0.2 s part 0 shows, at 0.4 s part 1 shows, at 0.6 s both
            // hide and at 0.8 s both show again, ending visible.
            _extraTween = DOTween.Sequence().AppendCallback(() => { _extraObjects[0].SetActive(false); _extraObjects[1].SetActive(false); })
                .AppendInterval(0.2f).AppendCallback(()=>_extraObjects[0].SetActive(true)).AppendInterval(0.2f).AppendCallback(()=>_extraObjects[1].SetActive(true))
                .AppendInterval(0.2f).AppendCallback(() => { _extraObjects[0].SetActive(false); _extraObjects[1].SetActive(false); })
                .AppendInterval(0.2f).AppendCallback(()=> { _extraObjects[0].SetActive(true);_extraObjects[1].SetActive(true); })
                .SetLink(_extraObjects[0]).SetLink(_extraObjects[1]);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Kills the speaker flash explicitly, since it is linked only to the _extraObjects children.
            _extraTween?.Kill();
        }
    }
}
