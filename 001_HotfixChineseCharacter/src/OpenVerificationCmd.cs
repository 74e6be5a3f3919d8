/*
 * Puts an action behind a verification window. When the native protocol allows skipping
 * verification, args[0] is taken as a command name and sent directly with the remaining arguments.
 * Otherwise a waiting overlay wraps showing the verification window, which receives the original
 * args.
 */
using System;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter
{
    public class OpenVerificationCmd : BaseCommand
    {
        public override async void OnExecute(string name, object[] args)
        {
            var native = AppCore.Facade.GetProxy<NativeProtocolProxy>();
            if (native.IsAvoidVerify())
            {
                var cmd = (string)args[0];
                if (!String.IsNullOrEmpty(cmd))
                {
                    if (args.Length > 1)
                    {
                        // Example: args {cmd, a, b} sends cmd with {a, b}; a null or empty name
                        // sends nothing.
                        var param = new object[args.Length -1];
                        for (var i = 1; i < args.Length; i++)
                        {
                            param[i - 1] = args[i];
                        }
                        SendNotification(cmd, param);
                    }
                    else
                    {
                        SendNotification(cmd);
                    }
                }

                return;
            }
            
            SendNotification(AppCmd.OPEN_WAITING_UI);
            SendNotification(AppCmd.SHOW_VERIFICATION);
            await AppCore.UI.ShowAsync(UIs.WndVerification, args);
            await UniTask.DelayFrame(1);
            SendNotification(AppCmd.CLOSE_WAITING_UI);
        }
    }
}
