/*
 * Runs a picture-to-character question: a RawImage shows the target character's texture and the
 * player picks that single character from a row of option buttons. InitBarData must run first; it
 * sets the option count, finds the picture, and builds one option widget per "Container/选项N"
 * child, each wired to AnswerCallback. ShowBar fades the picture in and fills the options, HideBar
 * fades everything out, and AnswerCallback compares the clicked option's text with the target
 * character.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlAttackKTSZBarWidget : HlAttackQuestionBarBaseWidget
    {
        /// <summary>
        /// Holds the loaded word texture; cleared on dispose and again once the hide fade finishes.
        /// </summary>
        private RawImage _image;
        protected override void OnDispose()
        {
            base.OnDispose();
            _image.texture = null;
        }
        public override void  InitBarData()
        {
            base.InitBarData();
            //目标词数量
            SetOptionCount(UI_Frm_HlBossAttackPanelMediator.AttackQuestionType.看图识字);

            _image = BaseView.FindObject("题目/图", transform).GetComponent<RawImage>();
            // Starts fully transparent so the fade to 1 in ShowBar is visible.
            _image.ColorAlpha(0);

            // Sized from _optionCount, so SetOptionCount above must run first; option i binds to
            // child 选项{i+1}, e.g. index 0 to 选项1.
            _options = new HlAttackQuestionOptionBaseWidget[_optionCount];
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i] = AddWidget<HlAttackKTSZOptionWidget>(
                    BaseView.FindObject($"Container/选项{i + 1}", transform)
                        .transform);
                _options[i].InitOptionData(AnswerCallback);
            }
        }
        public override void ShowBar(float fadeTime, WordLibrary word)
        {
            base.ShowBar(fadeTime, word);
            _image.DOFade(1, fadeTime).SetLink(_image.gameObject);

            // showWords is read by button index, so it needs at least _options.Length entries;
            // OutOfOrder works on the list in place.
            var showWords = GetNormalWordOptions(_optionCount, word, false);
            ChineseCharacterUtility.OutOfOrder(showWords);
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].ShowOption(fadeTime, showWords[i]);
            }
        }

        protected override async void LoadImage()
        {
            // A null texture leaves the current texture and active state unchanged.
            var texture = await AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").LoadWordTex(_targetWord.WORD);
            if (texture != null)
            {
                _image.texture = texture;
                _image.gameObject.SetActive(true);
            }
        }

        public override void HideBar(float fadeTime)
        {
            base.HideBar(fadeTime);
            // The texture is only cleared after the fade completes; SetLink ties the tween to the
            // image's GameObject.
            _image.DOFade(0, fadeTime).SetLink(_image.gameObject).OnComplete(() =>
            {
                _image.texture = null;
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
            // Correct only when the option's text equals the single target character WORD.
            if (optionBaseWidget.GetShowWord() == _targetWord.WORD)
            {
                PlayRightProgress(optionBaseWidget);
            }
            else
            {
                PlayWrongProgress(optionBaseWidget);
            }
        }

        protected HlAttackKTSZBarWidget(Transform transform) : base(transform)
        {
        }
    }
}
