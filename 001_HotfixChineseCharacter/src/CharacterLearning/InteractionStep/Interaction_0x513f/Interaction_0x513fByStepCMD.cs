using AppCore.Cmd;
using AppCore.MDO;
using AppCore.UIComponent;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
}
