/*
 * Widget that holds a camera found by name under a parent the caller supplies.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    public class Da_Big_Interaction : BaseWidgetWithSObject
    {
        public UnityEngine.Camera UICamera { get; private set; }
    
        protected Da_Big_Interaction(UnityEngine.Transform transform) : base(transform) { }
    
        public void FindOutside(UnityEngine.Transform outParent)
        {
            // Looks up a child named "UICamera" under outParent and takes its Camera component;
            // UICamera stays null until this is called.
            UICamera = BaseView.FindObject("UICamera",outParent).GetComponent<UnityEngine.Camera>();
        }
    }
}
