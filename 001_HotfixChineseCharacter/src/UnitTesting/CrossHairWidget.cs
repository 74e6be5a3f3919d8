/*
 * Crosshair that swaps between its default sprite and a loaded highlight sprite. Init stores the
 * renderer's current sprite in slot 0 and loads the big or small variant into slot 1
 * asynchronously. ActiveSwitch shows or hides the object; on show, the big crosshair grows from
 * half scale to full over 0.25 s. GetTarget picks the sprite by whether a target is present, and
 * Hide always falls back to the default.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// 准心
    /// </summary>
    public class CrossHairWidget : BaseWidget
    {
        /// <summary>
        /// 准心类型
        /// </summary>
        private Sprite[] _sprites;
        
        // 大准心  小准心
        private SpriteRenderer _spriteRenderer;

        private bool _isBigCrossHair;
        
        /// <summary>
        /// Being async void, this cannot be awaited. GetTarget(true) called before the load
        /// finishes, or after a failed load, assigns a null slot 1.
        /// </summary>
        public async void Init(bool isBigCrossHair)
        {
            _isBigCrossHair = isBigCrossHair;
           _spriteRenderer = transform.GetComponent<SpriteRenderer>();
            // Slot 0 holds the no-target sprite and slot 1 the target sprite, matching the index
            // GetTarget chooses.
            _sprites = new Sprite[2];
            _sprites[0] = _spriteRenderer.sprite;
            string path = string.Empty;
            if (_isBigCrossHair)
            {
                path =
                    "unittestingmagicpotionbase.seg/texture/大准心.png";
            }
            else
            {
                path =
                    "unittestingmagicpotionbase.seg/texture/小准心.png";
            }
            XPI.Res.IRes<Sprite> sprite = await AppCore.Res.LoadAsync<Sprite>(path, Token);
            if (sprite.IsLoaded)
            {
                _sprites[1] = sprite.Result;
            }
           
        }

        /// <summary>
        /// 是否显示准心
        /// </summary>
        public void ActiveSwitch(bool isActive)
        {
            if (isActive)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        private void Show()
        {
            gameObject.SetActive(true);
            if (_isBigCrossHair)
                transform.DOScale(Vector3.one, 0.25f).SetLink(gameObject);
        }
        
        private void Hide()
        {
            gameObject.SetActive(false);
            if (_isBigCrossHair)
            {
                // Resets to half scale so the next Show's DOScale animates from 0.5 up to 1.
                // DOKill stops any grow still running.
                transform.localScale = Vector3.one * 0.5f;
                transform.DOKill();
            }
            // Restores the default sprite so a crosshair shown again does not start highlighted.
            GetTarget(false);
        }
        
        /// <summary>
        /// 射线检测怪物
        /// </summary>
        /// <param name="isHave"></param>
        public void GetTarget(bool isHave)
        {
            // true selects the loaded sprite and false the original one.
            _spriteRenderer.sprite = isHave ? _sprites[1] : _sprites[0];
        }

        protected CrossHairWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
