/*
 * Loops a scrolling piece of scenery. While IsUpdate is true, each update checks whether the
 * object has passed a fixed x position. If it has, the object is moved to a set distance to one
 * side of a relay transform. Init must supply that relay before IsUpdate is turned on. The update
 * handler is registered in Initialize and removed in OnDispose.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class MovingWaterAndShore : BaseWidgetWithSObject
    {
        public bool IsUpdate { get; set; }

        private UnityEngine.Vector3 _endPos;
        private float _distance;
        /// <summary>
        /// 1 checks for passing _endPos.x while moving toward negative x; any other value uses the
        /// mirrored check.
        /// </summary>
        private int _dir = 1;

        private Transform _relayTrans;

        protected override void Initialize()
        {
            base.Initialize();
            _dir = 1;
            _endPos = new Vector3( -7.7441f, 0.049f, 0 );
            _distance = 7.7441f;


            gameObject.HandleUpdateEvent( Update );
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent( Update );
        }

        public void Init( Transform relayTrans )
        {
            _relayTrans = relayTrans;
        }

        private void Update()
        {
            if ( !IsUpdate )
                return;

            if ( 1 == _dir )
            {
                if ( transform.position.x <= _endPos.x )
                {
                    // Example: with the relay at x = 0, the object jumps to x = 7.7441, one
                    // _distance to its right.
                    transform.position = _relayTrans.position + Vector3.right * _distance;
                }
            }
            else
            {
                if ( transform.position.x >= _endPos.x )
                {
                    transform.position = _relayTrans.position + Vector3.right * -_distance;
                }
            }
        }

        protected MovingWaterAndShore( Transform transform ) : base( transform )
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }

    }
}
