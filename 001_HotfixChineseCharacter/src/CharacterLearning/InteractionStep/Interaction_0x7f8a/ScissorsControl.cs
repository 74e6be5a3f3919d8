/*
 * Controls the scissors the player drags over the sheep. Touch input uses a 3D drag event on a
 * plane facing the camera. On TV, a held direction button moves a screen position that is clamped
 * to margins and projected onto a similar plane. On every drag update, a ray from the blade's tip
 * point is cast along the camera-forward direction captured when Show finishes. The first returned
 * collider whose name contains "羊毛" is mapped by its last digit to a hair and reported through a
 * callback. The owner brings the scissors in and out and toggles input with Show, Hide,
 * SetWorkState and SetDragable, and the hint widget is started and stopped alongside input.
 */
using Babybus.Evo.Gestures;
using BabybusCoroutine = ILRuntime.Redstone.ILRSCoroutine;
using ScreenAdp = Babybus.Evo.ScreenAdapter;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    public class ScissorsControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 剪刀transform
        /// </summary>
        public Transform Scissors { get; private set; }
        /// <summary>
        /// 剪刀animator, 用于进行剪刀的开关播放动画
        /// </summary>
        public Animator ScissorsAnim { get; private set; }
        /// <summary>
        /// 剪刀割羊毛RayPoint
        /// </summary>
        public Transform RayPoint { get; private set; }
        /// <summary>
        /// 割羊毛特效，手动开启播放结束范围
        /// </summary>
        public GameObject CutEffect { get; private set; }
        /// <summary>
        /// 提示动画
        /// </summary>
        public NoOperationHintControlWidget hintControl;

        /// <summary>
        /// Must be set before InitScissors, which reads it to decide whether to add TV input.
        /// </summary>
        public bool isTv;
        
        /// <summary>
        /// 羊毛对象列表
        /// </summary>
        private SheepHair[] _hairs;

        private DragEvent3D _dragEvent;
        private Camera _eventCamera;
        /// <summary>
        /// 切到羊毛callback
        /// </summary>
        private System.Action<SheepHair> _hitSheepHairCallback;
        /// <summary>
        /// 按下剪刀callback
        /// </summary>
        private System.Action _dwonCallback;
        /// <summary>
        /// 拖住剪刀在空位置
        /// </summary>
        private System.Action _endDragCallback;
        /// <summary>
        /// 记录剪刀初始坐标
        /// </summary>
        private Vector3 _oriPos;
        /// <summary>
        /// 剪刀移除屏幕坐标
        /// </summary>
        private Vector3 _outPos;
        /// <summary>
        /// 记录剪刀初始大小
        /// </summary>
        private Vector3 _oriScale;
        /// <summary>
        /// 射线方向，在计算手款位置时需要限制射线位置防止指到半墙上导致识别不到羊毛
        /// </summary>
        private Vector3 _rayDic;
        /// <summary>
        /// True from StartCut until the next StopCut.
        /// </summary>
        private bool _isScissorsCutting;

        private BabybusCoroutine.CoroutineID _effectAutoStopCoroutine;

        /// <summary>
        /// Controls whether hints restart after the player releases the scissors.
        /// </summary>
        private bool _isWork;

        protected ScissorsControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The hint acts on the first child and uses a 3 s interval.
            hintControl = AddWidget<NoOperationHintControlWidget>(transform);
            hintControl.hintTrans = transform.GetChild(0);
            hintControl.hintInterval = 3f;
            // Captures the resting position, then defines an off-screen spot 6 units above it.
            // Hide(true) snaps there, so the scissors start out of view.
            _oriPos = Scissors.position;
            _outPos = _oriPos + Vector3.up * 6f;
            _oriScale = Scissors.localScale;
            Hide(true);
            // The effect object is child 1 of child 0, and it is played and stopped through
            // EffectManager holders.
            CutEffect = transform.GetChild(0).GetChild(1).gameObject;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Scissors is the widget's own transform. Initialize reads its position and scale, so
            // this lookup must already have happened by then.
            Scissors = transform;
            ScissorsAnim = BaseView.FindObject("中心/汉字新字教学@剪刀_汉字-羊_剪", transform).GetComponent<Animator>();
            RayPoint = BaseView.FindObject("中心/汉字新字教学@剪刀_汉字-羊_剪/jiandao_Point001/jiandao_Point002/jiandao_Point003/射线点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            
        }

        #region 初始化

        public void InitHairs(SheepHair[] sheepHairs)
        {
            _hairs = sheepHairs;
        }

        /// <summary>
        /// Can be called again. TV input is added only on the first call, the drag event is created
        /// once and reconfigured on every call, and dragging stays off until Show completes.
        /// </summary>
        public void InitScissors(Camera eventCamera, System.Action<SheepHair> hitSheepHairCallback
            , System.Action endDragCallback, System.Action onDown)
        {
            _eventCamera = eventCamera;
            _hitSheepHairCallback = hitSheepHairCallback;
            _endDragCallback = endDragCallback;
            _dwonCallback = onDown;
            if (isTv)
            {
                AddTVInput();
            }
            if (_dragEvent == null)
            {
                _dragEvent = AddWidget<DragEvent3DWidget>(Scissors).SetDrag(eventCamera, OnDown, OnDragScissors, OnUp);
            }
            _dragEvent.SetPositionLimit(60, 30, 80, 30, ScreenAdp.ScreenAdapterType.Width);
            // The drag plane passes through the scissors' current position with a forward normal,
            // so dragging keeps depth constant.
            _dragEvent.SetPlane(new Plane(Vector3.forward, Scissors.position));
            _dragEvent.SetOffset(Vector2.zero);
            _dragEvent.enabled = false;
        }
        #endregion

        #region 共有逻辑

        /// <summary>
        /// Converts margins from a reference layout (1366 or 1024 wide, 768 high) into screen
        /// pixels with integer math. For example, on a 2732-wide screen left = 60 gives 60 * 2732 /
        /// 1366 = 120.
        /// </summary>
        public void SetPositionLimit(int left = 30, int right = 30, int up = 0, int down = 0, Babybus.Evo.ScreenAdapter.ScreenAdapterType screenAdapterType = Babybus.Evo.ScreenAdapter.ScreenAdapterType.Width)
        {
            int screenWidth;
            if (screenAdapterType == Babybus.Evo.ScreenAdapter.ScreenAdapterType.Width)
            {
                screenWidth = 1366;
            }
            else
            {
                screenWidth = 1024;
            }
            _left = left * Screen.width / screenWidth;
            _right = right * Screen.width / screenWidth;
            _up = up * Screen.height / 768;
            _down = down * Screen.height / 768;
        }

        public void SetDragable(bool dragable)
        {
            if (isTv)
            {
                TVButtonListenSwitch(dragable);
            }
            _dragEvent.enabled = dragable;
        }

        /// <summary>
        /// Kills running tweens first, so an in-flight Show never reaches its completion and
        /// re-enables input. A snap hide jumps straight to _outPos. Otherwise the blades close and
        /// only Y tweens, over 0.5 s with an InBack ease.
        /// </summary>
        public void Hide(bool isSnap=false)
        {
            Scissors.DOKill();
            hintControl.StopHint();
            if (isSnap)
            {
                Scissors.position = _outPos;
            }
            else
            {
                ScissorsAnim.SetBool("IsDowning", false);
                ScissorsAnim.SetTrigger("Close");
                // SetLink ties the tween's lifetime to the scissors' GameObject.
                Scissors.DOMoveY(_outPos.y, 0.5f).SetEase(Ease.InBack).SetLink(Scissors.gameObject);
            }
        }

        public void Show()
        {
            // Input, hints and the ray direction are switched on only after the 0.5 s elastic move
            // ends. The IsDisposed check stops that work from running on a disposed widget.
            Scissors.DOMove(_oriPos, 0.5f).SetEase(Ease.OutElastic, 0.5f, 0.31f).SetLink(Scissors.gameObject).OnComplete(delegate {
                if (IsDisposed)
                {
                    return;
                }
                if (isTv)
                {
                    TVButtonListenSwitch(true);
                }
                _dragEvent.enabled = true;
                hintControl.StartHint();
                _rayDic = _eventCamera.transform.forward;
            });
        }

        #endregion

        #region TV输入

        private float _tvSpeed = 200f;

        private Vector3 UpdatePosition()
        {
            // Clamps the TV screen position to the margins. For example, at width 1366 with _right
            // = 30, x is capped at 1336. _up is measured from the top edge because screen y grows
            // upward.
            if (_screenPos.x > Screen.width - _right)
            {
                _screenPos.x = Screen.width - _right;
            }
            else if (_screenPos.x < _left)
            {
                _screenPos.x = _left;
            }

            if (_screenPos.y > Screen.height - _up)
            {
                _screenPos.y = Screen.height - _up;
            }
            else if (_screenPos.y < _down)
            {
                _screenPos.y = _down;
            }
            _ray = _eventCamera.ScreenPointToRay(_screenPos);
            // Projects the clamped screen point onto the drag plane to get a world position.
            _plane.Raycast(_ray, out float dist);
            return _ray.GetPoint(dist);
        }

        private void OnDown(DragEvent3D eventData)
        {
            hintControl.StopHint();
            //在Dotween运动过程中又点击剪刀时对Scissors的缩放进行冲突取消
            Scissors.DOKill();
            // Scales up by 14% over 0.1 s. _dwonCallback is invoked without a null check, so
            // InitScissors must have supplied onDown.
            Scissors.DOScale(_oriScale * 1.14f, 0.1f).SetLink(Scissors.gameObject);
            _dwonCallback();
            ScissorsAnim.SetBool("IsDowning", true);
            ScissorsAnim.SetTrigger("Open");
        }

        private void OnDragScissors(DragEvent3D eventData)
        {
            // _rayDic is set in Show's completion, the same moment dragging becomes enabled, so
            // every drag casts along the camera-forward direction captured then.
            RaycastHit[] hits = Physics.RaycastAll(new Ray(RayPoint.position, _rayDic));
            for (int i = 0; i < hits.Length; i++)
            {
                string hitName = hits[i].collider.name;
                if (hitName.Contains("羊毛"))
                {
                    // Takes the last character as the hair index. For example, a collider named
                    // "羊毛3" selects _hairs[3]. The name must end in a digit within the hairs
                    // array, otherwise Parse or the index lookup throws.
                    int index = int.Parse(hitName.Substring(hitName.Length - 1, 1));
                    SheepHair hair = _hairs[index];
                    _hitSheepHairCallback?.Invoke(hair);
                    // Returns after the first matching hit, so at most one hair is reported per
                    // drag update.
                    return;
                }
            }
            // Reached only when no collider name contains "羊毛".
            StopCut();
        }

        private void OnUp(DragEvent3D eventData)
        {
            ScissorsAnim.SetBool("IsDowning", false);
            ScissorsAnim.SetTrigger("Close");
            //在Dotween运动过程中又点击剪刀时对Scissors的缩放进行冲突取消
            Scissors.DOKill();
            Scissors.DOScale(_oriScale, 0.1f).SetLink(Scissors.gameObject);
            // The end-drag callback runs first, then hints restart only while the scissors are in
            // the working state.
            _endDragCallback?.Invoke();
            StopCut();
            if (_isWork)
            {
                hintControl.StartHint();
            }
        }
        #endregion

        public void SetWorkState(bool isWork)
        {
            _isWork = isWork;
            if (!isWork)
            {
                hintControl.StopHint();
            }
        }

        public void StartCut()
        {
            // Plays the cut sound, closes the blades and restarts the falling-hair effect.
            Audio.Sound.Play("z_0x7f8a.seg/audio/sound/sfxcgxzyang01104.ogg");
            ScissorsAnim.SetTrigger("Close");
            PlayEffect();
            _isScissorsCutting = true;
        }
        
        public void StopCut()
        {
            if (_isScissorsCutting)
            {
                _isScissorsCutting = false;
            }
        }

        private void PlayEffect()
        {
            // Stopping before playing restarts the holder effect on repeated cuts.
            StopEffectAutoStop();
            App.Main.EffectManager.PlayHolders("羊毛掉落特效", CutEffect);
        }

        private void StopEffectAutoStop()
        {
            App.Main.EffectManager.StopHolders("羊毛掉落特效", CutEffect);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        #region TV

        /// <summary>
        /// Only the first call shows the input window, registers the move-button callbacks, and
        /// sets the TV plane and margins.
        /// </summary>
        private void AddTVInput()
        {
            if(_playerInputWidget == null)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;

                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
                _plane = new Plane(Vector3.forward, Scissors.position);
                SetPositionLimit(60, 30, 80, 30, ScreenAdp.ScreenAdapterType.Width);
            }
        }

        private Vector2 _screenPos;

        private Vector3 _initOffset;

        private Plane _plane;

        private Ray _ray;

        //边界限定
        private int _left;
        private int _right;
        private int _up;
        private int _down;

        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        private void OnDownTv()
        {
            // Seeds the screen position from the scissors' current projection and stores the
            // offset from the clamped plane point, so the scissors do not jump when the press
            // starts. It then reuses the touch press logic.
            _screenPos = _eventCamera.WorldToScreenPoint(Scissors.position);
            _initOffset = Scissors.position - UpdatePosition();
            OnDown(null);
            // The direction is sampled once at press and reused for every hold tick until release.
            Vector2 direction = _playerInputProxy.GetMoveDirection2D(1f);
            _playerInputWidget.SetHoldMoveButtonCallBack(delegate () {
                OnDragTv(Time.deltaTime, direction);
            });
        }

        private void OnUpTv()
        {
            OnUp(null);
        }

        private void OnDragTv(float t, Vector2 offset)
        {
            // Moves 200 px per second along the direction. For example, dt = 0.02 with direction
            // (1, 0) moves 4 px right.
            _screenPos += t * _tvSpeed * offset;
            Scissors.position = UpdatePosition() + _initOffset;
            // Reuses the touch drag handler to run hit detection at the new position.
            OnDragScissors(null);
        }

        private void TVButtonListenSwitch(bool enable)
        {
            AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
        }

        #endregion
    }
}
