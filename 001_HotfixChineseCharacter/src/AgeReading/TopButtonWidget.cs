/*
 * Drives a top promotional button. On initialization it gets GameProxy and hooks the click. It
 * then loads a VIP sprite for VIP users without blocking, shows itself and opens the FrmMask UI. A
 * click plays a short scale pulse while a mask notification is active. Afterwards it sends non-VIP
 * users to the member center and VIP users to an app store page. Disposal closes FrmMask and
 * removes the click listener.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class TopButtonWidget : BaseWidget
    {
        private GameProxy _gameProxy;
        private Button _gotoButton;

        protected override void Initialize()
        {
            base.Initialize();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // _gotoButton is assigned only in InitFinder, so that must have run before this line.
            _gotoButton.onClick.AddListener(ClickGotoMarket);
            // Not awaited, so Initialize returns before the sprite load finishes.
            Init();
        }

        private async void Init()
        {
            if (_gameProxy.IsVip())
            {
                var res = await AppCore.Res.LoadAsync<UnityEngine.Sprite>(
                    "agereading.seg/ui/detailpanel/vip拼音宣传图.png", Token);
                // The widget may be disposed while the load is pending; returning avoids touching
                // its image afterwards.
                if (IsDisposed)
                {
                    return;
                }

                gameObject.GetComponent<Image>().sprite = res.Result;
            }

            gameObject.SetActive(true);
            // SuppressCancellationThrow turns a cancelled show into a result instead of an
            // exception.
            await AppCore.UI.ShowAsync(UIs.FrmMask).SuppressCancellationThrow();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.FrmMask);
            _gotoButton.onClick.RemoveAllListeners();
        }

        private void ClickGotoMarket()
        {
            // Disabled until both tweens finish (0.3 s in total) so repeated clicks cannot stack
            // pulses or navigations.
            _gotoButton.interactable = false;
            AppCore.Facade.SendNotification("appcmd_open_mask_ui");
            // Scales up to 1.05 over 0.15 s, then back to 1 over 0.15 s; SetLink ties each tween
            // to gameObject's lifetime.
            transform.DOScale(Vector3.one * 1.05f, 0.15f).OnComplete(() =>
            {
                transform.DOScale(Vector3.one, 0.15f).OnComplete(() =>
                {
                    AppCore.Facade.SendNotification("appcmd_close_mask_ui");
                    _gotoButton.interactable = true;
                    // VIP status is checked when the animation ends, not at click time.
                    if (!_gameProxy.IsVip())
                    {
                        _gameProxy.ToMemberCenter(MemberSource.课外拓展.ToString(), "VIP中心", null, -1, "");
                        return;
                    }

                    AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy")
                        .OpenMarket("com.lormevo.talmenix.voicerecognition", "APP_STORE_ID");
                }).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            _gotoButton = transform.GetComponent<Button>();
        }


        public TopButtonWidget(UnityEngine.Transform trans) : base(trans)
        {
        }

        protected TopButtonWidget(UnityEngine.Transform trans, object parent) : base(trans, parent)
        {
        }
    }
}
