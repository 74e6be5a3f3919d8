/*
 * Window view for the answer panel. InitMediator binds a new UI_Wnd_AnswerPanelMediator to this
 * view through PureMVCUtil. InitFinder finds the question anchor under Panel, and beneath it the
 * options object and one child per question type.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.UnitTesting {
public class UI_Wnd_AnswerPanelView : WindowView {
    /// <summary>
    /// Asset path of this window's prefab.
    /// </summary>
    public const string AB = "unittestingcommon.seg/prefab/ui_wnd_answerpanel.prefab";

    public GameObject Ti_mu_sheng_cheng_dian { get; private set; }

    public GameObject Xuan_xiang { get; private set; }

    public GameObject Ting_yin_bian_zi_ti_mu { get; private set; }

    public Image Ting_yin_bian_zi_ti_mu_Image { get; private set; }

    public GameObject Ting_yin_zu_ci_ti_mu { get; private set; }

    public GameObject Xing_yi_pi_pei_ti_mu { get; private set; }

    public Image Xing_yi_pi_pei_ti_mu_Image { get; private set; }

    public GameObject Ting_yin_bian_zi_pan_duan_ti_mu { get; private set; }

    public GameObject Ting_yin_tian_ci_ti_mu { get; private set; }

    public GameObject Xuan_zi_tian_ju_ti_mu { get; private set; }

    public GameObject Kan_tu_tian_ci_ti_mu { get; private set; }

    /// <summary>
    /// Each view instance gets its own mediator, which receives this view in its constructor.
    /// </summary>
    protected override void InitMediator() {
        UI_Wnd_AnswerPanelMediator mediator = new UI_Wnd_AnswerPanelMediator(this);
        PureMVCUtil.InitViewMediator(this, mediator);
    }

    /// <summary>
    /// Paths are relative to this view's transform, so renaming a child in the prefab means
    /// changing the matching string here.
    /// </summary>
    protected override void InitFinder() {
        Ti_mu_sheng_cheng_dian = BaseView.FindObject("Panel/题目生成点", transform);
        Xuan_xiang = BaseView.FindObject("Panel/题目生成点/选项", transform);
        Ting_yin_bian_zi_ti_mu = BaseView.FindObject("Panel/题目生成点/听音辫字题目", transform);
        // Each Image lookup uses the object found on the line before, so it must stay after that
        // FindObject.
        Ting_yin_bian_zi_ti_mu_Image = Ting_yin_bian_zi_ti_mu.GetComponent<Image>();
        Ting_yin_zu_ci_ti_mu = BaseView.FindObject("Panel/题目生成点/听音组词题目", transform);
        Xing_yi_pi_pei_ti_mu = BaseView.FindObject("Panel/题目生成点/形义匹配题目", transform);
        Xing_yi_pi_pei_ti_mu_Image = Xing_yi_pi_pei_ti_mu.GetComponent<Image>();
        Ting_yin_bian_zi_pan_duan_ti_mu = BaseView.FindObject("Panel/题目生成点/听音辨字判断题目", transform);
        Ting_yin_tian_ci_ti_mu = BaseView.FindObject("Panel/题目生成点/听音填词题目", transform);
        Xuan_zi_tian_ju_ti_mu = BaseView.FindObject("Panel/题目生成点/选字填句题目", transform);
        Kan_tu_tian_ci_ti_mu = BaseView.FindObject("Panel/题目生成点/看图填词题目", transform);
    }
}
}
