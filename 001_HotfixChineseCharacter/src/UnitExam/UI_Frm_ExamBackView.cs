/*
 * Exposes the exam back overlay's child objects and components and creates its mediator.
 * InitFinder looks up each child by path under the view's transform and then gets one component
 * from it. A renamed or moved prefab child breaks these lookups. InitMediator builds the mediator
 * around this view and passes both to PureMVCUtil for registration.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary> UI_Frm_ExamBack 视图.</summary>
namespace Hotfix.ChineseCharacter.UnitExam
{
    public class UI_Frm_ExamBackView : WindowView
    {
        /// <summary> AssetBundle 相对路径.</summary>
        public const string AB = "unitexam.seg/prefab/ui_frm_examback.prefab";

        public GameObject Mask { get; private set; }
public Image Mask_Image { get; private set; }
public GameObject Pause { get; private set; }
public Button Pause_Button { get; private set; }
public GameObject Panel { get; private set; }
public Button Panel_Button { get; private set; }
public GameObject Yi_fu_xiao_shi_te_xiao { get; private set; }
public Animator Yi_fu_xiao_shi_te_xiao_Animator { get; private set; }
public GameObject Zhan_yi { get; private set; }
public Image Zhan_yi_Image { get; private set; }
public GameObject Continue { get; private set; }
public Button Continue_Button { get; private set; }

        protected override void InitMediator()
        {
            var viewMed = new UI_Frm_ExamBackMediator(this);
            PureMVCUtil.InitViewMediator(this,viewMed);
        }
        protected override void InitFinder()
        {
            // Mask carries the AudioSource that the mediator disables on Back.
            Mask = FindObject("Mask", this.transform);
Mask_Image = this.Mask.GetComponent<Image>();
// Found under SafeArea, whose container the mediator passes to screen adaptation.
Pause = FindObject("SafeArea/Pause", this.transform);
Pause_Button = this.Pause.GetComponent<Button>();
Panel = FindObject("Panel", this.transform);
Panel_Button = this.Panel.GetComponent<Button>();
Yi_fu_xiao_shi_te_xiao = FindObject("Panel/Flower/衣服消失特效", this.transform);
Yi_fu_xiao_shi_te_xiao_Animator = this.Yi_fu_xiao_shi_te_xiao.GetComponent<Animator>();
Zhan_yi = FindObject("Panel/Flower/战衣", this.transform);
Zhan_yi_Image = this.Zhan_yi.GetComponent<Image>();
// The prefab child is named "Continue0", while the property is Continue.
Continue = FindObject("Continue0", this.transform);
Continue_Button = this.Continue.GetComponent<Button>();

        }
    }
}
