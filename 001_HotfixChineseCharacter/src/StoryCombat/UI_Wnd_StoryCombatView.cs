/*
 * Window view for the story-combat prefab at AB. InitFinder looks up seven child objects by path
 * under this transform, together with the Image on each, and InitMediator attaches
 * UI_Wnd_StoryCombatMediator, which uses SpriteName to show and scale the sprite name.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{

// 本代码由XPInit生成, 请不要修改

using UnityEngine;
using UnityEngine.UI;

public class UI_Wnd_StoryCombatView : WindowView
{
    public const string AB = "storycombatbase.seg/prefab/ui_wnd_storycombat.prefab";

    public GameObject LeftTop{ get; private set; }
    public Image LeftTop_Image{ get; private set; }
    public GameObject RightTop{ get; private set; }
    public Image RightTop_Image{ get; private set; }
    public GameObject LeftDown{ get; private set; }
    public Image LeftDown_Image{ get; private set; }
    public GameObject RightDown{ get; private set; }
    public Image RightDown_Image{ get; private set; }
    public GameObject TopCenter{ get; private set; }
    public Image TopCenter_Image{ get; private set; }
    public GameObject Center{ get; private set; }
    public Image Center_Image{ get; private set; }
    public GameObject SpriteName{ get; private set; }
    public Image SpriteName_Image{ get; private set; }

    protected override void InitMediator()
    {
        var mediator = new UI_Wnd_StoryCombatMediator(this);
        PureMVCUtil.InitViewMediator(this, mediator);
    }

    protected override void InitFinder()
    {
        // Paths are relative to this transform: RightDown sits under SafeArea and SpriteName under
        // _Center.
        LeftTop = BaseView.FindObject("_LeftTop", transform);
        // GetComponent returns null when the child has no Image, so each *_Image property can be
        // null.
        LeftTop_Image = LeftTop.GetComponent<Image>();
        RightTop = BaseView.FindObject("_RightTop", transform);
        RightTop_Image = RightTop.GetComponent<Image>();
        LeftDown = BaseView.FindObject("_LeftDown", transform);
        LeftDown_Image = LeftDown.GetComponent<Image>();
        RightDown = BaseView.FindObject("SafeArea/_RightDown", transform);
        RightDown_Image = RightDown.GetComponent<Image>();
        TopCenter = BaseView.FindObject("_TopCenter", transform);
        TopCenter_Image = TopCenter.GetComponent<Image>();
        Center = BaseView.FindObject("_Center", transform);
        Center_Image = Center.GetComponent<Image>();
        SpriteName = BaseView.FindObject("_Center/SpriteName", transform);
        SpriteName_Image = SpriteName.GetComponent<Image>();
    }


}

}
