/*
 * Loops a piece of moving river and shore scenery. Update is hooked in Initialize and unhooked in
 * OnDispose, and it does nothing until IsUpdate is true. When the piece has moved past _endPos.x,
 * it jumps to _relayTrans plus _distance on x, so it lines up next to the relay piece. Example:
 * with _dir 1, once x is at or below -7.7441, the piece moves to relay.x + 7.7441. _dir is 1 in
 * Initialize and is never changed in this class, so only the first branch runs. Init must set
 * _relayTrans before IsUpdate is turned on.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    /// <summary>
    /// 移动的河道
    /// </summary>
    public class MovingWaterAndShore : BaseWidgetWithSObject
    {
        public bool IsUpdate { get; set; }
        
        int _dir = 1;

        private Vector3 _endPos;

        private float _distance;
        
        Transform _relayTrans;

        protected MovingWaterAndShore(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _dir = 1;
            // Only the x of _endPos is read by Update.
            _endPos = new Vector3(-7.7441f, 0.049f, 0f);
            _distance = 7.7441f;
            gameObject.HandleUpdateEvent(Update);
            
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void Init(Transform relayTrans)
        {
            _relayTrans = relayTrans;
        }
        void Update()
        {
            if(IsUpdate)
            {
                if (_dir == 1)
                {
                    if (transform.position.x <= _endPos.x)
                    {
                        // The new position is relative to the relay piece's current position, not
                        // to this piece's old position.
                        transform.position = _relayTrans.position + Vector3.right * _distance;
                    }
                    
                }
                else
                {
                    if (transform.position.x >= _endPos.x)
                    {
                        transform.position = _relayTrans.position + Vector3.right * -_distance;
                    }
                }
            }
        }
    }
}
