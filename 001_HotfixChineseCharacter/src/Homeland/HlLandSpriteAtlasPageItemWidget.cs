/*
 * Drives one sprite slot on an atlas page. InitItem must run before the other calls: it saves the
 * original scale, finds the Image and the child Button, wires the click handler, and takes
 * spriteId from the object's name once a SpriteData row exists for that name. Clicks are throttled
 * and forwarded to the callback the page sets. CheckIsSelectState hands the sprite to the outline
 * widget, and MoveToTargetPos animates a dragged image into the slot and then marks it got.
 */
using System;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteAtlasPageItemWidget : BaseWidget
    {
        /// <summary>
        /// Assigned only in InitItem, and only when the table lookup for the lower-cased name
        /// succeeds; the stored value keeps the name's original case.
        /// </summary>
        public string spriteId;

        private Image _spriteImage;

        private Button _spriteButton;
        private float _clickButtonTime;

        private Action<HlLandSpriteAtlasPageItemWidget> _clickCallback;

        private bool _hasGot;
        public bool HasGot
        {
            get { return _hasGot; }
            set
            {
                _hasGot = value;

                // The setter may run before InitItem, so it fetches the Image itself.
                if (_spriteImage == null)
                {
                    _spriteImage = transform.GetComponent<Image>();
                }

                if (_hasGot)
                {
                    // Only true changes the image; setting false leaves whatever material is
                    // already there.
                    _spriteImage.material = null;
                }
            }
        }

        private Vector3 _oriScale;

        protected HlLandSpriteAtlasPageItemWidget(Transform transform) : base(transform)
        {
        }

        public void CheckIsSelectState(string sId, HlLandSpriteAtlasOutlineWidget outlineWidget)
        {
            // The match ignores case, so "ab" selects an item whose spriteId is "AB".
            if (sId.ToUpper() == spriteId.ToUpper())
            {
                Log.Info("高亮展示当前选择对象：" + transform.parent.name + "-" + spriteId, Color.red);
                // The scale saved in InitItem is restored first because the outline copies this
                // transform's scale.
                transform.localScale = _oriScale;
                outlineWidget.StartOutline(_spriteImage.sprite, transform);
            }
        }

        public void InitItem()
        {
            _oriScale = transform.localScale;
            _spriteImage = transform.GetComponent<Image>();
            _spriteButton = transform.GetComponentInChildren<Button>();

            _spriteButton.onClick.AddListener(OnClickButton);

            // 命名检查
            if (Hotfix.Table.Finder.Get<SpriteData>(transform.name.ToLower()) == null)
            {
                Log.Error("名字命名错误，检查：" + transform.name);
                return;
            }

            spriteId = transform.name;
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            if (_spriteButton != null)
            {
                _spriteButton.onClick.RemoveListener(OnClickButton);
            }
        }

        public void SetClickCallback(Action<HlLandSpriteAtlasPageItemWidget> callback)
        {
            _clickCallback = callback;
        }

        private void OnClickButton()
        {
            // 点击间隔时间0.5s
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.5f)
            {
                return;
            }

            _clickButtonTime = Time.realtimeSinceStartup;
            Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            _clickCallback?.Invoke(this);
        }

        public void SetCanClick(bool canClick)
        {
            _spriteButton.interactable = canClick;
        }

        /// <summary>
        /// 拖拽完成，移动到摆放位置
        /// </summary>
        /// <param name="moveImage"></param>
        /// <param name="showEndCallback"></param>
        public void MoveToTargetPos(RectTransform moveImage, Action showEndCallback)
        {
            // The image stops catching raycasts so it no longer takes input once it is in the
            // slot.
            moveImage.GetComponent<Image>().raycastTarget = false;
            moveImage.SetParent(transform);
            moveImage
                .DOLocalMove(Vector3.zero, 0.2f)
                .SetLink(moveImage.gameObject);
            // The move (0.2 s) and the scale-up (0.15 s) run together; the scale's completion
            // fires the callback while the move still has 0.05 s left.
            moveImage
                .DOScale(Vector3.one * 1.2f, 0.15f)
                .SetLink(moveImage.gameObject)
                .OnComplete(
                    () =>
                    {
                        moveImage.DOScale(Vector3.one, 0.1f);
                        HasGot = true;
                        showEndCallback?.Invoke();
                    }
                );
        }
    }
}
