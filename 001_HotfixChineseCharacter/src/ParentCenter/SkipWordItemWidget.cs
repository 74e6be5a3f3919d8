/*
 * Shows one word tile in the skip-word list. InitItem fills in the text and an optional sprite and
 * shows the tile. Clear restores the sprite captured in Initialize and empties the word. A click
 * plays a scale bounce and then sends a notification carrying the word.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class SkipWordItemWidget : BaseWidget
    {
        public const string AB = "parentcenter.seg/prefab/skipworditem.prefab";

        public Image Self_Image { get; private set; }
        public Button Self_Button { get; private set; }
        public GameObject Text { get; private set; }
        public TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }

        protected SkipWordItemWidget(Transform transform) : base(transform)
        {
        }

        private Sprite _defaultSprite;
        private string _word;

        protected override void InitFinder()
        {
            base.InitFinder();

            Self_Image = transform.GetComponent<Image>();
            Self_Button = transform.GetComponent<Button>();
            Text = BaseView.FindObject("Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.OnClick(OnClickWordItem);
            // The prefab's sprite is captured here so Clear can undo any sprite given to InitItem.
            _defaultSprite = Self_Image.sprite;
        }

        public void InitItem(string word, Sprite sprite)
        {
            _word = word;
            Text_TextMeshProUGUI.text = word;
            // A null sprite keeps the current one, which may still be an earlier word's sprite
            // unless Clear ran in between.
            if (sprite != null)
            {
                Self_Image.sprite = sprite;
            }

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Clear does not hide the tile; emptying _word makes later clicks do nothing.
        /// </summary>
        public void Clear()
        {
            Self_Image.sprite = _defaultSprite;
            Text_TextMeshProUGUI.text = "";
            _word = "";
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnClickWordItem()
        {
            if (string.IsNullOrEmpty(_word))
            {
                return;
            }

            // Killing the running tween, which also drops its pending OnComplete, and resetting
            // the scale makes rapid clicks restart at 1. Two yoyo loops go 1 → 1.2 → 1 over 0.25
            // seconds. _word is read only on completion, and SetLink ties the tween to the
            // GameObject's lifetime.
            transform.DOKill();
            transform.localScale = Vector3.one;
            transform.DOScale(1.2f, 0.125f).SetLoops(2, LoopType.Yoyo)
                .OnComplete(() =>
                {
                    AppCore.Facade.SendNotification("parentcenterpagecmds_enter_word_item", new object[] { _word });
                })
                .SetLink(transform.gameObject);
        }
    }
}
