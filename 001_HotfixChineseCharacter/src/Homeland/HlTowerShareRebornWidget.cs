/*
 * Shows the share-to-reborn panel with a count and accuracy rate read from HlChallengeTowerProxy,
 * and reports back through the same two-flag callback shape as the paid reborn panel. Show
 * activates the panel, binds the share button for the 挑战塔复活 source and loops a breathing tween on
 * it. Close, called by the close button or from outside with a success flag, cancels the share
 * widget, stops the tween, invokes the callback, hides the panel and broadcasts the give-up-share
 * notification.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerShareRebornWidget : BaseWidget
    {
        private ShareInformationProxy _shareInformationProxy;
        /// <summary>
        /// Its second argument is true on every call here, unlike the paid reborn panel.
        /// </summary>
        private Action<bool, bool> _completeRebornCallback;

        private TextMeshProUGUI _contentText;
        private Transform _breathRebornButton;
        private Button _closeButton;
        private ShareButtonWidget _shareButtonWidget;

        public void Init(Action<bool, bool> completeRebornCallback)
        {
            _completeRebornCallback = completeRebornCallback;
            _shareInformationProxy =
                AppCore.Facade.GetProxy<ShareInformationProxy>("ShareInformationProxy");
            _closeButton.onClick.AddListener(ClickClose);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Runs on every Show, so the share button is initialised again each time the panel
            // opens.
            LoadShareButton();
            Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00304.ogg");
            var _homelandChallengeTowerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");
            _closeButton.enabled = true;
            // Both numbers come straight from the proxy and are wrapped in the highlight colour
            // tags.
            _contentText.text =
                $"宝贝已经复习<color=#FFC12D>{_homelandChallengeTowerProxy.GetReviseCount()}</color>个汉字，正确率<color=#FFC12D>{_homelandChallengeTowerProxy.GetAccuracyRate()}%</color>";
            _breathRebornButton.DOScale(1.1f, 0.4f).SetLoops(-1, LoopType.Yoyo).SetLink(_breathRebornButton.gameObject);
        }

        public void Close(bool isSuccess = false)
        {
            _shareButtonWidget.Cancel();
            _breathRebornButton.DOKill();
            _breathRebornButton.localScale = Vector3.one;
            // The give-up notification below goes out on every Close, including when isSuccess is
            // true.
            _completeRebornCallback?.Invoke(isSuccess, true);
            _closeButton.enabled = false;
            gameObject.SetActive(false);
            AppCore.Facade.SendNotification("shareinformationcmds_give_up_share", ShareType.挑战塔复活);
        }

        /// <summary>
        /// Passed to the share button as its click handler; it only plays a click sound.
        /// </summary>
        private void ClickReborn()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
        }

        private async void LoadShareButton()
        {
            _shareButtonWidget.InitButton(LoginSource.挑战塔复活, ClickReborn);
        }

        private void ClickClose()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
            Close();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_closeButton != null)
            {
                _closeButton.onClick.RemoveAllListeners();
            }
        }

        protected HlTowerShareRebornWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _contentText = BaseView.FindObject("描述", transform).GetComponent<TextMeshProUGUI>();
            _shareButtonWidget = AddWidget<ShareButtonWidget>(BaseView.FindObject("ShareButton", transform).transform);
            // The breathing target is the share button's own transform, so the tween scales the
            // whole button.
            _breathRebornButton = _shareButtonWidget.transform;
            _closeButton = BaseView.FindObject("关闭", transform).GetComponent<Button>();
        }
    }
}
