/*
 * Keeps a knife's character-effect child at one fixed world rotation (38.462, 19.526, 5.536),
 * reapplied on every update while the object is active. This holds the character steady while the
 * parent knife turns and spins. The update handler is registered on enable and removed on disable
 * and on dispose.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_knife_SetRotate : BaseWidgetWithSObject
    {
        protected Dao_knife_SetRotate(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnEnableEvent(OnEnable);
            gameObject.HandleOnDisableEvent(OnDisable);
        }


        private void OnEnable()
        {
            gameObject.HandleUpdateEvent(Update);
        }

        private void OnDisable()
        {
            gameObject.UnHandleUpdateEvent(Update);
        }

        private void Update()
        {
            transform.eulerAngles = new Vector3(38.462f, 19.526f, 5.536f);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unity's null check is true for a destroyed GameObject, so unregistering is skipped.
            if (null == gameObject)
            {
                return;
            }

            gameObject.UnHandleUpdateEvent(Update);
        }

    }
}
