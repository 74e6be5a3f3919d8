/*
 * Mediator for the jump-cloud UI frame; all behaviour comes from the word-group base mediator, and
 * it only keeps a typed reference to its view.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_JumpCloudMediator : UI_Frm_SpriteTrainWordGroupBaseMediator
    {
        public new const string NAME = "UI_Frm_JumpCloudMediator";
        private readonly UI_Frm_JumpCloudView _view;

        public UI_Frm_JumpCloudMediator(object viewComponent):base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_JumpCloudView;
        }
    }
}
