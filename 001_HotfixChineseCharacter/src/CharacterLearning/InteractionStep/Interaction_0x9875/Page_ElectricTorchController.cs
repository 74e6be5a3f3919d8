/*
 * Moves a torch over a page by touch drag, or on TV by the remote's arrow keys, and reports which
 * page it lights up. After every drag step or tween update, HitPage casts a ray through RayPoint.
 * If it finds a PageBox collider, it switches that collider off, stops movement and dragging,
 * slides the torch to that page's slot in offsets and passes the page index to the Init callback.
 * HitCallBack turns dragging back on. SetData, Init and SetLimitScreen must all run before the
 * torch is shown or dragged.
 */
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9875
{
    public class Page_ElectricTorchController : BaseWidgetWithSObject
    {
        /// <summary>
        /// 页面
        /// </summary>
        public Vector3[] offsets;

        public ILRuntime.Redstone.MonoEvents.MonoEventDrag dragEvent3D;

        private Camera _eventCam;
        /// <summary>
        /// Holds only the release ease from MoveToTargetSlow. Dragging kills it, so the pointer
        /// always wins.
        /// </summary>
        private Tween _t;
        /// <summary>
        /// This plane is fixed in Init through the torch's position, facing its forward axis. Every
        /// screen point is projected onto it, so the torch stays on that plane.
        /// </summary>
        private Plane _plane;
        private float _rayPlaneDistance;
        //鼠标点击初始位置偏移
        private Vector2 _offsetVec2;

        private bool _isDown;
        public AudioHintManagerWidget audioHintManagerWidget;
        /// <summary>
        /// Only the y share is read, as the right screen limit. On a 1920-pixel-wide screen, 0.7
        /// gives 1344.
        /// </summary>
        public Vector2 limitPercent = new Vector2(0.2f, 0.7f);
        /// <summary>
        /// The height is read once when the object is built, and the vertical clamp keeps using it.
        /// </summary>
        private float _screenHeight = Screen.height;
        /// <summary>
        /// Left and right clamp limits in pixels. They stay zero until SetLimitScreen runs, and
        /// zero would pin x to 0.
        /// </summary>
        private Vector2 _limitScreen;

        private Action<int> _getPageCallBack;

        private bool _isTv;
        /// <summary>
        /// World limits for TV moves: x is the left end, y the right end, z the top and w the
        /// bottom.
        /// </summary>
        private Vector4 _limitTv;

        public Transform RayPoint { get; private set; }
        public Transform ElectricTorch { get; private set; }
        public BoxCollider Box { get; private set; }
        public GameObject Mask { get; private set; }
        public GameObject WholeMask { get; private set; }
        public GameObject Effect { get; private set; }

        protected Page_ElectricTorchController(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            RayPoint = BaseView.FindObject("射线点", transform).transform;
            ElectricTorch = BaseView.FindObject("新汉字-新字教学-第35课场景-汉字页-手电筒", transform).transform;
            Box = gameObject.GetComponent<BoxCollider>();
            Mask = BaseView.FindObject("遮罩", transform);
            Effect = BaseView.FindObject("新汉字-新字教学-第35课场景-汉字页-手电筒/手电筒特效", transform);
        }

        public Page_ElectricTorchController SetData(Interaction_0x9875_Widget widget)
        {
            WholeMask = widget.WholeMask;
            // One slot for each page index from 0 to 4. A PageBox index outside that range has no
            // slot.
            offsets = new Vector3[] { new Vector3(-1.4f, 2.3f, -2), new Vector3(-2.1f, 0.5f, -2), new Vector3(1.6f, 1.2f, -2), new Vector3(0.7f, -0.2f, -2), new Vector3(-2.1f, -0.5f, -2) };
            return this;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _isTv = ChineseCharacterUtility.IsTV();
            // The box stays off until 0.3 s into Show, so the torch can't be grabbed before then.
            Box.enabled = false;

            audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            gameObject.HandleOnDestroyEvent(() => { audioHintManagerWidget?.StopHint(false); });
        }

        public void Init(Action<int> getPageCallBack)
        {
            _eventCam = (Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy") as SceneCameraProxy).SceneCamera;
            _plane = new Plane(transform.forward, transform.position);
            this._getPageCallBack = getPageCallBack;

            if (_isTv)
            {
                BindTvButton();
            }

            dragEvent3D = gameObject.GetComponent<ILRuntime.Redstone.MonoEvents.MonoEventDrag>();
            // Reuses an existing drag component and adds one only if none is found. Drag begin and
            // end map to press and release.
            dragEvent3D = dragEvent3D ? dragEvent3D : gameObject.AddComponent<ILRuntime.Redstone.MonoEvents.MonoEventDrag>();
            dragEvent3D.OnDragEvent.AddListener(data => OnDrag(data as PointerEventData));
            dragEvent3D.OnBeginDragEvent.AddListener(data => OnPointerDown(data as PointerEventData));
            dragEvent3D.OnEndDragEvent.AddListener(data => OnPointerUp(data as PointerEventData));
        }

        private void BindTvButton()
        {
            _limitTv = new Vector4(-3.6f, 2.3f, 2.3f, 0.1f);
            RemoteControlManager.Caster.Add("HandlePress", PressButton);
            RemoteControlManager.Caster.Add("HandleRelease", ReleaseButton);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", PressButton);
            RemoteControlManager.Caster.Remove("HandleRelease", ReleaseButton);
        }

        private void PressButton(object buttonObj)
        {
            StopGuidance();
            RemoteControlButton button = (RemoteControlButton)buttonObj;
            if (button == RemoteControlButton.Left)
            {
                // Speed is fixed so a full crossing takes 4 s sideways or 3 s up and down. For
                // example, going from x = -0.65 to -3.6 covers 2.95 of 5.9 units, so it takes 2 s.
                float time = (transform.position.x - _limitTv.x) / (_limitTv.y - _limitTv.x) * 4;
                // OnUpdate runs HitPage on each tween step, so a page can be found in the middle
                // of a move.
                transform.DOMoveX(_limitTv.x, time).SetEase(Ease.Linear).SetLink(gameObject).OnUpdate(HitPage);
            }
            else if(button == RemoteControlButton.Right)
            {
                float time = (_limitTv.y - transform.position.x) / (_limitTv.y - _limitTv.x) * 4;
                transform.DOMoveX(_limitTv.y, time).SetEase(Ease.Linear).SetLink(gameObject).OnUpdate(HitPage);
            }
            else if (button == RemoteControlButton.Up)
            {
                float time = (_limitTv.z - transform.position.y) / (_limitTv.z - _limitTv.w) * 3;
                transform.DOMoveY(_limitTv.z, time).SetEase(Ease.Linear).SetLink(gameObject).OnUpdate(HitPage);
            }
            else if (button == RemoteControlButton.Down)
            {
                float time = (transform.position.y - _limitTv.w) / (_limitTv.z - _limitTv.w) * 3;
                transform.DOMoveY(_limitTv.w, time).SetEase(Ease.Linear).SetLink(gameObject).OnUpdate(HitPage);
            }
        }

        private void ReleaseButton(object buttonObj)
        {
            RemoteControlButton button = (RemoteControlButton)buttonObj;
            if (button == RemoteControlButton.Left || button == RemoteControlButton.Right || button == RemoteControlButton.Up || button == RemoteControlButton.Down)
            {
                // Releasing any arrow stops the arrow move where it is, but not the move to a found
                // page's slot, and restarts the voice and finger hints.
                if (dragEvent3D.enabled)
                {
                    transform.DOKill();
                }
                Guidance();
            }
        }

        public void SetLimitScreen(float leftLimit)
        {
            _limitScreen = new Vector2(leftLimit, Screen.width * limitPercent.y);
        }

        public void Show(Action showFinish)
        {
            // showFinish runs first, before the torch appears. Guidance and the box wait 0.3 s.
            showFinish?.Invoke();
            ElectricTorch.gameObject.SetActive(true);
            WholeMask.SetActive(false);
            Mask.SetActive(true);
            ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
            {
                Guidance(true);
                Box.enabled = true;
            });
        }
        
        private void FingerGuidance()
        {
            Vector3 startPos = ElectricTorch.position + new Vector3(0, 0, 0);
            Vector3 endPos = startPos + new Vector3(0.5f, 0, 0);
            Facade.SendNotification("guidecmds_show_drag_guide_from_middle", startPos, endPos, false);
        }

        private void Guidance(bool imediately = false)
        {
            float delayTime = 0f;
            if (imediately)
            {
                Audio.Voice.Play("z_0x9875.seg/audio/voice/vxzye009.ogg", false);
                FingerGuidance();
            }
            // Starts the looping voice hint with no delay, and each hint also calls
            // FingerGuidance. With imediately set, the voice and finger guide also show right
            // away.
            audioHintManagerWidget.SetHintCallback(FingerGuidance, false);
            audioHintManagerWidget.StartHint("z_0x9875.seg/audio/voice/vxzye009.ogg", delayTime);
        }

        private void StopGuidance()
        {
            Facade.SendNotification("guidecmds_hide_guide");
            audioHintManagerWidget.StopHint(false);
        }

        public void OnPointerDown(PointerEventData data)
        {
            _isDown = true;
            // The screen offset from the pointer to the box centre is kept for the whole drag so
            // the torch doesn't jump under the finger. For example, box (500, 300) and pointer
            // (480, 290) give (20, 10), so a later pointer at (600, 400) targets (620, 410).
            _offsetVec2 = _eventCam.WorldToScreenPoint(Box.transform.position) - (Vector3)Input.mousePosition;
            StopGuidance();
        }

        public void OnDrag(PointerEventData data)
        {
            Vector2 screenPos = data.position + _offsetVec2;
            LimitScreenPos(ref screenPos);
            Ray ray = _eventCam.ScreenPointToRay(screenPos);
            _plane.Raycast(ray, out _rayPlaneDistance);
            // Any release ease still running is dropped before the torch is placed.
            _t?.Kill();
            transform.position = ray.GetPoint(_rayPlaneDistance);
            HitPage();
        }

        public void OnPointerUp(PointerEventData data)
        {
            _isDown = false;
            Vector2 screenPos = data.position + _offsetVec2;
            // Eases over 0.5 s to the clamped release point. After a normal drag, that is where
            // the torch already is.
            MoveToTargetSlow(screenPos, Ease.InOutQuad, null);
            Guidance();
        }

        private void HitPage()
        {
            int index = -1;
            // Casts a 100-unit ray from the event camera through RayPoint's screen position and
            // takes the first PageBox in the returned array. A name like PageBox_3 gives index 3,
            // read from the text after the first underscore.
            RaycastHit[] raycastHits = Physics.RaycastAll(_eventCam.ScreenPointToRay(_eventCam.WorldToScreenPoint(RayPoint.position)), 100);
            for (int i = 0; i < raycastHits.Length; i++)
            {
                if (raycastHits[i].collider.name.Contains("PageBox"))
                {
                    index = int.Parse(raycastHits[i].collider.name.Split('_')[1]);
                    // Switching the collider off makes each page count only once.
                    raycastHits[i].collider.enabled = false;
                    break;
                }
            }
            if (index != -1)//弹开页面
            {
                // Kills any TV or release move on the transform and blocks dragging until
                // HitCallBack, so nothing cuts short the 0.5 s slide to the slot.
                transform.DOKill();
                dragEvent3D.enabled = false;
                transform.DOMove(offsets[index], 0.5f).SetLink(transform.gameObject);

                _getPageCallBack?.Invoke(index);
            }        
        }
        
        public void Finish()
        {
            Box.enabled = false;
            ElectricTorch.DOScale(0, 0.2f).SetLink(ElectricTorch.gameObject);
            WholeMask.SetActive(false);
            Mask.SetActive(false);
            Effect.SetActive(false);

            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
        private void MoveToTargetSlow(Vector2 screenPos, Ease ease = Ease.Linear, Action callback = null)
        {
            _t?.Kill();
            LimitScreenPos(ref screenPos);
            Ray ray = _eventCam.ScreenPointToRay(screenPos);
            _plane.Raycast(ray, out _rayPlaneDistance);
            _t = transform.DOMove(ray.GetPoint(_rayPlaneDistance), 0.5f).SetEase(ease).SetLink(gameObject).OnComplete(delegate
            {
                callback?.Invoke();
            });
        }

        private void LimitScreenPos(ref Vector2 screenPos)
        {
            float x = Mathf.Clamp(screenPos.x, _limitScreen.x, _limitScreen.y);
            // x is clamped to _limitScreen, and y to 20%–60% of the stored height, for example 216
            // to 648 on a 1080-pixel screen.
            float y = Mathf.Clamp(screenPos.y, _screenHeight * 0.2f, _screenHeight * 0.6f);
            screenPos = new Vector2(x, y);
        }

        public void HitCallBack()
        {
            StopGuidance();
            // Turns dragging back on after HitPage turned it off. Hints stay stopped until the
            // next release.
            dragEvent3D.enabled = true;
        }

        private void OnApplicationPause(object obj)
        {
            // obj is true on pause, and a drag still held is then ended as a release. The new
            // event data has position (0, 0), so the target becomes the stored offset clamped into
            // the limits.
            if ((bool)obj && _isDown)
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                OnPointerUp(eventData);
            }
        }
    }
}
