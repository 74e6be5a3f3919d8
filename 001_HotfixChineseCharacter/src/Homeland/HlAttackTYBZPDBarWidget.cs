/*
 * Runs a two-option judgement question. The title shows the target character, and a coin flip
 * picks whether the audio played is that character or a distractor from GetDownloadWordOptions.
 * _loadAudioClip remembers which word's audio ReadWord should load, and LoopReadQuestion plays it
 * between two fixed prompt clips. In either case option 0 shows the word whose audio is loaded and
 * option 1 shows the other word. AnswerCallback still marks a pick right only when its shown word
 * equals the target word, and after a wrong pick the image takes the title's place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using ILRuntime.Redstone;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackTYBZPDBarWidget : HlAttackQuestionBarBaseWidget
    {
        private TMP_Text        _titleText;
        private RawImage        _image;
        /// <summary>
        /// The word whose audio ReadWord loads: the target word or the distractor, as set by
        /// ShowBar.
        /// </summary>
        private string          _loadAudioClip;
        public override void InitBarData()
        {
            base.InitBarData();
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.听音辨字判断题);
            _titleText   = BaseView.FindObject("题目/Text (TMP)", this.transform).GetComponent<TMP_Text>();
            _titleText.alpha = 0;
            _image       = BaseView.FindObject("题目/图", this.transform).GetComponent<RawImage>();
            _options     = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackTYBZPDOptionWidget>(BaseView.FindObject(string.Format("Container/选项{0}", i + 1), this.transform).transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }
        
        public override void ShowBar(float fadeTime, WordLibrary word)
        {
            base.ShowBar(fadeTime, word);
            _titleText.gameObject.SetActive(true);
            _image.gameObject.SetActive(false);

            _image.ColorAlpha(1);
            // Unlike the pinyin-titled bar, the title here is the character itself.
            _titleText.text = word.WORD;
            _titleText.DOFade(1, fadeTime).SetLink(_titleText.gameObject);

            var downloadWord = GetDownloadWordOptions();
            // Random.Range with int bounds excludes the upper bound, so this is 0 or 1, each about
            // half the time.
            int randomFlag = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1;
            bool isCorrect = randomFlag == 0;
            Log.Info($"判断题 设定是否读对：{isCorrect}");
            if (isCorrect)
            {
                _loadAudioClip = _targetWord.WORD;
                // Option 0 always carries the word whose audio will be played.
                _options[0].ShowOption(fadeTime, _targetWord.WORD);
                _options[1].ShowOption(fadeTime, downloadWord);
            }
            else
            {
                _loadAudioClip = downloadWord;
                _options[0].ShowOption(fadeTime, downloadWord);
                _options[1].ShowOption(fadeTime, _targetWord.WORD);
            }
        }
        
        protected async override void LoadImage()
        {
            var unusualTex = await AppCore.Facade.GetProxy<HomelandProxy>().LoadWordTex(_targetWord.WORD);
            if (unusualTex != null)
            {
                this._image.texture = unusualTex;
            }
        }

        private string GetDownloadWordOptions()
        {
            // The learned list is copied before shuffling so the proxy's own list keeps its order.
            var learnedWord = new List<string>(AppCore.Facade.GetProxy<HomelandProxy>().GetLearnedWordLists());
            WordLibrary   wordLibrary = null;
            learnedWord.OutOfOrder();
            // Takes the first shuffled learned word that differs from the target in both character
            // and pinyin; the variable is null if none does.
            for (int i = 0; i < learnedWord.Count; i++)
            {
                wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>().GetWordData(learnedWord[i]);
                if (wordLibrary.WORD != _targetWord.WORD && wordLibrary.Pinyin != _targetWord.Pinyin)
                {
                    break;
                }
                else
                {
                    wordLibrary = null;
                }
            }
            var segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>();
            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
            // When nothing usable was found, or CheckNeedUpdateSegment reports true for that
            // word's segment, the choice is redrawn from a different list.
            if (wordLibrary == null || segmentDownloadProxy.CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(wordLibrary.WORD)))
            {
                // This replaces learnedWord, so the loop below draws from the fallback words, not
                // from the learned ones.
                learnedWord = new List<string>(AppCore.Facade.GetProxy<HomelandProxy>().GetPreviousLessonWord(5));
                if (learnedWord.Count == 0)
                {
                    learnedWord = new List<string>(AppCore.Facade.GetProxy<HomelandProxy>().GetDefaultDownloadWordLists());
                }
                wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>().GetWordData(learnedWord[UnityEngine.Random.Range(0, learnedWord.Count)]);
            }
            int chooseIndex = 0;
            // Only runs when the current pick shares the target's character or pinyin. Each pass
            // draws a random entry and removes it, so no word is drawn twice.
            while (wordLibrary.WORD == _targetWord.WORD || wordLibrary.Pinyin == _targetWord.Pinyin)
            {
                chooseIndex = UnityEngine.Random.Range(0, learnedWord.Count);
                wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>().GetWordData(learnedWord[chooseIndex]);
                learnedWord.RemoveAt(chooseIndex);
                // Once the list is empty, a fixed character is used instead, "手" for the target
                // "一" and "一" for any other, so the pick is never the target character itself.
                if (learnedWord.Count == 0)
                {
                    if (_targetWord.WORD == "一")
                    {
                        wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>().GetWordData("手");
                    }
                    else
                    {
                        wordLibrary = AppCore.Facade.GetProxy<TableDataProxy>().GetWordData("一");
                    }

                    Log.Error("抽不到选项字了 直接抽" + wordLibrary.WORD);
                }
            }

            Log.Info($"抽取选项字：{wordLibrary.WORD}");
            return wordLibrary.WORD;
        }
        
        public override void HideBar(float fadeTime)
        {
            base.HideBar(fadeTime);
            _titleText.DOFade(0, fadeTime).SetLink(_titleText.gameObject).OnComplete(()=>
            {
                _titleText.text = "";
            });
            _image.DOFade(0, fadeTime).SetLink(_image.gameObject);
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].HideOption(fadeTime);
            }
        }

        protected override void AnswerCallback(HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            base.AnswerCallback(optionBaseWidget);
            if (optionBaseWidget.GetShowWord() == _targetWord.WORD)
            {
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                _titleText.gameObject.SetActive(false);
                _image.gameObject.SetActive(true);
                PlayWrongProgress(optionBaseWidget);
            }
        }

        /// <summary>
        /// The state checks run both before and after the delay, because the question can end or
        /// the widget can be disposed while it waits.
        /// </summary>
        protected override async void ReadWord(bool isNeedTip = true, float delayTime = 0)
        {
            if (_isPlaying || _isQuestionEnd)
            {
                return;
            }

            await UniTask.DelaySeconds(delayTime);
            if (IsDisposed || _isPlaying || _isQuestionEnd)
            {
                return;
            }
            
            // The clip is loaded only once per question and then reused. It comes from
            // _loadAudioClip, so it may be the distractor's audio rather than the target's.
            if (_wordAudioClip == null)
            {
                // SuppressCancellationThrow turns a cancelled load into a result tuple instead of
                // an exception; Item2 is the loaded clip.
                var loadResult = await AppCore.Facade.GetProxy<HomelandProxy>().LoadWordAudio(_loadAudioClip).SuppressCancellationThrow();
                _wordAudioClip = loadResult.Item2;
            }

            if (IsDisposed)
            {
                return;
            }
            
            if (_wordAudioClip == null)
            {
                Log.Info($"未加载到音频：{_targetWord}", Color.red);
                return;
            }
            
            // If the question ended or the bar was deactivated during the load, reading is stopped
            // instead of played.
            if (_isQuestionEnd || !this.gameObject.activeSelf)
            {
                Log.Info($"_isQuestionEnd:{_isQuestionEnd} gameObject.activeSelf:{this.gameObject.activeSelf} 强制关闭", Color.red);
                StopRead(false);
                return;
            }

            if (isNeedTip)
            {
                TipVoice();
            }
            else  
            {
                Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip);
            }
        }

        /// <summary>
        /// Plays one prompt clip, then the word clip, then a second prompt clip, waiting each
        /// clip's length. It then clears _isPlaying and gives the tip voice after five more
        /// seconds. _wordAudioClip must already be loaded.
        /// </summary>
        protected override IEnumerator LoopReadQuestion()
        {
            // 读第一次
            yield return Coro.Wait(0.5f);
            // float.MaxValue keeps the icon animating until Stop is called after the last clip.
            _playAudioIconWidget.Play(float.MaxValue);
            yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandmainland/audio/voice/vboss01028.ogg").Length);
            yield return Coro.Wait(Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip).Length);
            yield return Coro.Wait(Audio.Voice.Play("homelandaudio.seg/homelandmainland/audio/voice/vboss01029.ogg").Length);
            _playAudioIconWidget.Stop();
            _isPlaying = false;
            yield return Coro.Wait(5);
            TipVoice();
        }

        protected HlAttackTYBZPDBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
