/*
 * Root widget of this interaction step: after the base lookup it finds the CameraPoint and
 * GameMange children. FishPoolMap.Init passes GameMange's transform to the water-running control
 * as its outside parent.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public class Interaction_0x6c34_Widget : InteractionBaseWidget
    {
        public const string AB = null;

        public GameObject CameraPoint { get; private set; }
        public GameObject GameMange { get; private set; }
        protected Interaction_0x6c34_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            GameMange = BaseView.FindObject("GameMange", transform);
        }
    }
}
