/*
 * Runs a unit-exam question whose options are single characters and whose answer is the current
 * word. ShowQuest first fills the option labels and the answer callback through SetOptionTmp, then
 * starts one async loader for the question type. Each loader fetches the needed audio, sprite or
 * texture and fills the title and icon. It activates the widget only at the end, so a cancelled
 * load or a disposed widget leaves it hidden. The loaders share _currentCharacter, _currentTerm,
 * _audioClip and _clickAudioClip with the base class.
 */
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UnitExamOptionWordWidget : UnitExamQuestionsBaseWidget
    {
        protected UnitExamOptionWordWidget(Transform trans) : base(trans)
        {

        }
        /// <summary>
        /// Sets _currentCharacter before any loader reads it. Unless SpecialSetoption has laid out
        /// two options, it asks for four option words and writes one per label, so
        /// _optionCharacters must hold at least as many entries as _optionTmps.
        /// </summary>
        protected override void SetOptionTmp()
        {
            base.SetOptionTmp();
            _currentCharacter = _unitExamProxy.GetCurrentWord(-1);
            if (!SpecialSetoption())
            {
                _optionCharacters = _unitExamProxy.GetCurrentOptionWords(4);
                for (int i = 0; i < _optionTmps.Length; i++)
                {
                    _optionTmps[i].text = _optionCharacters[i];
                }
            }

            // The answer callback records whether the chosen option's text equals the current
            // character.
            SetAnswerAfterAction((i) =>
            {
                _isAnswerRight = SetDownOptionAction(i);
            });
        }
        
        public override void ShowQuest()
        {
            base.ShowQuest();
            Log.Info("当前题目类型" + currentQuestionType.ToString(), Color.magenta);
            SetOptionTmp();
            // SetOptionTmp has already run, so each loader below sees this question's character.
            // The 听音辫字判断 case starts no loader.
            switch (currentQuestionType)
            {
                case UnitExamQuestionType.听音辨字:
                    ShowListenQuest().Forget();
                    SetTip();
                    break;
                case UnitExamQuestionType.看图识字:
                    ShowMatchingQuest().Forget();
                    break;
                case UnitExamQuestionType.听音填词:
                    // In fill-in questions, a right answer replaces the pinyin placeholder in the
                    // title with the full term.
                    SetAnswerRightAction(() =>
                    {
                        _titleTmp.text = _currentTerm;
                    });
                    ShowCombineQuest().Forget();
                    break;
                case UnitExamQuestionType.看图填词:
                    SetAnswerRightAction(() =>
                    {
                        _titleTmp.text = _currentTerm;
                    });
                    PictureFillinWord().Forget();
                    break;
                case UnitExamQuestionType.听音辫字判断:
                    break;


            }
        }
        /// <summary>
        /// The picture stays hidden until a wrong answer, which then shows the picture and hides
        /// the title.
        /// </summary>
        void SetTip()
        {
            _matchingIcon.gameObject.SetActive(false);
            SetAnswerErrorAction(() =>
            {
                _matchingIcon.gameObject.SetActive(true);
                _titleTmp.gameObject.SetActive(false);
            });
        }
        bool SetDownOptionAction(int index)
        {
            return _optionCharacters[index] == _currentCharacter;
        }

        //用于简单难度免考
        bool SpecialSetoption()
        {
            // This applies only when IsHaveFreeMap is true and the type is 听音辨字 or 看图识字. It
            // fetches two options, fills and repositions the first two labels, and deactivates the
            // parent of every other label. Returning true stops SetOptionTmp from overwriting them
            // with four options.
            if (_unitExamProxy.IsHaveFreeMap ==true)
            {
                if (currentQuestionType == UnitExamQuestionType.听音辨字|| currentQuestionType == UnitExamQuestionType.看图识字)
                {
                    _optionCharacters = _unitExamProxy.GetCurrentOptionWords(2);
                    for (int i = 0; i < _optionTmps.Length; i++)
                    {
                        if (i < 2)
                        {
                            _optionTmps[i].text = _optionCharacters[i];
                            _optionTmps[i].transform.parent.SetLocalPosition("简单");
                        }
                        else
                        {
                            _optionTmps[i].transform.parent.gameObject.SetActive(false);
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        async UniTaskVoid ShowListenQuest()
        {
            string[] terms = _unitExamProxy.GetCurrentWordData(_currentCharacter).Terms;
            // Random.Range with int bounds excludes the upper bound, so this picks term 0 or 1
            // when at least two exist, and otherwise term 0.
            _currentTerm = terms[terms.Length >= 2 ? UnityEngine.Random.Range(0, 2) : 0];
            var isError = false;
            var cache = _unitExamProxy.GetTermSprite(_currentCharacter, _currentTerm).SuppressCancellationThrow();
            Sprite sprite;
            (isError,sprite)= await cache;
            // Every await returns early on cancellation or disposal, before the widget is
            // activated.
            if (isError || IsDisposed) return;
            _matchingIcon.GetComponent<Image>().sprite = sprite;
            (isError, _audioClip) = await _resourceUtilityProxy.LoadWordTermAudio(_currentCharacter, _currentTerm).SuppressCancellationThrow();
            if (isError || IsDisposed) return;
                (isError, _clickAudioClip) = await _resourceUtilityProxy.LoadWordCombineTermAudio(_currentCharacter, _currentTerm).SuppressCancellationThrow();
            if (isError || IsDisposed) return;
            string[] wordPinyins = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy))
                .GetTermPinyins(_currentCharacter, _currentTerm);
            // The character's position in the term selects its pinyin. For example, with a
            // three-character term and the character at index 1, the title becomes the first
            // character, then the bracketed coloured pinyin, then the third character.
            int index = _currentTerm.IndexOf(_currentCharacter);
            string pinyin =
                $"( <color=#F8AB59><font=0>{wordPinyins[index]}</font></color> )";
            string result = _currentTerm;
            result = result.Remove(index,1);
            result = result.Insert(index, pinyin);
            _titleTmp.text = result;
            WaitPlayTitleVoice().Forget();
            gameObject.SetActive(true);

        }
        async UniTaskVoid ShowMatchingQuest()
        {
            // The title is the character's own pinyin, set before any load, and the same clip
            // serves as both title voice and click audio when it loaded.
            RawImage image = _matchingIcon.GetComponent<RawImage>();
            _titleTmp.text = _unitExamProxy.GetCurrentWordData(_currentCharacter).Pinyin;
            bool isCancel;
            (isCancel, _audioClip) = await _resourceUtilityProxy.LoadWordAudio(_currentCharacter).SuppressCancellationThrow();          
            
            if (isCancel || IsDisposed)
            {
                return;
            }

            if (null != _audioClip)
            {
                _clickAudioClip = _audioClip;
            }
            (var isCancel2, Texture texture) = await _resourceUtilityProxy.LoadWordHintTexture(_currentCharacter).SuppressCancellationThrow();
            if (isCancel2 || IsDisposed)
            {
                return;
            }
            image.texture = texture;
            // In picture questions the texture is assigned and the icon is shown together with
            // the pinyin title.
            _matchingIcon.gameObject.SetActive(true);
            _titleTmp.gameObject.SetActive(true);
            gameObject.SetActive(true);
            WaitPlayTitleVoice().Forget();
        }

        /// <summary>
        /// Loads the texture first and the audio second, and leaves the title text unchanged. The
        /// click clip is replaced only when audio loaded, so otherwise it keeps its earlier value.
        /// </summary>
        async UniTaskVoid PictureFillinWord()
        {
            RawImage image = _matchingIcon.GetComponent<RawImage>();
            (var isCancel, Texture texture) = (await _resourceUtilityProxy.LoadWordHintTexture(_currentCharacter).SuppressCancellationThrow());
            if (isCancel || IsDisposed)
            {
                return;
            }
            image.texture = texture;

            bool isCancel2;
            (isCancel2, _audioClip) = await _resourceUtilityProxy.LoadWordAudio(_currentCharacter).SuppressCancellationThrow();
            if (isCancel2 || IsDisposed)
            {
                return;
            }
            if (null != _audioClip)
            {
                _clickAudioClip = _audioClip;
            }
            WaitPlayTitleVoice().Forget();
            gameObject.SetActive(true);
        }


        async UniTaskVoid ShowCombineQuest()
        {
            string[] terms = _unitExamProxy.GetCurrentWordData(_currentCharacter).Terms;
            // Uses the same term choice as ShowListenQuest. The pinyin is fetched before the
            // awaits, so only the audio loads can cancel this question.
            _currentTerm = terms[terms.Length >= 2 ? UnityEngine.Random.Range(0, 2) : 0];
            string[] wordPinyins = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy))
                .GetTermPinyins(_currentCharacter, _currentTerm);
            int index = _currentTerm.IndexOf(_currentCharacter);
            bool isError;
            (isError, _audioClip) = await _resourceUtilityProxy.LoadWordTermAudio(_currentCharacter, _currentTerm)
                .SuppressCancellationThrow();
            if (isError || IsDisposed) return;
            (isError, _clickAudioClip) = await _resourceUtilityProxy
                .LoadWordCombineTermAudio(_currentCharacter, _currentTerm).SuppressCancellationThrow();
            if (isError || IsDisposed) return;
            string pinyin =
                $"( <color=#F8AB59><font=0>{wordPinyins[index]}</font></color> )";
            string result = _currentTerm;
            result = result.Remove(index, 1);
            result = result.Insert(index, pinyin);
            _titleTmp.text = result;
            // Sizes the topic parent and the title by the term's length, passed as a string key,
            // so longer terms get their own layout.
            if (null !=_topicParent.gameObject)
            {
                _topicParent.GetComponent<RectTransform>()
                    .SetRectTransformInfo(_currentTerm.Length.ToString());
                _titleTmp.GetComponent<RectTransform>()
                    .SetRectTransformInfo(_currentTerm.Length.ToString());
            }

            // The widget is activated before the title voice starts, which is the reverse of the
            // order in ShowMatchingQuest.
            gameObject.SetActive(true);
            WaitPlayTitleVoice().Forget();
        }

    }
}
