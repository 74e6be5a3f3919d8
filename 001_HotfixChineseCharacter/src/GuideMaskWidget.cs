/*
 * Shows a guide spotlight: a square mask placed on a target, whose centre image and four
 * surrounding side images fade in together while the square shrinks onto the target. ShowMask
 * starts the fade and the shrink, the position setters move the spotlight afterwards, and HideMask
 * fades everything out and then deactivates the object. Both colours are cached in fields so the
 * fade callback and HideMask can read and write the current alpha.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter
{
    public class GuideMaskWidget : BaseWidget
    {
        public const string AB = "_com/prefab/guidemask.prefab";

        /// <summary>
        /// RectTransform of the widget root; moving and resizing it moves and sizes the spotlight.
        /// </summary>
        public RectTransform maskRectTransform;

        public GameObject Mask { get; private set; }
        public UnityEngine.UI.Image Mask_Image { get; private set; }
        public GameObject Down { get; private set; }
        public UnityEngine.UI.Image Down_Image { get; private set; }
        public GameObject Up { get; private set; }
        public UnityEngine.UI.Image Up_Image { get; private set; }
        public GameObject Left { get; private set; }
        public UnityEngine.UI.Image Left_Image { get; private set; }
        public GameObject Right { get; private set; }
        public UnityEngine.UI.Image Right_Image { get; private set; }

        private Tween _tween;
        /// <summary>
        /// _maskColor1 is the centre image colour (white) and _maskColor2 the side image colour
        /// (black); fades change only their alpha.
        /// </summary>
        private Color _maskColor1;
        private Color _maskColor2;

        protected GuideMaskWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Mask = BaseView.FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<UnityEngine.UI.Image>();
            Down = BaseView.FindObject("Down", transform);
            Down_Image = Down.GetComponent<UnityEngine.UI.Image>();
            Up = BaseView.FindObject("Up", transform);
            Up_Image = Up.GetComponent<UnityEngine.UI.Image>();
            Left = BaseView.FindObject("Left", transform);
            Left_Image = Left.GetComponent<UnityEngine.UI.Image>();
            Right = BaseView.FindObject("Right", transform);
            Right_Image = Right.GetComponent<UnityEngine.UI.Image>();
            maskRectTransform = gameObject.GetComponent<RectTransform>();
        }
        
        /// <summary>
        /// Starts at four times the final size and shrinks to size over 0.2 s: for size 100 the
        /// square goes from 400 to 100 while alpha rises from 0 to 0.5 over 0.3 s.
        /// </summary>
        public void ShowMask(Vector3 position, float size)
        {
            maskRectTransform.position = position;
            // Stops any size tween left from an earlier show so it cannot override the new size.
            maskRectTransform.DOKill();
            maskRectTransform.sizeDelta = Vector2.one * size*4;
            _maskColor1 = _maskColor2 = Mask_Image.color = new Color(1, 1, 1, 0);
            Up_Image.color = Down_Image.color = Left_Image.color = Right_Image.color = _maskColor2 = new Color(0, 0, 0, 0);
            gameObject.SetActive(true);
            _tween?.Kill();
            _tween = DOVirtual.Float(0, 0.5f, 0.3f, ChangeMaskAlpha);
            _tween.SetLink(gameObject);
            maskRectTransform.DOSizeDelta(Vector2.one * size, 0.2f).SetLink(gameObject);
        }

        public void SetGuideMaskPosition(Vector3 position)
        {
            maskRectTransform.position = position;
        }

        public void SetGuideMaskLocalPosition(Vector3 localPosition)
        {
            maskRectTransform.localPosition = localPosition;
        }

        /// <summary>
        /// Same placement and shrink as ShowMask, but no fade is started, so the images keep the
        /// alpha 0 set below.
        /// </summary>
        public void ShowMaskWithoutColor(Vector3 position, float size)
        {
            maskRectTransform.position = position;
            maskRectTransform.DOKill();
            maskRectTransform.sizeDelta = Vector2.one * size*4;
            _maskColor1 = _maskColor2 = Mask_Image.color = new Color(1, 1, 1, 0);
            Up_Image.color = Down_Image.color = Left_Image.color = Right_Image.color = _maskColor2 = new Color(0, 0, 0, 0);
            gameObject.SetActive(true);
            _tween?.Kill();
            _tween.SetLink(gameObject);
            maskRectTransform.DOSizeDelta(Vector2.one * size, 0.2f).SetLink(gameObject);
        }

        /// <summary>
        /// Fades from the current alpha, so hiding during a fade-in starts from the partial value;
        /// the object is deactivated only when the 0.2 s fade completes.
        /// </summary>
        public void HideMask()
        {
            _tween?.Kill();
            
            _tween = DOVirtual.Float(_maskColor1.a, 0, 0.2f, ChangeMaskAlpha);
            _tween.OnComplete(() => gameObject.SetActive(false));
            _tween.SetLink(gameObject);
        }

        /// <summary>
        /// Callback for the fade tweens: writes one alpha into both cached colours and applies them
        /// to all five images.
        /// </summary>
        private void ChangeMaskAlpha(float alpha)
        {
            _maskColor1.a = _maskColor2.a = alpha;
            Mask_Image.color = _maskColor1;
            Up_Image.color = Down_Image.color = Left_Image.color = Right_Image.color = _maskColor2;
        }
    }
}
