/*
 * Reports a view activation to Aiolos analytics, using the name of the ActiveSceneType passed in
 * args[0]; missing arguments are logged and ignored.
 */
using Babybus.Evo.Product.Analytics;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter
{
    public class SendActiveSceneCmd:BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            if(args == null || args.Length < 1)
            {
                XPI.Log.Error("场景参数没有填");
                return;    
            }

            var enumType = (ActiveSceneType)args[0];
            Aiolos.ActivateView(enumType.ToString(), (string)null);
        }
    }
}
