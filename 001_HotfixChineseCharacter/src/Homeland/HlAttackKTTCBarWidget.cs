/*
 * Runs a picture-to-fill-in question: one of the target character's terms is chosen, its picture
 * is shown, and the title shows that term with the target character replaced by its pinyin in
 * orange parentheses. Options are single characters, and picking the target one reveals the whole
 * term in the title. ShowBar must set _termsIndex before SetTitle and LoadImage read it. HideBar
 * fades the picture, title and options out and clears them once their fades finish.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackKTTCBarWidget : HlAttackQuestionBarBaseWidget
    {
        /// <summary>
        /// Sprite for the chosen term; cleared on dispose and after the hide fade.
        /// </summary>
        private Image _image;
        /// <summary>
        /// Shows the term with the pinyin gap, then the full term after a right answer.
        /// </summary>
        private TMP_Text _titleText;
        protected override void OnDispose()
        {
            base.OnDispose();
            _image.sprite = null;
        }
        public override void  InitBarData()
        {
            base.InitBarData();
            //目标词数量
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.看图填词);

            _image = BaseView.FindObject("题目/图", transform).GetComponent<Image>();
            _image.ColorAlpha(0);
            _titleText = BaseView.FindObject("题目/Text (TMP)", transform).GetComponent<TMP_Text>();
            // Starts transparent so SetTitle can fade it in.
            _titleText.alpha = 0;

            _options = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackKTTCOptionWidget>(
                    BaseView.FindObject($"Container/选项{i + 1}", transform)
                        .transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }
        public override void ShowBar(float fadeTime, WordLibrary word)
        {
            // An empty Terms array makes the Terms[0] read below throw.
            if (word.Terms.Length >= 2)
            {
                // The int Random.Range excludes its upper bound, so this yields 0 or 1; only the
                // first two terms are ever picked, even when more exist.
                _termsIndex = UnityEngine.Random.Range(0,2)==0?0:1;
            }
            else
            {
                _termsIndex = 0;
            }
            Log.Info("看图填词 抽取对象：" + word.Terms[_termsIndex] + "--" + word.TermPinyins[_termsIndex]);

            base.ShowBar(fadeTime, word);
            SetTitle(fadeTime);
            _image.DOFade(1, fadeTime).SetLink(_image.gameObject);

            var showWords = GetNormalWordOptions(_optionCount, word, false);
            ChineseCharacterUtility.OutOfOrder(showWords);
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].ShowOption(fadeTime, showWords[i]);
            }
        }

        void SetTitle(float fadeTime)
        {
            //词语
            var term = _targetWord.Terms[_termsIndex];
            //目标词位置
            int index=0;
            // Finds the first character equal to WORD; if none matches, index stays 0 and the
            // first character is treated as the target. Example: a three-character term whose
            // third character is WORD gives index 2.
            for (int i = 0; i < term.Length; i++)
            {
                if (term[i].ToString() == _targetWord.WORD)
                {
                    Log.Info($"当前词组 目标字位置：{i}");
                    index = i;
                    break;
                }
            }

            //读音 匹配词中位置
            var pronounces = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy")
                .GetTermPinyins(_targetWord, _targetWord.Terms[_termsIndex]);

            // pronounces is indexed by character position. Example: a two-character term with
            // index 1 becomes the first character followed by the pinyin at index 1 in orange
            // parentheses, drawn with font 0.
            switch (term.Length)
            {
                case 2:
                    if (index == 0)
                    {
                        _titleText.text = string.Format(
                            "(<color=#FB9532><font=0>{0}</font></color>){1}",
                            pronounces[index], term[1]);
                    }
                    else
                    {
                        _titleText.text = string.Format("{0}(<color=#FB9532><font=0>{1}</font></color>)", term[0],
                            pronounces[index]);
                    }

                    break;
                case 3:
                    if (index == 0)
                    {
                        _titleText.text = string.Format(
                            "(<color=#FB9532><font=0>{0}</font></color>){1}{2}",
                            pronounces[index], term[1],term[2]);
                    }
                    else if(index == 1)
                    {
                        _titleText.text = string.Format(
                            "{0}(<color=#FB9532><font=0>{1}</font></color>){2}", term[0],
                            pronounces[index],
                            term[2]);
                    }
                    else
                    {
                        _titleText.text = string.Format(
                            "{0}{1}(<color=#FB9532><font=0>{2}</font></color>)", term[0], term[1],
                            pronounces[index]);
                    }

                    break;
                // Catches every length other than 2 or 3, including single characters; the early
                // return leaves the title text unset and skips its fade-in.
                default:
                    Log.Error("不兼容超过四个字的词 跳出");
                    return;
            }
            // Only reached for two- or three-character terms.
            _titleText.DOFade(1, fadeTime).SetLink(_titleText.gameObject);
        }

        protected override async void LoadImage()
        {
            // The sprite is looked up by both the character and the chosen term; a null result
            // leaves the picture unchanged.
            var sprite = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTermSprite(_targetWord.WORD,_targetWord.Terms[_termsIndex]);
            if (sprite != null)
            {
                _image.sprite = sprite;
                _image.gameObject.SetActive(true);
            }
        }

        public override void HideBar(float fadeTime)
        {
            base.HideBar(fadeTime);
            _image.DOFade(0, fadeTime).SetLink(_image.gameObject).OnComplete(() =>
            {
                _image.sprite = null;
                _image.gameObject.SetActive(false);
            });
            // Text is cleared only after the title has faded out.
            _titleText.DOFade(0, fadeTime).SetLink(_titleText.gameObject).OnComplete(() =>
            {
                _titleText.text = "";
            });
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
                // Replaces the pinyin title with the full term before the right-answer progress
                // plays.
                _titleText.text = _targetWord.Terms[_termsIndex];
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                PlayWrongProgress(optionBaseWidget);
            }
        }

        /// <summary>
        /// When no tip is wanted, the cached _wordAudioClip is cleared before delegating, so
        /// base.ReadWord sees null.
        /// </summary>
        protected override void ReadWord(bool isNeedTip = true, float delayTime = 0)
        {
            if (!isNeedTip)
            {
                _wordAudioClip = null;
            }
            base.ReadWord(isNeedTip, delayTime);
        }

        protected HlAttackKTTCBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
