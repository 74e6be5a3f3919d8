/*
 * Window view whose prefab path is AB; InitFinder finds five named children and InitMediator
 * attaches a UI_Wnd_PopThinkMediator that reads them.
 */
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83 {
    public class UI_Wnd_PopThinkView : WindowView {
        public const string AB = "z_0x5b83.seg/prefab/ui_wnd_popthink.prefab";

        public GameObject Tuzi { get; private set; }

        public GameObject Baiyang { get; private set; }

        public GameObject Mao { get; private set; }

        public GameObject Lantu { get; private set; }

        public GameObject Gou { get; private set; }

        protected override void InitMediator() {
            UI_Wnd_PopThinkMediator mediator = new UI_Wnd_PopThinkMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        protected override void InitFinder() {
            // These names must match the prefab's children; the mediator maps the five, in this
            // order, to indices 0 to 4.
            Tuzi = FindObject("tuzi", transform);
            Baiyang = FindObject("baiyang", transform);
            Mao = FindObject("mao", transform);
            Lantu = FindObject("lantu", transform);
            Gou = FindObject("gou", transform);
        }
    }
}
