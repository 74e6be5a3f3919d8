using PureMVC.Interfaces;
using XPI;
using UnityEngine;

using UnityEngine.UI;


namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// Window view for the toy tray prefab. It creates and registers its own mediator, then finds
    /// the tray object and caches its Image and RectTransform. The mediator reads
    /// ToysUI_RectTransform for every move and slot change.
    /// </summary>
    public class UI_Wnd_AssamblyToyView : WindowView
    {
        public const string AB = "writestep_assamblytoy.seg/prefab/ui_wnd_assamblytoy.prefab";
 

        public GameObject ToysUI { get; private set; }
        public Image ToysUI_Image { get; private set; }
        public RectTransform ToysUI_RectTransform { get; private set; }

 

        protected override void InitMediator()
        {
            UI_Wnd_AssamblyToyMediator med = new UI_Wnd_AssamblyToyMediator(this);
            PureMVCUtil.InitViewMediator(this, med);
        }

        protected override void InitFinder()
        {
            // The tray is found by this fixed path under the window.
            ToysUI = FindObject("SafeArea/大底板", transform);
            ToysUI_Image = ToysUI.GetComponent<Image>();
            ToysUI_RectTransform = ToysUI.GetComponent<RectTransform>();
        }


    }
}
