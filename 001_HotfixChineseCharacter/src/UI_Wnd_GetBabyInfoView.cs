// ReSharper disable InconsistentNaming

using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// View of the baby-info prompt, loaded from the prefab at AB. The mediator wires the three
    /// Buttons to its click handlers and passes their GameObjects to the TV remote manifest.
    /// </summary>
    public class UI_Wnd_GetBabyInfoView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_getbabyinfo.prefab";
        public GameObject Close { get; private set; }
        public Button Close_Button { get; private set; }
        public GameObject Continue { get; private set; }
        public Button Continue_Button { get; private set; }
        public GameObject Getting { get; private set; }
        public Button Getting_Button { get; private set; }


        protected override void InitMediator()
        {
            // No widget is attached; the mediator only needs the Buttons and GameObjects set by
            // InitFinder.
            UI_Wnd_GetBabyInfoMediator mediator = new UI_Wnd_GetBabyInfoMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Top-level node names under the root must match the prefab.
            Close = FindObject("Close", transform);
            Close_Button = Close.GetComponent<Button>();
            Continue = FindObject("Continue", transform);
            Continue_Button = Continue.GetComponent<Button>();
            Getting = FindObject("Getting", transform);
            Getting_Button = Getting.GetComponent<Button>();
        }
    }
}
