/*
 * Chooses a tip from the SimpleTipType in args[0]: 来自家长 opens the parent tip window, and any other
 * type opens the simple tip window with all arguments.
 */
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public class ShowSimpleTipCmd : BaseCommand
    {
        private float _lastShowUseNetFlowTip = 0;
        
        public override void OnExecute(string name, object[] args)
        {
            var tipType = (SimpleTipType)args[0];
            if (tipType == SimpleTipType.使用流量提示)
            {
                // The 使用流量提示 tip shows at most once per 60 seconds of real time; because the stamp
                // starts at 0, it is also dropped during the first 60 seconds after startup.
                if (Time.realtimeSinceStartup - _lastShowUseNetFlowTip < 60)
                {
                    return;
                }

                _lastShowUseNetFlowTip = Time.realtimeSinceStartup;
            }

            if (tipType == SimpleTipType.来自家长)
            {
                AppCore.UI.Show(UIs.WndParentTip);
                return;
            }
            AppCore.UI.ShowAsync(UIs.WndSimpleTip, args);
        }
    }
}
