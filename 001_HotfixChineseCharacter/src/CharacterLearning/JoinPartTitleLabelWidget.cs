/*
 * Colours a title label in one of three looks, chosen by index into three parallel colour arrays.
 * The arrays cover background, dots and text. Init fills the arrays and starts in state 1, so it
 * must be called before SetState or ScaleShow. ScaleShow switches to state 0 and tweens the label
 * up slightly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class JoinPartTitleLabelWidget : BaseWidget
    {
        public Image Bg { get; private set; }
        public Image[] Points { get; private set; }
        public GameObject Text { get; private set; }
        public TextMeshProUGUI TextMeshProUGUI { get; private set; }

        private Color[] _colors;
        private Color[] _fontColors;
        private Color[] _pointColors;
        /// <summary>
        /// Only 0, 1 or 2 are valid, since each colour array holds three entries; other values
        /// throw an index exception in SetState.
        /// </summary>
        private int _state;

        public void Init(string text)
        {
            TextMeshProUGUI.text = text;
            // Overwritten by SetState(1) below, which uses 38.
            TextMeshProUGUI.fontSize = 36;

            _colors = new Color[3];
            _colors[0] = new Color(255f / 255, 217f / 255, 120f / 255, 255f / 255);
            _colors[1] = new Color(252f / 255, 221f / 255, 190f / 255, 255f / 255);
            _colors[2] = new Color(188f / 255, 242f / 255, 214f / 255, 255f / 255);

            _fontColors = new Color[3];
            _fontColors[0] = new Color(179f / 255, 81f / 255, 0f / 255, 255f / 255);
            _fontColors[1] = new Color(206f / 255, 146f / 255, 100f / 255, 255f / 255);
            _fontColors[2] = new Color(104f / 255, 182f / 255, 143f / 255, 255f / 255);

            _pointColors = new Color[3];
            _pointColors[0] = new Color(255f / 255, 234f / 255, 173f / 255, 255f / 255);
            _pointColors[1] = new Color(252f / 255, 229f / 255, 201f / 255, 255f / 255);
            _pointColors[2] = new Color(214f / 255, 246f / 255, 224f / 255, 255f / 255);

            SetState(1);
        }

        /// <summary>
        /// Applies the same index to background, both dots and text; state 0 uses font size 36, the
        /// others 38.
        /// </summary>
        public void SetState(int mode = 0)
        {
            _state = mode;
            Bg.color = _colors[_state];
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i].color = _pointColors[_state];
            }
            TextMeshProUGUI.color = _fontColors[_state];

            if (_state == 0)
            {
                TextMeshProUGUI.fontSize = 36;
            }
            else
            {
                TextMeshProUGUI.fontSize = 38;
            }
        }

        public void ScaleShow()
        {
            SetState(0);
            // Scales from the current size to 1.05 over 0.5 s; SetLink stops the tween if the
            // label's object is destroyed.
            transform.DOScale(1.05f, 0.5f).SetLink(gameObject);
        }

        protected JoinPartTitleLabelWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Bg = transform.GetComponent<Image>();
            // Exactly two dots are expected; SetState colours every entry of this array.
            Points = new Image[2];
            Points[0] = BaseView.FindObject("点", transform).GetComponent<Image>();
            Points[1] = BaseView.FindObject("点 (1)", transform).GetComponent<Image>();
            Text = BaseView.FindObject("Text (TMP)", transform);
            TextMeshProUGUI = Text.GetComponent<TextMeshProUGUI>();
        }
    }
}
