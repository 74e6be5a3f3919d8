/*
 * Mediator for the pick-fruit UI frame; all behaviour comes from the word-group base, and it only
 * keeps the view cast to its own type.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary> 界面中介者</summary>
    public class UI_Frm_PickFruitMediator : UI_Frm_SpriteTrainWordGroupBaseMediator
    {
        public new const string NAME = "UI_Frm_PickFruitMediator";

        private readonly UI_Frm_PickFruitView _view;

        public UI_Frm_PickFruitMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_PickFruitView;
        }
    }
}
