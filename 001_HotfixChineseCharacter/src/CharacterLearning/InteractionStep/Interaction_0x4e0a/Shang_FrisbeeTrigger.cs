/*
 * Watches a thrown disc for trigger contacts. Init stores a hit callback and an end callback, and
 * the trigger-enter handler is subscribed on Initialize and removed on dispose. Only a collider
 * whose name contains 怪物 counts as a hit.
 */
using Babybus.Evo;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
    public class Shang_FrisbeeTrigger:BaseWidgetWithSObject
    {
        private System.Action _overaction;
        private System.Action<GameObject> _hitCallBack;
        
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Skips unsubscribing once the object has been destroyed.
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void Init(System.Action action,System.Action<GameObject> hitCallBack)
        {
            _hitCallBack = hitCallBack;
            _overaction = action;
        }

        private void OnTriggerEnter(object obj)
        {
            Collider col = (Collider)obj;
            if (col.name.Contains("怪物"))
            {
                Audio.Sound.Play("z_0x4e0a.seg/audio/sound/sfxcgxzshang08105.ogg");
                // The collider is turned off first so one disc reports only one hit. The hit
                // callback runs before the end callback, so the controller resets its throw count
                // before it checks for game over.
                gameObject.GetComponent<BoxCollider>().enabled = false;
                _hitCallBack?.Invoke(col.gameObject);
                gameObject.SetActive(false);
                _overaction?.Invoke();
            }
        }

        protected Shang_FrisbeeTrigger(Transform transform) : base(transform){}

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
