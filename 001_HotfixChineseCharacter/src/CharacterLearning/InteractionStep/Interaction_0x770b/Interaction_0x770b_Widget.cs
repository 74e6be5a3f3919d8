/*
 * Finds the three child objects of the 0x770b interaction prefab that the block needs: GameManage,
 * which hosts the game control; CameraPos under it, the camera's start point; and CameraPoint, its
 * end point. The lookups run after base.InitFinder.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x770b
{
    public class Interaction_0x770b_Widget : InteractionBaseWidget
    {
        public new const string AB = null;

        public GameObject CameraPoint { get; private set; }

        public GameObject GameManage { get; private set; }

        public GameObject CameraPos { get; private set; }

        protected Interaction_0x770b_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("CameraPoint", transform);

            GameManage = FindObject("GameManage", transform);
            CameraPos = FindObject("GameManage/CameraPos", transform);
        }

    }
}
