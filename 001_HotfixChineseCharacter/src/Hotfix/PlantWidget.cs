/*
 * Makes an object react to trigger contact and squash flat when pressed. Initialize adds a trigger
 * SphereCollider if none exists, then sends enter and exit notifications carrying the other
 * collider's transform and this widget. GetPressed flattens the Y scale to 0 over 0.1 s, and
 * Recovery grows it back to the Y scale captured at Initialize over 0.3 s.
 */
using DG.Tweening;
using static Hotfix.AppCore;
using UnityEngine;

namespace Hotfix
{
    public class PlantWidget : BaseWidget
    {
        private float _oriScaleY;

        protected PlantWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _oriScaleY = transform.localScale.y;
            // An existing SphereCollider is kept as it is, and its isTrigger setting is not
            // changed.
            if (null == gameObject.GetComponent<SphereCollider>())
            {
                gameObject.AddComponent<SphereCollider>().isTrigger = true;
            }

            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);

            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);

            
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
        }

        void OnTriggerEnter(object obj)
        {
            Facade.SendNotification("plantcmds_enter_plant", (obj as Collider).transform,this);
        }

        void OnTriggerExit(object obj)
        {
            Facade.SendNotification("plantcmds_exit_plant", (obj as Collider).transform, this);
        }

        public void GetPressed()
        {
            // Killing first stops a squash and a recovery from running at the same time.
            transform.DOKill();
            transform.DOScaleY(0, 0.1f).SetEase(Ease.Linear);
        }
        
        public void Recovery()
        {
            transform.DOKill();
            transform.DOScaleY(_oriScaleY, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
