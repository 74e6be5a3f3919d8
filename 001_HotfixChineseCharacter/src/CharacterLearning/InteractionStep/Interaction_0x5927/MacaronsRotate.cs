/*
 * Spins its object around local y at 200 degrees per second in LateUpdate while a flag is on.
 * Rotate spins with decreasing angles, BackRotete spins the other way, and StopRotate leaves the
 * current angle in place. MacaronsItem uses the reverse spin while fleeing.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5927
{
    // Life Circle: Awake() => InitFinder() => Initialize() => OnDestroy()
    public class MacaronsRotate : BaseWidgetWithSObject
    {
        private bool _isRotate;
        private bool _isAdd = true;
        
        protected MacaronsRotate(UnityEngine.Transform transform) : base(transform) { }
    
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    
        public void FindOutside(UnityEngine.Transform outParent)
        {
            
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleLateUpdateEvent(LateUpdate);
        }
        
        public void Rotate()
        {
            _isRotate = true;
            _isAdd = true;
        }

        public void BackRotete()
        {
            _isRotate = true;
            _isAdd = false;
        }

        public void StopRotate()
        {
            _isRotate = false;
        }

        void LateUpdate()
        {
            if (_isRotate)
            {
                if (_isAdd)
                {
                    // Scaled by frame time, so the spin rate does not depend on frame rate.
                    transform.localEulerAngles -= new Vector3(0, Time.deltaTime * 200, 0);
                }
                else
                {
                    transform.localEulerAngles += new Vector3(0, Time.deltaTime * 200, 0);
                }
            }
        }


    }
}
