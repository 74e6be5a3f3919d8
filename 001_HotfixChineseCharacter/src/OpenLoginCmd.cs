/*
 * Starts the native login flow behind a waiting overlay. ReleaseShowLogin closes the overlay and
 * stops when GameProxy is missing or the state is not the not-logged-in value, or when the network
 * is disconnected, which also shows a no-network tip. Otherwise it stops voice audio, sets
 * isShowLogin and calls the native ShowLogin with args[0] as its source string. Proxies are cached
 * in fields on first use.
 */
using Babybus.Evo.ScriptEngine;
using Hotfix.ChineseCharacter.Main;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenLoginCmd : BaseCommand
    {
        private NativeProtocolProxy _protocol;
        private NetworkStatusProxy _networkStatusProxy;
        private GameProxy _gameProxy;

        public override void OnExecute(string name, object[] args)
        {
            AppCore.Facade.SendNotification(AppCmd.OPEN_WAITING_UI, "", true);
            ReleaseShowLogin(args);
        }

        private void ReleaseShowLogin(object[] args)
        {
            if (_gameProxy == null)
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            
            // When already logged in the overlay opened above is closed before returning.
            if (_gameProxy == null || _gameProxy.loginState != LoginState.未登陆)
            {
                SendNotification(AppCmd.CLOSE_WAITING_UI);
                return;
            }

            if (_networkStatusProxy == null)
                _networkStatusProxy = AppCore.Facade.GetProxy<NetworkStatusProxy>();
            // A null network proxy counts as connected, so login continues.
            if (_networkStatusProxy != null && _networkStatusProxy.CurrentStatus == NetworkStatusProxy.NetworkStatus.Disconnected)
            {
                SendNotification(AppCmd.SHOW_SIMPLE_TIP, SimpleTipType.无网络提示);
                SendNotification(AppCmd.CLOSE_WAITING_UI);
                return;
            }
            
            if (_protocol == null)
                _protocol = AppCore.Facade.GetProxy<NativeProtocolProxy>();

            // The source is passed as a string; on iOS one particular source value also plays a
            // voice prompt after ShowLogin.
            var sourceString = args[0].ToString();

            Audio.Voice.StopAll(false, true);
            
            _gameProxy.isShowLogin = true;
            // On this path the overlay opened in OnExecute stays open.
            _protocol.ShowLogin(sourceString);
            if(Sys.Info.IsIOSPlatform && sourceString == "大地图头像")
                Audio.Voice.PlayAsync("_com/audio/voice/vhzty00001.ogg", AppCore.Token, false);
        }
    }
}
