/*
 * Base for a homeland UI button whose Icon child carries a Button, a RectTransform and an
 * Animator. Initialize records the icon's starting scale and routes clicks to the action given to
 * SetClickCallback. ShowButton grows the icon from zero to that scale and re-enables clicking and
 * animation only when the tween completes. HideButton disables both first and then shrinks the
 * icon to zero. OnDispose drops the callback and all click listeners.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlUiButtonBaseWidget : BaseWidget
    {
        public const string AB = "_segment#homeland/prefab/hluibuttonbase.prefab";

        protected Vector3 _oriLocalScale;
        private System.Action _clickCallback;

        public GameObject Icon { get; private set; }
        public Button Icon_Button { get; private set; }
        public RectTransform Icon_RectTransform { get; private set; }
        public Animator Icon_Animator { get; private set; }

        protected HlUiButtonBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Icon = BaseView.FindObject("Icon", transform);
            Icon_Button = Icon.GetComponent<Button>();
            Icon_RectTransform = Icon.GetComponent<RectTransform>();
            Icon_Animator = Icon.GetComponent<Animator>();
        }

        protected override void Initialize()
        {
            // The scale ShowButton restores. It is captured before any hide can shrink the icon.
            _oriLocalScale = Icon_RectTransform.localScale;
            Icon_Button.onClick.AddListener(OnClickButtonCallback);
        }

        public virtual void InitButtonData()
        {
        }

        public void SetIsCanClick(bool isCanClick)
        {
            Icon_Button.enabled = isCanClick;
        }

        public void SetClickCallback(System.Action action)
        {
            _clickCallback = action;
        }

        protected override void OnDispose()
        {
            _clickCallback = null;
            Icon_Button.onClick.RemoveAllListeners();
        }

        public virtual void ShowButton()
        {
            // Only a button exactly at zero scale is shown. Calls on a visible button, or on one
            // still mid-tween, are ignored.
            if (Icon_RectTransform.localScale != Vector3.zero)
            {
                return;
            }

            Icon_RectTransform.DOScale(_oriLocalScale, 0.2f).OnComplete(() =>
            {
                SetIsCanClick(true);
                Icon_Animator.enabled = true;
            }).SetLink(Icon);
        }

        public virtual void HideButton()
        {
            // Clicking and animation stop before the 0.2s shrink, so no click fires while the
            // button disappears.
            Icon_Animator.enabled = false;
            SetIsCanClick(false);
            Icon_RectTransform.DOScale(0, 0.2f).SetLink(Icon);
        }

        protected virtual void OnClickButtonCallback()
        {
            // With no callback set, a click does nothing.
            _clickCallback?.Invoke();
        }
    }
}
