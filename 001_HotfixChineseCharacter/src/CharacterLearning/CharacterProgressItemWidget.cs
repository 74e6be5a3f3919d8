/*
 * Drives one character cell in a progress strip: it shows the character, switches between three
 * background sprites, toggles a check mark and a bubble, and reports clicks by index. InitFinder
 * resolves the child objects by path. Init sets the text, colours and index and wires the button;
 * SetClickCallback must be called before the first click, because Click invokes the callback
 * directly. SetGreen, SetWhite and SetYellow are the visual states a caller switches between, and
 * they read the public greenTex, whiteTex and yellowTex, which the owner must assign first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterProgressItemWidget : BaseWidget
    {
        /// <summary>
        /// Asset path of the prefab this widget wraps.
        /// </summary>
        public const string AB = "characterlearningmanager.seg/prefab/characterprogressitem.prefab";
        public Button Self_Button { get; private set; }
        public Image Self_Image { get; private set; }
        public GameObject Text { get; private set; }
        public TMPro.TextMeshProUGUI Text_TextMeshProUGUI { get; private set; }
        public GameObject Bubble { get; private set; }
        public Image Bubble_Image { get; private set; }
        public GameObject FlowerPoint { get; private set; }
        public GameObject Check { get; private set; }
        public Image Check_Image { get; private set; }

        /// <summary>
        /// Index handed back to the click callback, set by Init.
        /// </summary>
        private int _id;
        private System.Action<int> _clickCallback;

        public Sprite greenTex;
        public Sprite whiteTex;
        public Sprite yellowTex;
        
        private bool _isBubbleShowed;
        private Color _normalTextColor;
        public Color _whiteBaseTextColor;
        /// <summary>
        /// Call once per instance: each call adds another click listener, so a second Init would
        /// fire the callback twice per click.
        /// </summary>
        public void Init(string character, int index)
        {
           Text_TextMeshProUGUI.text = character;
            _normalTextColor = new Color(1, 1, 1, 1);
            // Muted text colour for the white background; the green and yellow states use opaque
            // white instead.
            _whiteBaseTextColor = new Color(0.6078432f, 0.7215686f, 0.8235295f);
            _id = index;
            Self_Button.onClick.AddListener(Click);
        }

        public void SetClickCallback(System.Action<int> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        private void Click()
        {
            _clickCallback.Invoke(_id);
        }

        public void SetCanClick(bool isCanClick)
        {
            // Disabling the Button component blocks clicks while the cell stays visible.
            Self_Button.enabled = isCanClick;
        }

        public void SetGreen()
        {
            Self_Image.sprite = greenTex;
            Check.SetActive(true);
            Text_TextMeshProUGUI.color = _normalTextColor;
        }

        /// <summary>
        /// The white state also drops the check mark and the flower bubble and switches to the
        /// muted text colour.
        /// </summary>
        public void SetWhite()
        {
            Self_Image.sprite = whiteTex;
            Check.SetActive(false);
            HideFlowerBubble();
            Text_TextMeshProUGUI.color = _whiteBaseTextColor;
        }

        public void SetYellow()
        {
            Self_Image.sprite = yellowTex;
            Check.SetActive(false);
            Text_TextMeshProUGUI.color = _normalTextColor;
        }

        public void ShowFlowerBubble()
        {
            Bubble.SetActive(true);
            _isBubbleShowed = true;
        }

        public void HideFlowerBubble()
        {
            Bubble.SetActive(false);
            _isBubbleShowed = false;
        }

        protected CharacterProgressItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Self_Button = this.transform.GetComponent<UnityEngine.UI.Button>();
            Self_Image = this.transform.GetComponent<UnityEngine.UI.Image>();
            // Lookups require the prefab to have the children _Text, _Bubble with flowerPoint
            // under it, and _Check.
            Text = BaseView.FindObject("_Text", transform);
            Text_TextMeshProUGUI = Text.GetComponent<TMPro.TextMeshProUGUI>();
            Bubble = BaseView.FindObject("_Bubble", transform);
            Bubble_Image = Bubble.GetComponent<UnityEngine.UI.Image>();
            FlowerPoint = BaseView.FindObject("_Bubble/flowerPoint", transform);
            Check = BaseView.FindObject("_Check", transform);
            Check_Image = Check.GetComponent<UnityEngine.UI.Image>();
        }
    }
}
