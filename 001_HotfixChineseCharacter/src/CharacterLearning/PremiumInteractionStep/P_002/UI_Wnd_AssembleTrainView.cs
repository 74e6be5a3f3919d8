/*
 * Window view for the train-assembly game: it declares its prefab path in AB, finds its Carriage,
 * Wheel and finish-effect children by name, and creates the mediator that drives them.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{

using UnityEngine;

public class UI_Wnd_AssembleTrainView : WindowView {
	public const string AB = "p_002.seg/prefab/ui/ui_wnd_assembletrain.prefab";
	public GameObject Carriage { get; private set; }
	public GameObject Wheel { get; private set; }
	public GameObject FinishEffect { get; private set; }

	protected override void InitMediator() {
		var mediator = new UI_Wnd_AssembleTrainMediator(this);
		this.InitViewMediator(mediator);
	}

	protected override void InitFinder() {
		Carriage = FindObject("Carriage", transform);
		Wheel = FindObject("Wheel", transform);
		FinishEffect = FindObject("通用星星结算特效", transform);
	}
}
}
