/*
 * Mediator for the SunBin0203 frame; it keeps the view cast with as, which gives null for any
 * other view type.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_SunBin0203Mediator : UI_Frm_HsGameBaseMediator
    {
        public const string NAME = "UI_Frm_SunBin0203Mediator";

        private readonly UI_Frm_SunBin0203View _view;

        public UI_Frm_SunBin0203Mediator(object viewComponent) : base(viewComponent)
        {
            _view = viewComponent as UI_Frm_SunBin0203View;
        }
    }
}
