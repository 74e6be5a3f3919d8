/*
 * Reports each time this object's trigger meets the collider with the spawn name, passing its own
 * transform to the callback given in Init. After each report a DOTween sequence keeps further
 * entries ignored for two seconds, so overlapping hits inside that window count once.
 */
using System;
using UnityEngine;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class Niao_Bird_CreatTrigger : BaseWidgetWithSObject
    {
        private Action<Transform> _addCreatCount;

        /// <summary>
        /// Cleared on each report and set back to true by the two-second sequence; the sequence is
        /// linked to the gameObject.
        /// </summary>
        private bool _isCanEnter = true;

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent( OnTriggerEnter );
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent( OnTriggerEnter );
        }


        public void Init( Action<Transform> addCreatCount )
        {
            _addCreatCount = addCreatCount;
        }

        private void OnTriggerEnter( object other )
        {
            // The cast assumes the trigger event always passes a Collider.
            if ( ( (UnityEngine.Collider)other ).name == "生成" && _isCanEnter )
            {
                _isCanEnter = false;
                DOTween.Sequence().SetLink( this.gameObject ).
                    AppendInterval( 2f ).
                    AppendCallback( () =>
                    {
                        _isCanEnter = true;
                    } );
                _addCreatCount?.Invoke( this.transform );
            }
        }

        protected Niao_Bird_CreatTrigger( UnityEngine.Transform transform ) : base( transform )
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside( UnityEngine.Transform outParent )
        {
        }
    }
}
