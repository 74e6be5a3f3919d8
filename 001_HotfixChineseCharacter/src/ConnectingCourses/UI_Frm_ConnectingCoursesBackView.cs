/*
 * Binds the pause-or-back overlay prefab's nodes to properties and pairs the view with its
 * mediator. InitFinder looks up each node by path under the view's transform and reads its Image,
 * Button or Animator. InitMediator creates the mediator and registers it through PureMVCUtil.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.ConnectingCourses{
public class UI_Frm_ConnectingCoursesBackView: WindowView
{
    /// <summary>
    /// Asset path of the overlay prefab.
    /// </summary>
    public const string AB = "connectingcourses.seg/prefab/ui_frm_connectingcoursesback.prefab";
    public GameObject Mask { get; private set; }
    public Image Mask_Image { get; private set; }
    public GameObject Pause { get; private set; }
    public Button Pause_Button { get; private set; }
    public GameObject Panel { get; private set; }
    public Button Panel_Button { get; private set; }
    public GameObject Card { get; private set; }
    public GameObject CardAnimation { get; private set; }
    public Animator CardAnimation_Animator { get; private set; }
    public GameObject Flower { get; private set; }
    public GameObject Continue { get; private set; }
    public Button Continue_Button { get; private set; }

        
    protected override void InitMediator()
    {
        UI_Frm_ConnectingCoursesBackMediator mediator = new UI_Frm_ConnectingCoursesBackMediator(this);
        PureMVCUtil.InitViewMediator(this, mediator);
    }

    protected override void InitFinder()
    {
        Mask = FindObject("Mask", transform);
        Mask_Image = Mask.GetComponent<Image>();
        // SafeArea's container is what the mediator passes to screen adaptation in OnShowed.
        Pause = FindObject("SafeArea/Pause", transform);
        // Each lookup assumes the node carries that component.
        Pause_Button = Pause.GetComponent<Button>();
        Panel = FindObject("Panel", transform);
        Panel_Button = Panel.GetComponent<Button>();
        Card = FindObject("Panel/Card", transform);
        CardAnimation = FindObject("Panel/Card/魔力字卡碎片", transform);
        CardAnimation_Animator = CardAnimation.GetComponent<Animator>();
        Flower = FindObject("Panel/Flower", transform);
        Continue = FindObject("Continue0", transform);
        Continue_Button = Continue.GetComponent<Button>();
    }
}
}
