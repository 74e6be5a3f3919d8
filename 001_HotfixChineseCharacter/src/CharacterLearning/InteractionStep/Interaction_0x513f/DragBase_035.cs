/*
 * Shared base for drag props. It drags the prop on a plane facing along world forward through the
 * prop's start position, clamps the pointer to a screen rectangle, counts hits, and fires the
 * finish callback once the count reaches the required number. Init must run before any guidance
 * call, because it creates the audio hint manager that Guidance and StopGuidance use. On TV no
 * drag handler is added, and the finger guide becomes a click hint at the start position only.
 * Subclasses fill sonTrans, box, limitPos, oripos, _audioKey and the guide positions, while
 * ToolInScreen and ToolOutScreen tween the prop into and out of view.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    using Babybus.Evo.Gestures;
    using DG.Tweening;
    using System;
    using UnityEngine;

    public class DragBase_035 : BaseWidgetWithSObject
    {
        public Transform sonTrans;
        public Collider box;
        /// <summary>
        /// Screen-fraction bounds for the pointer: x and y are the horizontal minimum and maximum,
        /// z and w the vertical minimum and maximum.
        /// </summary>
        public Vector4 limitPos;

        /// <summary>
        /// Upward distance used by ToolOutScreen. inOutDuration is shared by both tweens, and
        /// elasticFactor is the period of the fly-in's elastic ease.
        /// </summary>
        public float inOutDistance = 7.5f;
        public float inOutDuration = 0.5f;
        public float elasticFactor = 0.31f;
        public Vector3 oripos = new Vector3(0, 0, 0);

        public DragEvent3D dragEvent;

        protected bool _isDragging;

        protected string _audioKey;
        private Action _finishCallback;
        private Plane _plane;
        protected Camera _mainCam;
        private float _rayPlaneDistance;
        private int _hitNum;
        /// <summary>
        /// Number of hits so far; Finish runs when it reaches _hitNum.
        /// </summary>
        private int _hitCount;

        private bool _isTv;

        protected Vector3 _startGuidePos;
        protected Vector3 _endGuidePos;

        protected BoxTriggerWidget _boxTriggerWidget;

        protected AudioHintManagerWidget _audioHintManager;

        protected DragBase_035(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder() { base.InitFinder(); }
    
        public virtual void FindOutside(Transform outParent) { }

        public virtual void InitWidget(Interaction_0x513f_Widget widget)
        {
            
        }

        public virtual void Init(int hitNum, Action finishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            SceneCameraProxy scene = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCam = scene.mainCameraWidget.Self_Camera;
            if (!_isTv)
            {
                // The plane is fixed at the prop's position at Init time and faces world forward,
                // so dragging keeps the prop at that world Z.
                _plane = new Plane(Vector3.forward, transform.position);
                dragEvent = AddWidget<DragEvent3DWidget>(transform).SetDrag(_mainCam, OnDown, OnDrag, OnUp);
                dragEvent.SetPlane(_plane);
            }

            _finishCallback = finishCallBack;
            _hitNum = hitNum;
            _boxTriggerWidget = this.AddWidget<BoxTriggerWidget>(transform);
            _boxTriggerWidget.Init(OnTriggerEnter, null, null);
        }

        protected virtual void Finish()
        {
            if (!_isTv)
            {
                // dragEvent is created only off TV, hence the check.
                dragEvent.enabled = false;
            }
            box.enabled = false;
            StopGuidance();
            _finishCallback?.Invoke();
        }

        public virtual void OnDown(DragEvent3D data)
        {
            _isDragging = true;
            StopGuidance();
        }

        public virtual void OnDrag(DragEvent3D data)
        {
            Vector2 pointerWorldPos = data.PointerEventData.position;
            LimitScreenPos(ref pointerWorldPos);
            Ray ray = _mainCam.ScreenPointToRay(pointerWorldPos);
            _plane.Raycast(ray, out _rayPlaneDistance);
            // Places the prop where the clamped pointer ray meets the drag plane.
            transform.position = ray.GetPoint(_rayPlaneDistance);
        }

        public virtual void OnUp(DragEvent3D data)
        {
            _isDragging = false;
            // Restarts the repeating hint without an immediate voice, after OnDown stopped it.
            Guidance(false);
        }

        protected void OnTriggerEnter(Collider other)
        {
            string hitGoName = other.gameObject.name;
            // Any collider entering the trigger counts as a hit. Its name is passed on, but the
            // base count does not look at it.
            HitAction(hitGoName);
        }

        protected virtual void HitAction(string hitGoName)
        {
            _hitCount++;
            // Uses equality, so Finish runs once when the count reaches _hitNum; later hits only
            // raise the count.
            if (_hitCount == _hitNum)
            {
                Finish();
                StopGuidance();
            }
        }
        private void LimitScreenPos(ref Vector2 screenPos)
        {
            float screenWidth = Screen.width;
            float screenHeight = Screen.height;
            // Example: on a 1920x1080 screen with limitPos (0.1, 0.9, 0.2, 0.7), x is clamped to
            // 192..1728 and y to 216..756, so (50, 900) becomes (192, 756).
            float limitX = Mathf.Clamp(screenPos.x, screenWidth * limitPos.x, screenWidth * limitPos.y);
            float limitY = Mathf.Clamp(screenPos.y, screenHeight * limitPos.z, screenHeight * limitPos.w);
            screenPos = new Vector2(limitX, limitY);
        }

        public void ToolInScreen(System.Action callBack)
        {
            // Elastic ease with amplitude 0.5 and period elasticFactor; SetLink ties the tween's
            // lifetime to the game object.
            transform.DOLocalMove(oripos, inOutDuration).SetEase(Ease.OutElastic, 0.5f, elasticFactor).SetLink(gameObject)
                .OnComplete(() =>
                {
                    callBack?.Invoke();
                });
        }

        public void ToolOutScreen()
        {
            transform.DOBlendableMoveBy(Vector3.up * inOutDistance, inOutDuration).SetEase(Ease.InBack, 2)
                .SetLink(gameObject).OnComplete(() =>
                {
                    // The game object may have been destroyed while the tween ran, so it is
                    // checked before use.
                    if (gameObject)
                    {
                        // Objects whose name contains this text hide their parent rather than
                        // themselves.
                        if (gameObject.name.Contains("喷头"))
                        {
                            transform.parent.gameObject.SetActive(false);
                        }
                        else
                        {
                            gameObject.SetActive(false);
                        }

                        box.enabled = false;
                    }
                });
        }

        protected void Guidance(bool hintOnce)
        {
            // With hintOnce, the voice plays and the finger shows at once. In both cases the
            // repeating hint then uses the same voice, with Finger as its callback.
            if (hintOnce)
            {
                Audio.Voice.Play(_audioKey);
                Finger();
            }
            _audioHintManager.StartHint(_audioKey);
            _audioHintManager.SetHintCallback(Finger);
        }

        private void StopGuidance()
        {
            _audioHintManager.StopHint();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        protected virtual void Finger()
        {
            // TV has no dragging, so only a click hint at the start position is shown.
            if (_isTv)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", _startGuidePos, true);
                return;
            }
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startGuidePos, _endGuidePos, true);
        }

        public virtual void AutoFinish(System.Action callBack)
        {
            // Ends the step directly, bypassing the hit count.
            Finish();
            StopGuidance();
        }
    }
}
