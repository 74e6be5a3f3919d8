/*
 * View for the window prefab loaded from AB. It creates its mediator and looks up the three bubble
 * objects under Root that the mediator wraps into widgets.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    public class UI_Wnd_0x7247View : WindowView
    {
        // Generate Date:2023/11/4
        public new const string AB = "z_0x7247.seg/prefab/ui_wnd_0x7247.prefab";

        public GameObject ThinkBox { get; private set; }

        public GameObject ThinkBox1 { get; private set; }

        public GameObject ThinkBox2 { get; private set; }


        protected override void InitMediator()
        {
            UI_Wnd_0x7247Mediator mediator = new UI_Wnd_0x7247Mediator(this);
            this.InitViewMediator(mediator);
        }

        protected override void InitFinder()
        {
            // The lookup paths are exact child names under Root, so renaming these objects in the
            // prefab breaks the lookup.
            ThinkBox = BaseView.FindObject("Root/浮想框", transform);
            ThinkBox1 = BaseView.FindObject("Root/浮想框 (1)", transform);
            ThinkBox2 = BaseView.FindObject("Root/浮想框 (2)", transform);
        }
    }
}
