/*
 * Drives one answer option. A press scales it up to 1.15 over 0.2 seconds; a release scales it
 * back and reports the choice through the callback given to SetInfo. Each SetInfo arms the item
 * for one release. After that release, or after CloseClick, presses and releases are ignored until
 * the next SetInfo.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class QuestionPanelItemWidget : BaseWidget
    {
        public Image Image { get; set; }
        public TextMeshProUGUI Text { get; set; }

        /// <summary>
        /// Set by SetInfo; cleared by the first accepted release or by CloseClick.
        /// </summary>
        private bool _isCanClick;
        /// <summary>
        /// Set on an accepted press; only SetInfo resets it.
        /// </summary>
        private bool _isDown;
        private Action<QuestionPanelItemWidget> _upCallback;
        private Action<QuestionPanelItemWidget> _downCallback;
        protected override void Initialize()
        {
            Image = transform.GetComponent<Image>();
            Text = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            gameObject.OnUp(OnUp);
            gameObject.OnDown(OnDown);
        }
        public void SetInfo(Sprite sprite, string word, Action<QuestionPanelItemWidget> upCallback, Action<QuestionPanelItemWidget> downCallback = null)
        {
            Image.sprite = sprite;
            Text.text = word;
            _isDown = false;
            _isCanClick = true;
            _upCallback = upCallback;
            _downCallback = downCallback;
            // Resets the scale in case a Hide or press animation left it changed.
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Same as the Sprite overload, but it tints Image.color instead of swapping the sprite.
        /// </summary>
        public void SetInfo(Color sprite, string word, Action<QuestionPanelItemWidget> upCallback, Action<QuestionPanelItemWidget> downCallback = null)
        {
            Image.color = sprite;
            Text.text = word;
            _isDown = false;
            _isCanClick = true;
            _upCallback = upCallback;
            _downCallback = downCallback;
            transform.localScale = Vector3.one;
        }
        private void OnUp()
        {
            if (_isCanClick == false)
                return;
            _isCanClick = false;
            // DOKill stops any running press or hide scale tween, so two scale tweens never run at
            // once.
            transform.DOKill();
            transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject);
            _upCallback?.Invoke(this);
        }

        private void OnDown()
        {
            if (_isCanClick == false)
                return;
            _isDown = true;
            transform.DOKill();
            transform.DOScale(Vector3.one * 1.15f, 0.2f).SetLink(gameObject);
            _downCallback?.Invoke(this);
        }

        public void OnApplicationPause()
        {
            // Releases a press still held when the app paused. If the release already happened,
            // OnUp returns at once because clicks are closed.
            if (_isDown)
            {
                OnUp();
            }
        }
        public void CloseClick()
        {
            _isCanClick = false;
        }
        public void Hide()
        {
            transform.DOScale(Vector3.zero, 0.5f).SetLink(gameObject);
        }
        protected QuestionPanelItemWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

        }
    }
}
