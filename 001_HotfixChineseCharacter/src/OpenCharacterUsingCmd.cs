/*
 * Enters the character-usage activity for the lesson in args[0] through GameProxy; success needs
 * no action here, while failure shows a toast, logs an error and opens the map.
 */
using Babybus.Evo.ScriptEngine;
using Hotfix.ChineseCharacter.Main;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenCharacterUsingCmd : BaseCommand
    {
        private int _lesson;
        
        public override void OnExecute(string name, object[] args)
        {
            // args[0] must be a boxed int, or this cast throws.
            _lesson = (int)args[0];
            
            AppCore.Facade.GetProxy<GameProxy>().EnterCharacterUsing(_lesson, LoadSuccess, LoadFail);
        }

        private void LoadSuccess()
        {
        }
        
        private void LoadFail()
        {
            SendNotification(AppCmd.SHOW_TOAST, "资源异常，请重新下载后进入");
            Log.Error("--=词句应用加载失败, 直接跳转地图---");
            SendNotification(AppCmd.OPEN_MAP);
        }
    }
}
