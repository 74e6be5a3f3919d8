/*
 * Acts as the mediator for the river-crossing frame, keeping a typed reference to its view; `as`
 * leaves it null for any other component type.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_RiverCrossingMediator : UI_Frm_SpriteTrainWordGroupBaseMediator
    {
        /// <summary>
        /// Hides the base NAME so this mediator registers under its own name.
        /// </summary>
        public new const string NAME = "UI_Frm_RiverCrossingMediator";
        private readonly UI_Frm_RiverCrossingView _view;
        public UI_Frm_RiverCrossingMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_RiverCrossingView;
        }

    }
}
