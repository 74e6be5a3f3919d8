/*
 * Finds the assembly window's child objects by path and creates its mediator. InitFinder looks up
 * the arm bar, the scrolling item list and its content parent, the menu and the two category
 * buttons. InitMediator reads ShellButton and WheelButton, so it depends on InitFinder having set
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.VehicleWorld
{
public class UI_Wnd_DIYAssemblyVehicleView : WindowView
{
    /// <summary>
    /// Path of the window prefab asset.
    /// </summary>
    public const string AB = "vehicleworld/prefab/diyworkshop/assembly/ui_wnd_diyassemblyvehicle.prefab";

    public GameObject ToolScrollBar {
        get; private set;
    }
    public RectTransform ToolScrollBar_RectTransform {
        get; private set;
    }
    public GameObject ToolBar
    {
        get; private set;
    }
    public Animator ToolBar_Animator
    {
        get; private set;
    }
    public GameObject Items
    {
        get; private set;
    }
    public ScrollRect Items_ScrollRect
    {
        get; private set;
    }
    /// <summary>
    /// Parent under which the mediator instantiates item widgets.
    /// </summary>
    public GameObject ItemParent
    {
        get; private set;
    }
    public GameObject ItemMenu
    {
        get; private set;
    }
    public RectTransform ItemMenu_RectTransform
    {
        get; private set;
    }
    public GameObject ShellButton
    {
        get; private set;
    }
    public DIYAssemblyTypeButtonWidget ShellButton_Widget {
        get; private set;
    }
    public GameObject WheelButton
    {
        get; private set;
    }
    public DIYAssemblyTypeButtonWidget WheelButton_Widget {
        get; private set;
    }
    public GameObject IconCanvas
    {
        get; private set;
    }

    protected override void InitMediator()
    {
        var viewMediator = new UI_Wnd_DIYAssemblyVehicleMediator(this);
        // Each category button gets a type-button widget, which the mediator's InitUI reads
        // through these properties.
        ShellButton_Widget = viewMediator.AddWidget<DIYAssemblyTypeButtonWidget>(ShellButton.transform);
        WheelButton_Widget = viewMediator.AddWidget<DIYAssemblyTypeButtonWidget>(WheelButton.transform);
        PureMVCUtil.InitViewMediator(this, viewMediator);
    }

    protected override void InitFinder()
    {
        // All paths are relative to the window's own transform; the items and their content sit
        // under the arm bar object.
        ToolScrollBar = BaseView.FindObject("UI机械臂", transform);
        ToolScrollBar_RectTransform = ToolScrollBar.GetComponent<RectTransform>();
        Items = BaseView.FindObject("UI机械臂/Items", transform);
        Items_ScrollRect = Items.GetComponent<ScrollRect>();
        ItemParent = BaseView.FindObject("UI机械臂/Items/Content", transform);
        ItemMenu = BaseView.FindObject("ItemMenu", transform);
        ItemMenu_RectTransform = ItemMenu.GetComponent<RectTransform>();
        ShellButton = BaseView.FindObject("ItemMenu/TwoChoice/ShellButton", transform);
        WheelButton = BaseView.FindObject("ItemMenu/TwoChoice/WheelButton", transform);
        IconCanvas = BaseView.FindObject("IconCanvas", transform);
    }
}
}
