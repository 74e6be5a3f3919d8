/*
 * Window view for the end show, loaded from the AB prefab path. InitMediator binds a new
 * UI_Wnd_EndShowMediator to the view. InitFinder looks up the Dragon and Stars children that the
 * mediator parents the dragon and stars into.
 */
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.AppCore;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x591a
{
	public class UI_Wnd_EndShowView : WindowView 
	{
	    public const string AB = "z_0x591a.seg/prefab/ui_wnd_endshow.prefab";

        public GameObject Dragon { get; private set; }
        public GameObject Stars { get; private set; }

        protected override void InitMediator()
        {
	        UI_Wnd_EndShowMediator mediator = new UI_Wnd_EndShowMediator(this);
	        PureMVCUtil.InitViewMediator(this, mediator);
        }
	    protected override void InitFinder()
        {
            Dragon = BaseView.FindObject("Dragon", transform);
            Stars = BaseView.FindObject("Stars", transform);
        }
    }
}
