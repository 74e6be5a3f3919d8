/*
 * Holds the skip-warning window's widget references. InitFinder resolves the background, Yes and
 * No buttons, title image, flower animator and panel by path under the window. InitMediator
 * creates the skip-warning mediator and binds it to this view.
 */
using TMPro;

using App.Main;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_SkipWarningView : WindowView
    {
        // Prefab路径
        public new const string AB = "_com/prefab/ui_wnd_skipwarning.prefab";

        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public GameObject Yes { get; private set; }
        public Button Yes_Button { get; private set; }
        public GameObject No { get; private set; }
        public Button No_Button { get; private set; }
        public Image TitleImage { get; private set; }
        public Animator FlowerAnim { get; private set; }
        public Transform Panel { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_SkipWarningMediator mediator = new UI_Wnd_SkipWarningMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg = BaseView.FindObject("_Bg",transform);
            Bg_Image = Bg.GetComponent<Image>();
            // Both buttons sit under _Bg/panel, so hiding _Bg hides them together with the panel.
            Yes = BaseView.FindObject("_Bg/panel/Yes", transform);
            Yes_Button = Yes.GetComponent<Button>();
            No = BaseView.FindObject("_Bg/panel/No", transform);
            No_Button = No.GetComponent<Button>();
            // The title image is found by its name alone, while the other widgets are found by
            // full path under _Bg.
            TitleImage = BaseView.FindObject("TitleImage", transform).GetComponent<Image>();
            // The animator lives on a named child of the panel; the mediator turns it off and on
            // to restart it.
            FlowerAnim = BaseView.FindObject("_Bg/panel/汉字@跳过弹窗_新字教学_小红花裂开_NOani_0", transform).GetComponent<Animator>();
            Panel = BaseView.FindObject("_Bg/panel",transform).transform;
        }
    }
}
