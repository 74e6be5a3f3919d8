/*
 * Keeps the fruit-string UI view typed, and leaves all behaviour to the word-sentence base
 * mediator.
 */
using ILRuntime.Redstone;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_FruitStringMediator : UI_Frm_SpriteTrainWordSentenceBaseMediator
    {
        public new const string NAME = "UI_Frm_FruitStringMediator";

        private readonly UI_Frm_FruitStringView _view;

        public UI_Frm_FruitStringMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_FruitStringView;
        }
    }
}
