/*
 * Option widget that holds what it needs for raycast hit checks: a camera, a target name and a
 * callback given by InitHit, plus a five-slot hit buffer allocated in Init.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e94
{
    public class StempOptionWidget : OptionItemObjBaseWidget
    {
        private string _hitTargetName;
        private Ray _ray;
        private RaycastHit[] _hits;
        private Action<StempOptionWidget, int, RaycastHit[]> _hitCallback;
        private Camera _cam;
        
        public override void Init()
        {
            base.Init();
            _hits = new RaycastHit[5];
        }
        
        /// <summary>
        /// This only stores the values, and Init must also have run for the hit buffer to exist.
        /// </summary>
        public void InitHit(Camera cam, string hitTargetName, Action<StempOptionWidget, int, RaycastHit[]> hitCallback)
        {
            _cam = cam;
            _hitTargetName = hitTargetName;
            _hitCallback = hitCallback;
        }
        protected StempOptionWidget(Transform transform) : base(transform) {}
    }    
}
