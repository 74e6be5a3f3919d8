/*
 * Runs a picture-to-term question: one of the target character's terms is chosen and its picture
 * shown, and the options are whole terms rather than single characters. ShowBar picks _termsIndex
 * with the same rule as the fill-in bar, then builds the options from that term index. An answer
 * is right only when the clicked option matches the chosen term. InitBarData must run before
 * ShowBar so the image and option widgets exist.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackKTXCBarWidget : HlAttackQuestionBarBaseWidget
    {
        /// <summary>
        /// Sprite for the chosen term; cleared on dispose and after the hide fade.
        /// </summary>
        private Image _image;
        protected override void OnDispose()
        {
            base.OnDispose();
            _image.sprite = null;
        }

        public override void InitBarData()
        {
            base.InitBarData();
            //目标词数量
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.看图选词);

            _image = BaseView.FindObject("题目/图", transform).GetComponent<Image>();
            // Starts transparent so the ShowBar fade to 1 is visible.
            _image.ColorAlpha(0);

            _options = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackKTXCOptionWidget>(
                    BaseView.FindObject($"Container/选项{i + 1}", transform)
                        .transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }

        public override void ShowBar(float fadeTime, WordLibrary word)
        {
            // With one term index 0 is used; an empty Terms array makes the Terms[0] read below
            // throw.
            if (word.Terms.Length >= 2)
            {
                // Yields 0 or 1, so only the first two terms can be chosen.
                _termsIndex = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1;
            }
            else
            {
                _termsIndex = 0;
            }

            Log.Info("看图选词 抽取对象：" + word.Terms[_termsIndex] + "--" + word.TermPinyins[_termsIndex]);
            base.ShowBar(fadeTime, word);
            _image.DOFade(1, fadeTime).SetLink(_image.gameObject);

            // Options are terms for the chosen index, and _termsIndex must already be set here.
            var showWords = GetNormaTermOptions(_optionCount, word,_termsIndex, false);
            ChineseCharacterUtility.OutOfOrder(showWords);
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].ShowOption(fadeTime, showWords[i]);
            }
        }
        protected override async void LoadImage()
        {
            // Sprite lookup uses the character plus the chosen term; a null result leaves the
            // picture unchanged.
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
            // The sprite is only released after the fade completes.
            _image.DOFade(0, fadeTime).SetLink(_image.gameObject).OnComplete(() =>
            {
                _image.sprite = null;
                _image.gameObject.SetActive(false);
            });
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].HideOption(fadeTime);
            }
        }

        protected override void AnswerCallback(HlAttackQuestionOptionBaseWidget optionBaseWidget)
        {
            base.AnswerCallback(optionBaseWidget);
            // Compares with the chosen term, not the single character that WORD holds.
            if (optionBaseWidget.GetShowWord() == _targetWord.Terms[_termsIndex])
            {
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                PlayWrongProgress(optionBaseWidget);
            }
        }

        protected HlAttackKTXCBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
