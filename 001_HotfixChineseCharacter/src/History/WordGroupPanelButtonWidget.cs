/*
 * A prompt button that shows a randomly chosen word group containing the current character, with
 * that character masked and its pinyin placed over the gap. A click plays a bounce and then
 * ReadWord, which plays a combined clip for the group and the character. That clip is cached in
 * the shared proxy under the key group + "的" + word. ReShowRightWords reveals the full group and
 * hides the pinyin. PlaySimpTerm plays the group's own clip and then runs a callback. Show always
 * disables clicking, so callers enable it later through SetIsCanClick.
 */
using System;
using System.Text.RegularExpressions;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class WordGroupPanelButtonWidget : PanelButtonBaseWidget
    {
        public const string AB = "historystory.seg/prefab/panelbutton/wordgrouppanelbutton.prefab";

        private AnimationCurve _clickCurve;
        public  RectTransform  pinyinObject;
        private TMP_Text       _pinyinText;

        private TMP_Text _wordText;
        private Button   _button;
        private string   _currentTerm;

        protected override void Initialize()
        {
            base.Initialize();

            // The speaker object and its two wave children become the icon that the base class's
            // PlayClip animates.
            var audio = BaseView.FindObject("喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audio.transform);
            _audioIcon.SetSoundWaves(new[]
                { audio.transform.Find("声波1").gameObject, audio.transform.Find("声波2").gameObject });

            if (AppCore.ComplexData != null)
            {
                _clickCurve = AppCore.ComplexData.GetCurve("click");
            }
            else
            {
                // Without complex data, the click ease falls back to a flat curve of value 0 from
                // time 0 to 1.
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }

            _button.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Clears the click listener added in Initialize.
            _button.onClick.RemoveAllListeners();
        }

        public override void SetIsCanClick(bool isCanClick)
        {
            base.SetIsCanClick(isCanClick);
            _button.enabled = isCanClick;
        }

        // 设置汉字
        public override void SetWord(Table.WordLibrary wordData)
        {
            // Setting the same word again keeps the current group instead of picking a new random
            // one.
            if (_word == wordData.WORD)
                return;

            base.SetWord(wordData);
            // 随机词汇
            var terms = new System.Collections.Generic.List<string>();
            terms.AddRange(wordData.Terms);
            // Empty entries are removed before the pick. Random.Range with int arguments excludes
            // the upper bound, so every remaining group can be picked.
            terms.RemoveAll(x => string.IsNullOrEmpty(x));
            _currentTerm = terms[UnityEngine.Random.Range(0, terms.Count)];
            _proxy.currentTerm = _currentTerm;

            pinyinObject.gameObject.SetActive(true);
            // The character's position in the group drives both the pinyin offset and the pinyin
            // lookup below.
            var wordIndex = _currentTerm.IndexOf(wordData.WORD);
            
            // Groups of three or more characters use 40-unit steps: index 0 gives -40, 1 gives 0,
            // 2 gives 40. Shorter groups use 60-unit steps: index 0 gives -30, 1 gives 30.
            if (_currentTerm.Length >= 3)
            {
                pinyinObject.anchoredPosition3D = new Vector3(wordIndex * 40 - 40, 0, 0);
            }
            else
            {
                pinyinObject.anchoredPosition3D = new Vector3(wordIndex * 60 - 30, 0, 0);
            }

            var term           = _currentTerm;
            var texts          = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetTermPinyins(wordData, term);
            // The pinyin list is indexed by character position, the same index as in the group.
            _pinyinText.text = texts[wordIndex];
            // The character is used as a regex pattern, and only its first match is replaced with
            // transparent placeholder text. This leaves a visible gap, which the negative spacing
            // then tightens.
            term             = new Regex(wordData.WORD).Replace(term, "<color=#00000000>0000000</color>", 1);
            _wordText.characterSpacing = -15;
            _wordText.text             = term;
            // 隐藏之前设置的单字音频播放
            _audioIcon.Stop();
        }

        public override void Show()
        {
            // Clicking is disabled whenever the button is shown.
            SetIsCanClick(false);
            base.Show();
        }

        // 按钮被点击
        private void OnClickButton()
        {
            // Kills earlier tweens and resets the scale, so a repeated click restarts the bounce
            // from full size.
            transform.DOKill();
            transform.localScale = Vector3.one;
            
            transform.DOScale(1.1f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(() =>
            {
                // Reading starts only after the bounce completes.
                ReadWord();
            });
        }

        // 朗读
        public override void ReadWord()
        {
            if (string.IsNullOrEmpty(_word) || string.IsNullOrEmpty(_currentTerm))
                return;

            // This key is separate from the single-word key the base class uses and from the plain
            // group key PlaySimpTerm uses, so all three clips can be cached side by side.
            var wordClip = _proxy.GetWordClip(_currentTerm + "的" + _word);

            if (wordClip == null)
            {
                // 加载音频
                GetCombineTermClip(ReadWord, () =>
                {
                    if (_isAutoPlay)
                        OpenAutoAudioPlay();
                });
            }
            else
            {
                PlayClip(wordClip);
            }
        }

        // 显示汉字的文字
        public void ReShowRightWords(string word)
        {
            // Undoes the -15 spacing and the masking applied in SetWord.
            _wordText.characterSpacing = 0;
            _wordText.text             = _currentTerm;
            pinyinObject.gameObject.SetActive(false);
        }

        // 播放加上emm前缀的词组汉字
        public async void PlaySimpTerm(Action callback)
        {
            // With no group chosen, the callback runs right away so the caller's sequence carries
            // on.
            if (string.IsNullOrEmpty(_currentTerm))
            {
                callback?.Invoke();
                return;
            }

            var audio = _proxy.GetWordClip(_currentTerm);

            if (audio == null)
            {
                audio = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy")
                    .LoadWordTermAudio(_word, _currentTerm);

                if (IsDisposed)
                    return;

                if (audio != null)
                {
                    _proxy.SetWordClip(_currentTerm, audio);
                }
                else
                {
                    // A failed load still invokes the callback, so the caller is not left waiting.
                    Log.Error($"{_currentTerm}音频加载失败");
                    callback?.Invoke();
                    return;
                }
            }
            
            Audio.CharacterVoice.Play(audio.name, audio);
            // Waits for the clip's length. Cancellation through Token is suppressed rather than
            // thrown, and the IsDisposed check afterwards keeps the callback from running on a
            // disposed widget.
            var result = await Cysharp.Threading.Tasks.UniTask.Delay(TimeSpan.FromSeconds(audio.length), false, Cysharp.Threading.Tasks.PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (IsDisposed)
                return;

            callback?.Invoke();
        }

        // 加载词组和单字音频
        protected async void GetCombineTermClip(Action successCallback, Action failCallback)
        {
            var audio = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy")
                .LoadWordCombineTermAudio(_word, _currentTerm);

            // If the widget was disposed during the load, nothing is cached and neither callback
            // runs.
            if (IsDisposed)
                return;

            if (audio != null)
            {
                _proxy.SetWordClip(_currentTerm + "的" + _word, audio);
                successCallback?.Invoke();
            }
            else
            {
                Log.Error($"{_currentTerm}的{_word}音频加载失败");
                failCallback?.Invoke();
            }
        }

        protected WordGroupPanelButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            pinyinObject = BaseView.FindObject("ContentText/拼音", transform).GetComponent<RectTransform>();
            _pinyinText  = BaseView.FindObject("拼音", pinyinObject.transform).GetComponent<TMP_Text>();

            _wordText = BaseView.FindObject("ContentText/Text", transform).GetComponent<TMP_Text>();
            _button   = BaseView.FindObject("Button", transform).GetComponent<Button>();
        }
    }
}
