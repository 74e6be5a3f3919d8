/*
 * Pairs the FrmXiShi0104 view with its mediator: the view builds a mediator from itself and
 * registers it, and the mediator stores the view as its typed view.
 */
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{

public class UI_Frm_XiShi0104Mediator : UI_Frm_HsGameBaseMediator
{
    public new const string NAME = "UI_Frm_XiShi0104Mediator";

    private readonly UI_Frm_XiShi0104View _view;

    /// <summary>
    /// 构造方法
    /// </summary>
    public UI_Frm_XiShi0104Mediator(object viewComponent) : base(viewComponent)
    {
        // The as cast gives null if the component is not this view type.
        _view = viewComponent as UI_Frm_XiShi0104View;
    }
}

public class UI_Frm_XiShi0104View : UI_Frm_HsGameBaseView
{
    /// <summary>
    /// The prefab path for this frame, which hides the base view's AB.
    /// </summary>
    public new const string AB = "hscharacterxishi.seg/prefab/ui_frm_xishi0104.prefab";

    protected override void InitMediator()
    {
        // Creates the mediator with this view and registers the pair through PureMVCUtil.
        UI_Frm_XiShi0104Mediator mediator = new(this);
        PureMVCUtil.InitViewMediator(this, mediator);
    }
}
}
