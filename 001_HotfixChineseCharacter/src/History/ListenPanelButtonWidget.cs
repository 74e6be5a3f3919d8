/*
 * A panel button that shows a word's pinyin. When its button is pressed, it pops the button's
 * scale toward 1.1 along a shared curve and then calls ReadWord. It wires a speaker icon widget
 * with two sound-wave objects. The button's enabled state follows the base class's clickability,
 * so Show leaves it unclickable.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class ListenPanelButtonWidget : PanelButtonBaseWidget
    {
        private AnimationCurve _clickCurve;
        public const string AB = "historystory.seg/prefab/panelbutton/listenpanelbutton.prefab";
        
        private Button _readButton;
        private TMP_Text _pinyinText;


        protected ListenPanelButtonWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            var audioIcon = BaseView.FindObject("喇叭", transform);
            _audioIcon = AddWidget<PlayAudioIconWidget>(audioIcon.transform);
            // Both wave children must exist under the speaker object; they are passed to the icon
            // widget as its sound waves.
            _audioIcon.SetSoundWaves(new[] { audioIcon.transform.Find("声波1").gameObject, audioIcon.transform.Find("声波2").gameObject });

            if (AppCore.ComplexData != null)
            {
                _clickCurve = AppCore.ComplexData.GetCurve("click");
            }
            else
            {
                // The fallback curve is a constant 0, so the eased progress stays at 0 and the
                // scale holds at 1, while ReadWord still runs after 0.2 s.
                _clickCurve = AnimationCurve.Constant(0, 1, 0);
            }

            _readButton.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // RemoveAllListeners also removes any other listeners added to this button.
            _readButton.onClick.RemoveAllListeners();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _readButton = BaseView.FindObject("Button", transform).GetComponent<Button>();
            _pinyinText = BaseView.FindObject("拼音", transform).GetComponent<TMP_Text>();
        }

        public override void SetWord(Hotfix.ChineseCharacter.Table.WordLibrary wordData)
        {
            base.SetWord(wordData);
            _pinyinText.text = wordData.Pinyin;
        }

        public override void SetIsCanClick(bool isCanClick)
        {
            base.SetIsCanClick(isCanClick);
            // Turning off the Button component blocks onClick while the base flag is false.
            _readButton.enabled = isCanClick;
        }

        public override void Show()
        {
            // Clicks are turned off before the base Show runs; a later SetIsCanClick(true) is
            // needed to make the button usable.
            SetIsCanClick(false);
            base.Show();
        }

        private void OnClickButton()
        {
            // Killing running tweens and resetting the scale lets quick repeat presses restart the
            // pop from 1 instead of stacking.
            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.DOScale(1.1f, 0.2f).SetEase(_clickCurve).SetLink(gameObject).OnComplete(() =>
            {
                ReadWord();
            });
        }
    }
}
