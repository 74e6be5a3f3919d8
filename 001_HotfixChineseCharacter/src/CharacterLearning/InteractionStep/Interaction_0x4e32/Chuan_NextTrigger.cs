/*
 * When a collider enters this object's trigger, its BoxCollider is switched off so the contact is
 * handled only once. The widget's BamboosEnter then runs with no callback, and the entering
 * GameObject is destroyed 0.5 seconds later. SetData must supply the widget before any trigger
 * fires.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class Chuan_NextTrigger : BaseWidgetWithSObject
    {
        #region OpCode

        Interaction_0x4e32_Widget _interaction0X4E32Widget;
        /// <summary>
        /// Returns this so the call can be chained right after the widget is created.
        /// </summary>
        public Chuan_NextTrigger SetData(Interaction_0x4e32_Widget widget)
        {
            _interaction0X4E32Widget = widget;
            return this;
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        void OnTriggerEnter(object obj)
        {
            var other = (obj as Collider);
            other.GetComponent<BoxCollider>().enabled = false;
            _interaction0X4E32Widget.BamboosEnter(null);
            ChineseCharacterUtility.Invoke(RefSObject, () => other.gameObject.DestroySelf(), 0.5f);
        }

        #endregion
        #region Initialization
        protected Chuan_NextTrigger(Transform transform) : base(transform)
        {}

        protected override void InitFinder()
        {
            base.InitFinder();
        }
		#endregion

        #region CallMethod

        #endregion

        #region Callback

        #endregion

        #region OtherMethod
        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
