/*
 * Shows a pulsing outline behind a chosen sprite. InitOutLineData must run first: it caches the
 * Image, its material and two colours that share RGB and differ only in alpha. StartOutline moves
 * the widget next to a reference transform, copies that transform's position and scale, takes the
 * sprite, and starts a tween loop on the material's "_OutLcolor" property. HideOutline stops the
 * loop and hides the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteAtlasOutlineWidget : BaseWidget
    {
        private Image _currentImage;
        private Material _currentMat;

        private Color _defaultColor;
        private Color _maxColor;

        /// <summary>
        /// Set while the colour loop runs, so a repeated StartOutline only moves the outline and
        /// does not stack a second tween chain.
        /// </summary>
        private bool _isLooping;

        protected HlLandSpriteAtlasOutlineWidget(Transform transform) : base(transform)
        {
        }

        public void InitOutLineData()
        {
            _currentImage = gameObject.GetComponent<Image>();
            _currentMat = _currentImage.material;

            // outline高亮变化颜色
            _defaultColor = new Color(1f, 0.482f, 0.008f, 0.08f);
            _maxColor = new Color(1f, 0.482f, 0.008f, 0.3f);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            HideOutline();
        }

        public void StartOutline(Sprite sprite, Transform referTrans)
        {
            transform.SetParent(referTrans.parent);
            transform.position = referTrans.position;
            transform.localScale = referTrans.localScale;
            // As first sibling under the shared parent, the outline draws before, and so beneath,
            // the item it copies.
            transform.SetAsFirstSibling();

            _currentImage.sprite = sprite;
            _currentImage.SetNativeSize();

            gameObject.SetActive(true);

            if (_isLooping)
            {
                return;
            }

            // 颜色重置
            _currentMat.SetColor("_OutLcolor", _defaultColor);

            LoopChangeColor();
        }

        private void LoopChangeColor()
        {
            _isLooping = true;
            _currentMat
                .DOColor(_maxColor, "_OutLcolor", 0.25f)
                .SetLink(gameObject)
                .OnComplete(
                    () =>
                    {
                        // Each 0.25 s half-cycle starts the next from OnComplete, so one pulse
                        // lasts 0.5 s and the chain runs until killed; SetLink ends it with the
                        // game object.
                        _currentMat
                            .DOColor(_defaultColor, "_OutLcolor", 0.25f)
                            .SetLink(gameObject)
                            .OnComplete(LoopChangeColor);
                    }
                );
        }

        public void HideOutline()
        {
            _isLooping = false;
            // HideOutline also runs from OnDispose, which can come before InitOutLineData has set
            // the material.
            _currentMat?.DOKill();
            gameObject.SetActive(false);
        }
    }
}
