/*
 * Holds two scene references found under a given parent: the transform of the play camera point
 * and the UI camera component. Both properties stay null until FindOutside is called.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7530
{
    public class Tian_Field_Interaction : BaseWidgetWithSObject
    {
        public Transform PlayCameraTrans { get; private set; }
        
        public Camera UICamera { get; private set; }
        
        protected Tian_Field_Interaction(Transform transform) : base(transform)
        {
        }

        public void FindOutside(Transform outParent)
        {
            PlayCameraTrans = BaseView.FindObject("PlayCameraPoint", outParent).transform;
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }
    }
}
