/*
 * Finds three named child objects under the interaction root: the main camera anchor, the
 * mini-game root and the play camera anchor. It exposes them as read-only properties that are set
 * once in InitFinder.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    public class Interaction_0x79cb_Widget : InteractionBaseWidget
    {
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            Qiu__xiao_you_xi = BaseView.FindObject("秋_小游戏",transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
        }

        public GameObject CameraPoint { get; private set; }
        public GameObject Qiu__xiao_you_xi { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }
        
        public const string AB= null;

        protected Interaction_0x79cb_Widget(Transform transform) : base(transform)
        {
        }
    }
}
