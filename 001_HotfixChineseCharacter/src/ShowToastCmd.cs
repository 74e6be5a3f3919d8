/*
 * Sends the first argument's text to the native toast through a NativeProtocolProxy that is cached
 * after first use; null, empty or missing arguments do nothing.
 */
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter
{
    public class ShowToastCmd : BaseCommand
    {
        private NativeProtocolProxy _protocolProxy;
        
        public override void OnExecute(string name, object[] args)
        {
            try
            {
                if (args == null || args.Length == 0)
                {
                    return;  // 参数为空直接退出
                }

                string message = args[0]?.ToString();
                if (string.IsNullOrEmpty(message))
                {
                    return;  // 消息为空直接退出
                }

                // If the lookup returns null, nothing is shown and the lookup runs again on the
                // next call.
                if (_protocolProxy == null)
                {
                    _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
                }

                _protocolProxy?.ShowToast(message, false, false);
            }
            catch (System.Exception e)
            {
                // Any exception is logged by its message only and is not rethrown.
                XPI.Log.Error(e.Message);
            } 
        }
    }
}
