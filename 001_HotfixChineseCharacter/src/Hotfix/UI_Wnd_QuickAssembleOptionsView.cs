/*
 * Builds the options array from every direct child of the window root, in child order. An option's
 * index is therefore its sibling index at InitFinder time. InitMediator binds the mediator that
 * animates them.
 */
using UnityEngine;

namespace Hotfix
{
    public class UI_Wnd_QuickAssembleOptionsView : WindowView
    {
        // AB 包名
        public const string AB = "vehicleworld/prefab/diyworkshop/ui/ui_wnd_quickassembleoptions.prefab";

        public Transform[] options;

        protected override void InitMediator()
        {
            UI_Wnd_QuickAssembleOptionsMediator uiLightMediator = new UI_Wnd_QuickAssembleOptionsMediator(this);
            PureMVCUtil.InitViewMediator(this, uiLightMediator);
        }

        protected override void InitFinder()
        {
            options = new Transform[transform.childCount];
            for (int i = 0; i < options.Length; i++)
            {
                options[i] = transform.GetChild(i);
            }
        }
    }
}
