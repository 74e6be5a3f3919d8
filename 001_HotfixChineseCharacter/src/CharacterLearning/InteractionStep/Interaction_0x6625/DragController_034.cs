/*
 * Base for a tool the player drags over the scene: it turns finger positions into world positions
 * and reports which numbered object its collider enters. Init must run before use. It gets the
 * scene camera and fixes a drag plane facing along Vector3.forward through the object's start
 * position. On non-TV devices it also hooks up the drag widget, and it wires the trigger on the
 * child BoxCollider. Press, drag and release handlers are virtual so subclasses can extend them,
 * and hits go through HitAction to the hit callback.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class DragController_034 : BaseWidgetWithSObject
    {
        public DragEvent3D dragEvent;
        private Camera _eventCam;
        private float _rayPlaneDistance; //交点距离
        private Plane _plane;
        protected Transform _thisTrans;
        System.Action<int> _hitCallBack;
        System.Action _downCallBack;
        System.Action _upCallBack;
        public BoxCollider box;
        /// <summary>
        /// Screen fractions (min, max) for the allowed horizontal range; with the default (0,0)
        /// both bounds are zero, so a drag stays at screen x 0 until these are set.
        /// </summary>
        public Vector2 widPercent = new Vector2(0, 0);
        public Vector2 heightPercent = new Vector2(0, 0);
        public Transform moveTrans;

        protected DragController_034(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {

        }

        public virtual void Init(System.Action<int> hitCallBack, System.Action downCallBack, System.Action upCallBack)
        {
            gameObject.SetActive(true);
            _eventCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _thisTrans = transform;
            _plane = new Plane(Vector3.forward, _thisTrans.position);
            if (!ChineseCharacterUtility.IsTV())
            {
                dragEvent = AddWidget<DragEvent3DWidget>(_thisTrans).SetDrag(_eventCam,OnDown,OnDrag,OnUp);
                // Automatic position updates are off because OnDrag places the object itself after
                // clamping.
                dragEvent.SetUpdatePositionState(false);
                dragEvent.SetPlane(_plane);
                UpdateData();
            }
            _hitCallBack = hitCallBack;
            _downCallBack=downCallBack;
            _upCallBack=upCallBack;
            // The first BoxCollider found under the object reports the hits, and
            // BeeController_034.SetBox re-enables it.
            box = _thisTrans.GetComponentInChildren<BoxCollider>();
            box.enabled = true;
            box.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void SetMoveTran(Transform parent)
        {
            moveTrans = parent;
        }

        public void UpdateData()
        {
            dragEvent.enabled = true;
        }

        private void OnTriggerEnter(object other)
        {
            Collider col = (Collider)other;
            HitAction(col.transform, col.gameObject.name);
        }

        public virtual void OnDown(DragEvent3D data)
        {
            _downCallBack?.Invoke();
        }

        public virtual void OnUp(DragEvent3D data)
        {
            _upCallBack?.Invoke();
        }

        public virtual void OnDrag(DragEvent3D data) 
        {
            Vector2 touchPos = data.PointerEventData.position;
            LimitScreenPos(ref touchPos);
            // The clamped point is cast onto the plane from Init, so the object keeps its starting
            // depth while it follows the finger.
            Ray ray = _eventCam.ScreenPointToRay(touchPos);
            _plane.Raycast(ray, out _rayPlaneDistance);
            _thisTrans.position = ray.GetPoint(_rayPlaneDistance);
        }

        private void LimitScreenPos(ref Vector2 screenPos)
        {
            float screenWid = Screen.width;
            float screenHeight = Screen.height;
            // Example: on a 1920-pixel-wide screen with widPercent (0.1, 0.9), x is held between
            // 192 and 1728.
            float x =Mathf.Clamp(screenPos.x,screenWid * widPercent.x,screenWid * widPercent.y);
            float y = Mathf.Clamp(screenPos.y, screenHeight * heightPercent.x, screenHeight * heightPercent.y);
            screenPos = new Vector2(x,y);
        }

        public virtual void HitAction(Transform hitTrans, string hitGoName)
        {
            // Disabling the box first stops further trigger hits until something turns it back on.
            box.enabled = false;
            // The hit object's name must be an integer string such as "3"; int.Parse throws for
            // any other name.
            int hitGoNum = int.Parse(hitGoName);
            _hitCallBack?.Invoke(hitGoNum);
        }

        public virtual void AutoMoveToTarget(Vector3 pos)
        {

        }
    }
}
