/*
 * Interaction widget for step 0x5927. After the base lookup, its InitFinder finds the CameraPoint
 * and BigGame children under its own transform. AB is null, so the widget gives no bundle path of
 * its own.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927;

using UnityEngine;
using UnityEngine.Events;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    // Life Circle: Awake() => InitFinder() => Initialize() => OnDestroy()
    public class Interaction_0x5927_Widget : InteractionBaseWidget
    {
        public const string AB = null;
    
        public UnityEngine.GameObject CameraPoint { get; private set; }
        public UnityEngine.GameObject BigGame { get; private set; }
    
        protected Interaction_0x5927_Widget(UnityEngine.Transform transform) : base(transform) { }
    
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint",transform);
            BigGame = BaseView.FindObject("BigGame",transform);
        }
    }
}
