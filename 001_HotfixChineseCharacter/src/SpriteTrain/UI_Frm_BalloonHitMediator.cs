/*
 * Balloon-hit writing UI mediator that adds the default pen after the base data setup and makes
 * the pen at index 0 current.
 */
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_BalloonHitMediator : UI_Frm_SpriteTrainWriteBaseMediator
    {
        public new const string NAME = "UI_Frm_BalloonHitMediator";

        private readonly UI_Frm_BalloonHitView _view;

        public UI_Frm_BalloonHitMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_BalloonHitView;
        }

        public override void OnInitData()
        {
            base.OnInitData();

            // Index 0 selects this default pen only if the base setup left _penList empty.
            _penList.Add(GetPenData(PenType.默认));
            _penTypeIndex = 0;

            CurrentPen = _penList[_penTypeIndex];
        }
    }
}
