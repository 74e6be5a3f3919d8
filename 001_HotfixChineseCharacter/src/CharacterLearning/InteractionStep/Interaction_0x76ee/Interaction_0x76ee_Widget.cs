/*
 * Root widget of this interaction. After the base finder runs, it looks up three scene objects by
 * name under its own transform and exposes them as Human, DropEye and EyeTrackPoint for the other
 * controls.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class Interaction_0x76ee_Widget : InteractionBaseWidget
    {
        // AB
        public new const string AB = null;

        public GameObject Human {  get; private set; }
        
        public GameObject DropEye { get; private set; }
        
        public GameObject EyeTrackPoint { get; private set; }

        protected Interaction_0x76ee_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Human = BaseView.FindObject("人", transform);
            DropEye = BaseView.FindObject("[滴眼药水]", transform);
            EyeTrackPoint = BaseView.FindObject("眼睛追踪点", transform);
        }
    }
}
