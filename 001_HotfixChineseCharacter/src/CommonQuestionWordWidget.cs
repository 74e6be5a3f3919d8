/*
 * Sets up one question card for a Chinese-character lesson. Init runs the base setup, then, by
 * question type, starts one fire-and-forget loader. That loader fills the title image or text and
 * loads the spoken clip and the click clip. Only after that does it activate the card and start
 * the title voice. Each loader returns early if a load is cancelled or the widget was disposed
 * between awaits, so in that case the card is never activated.
 */
using System;
using Cysharp.Threading.Tasks;
using static Hotfix.AppCore;
using static XPI.Res;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.AssetToolkit;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter
{
    public class CommonQuestionWordWidget : CommonQuestionBaseWidget
    {
        protected CommonQuestionWordWidget(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// The question type picks which loader runs. The loaders are not awaited, so Init returns
        /// before any asset has loaded. 听音辫字判断 starts no loader here.
        /// </summary>
        public override void Init(WordLibrary currentCharacterData, AnswerQuestionType answerQuestionType)
        {
            base.Init(currentCharacterData, answerQuestionType);
            switch ((AnswerQuestionType)answerQuestionType)
            {
                case AnswerQuestionType.听音辨字:
                    ShowListenQuest().Forget();
                    break;
                case AnswerQuestionType.象形字:
                    ShowMatchingQuest().Forget();
                    break;
                case AnswerQuestionType.看图填词:
                    PictureFillinWord().Forget();
                    break;
                case AnswerQuestionType.听音填词:
                    ShowCombineQuest().Forget();
                    break;
                case AnswerQuestionType.听音辫字判断:
                    break;
            }
        }


        /// <summary>
        /// Puts the word's hint texture on a RawImage, then loads the word audio and uses it as
        /// both the title voice and the click clip.
        /// </summary>
        private async UniTaskVoid ShowMatchingQuest()
        {
            var (spriteTaskIsCanceled, texture) = await _resourceUtilityProxy.LoadWordHintTexture(this._currentCharacterData.WORD).SuppressCancellationThrow();
            if (spriteTaskIsCanceled)
                return;

            if (this.IsDisposed) return;


            this.Titleimage.GetComponent<RawImage>().texture = texture;

            var (clipTaskIsCanceled, clip) = await _resourceUtilityProxy.LoadWordAudio(this._currentCharacterData.WORD).SuppressCancellationThrow();

            _audioClip = clip;
            if (clipTaskIsCanceled) return;
            if (this.IsDisposed) return;

            _clickAudioClip = _audioClip;
            WaitPlayTitleVoice().Forget();

            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the word's pinyin at once, then waits for the word audio before activating the
        /// title text and the card.
        /// </summary>
        private async UniTaskVoid ShowListenQuest()
        {
            this.Titletext_TextMeshProUGUI.text = this._currentCharacterData.Pinyin;

            var (clipTaskIsCanceled, clip) = await _resourceUtilityProxy.LoadWordAudio(this._currentCharacterData.WORD).SuppressCancellationThrow();

            _audioClip = clip;
            if (clipTaskIsCanceled) return;

            if (this.IsDisposed) return;

            _clickAudioClip = _audioClip;


            Titletext.gameObject.SetActive(true); ;
            gameObject.SetActive(true);

            WaitPlayTitleVoice().Forget();
        }

        /// <summary>
        /// Picks one of the first two terms at random, or index 0 when there are fewer than two. It
        /// shows that term's picture and writes the term with the target character replaced by its
        /// pinyin in parentheses.
        /// </summary>
        private async UniTaskVoid PictureFillinWord()
        {
            var terms = this._currentCharacterData.Terms;
            _currentTerm = terms[terms.Length >= 2 ? UnityEngine.Random.Range(0, 2) : 0];

            var (spriteTaskIsCanceled, sprite) = await GetTermSprite(this._currentCharacterData.WORD, this._currentTerm).SuppressCancellationThrow();

            if (spriteTaskIsCanceled) return;

            if (this.IsDisposed) return;

            this.Titleimage.GetComponent<Image>().sprite = sprite;

            // Two clips load in turn: the term audio becomes the title voice and the combined-term
            // audio becomes the click clip.
            var (clipTaskIsCanceled, clip) = await _resourceUtilityProxy.LoadWordTermAudio(this._currentCharacterData.WORD, this._currentTerm).SuppressCancellationThrow();

            _audioClip = clip;
            if (clipTaskIsCanceled) return;

            if (this.IsDisposed) return;

            var (clipTaskIsCanceled1, clip1) = await _resourceUtilityProxy.LoadWordCombineTermAudio(this._currentCharacterData.WORD, this._currentTerm).SuppressCancellationThrow();

            _clickAudioClip = clip1;
            if (clipTaskIsCanceled1) return;

            if (this.IsDisposed) return;

            var termsPinyin = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(this._currentCharacterData.WORD, this._currentTerm);
            // The pinyin list is indexed by the character's position in the term. For example,
            // word 山 in term 火山 gives index 1, so termsPinyin[1] is used.
            var termIndex = this._currentTerm.IndexOf(this._currentCharacterData.WORD);

            // Continuing the example with pinyin shān, removing the single character at index 1
            // and inserting this string yields 火( <color=#F8AB59><font=0>shān</font></color> ) as
            // TextMeshPro rich text.
            string replaceStr = "( <color=#F8AB59><font=0>" + termsPinyin[termIndex] + "</font></color> )";
            string replacedStr = _currentTerm;
            replacedStr = replacedStr.Remove(termIndex, 1);
            replacedStr = replacedStr.Insert(termIndex, replaceStr);
            Titletext_TextMeshProUGUI.text = replacedStr;

            WaitPlayTitleVoice().Forget();

            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Builds the same title text and clips as PictureFillinWord but shows no picture. The
        /// pinyin lookup runs before any await, and the text is written only once both clips have
        /// arrived.
        /// </summary>
        private async UniTaskVoid ShowCombineQuest()
        {
            var terms = this._currentCharacterData.Terms;
            // Range's int upper bound is exclusive, so this yields 0 or 1 when there are two or
            // more terms. With fewer, Range(0, 0) returns 0.
            _currentTerm = terms[UnityEngine.Random.Range(0, terms.Length >= 2 ? 2 : 0)];

            var termsPinyin = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(this._currentCharacterData.WORD, this._currentTerm);
            var termIndex = this._currentTerm.IndexOf(this._currentCharacterData.WORD);

            var (clipTaskIsCanceled, clip) = await _resourceUtilityProxy.LoadWordTermAudio(this._currentCharacterData.WORD, this._currentTerm).SuppressCancellationThrow();

            _audioClip = clip;
            if (clipTaskIsCanceled) return;

            if (this.IsDisposed) return;

            var (clipTaskIsCanceled1, clip1) = await _resourceUtilityProxy.LoadWordCombineTermAudio(this._currentCharacterData.WORD, this._currentTerm).SuppressCancellationThrow();

            _clickAudioClip = clip1;
            if (clipTaskIsCanceled1) return;
            if (this.IsDisposed) return;

            string replaceStr = "( <color=#F8AB59><font=0>" + termsPinyin[termIndex] + "</font></color> )";
            string replacedStr = _currentTerm;
            replacedStr = replacedStr.Remove(termIndex, 1);
            replacedStr = replacedStr.Insert(termIndex, replaceStr);
            Titletext_TextMeshProUGUI.text = replacedStr;
            this.gameObject.SetActive(true);


            WaitPlayTitleVoice().Forget();

        }

        /// <summary>
        /// Loads the segment catalog named after the word's first character, then loads the term's
        /// PNG from that segment. If the load is cancelled or yields no loaded result, a blank 1x1
        /// sprite is returned instead.
        /// </summary>
        public async UniTask<Sprite> GetTermSprite(string word, string term)
        {
            // Formats the first character's code as four uppercase hex digits, then lowercases the
            // whole name. For example, code 0x4E00 gives z_0x4e00_addition.
            var addition = $"z_0x{(int)word[0]:X4}_addition".ToLower();

            var (isTaskError, _) = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog(addition, ProjectID.CharacterLearning).SuppressCancellationThrow();
            var (isTaskError2, result) = await AppCore.Res.LoadAsync<Sprite>($"{addition}.seg/normal/ui/{term}.png", Token).AsUniTask(true).SuppressCancellationThrow();

            Sprite sprite;
            if (!isTaskError2 && result!=null && result.IsLoaded)
            {
                sprite = result.Result;
            }
            else
            {
                var newTexture = new Texture2D(1, 1);
                sprite = Sprite.Create(newTexture, new Rect(0f, 0f, newTexture.width, newTexture.height), new Vector2(0.5f, 0.5f));
            }
            return sprite;
        }
    }
}
