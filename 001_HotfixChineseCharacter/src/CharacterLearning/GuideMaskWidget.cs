/*
 * Runs a dark guide mask that spotlights a point. A central Mask image and four edge images are
 * found by name in InitFinder and faded together. ShowMask places the mask at a world position and
 * shrinks it from four times the given size. Meanwhile one alpha tween, kept in _tween, fades the
 * mask in, and HideMask fades it out and deactivates the object. Each new tween kills the previous
 * one, so a later call overrides an earlier fade.
 */
using Babybus;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    /// <summary>
    /// 流程引导黑色遮罩
    /// </summary>
    public class GuideMaskWidget : BaseWidget
    {
        public GameObject Mask { get; private set;}
        public Image Mask_Image { get; private set;}

        public GameObject Down { get; private set;}
        public Image Down_Image { get; private set;}

        public GameObject Up { get; private set;}
        public Image Up_Image { get; private set;}

        public GameObject Left { get; private set;}
        public Image Left_Image { get; private set;}

        public GameObject Right { get; private set;}
        public Image Right_Image { get; private set;}
        
        protected GuideMaskWidget(Transform transform) : base(transform)
        {
        }

        private Tween _tween = null;
        /// <summary>
        /// _maskColor1 holds the central image's white base and _maskColor2 the edges' black base;
        /// ChangeMaskAlpha changes only their alpha.
        /// </summary>
        private Color _maskColor1 = new Color(0, 0, 0, 0);
        private Color _maskColor2 = new Color(0, 0, 0, 0);
        public RectTransform maskRectTransform = null;

        protected override void Initialize()
        {
            maskRectTransform = gameObject.GetComponent<RectTransform>();
        }

        /// <summary>
        /// 显示黑色遮罩(单步)
        /// </summary>
        public void ShowMask(Vector3 position, float size)
        {
            //设置mask的位置
            maskRectTransform.position = position;

            // Stops any running size tween so the new 4x start size is not overwritten by an older
            // one.
            maskRectTransform.DOKill();

            //设置mask大小
            maskRectTransform.sizeDelta = Vector2.one * size * 4;//size * 4;

            // Both color caches are reset to alpha 0, so the mask starts invisible before the fade
            // begins.
            _maskColor1 = Mask_Image.color = new Color(1, 1, 1, 0);
            _maskColor2 = Up_Image.color =
                Down_Image.color = Left_Image.color = Right_Image.color = new Color(0, 0, 0, 0);
            //  激活Mask
            gameObject.SetActive(true);
            _tween?.Kill();
            // Alpha goes from 0 to 0.5 over 0.3 s, so a fully shown mask is half transparent.
            // SetLink kills the tween if the GameObject is destroyed.
            _tween = DOVirtual.Float(0, 0.5f, 0.3f, ChangeMaskAlpha);
            _tween.SetLink(gameObject);

            // For a size of 200, the rect starts at 800 x 800 and shrinks to 200 x 200 in 0.2 s.
            maskRectTransform.DOSizeDelta(Vector2.one * size,0.2f).SetLink(gameObject);//1920 x 1080 上下左右具体放大9倍
        }

        /// <summary>
        /// Places and shrinks the mask the same way as ShowMask, but starts no fade, so both color
        /// sets stay at alpha 0.
        /// </summary>
        public void ShowMaskWithoutColor(Vector3 position, float size)
        {
            //设置mask的位置
            maskRectTransform.position = position;

            maskRectTransform.DOKill();

            //设置mask大小
            maskRectTransform.sizeDelta = Vector2.one * size * 4;//size * 4;

            _maskColor1 = Mask_Image.color = new Color(1, 1, 1, 0);
            _maskColor2 = Up_Image.color =
                Down_Image.color = Left_Image.color = Right_Image.color = new Color(0, 0, 0, 0);
            //  激活Mask
            gameObject.SetActive(true);
            _tween?.Kill();
            _tween.SetLink(gameObject);

            maskRectTransform.DOSizeDelta(Vector2.one * size,0.2f).SetLink(gameObject);//1920 x 1080 上下左右具体放大9倍
        }

        /// <summary>
        /// 隐藏黑色遮罩
        /// </summary>
        public void HideMask()
        {
            _tween?.Kill();
            // Fades from the alpha the last fade reached, so hiding mid-fade does not jump. For
            // example, at 0.25 it fades from 0.25 to 0 over 0.2 s.
            _tween = DOVirtual.Float(_maskColor1.a, 0, 0.2f, ChangeMaskAlpha);
            // The object is deactivated only when this fade completes. Both show methods kill this
            // tween first, so its completion does not hide a newly shown mask.
            _tween.OnComplete(() => { gameObject.SetActive(false); });
            _tween.SetLink(gameObject);
        }

        void ChangeMaskAlpha(float alpha)
        {
            // Writes the same alpha into both caches, then assigns the colors again, because
            // Image.color is a struct value.
            _maskColor1.a = _maskColor2.a = alpha;
            Mask_Image.color = _maskColor1;
            Up_Image.color = Down_Image.color =
                Left_Image.color = Right_Image.color = _maskColor2;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Mask = (BaseView.FindObject("Mask", transform));
            Mask_Image = Mask.GetComponent<Image>();
            Down = (BaseView.FindObject("Down", transform));
            Down_Image = Down.GetComponent<Image>();
            Up = (BaseView.FindObject("Up", transform));
            Up_Image = Up.GetComponent<Image>();
            Left = (BaseView.FindObject("Left", transform));
            Left_Image = Left.GetComponent<Image>();
            Right = (BaseView.FindObject("Right", transform));
            Right_Image = Right.GetComponent<Image>();
        }
    }
}
