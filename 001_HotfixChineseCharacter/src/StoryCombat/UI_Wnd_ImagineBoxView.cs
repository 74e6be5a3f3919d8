/*
 * Window view for the imagine-box prefab at AB. InitMediator connects a new
 * UI_Wnd_ImagineBoxMediator through PureMVCUtil, and InitFinder looks nothing up.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{

// 本代码由XPInit生成, 请不要修改

using UnityEngine;
using UnityEngine.UI;

public class UI_Wnd_ImagineBoxView : WindowView
{
    public const string AB = "storycombatbase.seg/prefab/ui_wnd_imaginebox.prefab";



    protected override void InitMediator()
    {
        var mediator = new UI_Wnd_ImagineBoxMediator(this);
        PureMVCUtil.InitViewMediator(this, mediator);
    }

    protected override void InitFinder()
    {
    }


}

}
