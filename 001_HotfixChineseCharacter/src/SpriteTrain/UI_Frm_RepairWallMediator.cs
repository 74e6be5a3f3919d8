/*
 * Mediator for the wall-repair UI frame; its behaviour comes from the shared word-sentence base,
 * and it keeps only its typed view.
 */
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_RepairWallMediator : UI_Frm_SpriteTrainWordSentenceBaseMediator
    {
        /// <summary>
        /// new hides the base NAME, so this mediator registers under its own name.
        /// </summary>
        public new const string NAME = nameof(UI_Frm_RepairWallMediator);
        private readonly UI_Frm_RepairWallView _view;
        // ReSharper disable once NotNullMemberIsNotInitialized
        public UI_Frm_RepairWallMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_RepairWallView;
        }
    }
}
