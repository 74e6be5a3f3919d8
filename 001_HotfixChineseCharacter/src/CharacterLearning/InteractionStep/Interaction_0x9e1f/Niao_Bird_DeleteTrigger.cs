/*
 * Counts the obstacles this trigger touches and removes each one, then activates the end trigger
 * once three have been hit. When the end trigger object itself enters, this calls the callback
 * given in Init. The end trigger is found in InitFinder by a path under the parent transform, so
 * the scene hierarchy must match that path.
 */
using System;
using UnityEngine;
using DG.Tweening;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class Niao_Bird_DeleteTrigger : BaseWidgetWithSObject
    {
        private Action _endCallBack;

        public UnityEngine.GameObject EndTrigger { get; private set; }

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


        public void Init( Action endCallBack )
        {
            _endCallBack = endCallBack;
        }

        /// <summary>
        /// Starts at 3 and drops by one per obstacle; at zero or below each further obstacle hit
        /// activates the end trigger again.
        /// </summary>
        private int _count = 3;

        private void OnTriggerEnter( object obj )
        {
            Collider collider = (Collider)obj;
            if ( collider.name.Contains( "障碍物" ) )
            {
                _count--;
                // Disabling the capsule collider at once stops the same obstacle from being
                // counted again while its visual shrinks.
                collider.GetComponent<CapsuleCollider>().enabled = false;
                DeleteObj( collider.transform );
                if ( _count <= 0 )
                {
                    EndTrigger.SetActive( true );
                }
            }
            else if ( collider.name == "终点发生触发器" )
            {
                _endCallBack?.Invoke();
            }
        }

        public void DeleteObj( Transform tf )
        {
            // Removes the first child of the collider's parent, not the collider object; the child
            // shrinks to zero over 0.2 s and is destroyed when that tween completes.
            var targetTf = tf.parent.GetChild( 0 );
            targetTf.DOScale( 0, 0.2f ).SetLink( targetTf.gameObject ).OnComplete( () =>
            {
                if ( ( targetTf.gameObject ) != null )
                {
                    GameObject.Destroy( targetTf.gameObject );
                }
            } );
        }


        protected Niao_Bird_DeleteTrigger( UnityEngine.Transform transform ) : base( transform )
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            FindOutside( transform.parent );
        }

        public void FindOutside( UnityEngine.Transform outParent )
        {
            EndTrigger = BaseView.FindObject( "PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/终点发生触发器", outParent );
        }
    }
}
