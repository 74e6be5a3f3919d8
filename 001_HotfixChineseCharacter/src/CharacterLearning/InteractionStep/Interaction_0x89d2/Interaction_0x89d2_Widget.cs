/*
 * Finds the CameraPoint and GameManage children under the interaction root during InitFinder and
 * exposes them, so the block can move the camera and attach its game manager.
 */
using App.Main;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89d2
{
    public class Interaction_0x89d2_Widget : InteractionBaseWidget
    {
        public const string AB = null;


        //加载prefab中的物体
        public GameObject CameraPoint { get; private set; }
        public GameObject GameManage { get; private set; }

        protected Interaction_0x89d2_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            // nameof gives the literal child name GameManage.
            GameManage = BaseView.FindObject(nameof(GameManage), transform);
        }
    }
}
