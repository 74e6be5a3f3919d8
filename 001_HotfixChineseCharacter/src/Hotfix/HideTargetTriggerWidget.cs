/*
 * Passes trigger enter and exit on its own game object to the facade. Each notification carries
 * the entering collider's object name and this trigger's name, taken from the game object name in
 * Initialize. The hooks are removed again in OnDispose.
 */
using static Hotfix.AppCore;

namespace Hotfix
{
    public class HideTargetTriggerWidget : BaseWidget
    {
        public string triggerName;

        protected override void Initialize()
        {
            base.Initialize();

            // Read once, so later renaming of the game object is not reflected in the
            // notifications.
            triggerName = gameObject.name;
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
        }

        private void OnTriggerEnter(object obj)
        {
            // An "as" cast, so a non-Collider payload becomes null and the next line's access to
            // coll.gameObject throws.
            var coll = obj as UnityEngine.Collider;
            Facade.SendNotification("enterareahidetargetscmds_enter_trigger", coll.gameObject.name, triggerName);
        }

        private void OnTriggerExit(object obj)
        {
            var coll = obj as UnityEngine.Collider;
            Facade.SendNotification("enterareahidetargetscmds_exit_trigger", coll.gameObject.name, triggerName);
        }

        protected HideTargetTriggerWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
