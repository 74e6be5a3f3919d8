/*
 * Moves an aim point to follow the pointer and keeps the water gun facing it. Update reads raw
 * mouse and touch input. A press outside UI places Point under the pointer, and held movement
 * keeps moving it after 0.2s once isclick is set. The gun turns toward Target, which falls back to
 * Point. A separate drag handler counts presses and shows the drag guide on repeated ones. Stop
 * unregisters Update.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_WaterGun : BaseWidgetWithSObject
    {
        /// <summary>
        /// 汉字刀喷水的按钮高度限制
        /// </summary>
        private float _yLimit = -1f;

        public Dao_Knife_Guide guide;

        private Camera _cam;

        public bool isHit;
        public bool isclick;

        public Transform hitPoint;

        public Vector3 lookPosition;
        private Vector3 _pos;
        private Vector3 _mousePos;

        private ITimeHandler _delayHandler;
        private ITimeHandler _desdroyHandler;

        public int downCount;
        private bool _isDown;

        public void Start()
        {
            SceneCameraProxy camera = AppCore.Facade.GetProxy<SceneCameraProxy>(nameof(SceneCameraProxy));
            _cam = camera.mainCameraWidget.Self_Camera;
            this.AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, Down).SetUpdatePositionState(false);
            gameObject.HandleUpdateEvent(Update);
        }

        private void Down(Babybus.Evo.Gestures.DragEvent3D dragEvent3D)
        {
            if (!isclick) return;

            _isDown = true;
            downCount++;
            // The second press shows the guide and schedules a reset of the count 0.1s later. A
            // single press leaves the count at 1 with no reset.
            if (downCount >= 2)
            {
                _delayHandler =
                    ChineseCharacterUtility.Invoke(RefSObject, () => { downCount = 0; }, 0.1f);
                guide.ShowDragGuide();
            }
        }

        private float _time;

        private void Update()
        {
            // A new press over UI is ignored, so it neither moves Point nor starts dragging.
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (!ChineseCharacterUtility.IsPointerOverUIObject())
                {
                    OnDown();
                    _isDown = true;
                }
            }
            else if (_isDown && (Input.GetMouseButton(0) ||
                                 (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)))
            {
                OnDrag();
                if (Target == null)
                {
                    Target = Point;
                }

                transform.LookAt(Target);
            }
            else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                if (_isDown)
                {
                    _isDown = false;
                }
            }

            if (Target == null)
            {
                Target = Point;
            }
        }

        public void Stop()
        {
            gameObject.UnHandleUpdateEvent(Update);
        }

        private void OnDown()
        {
            // Point's position with z forced to -3.5 is projected only to get a screen depth. The
            // pointer's screen x and y at that depth are then turned back into a world point.
            _pos = Point.position;
            _pos.z = -3.5f;
            _pos = _cam.WorldToScreenPoint(_pos);
            _mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _pos.z);
            _pos = _cam.ScreenToWorldPoint(_mousePos);
            // Points closer than 3.9 units to the gun are lowered by 0.5.
            if (Vector3.Distance(_pos, transform.position) < 3.9f)
            {
                _pos.y -= 0.5f;
            }

            // Positions below _yLimit (-1) are dropped, and Point keeps its last position.
            if (_pos.y >= _yLimit)
            {
                Point.position = _pos;
            }

            // Resetting _time restarts the 0.2s delay before dragging moves Point.
            _time = 0;
        }

        private void OnDrag()
        {
            if (!isclick) return;
            // At 60 frames per second, for example, about the first 12 dragging frames are skipped
            // before Point follows.
            _time += Time.deltaTime;
            if (_time < 0.2f)
            {
                return;
            }

            // Same projection as OnDown, but the depth comes from Point shifted by -0.7 in x, +0.5
            // in y and set to z -2.8, and there is no lowering near the gun.
            _pos = Point.position;
            _pos.x -= 0.7f;
            _pos.y += 0.5f;
            _pos.z = -2.8f;
            _pos = _cam.WorldToScreenPoint(_pos);
            _mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _pos.z);
            _pos = _cam.ScreenToWorldPoint(_mousePos);
            if (_pos.y >= _yLimit)
            {
                Point.position = _pos;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Cancels pending delayed calls so they do not run after disposal.
            if (_delayHandler != null) ChineseCharacterUtility.CancelInvoke(_delayHandler);
            if (_desdroyHandler != null) ChineseCharacterUtility.CancelInvoke(_desdroyHandler);
        }

        public Transform Target { get; private set; }
        public Transform Point { get; private set; }
        public GameObject WaterBool { get; private set; }

        #region Widget代码生成

        protected Dao_Knife_WaterGun(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WaterBool = BaseView.FindObject("新汉字-新字教学-第15课道具-水枪/通用水枪喷水", transform);
        }

        public void FindOutside(Transform outParent)
        {
            Point = BaseView.FindObject("刀_小游戏/Point", outParent).transform;
        }

        #endregion
    }
}
