/*
 * Exposes two scene objects that sit outside this widget's own hierarchy: the play-camera point
 * transform and the UI camera, both looked up by name under the parent passed to FindOutside.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d
{
    public class Bai_White_Interaction : BaseWidgetWithSObject
    {

        public Transform PlayCameraTrans { get; private set; }
        public Camera UICamera { get; private set; }

        protected Bai_White_Interaction(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Both properties stay null until this runs, so callers must pass the parent that holds
        /// "PlayCameraPoint" and "UICamera" before reading them.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            PlayCameraTrans = BaseView.FindObject("PlayCameraPoint", outParent).transform;

            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }
    }
}
