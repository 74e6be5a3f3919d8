/*
 * Sets up the unlocking frame's pens: after the base data setup it adds the pen data for three
 * PenType values and picks one as the current pen.
 */
namespace Hotfix.ChineseCharacter.SpriteTrain
{

public class UI_Frm_UnlockingMediator : UI_Frm_SpriteTrainWriteBaseMediator
{
    public new const string NAME = "UI_Frm_UnlockingMediator";
    
    private readonly UI_Frm_UnlockingView _view;
    public UI_Frm_UnlockingMediator(object viewComponent) : base(NAME, viewComponent)
    {
        _view = viewComponent as UI_Frm_UnlockingView;
    }
    

    public override void OnInitData()
    {
        base.OnInitData();
        
        _penList.Add(GetPenData(PenType.花));
        _penList.Add(GetPenData(PenType.草莓));
        _penList.Add(GetPenData(PenType.大饼));
        
        // The int Range excludes its maximum, so the index is 0, 1 or 2 and stays in step with
        // CurrentPen.
        _penTypeIndex = UnityEngine.Random.Range(0, _penList.Count);
        CurrentPen = _penList[_penTypeIndex];
    }
}
}
