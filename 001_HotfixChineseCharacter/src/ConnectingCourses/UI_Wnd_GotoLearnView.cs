/*
 * Binds the go-to-learn window's prefab to code. InitFinder finds its close and go-to-learn
 * buttons by name, and InitMediator attaches the mediator that reacts to them.
 */
namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_GotoLearnView : WindowView
    {
	    public const string AB = "connectingcourses.seg/prefab/ui_wnd_gotolearn.prefab";
        
        /// <summary>
        /// CloseButton
        /// </summary>
        public UnityEngine.GameObject CloseButton { get; private set; }
        public UnityEngine.UI.Button CloseButton_Button { get; private set; }
        
        /// <summary>
        /// GoToLearn
        /// </summary>
        public UnityEngine.GameObject GoToLearn { get; private set; }
        public UnityEngine.UI.Button GoToLearn_Button { get; private set; }
        
        /// <summary>
        /// The mediator reads both button properties when it is registered, so InitFinder must have
        /// set them by then.
        /// </summary>
        protected override void InitMediator() 
        {
            var uiWndgotolearnMediator = new UI_Wnd_GotoLearnMediator(this);
            PureMVCUtil.InitViewMediator(this, uiWndgotolearnMediator);
        }
        
        protected override void InitFinder() 
        {
            CloseButton = BaseView.FindObject("CloseButton", transform);
            CloseButton_Button = CloseButton.GetComponent<UnityEngine.UI.Button>();
            GoToLearn = BaseView.FindObject("GoToLearn", transform);
            GoToLearn_Button = GoToLearn.GetComponent<UnityEngine.UI.Button>();
        }
    }
}
