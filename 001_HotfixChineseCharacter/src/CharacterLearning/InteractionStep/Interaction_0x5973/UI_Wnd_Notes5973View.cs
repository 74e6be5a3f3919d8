/*
 * View for the notes window: a prefab path, a mediator made in InitMediator, and lookups for the
 * note image and the position container.
 */
using UnityEngine;

//女音符唱歌
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
public partial class UI_Wnd_Notes5973View : WindowView
{
    public const string AB = "z_0x5973.seg/prefab/ui_wnd_notes5973.prefab";
    
	//音符
	public GameObject Note
	{
	    get;
	    private set;
	}
	public UnityEngine.UI.Image Note_Image
	{
	    get;
	    private set;
	}
	//女音符点
	public GameObject Positions
	{
	    get;
	    private set;
	}

    protected override void InitMediator()
    {
        var mediator = new UI_Wnd_Notes5973Mediator(this);
        // The mediator is created with this view and registered through the helper, so the
        // notifications it handles are tied to this window.
        PureMVCUtil.InitViewMediator(this, mediator);
    }

    protected override void InitFinder()
    {
        Note=BaseView.FindObject("音符",transform);
		Note_Image=Note.GetComponent<UnityEngine.UI.Image>();
		// Positions is looked up under this window's transform, separately from the note.
		Positions=BaseView.FindObject("女音符点",transform);
    }
}
}
