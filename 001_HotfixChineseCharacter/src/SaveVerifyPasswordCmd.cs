/*
 * Checks a four-digit parent verification password, stores its cipher form in the baby info proxy
 * and through the native protocol proxy, then sends a save-config request to the server and shows
 * a toast once the server reports success.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Babybus.Uno;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter
{
    public class SaveVerifyPasswordCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            //4位数字密码
            string password = (string)args[0];
            // Both the length check and the digits-only pattern must pass, so "12a4" or "12345" is
            // logged and rejected before anything is stored.
            if (password.Length != 4 || !Regex.IsMatch(password, "^\\d+$"))
            {
                XPI.Log.Error("验证密码修改失败, 密码不合法");
                return;
            }
            var storage = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            // A missing proxy or a BabyId of 0 stops here with a failure toast, because the
            // request below is keyed by BabyID.
            if (storage == null || storage.BabyId == 0)
            {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "验证密码修改失败");
                return;
            }
            var cipherPassword = ChineseCharacterUtility.GetCipherPassword(password);
            storage.VerifyPassword = cipherPassword;
            AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").SaveVerifyPassword(cipherPassword);
            // The server payload nests the entered password under ParentVerifyConfig, next to the
            // BabyID.
            Dictionary<string, object> verifyConfig = new Dictionary<string, object> { { "VerifyPassword", password } };
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"ParentVerifyConfig", verifyConfig},
                {"BabyID", storage.BabyId}
            };
            var request = new SaveBabyConfigRequest()
            {
                body = data
            };
            AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy")
                .SendGameMessage(request, SaveConfigSuccess);
        }

        private void SaveConfigSuccess(BBJsonObject jsonObject)
        {
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "验证密码修改成功");
        }
    }
}
