/*
 * Root widget of this interaction step. It finds the camera point and the mini-game object by
 * name, and during Initialize it attaches a CameraShadowWidget to the "[实时相机投影]" child.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    public class Interaction_0x53ea_Widget : InteractionBaseWidget
    {
        public const string AB = null;

	    protected override void Initialize()
        {
         base.Initialize();
	        // BaseView.FindObject searches under this widget's transform for the named object.
	        AddWidget<CameraShadowWidget>( BaseView.FindObject("[实时相机投影]",transform).transform);
        }

        #region Partial Methods
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject Zhi__xiao_you_xi { get; private set; }
 
        protected Interaction_0x53ea_Widget(Transform transform) : base(transform) { }
 
        protected override void InitFinder()
        {
		    base.InitFinder();
        	PlayCameraPoint = BaseView.FindObject("PlayCameraPoint",transform);
	        Zhi__xiao_you_xi = BaseView.FindObject("只_小游戏",transform);
        }
        #endregion
    }
}
