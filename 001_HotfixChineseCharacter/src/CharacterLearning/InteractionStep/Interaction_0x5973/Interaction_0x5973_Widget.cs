/*
 * Exposes three scene objects under the interaction prefab, which InitFinder finds by path,
 * together with a null bundle name that hides the base class's AB constant.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public class Interaction_0x5973_Widget : InteractionBaseWidget
    {
        public new const string AB = null;
		//训练投影点
		public GameObject TrainingShadow
		{
		    get;
		    private set;
		}
		//摄像机固定点
		public GameObject PlayCameraPoint
		{
		    get;
		    private set;
		}
		//女小游戏
		public GameObject DaughterGame
		{
		    get;
		    private set;
		}
		protected Interaction_0x5973_Widget(Transform transform) : base(transform)
        {
        }

		protected override void InitFinder()
		{
			base.InitFinder();
			// The path goes through the dancer model, so renaming those scene objects breaks this
			// lookup.
			TrainingShadow = BaseView.FindObject("PageItems/女/汉字新字教学@新公主2_NOani_0/TrainingShadow", transform);
			PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
			DaughterGame=BaseView.FindObject("女_小游戏",transform);
		}
    }
}
