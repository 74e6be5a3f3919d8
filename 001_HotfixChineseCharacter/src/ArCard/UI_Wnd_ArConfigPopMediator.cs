/*
 * Mediates a popup that shows an image loaded from a server. On show it sends the open-pop
 * notification. It then either closes at once when the view has no data, or loads a texture from
 * the URL in data[0]. Board is revealed only after that texture arrives. Closing always goes
 * through OnClickClose, which closes the window, sends the close-pop notification and drops the
 * Escape handler when the back button is enabled. It listens to no notifications.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArConfigPopMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ArConfigPopMediator";

        private readonly UI_Wnd_ArConfigPopView _view;

        private ResourceUtilityProxy _resourceUtilityProxy;

        public UI_Wnd_ArConfigPopMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ArConfigPopView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");

            // Board stays hidden until a texture has loaded, so an empty frame is never shown.
            _view.Board.SetActive(false);
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
            _view.Close_Button.onClick.AddListener(OnClickClose);
        }

        protected override void OnRemoved()
        {
            _view.Close_Button.onClick.RemoveAllListeners();

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();

            SendNotification("arcardcmds_open_active_pop");
            // With no data the popup closes right away; the open notification has already gone
            // out, so it is still paired with a close notification.
            if (_view.data == null || _view.data.Length == 0)
            {
                OnClickClose();
            }
            else
            {
                // An active Board means a texture is already in place, so it is not loaded again.
                if (!_view.Board.activeSelf)
                {
                    LoadServerTexture(_view.data[0].ToString());
                }
            }

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        private async void LoadServerTexture(string url)
        {
            // The first tuple value is true when the load was cancelled. The method returns then,
            // after the mediator is destroyed, or on a null texture.
            var (success, res) = await _resourceUtilityProxy.LoadServerTexture(url, Token).SuppressCancellationThrow();

            if (Destroyed || success || res == null)
            {
                return;
            }

            _view.Board_RawImage.texture = res;
            _view.Board_RawImage.SetNativeSize();
            _view.Board.SetActive(true);
        }

        private void OnClickClose()
        {
            AppCore.UI.Close(UIs.WndArConfigPop);

            SendNotification("arcardcmds_close_active_pop");

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private bool OnPressEscape()
        {
            OnClickClose();
            return true;
        }
    }
}
