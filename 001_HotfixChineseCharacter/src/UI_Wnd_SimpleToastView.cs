/*
 * Holds the toast window's widget references: InitFinder looks up the background and text children
 * by name and caches their components. InitMediator creates the toast mediator and binds it to
 * this view.
 */
using TMPro;

using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_SimpleToastView : WindowView
    {
        // Prefab路径
        public new const string AB = "_com/prefab/ui_wnd_simpletoast.prefab";

        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public RectTransform Bg_RectTransform { get; private set; }
        public GameObject Info { get; private set; }
        public TextMeshProUGUI Info_TextMeshProUGUI { get; private set; }
        protected override void InitMediator()
        {
            UI_Wnd_SimpleToastMediator mediator = new UI_Wnd_SimpleToastMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // The background and text objects are found by child name; their components are cached
            // for the mediator's fades and resizing.
            Bg = BaseView.FindObject("底板", transform);
            Bg_Image = Bg.GetComponent<Image>();
            Bg_RectTransform = Bg.GetComponent<RectTransform>();
            Info = BaseView.FindObject("Info",transform);
            Info_TextMeshProUGUI = Info.GetComponent<TextMeshProUGUI>();
        }
    }
}
