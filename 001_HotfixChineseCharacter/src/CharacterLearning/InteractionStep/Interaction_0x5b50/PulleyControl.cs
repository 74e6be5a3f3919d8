/*
 * Moves a pulley back and forth along a path and lowers or raises the sprite point on its rope.
 * InitPulley builds a paused path tween that plays forward and then back. FixedUpdate then drives
 * it by hand with _currentMoveRate, flipping the wheel's spin direction at each turn. While the
 * pulley is not moving and the rope is being pulled, FixedUpdate also stretches the rope and its
 * texture tiling to match the sprite point's height. SetData has to run first, because it supplies
 * PathParent and SpriteDownPoint and registers FixedUpdate.
 */
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b50
{
    public class PulleyControl : BaseWidgetWithSObject
    {
        public Transform Pulley { get; private set; }
        public Transform Wheel { get; private set; }
        public Transform Rope { get; private set; }
        public Renderer RopeRanderer { get; private set; }
        public Transform SpriteFollowPoint { get; private set; }
        public Transform PathParent { get; private set; }
        public Transform SpriteDownPoint { get; private set; }
        public Transform SpritePoint { get; private set; }
        public GameObject PulleyPart { get; private set; }

        public Vector2 ropeRange = new Vector2(0.5f, 1.5f);
        public float moveSpeed = 0.15f;

        public bool isMoving = false;
        public bool isPullingRope = false;

        /// <summary>
        /// 1 while heading out along the path and -1 on the way back. Only the wheel's spin uses
        /// it.
        /// </summary>
        int _currentMoveDir = 1;
        Tween _moveTween;
        /// <summary>
        /// Position in the whole two-loop tween, 0 to 1. The range 0 to 0.5 is the outward pass and
        /// 0.5 to 1 the return.
        /// </summary>
        float _currentMoveRate = 0;
        Material _ropeMat;
        float _oriSpriteY = 0;

        public PulleyControl SetData(Interaction_0x5b50_Widget widget)
        {
            PathParent = widget.PathParent.transform;
            SpriteDownPoint = widget.SpriteDownPoint.transform;
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
            InitPulley();
            return this;
        }

        /// <summary>
        /// PathParent needs at least four children, because slot 3 is always replaced by the
        /// pulley's own position. The tween starts paused and is never auto-killed, so it can be
        /// driven by Goto repeatedly. GotoWaypoint(3) puts the pulley back where it stood, and the
        /// rate read from the tween makes movement resume from that point.
        /// </summary>
        public void InitPulley()
        {
            _ropeMat = RopeRanderer.material;

            // Texture tiling in y follows the rope's y scale, so a longer rope repeats the texture
            // instead of stretching it.
            _ropeMat.SetTextureScale("_MainTex", new Vector2(1, Rope.localScale.y));
            _oriSpriteY = SpritePoint.localPosition.y;
            Vector3[] path = new Vector3[PathParent.childCount];
            for (int i = 0; i < path.Length; i++)
            {
                if (i == 3) path[3] = Pulley.localPosition;
                else path[i] = PathParent.GetChild(i).localPosition;
            }
            Pulley.localPosition = path[0];
            this._moveTween = Pulley.DOLocalPath(path, 0.5f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InOutSine).SetLoops(2, LoopType.Yoyo).SetLink(Pulley.gameObject).SetAutoKill(false).Pause();
            _moveTween.GotoWaypoint(3, false);
            _currentMoveRate = _moveTween.ElapsedPercentage();
        }

        void FixedUpdate()
        {
            if (isMoving)
            {
                // With moveSpeed 0.15 at a fixed step of 0.02 s, the rate grows by 0.003 per step,
                // so a full out-and-back cycle takes about 6.7 s.
                _currentMoveRate += moveSpeed * Time.fixedDeltaTime;
                // Passing 1 wraps the rate back near 0 and starts a new outward pass. The first
                // step past 0.5 switches the wheel to the return direction, only once per pass.
                if (_currentMoveRate > 1) { _currentMoveRate--; _currentMoveDir = 1; ChangeWheelDirection(); }
                else if (_currentMoveDir > 0 && _currentMoveRate >= 0.5f)
                {
                    _currentMoveDir = -1;
                    ChangeWheelDirection();
                }
                _moveTween.Goto(_currentMoveRate, false);
            }
            else if (isPullingRope)
            {
                // Rope length is only tracked here while the pulley is stopped.
                UpdateRopeLength(SpritePoint.localPosition.y);
            }
        }
        public void UpdateRopeLength(float spriteLocalY)
        {
            // The rope grows as the sprite point goes lower. For example, y = -3 gives a length of
            // 1.5. The length is positive only while spriteLocalY is below -1.5.
            float length = -spriteLocalY-1.5f;
            Rope.localScale = new Vector3(1,length,1);
            _ropeMat.SetTextureScale("_MainTex", new Vector2(1, length));
        }
        void ChangeWheelDirection()
        {
            // Kills the current spin before starting a new one, so the two rotations never add up.
            // Each direction is one full turn per second, repeated without end.
            Wheel.DOKill();
            if (_currentMoveDir > 0) Wheel.DOBlendableLocalRotateBy(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(Wheel.gameObject).SetLoops(-1);
            else Wheel.DOBlendableLocalRotateBy(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(Wheel.gameObject).SetLoops(-1);
        }

        public void StartMove()
        {
            isMoving = true;
            ChangeWheelDirection();
            // The same clip path is used by StopMove to look up and stop this looping sound.
            Audio.Sound.Play("z_0x5b50.seg/audio/sound/sfxcgxzzi13201.ogg",false).Loop = true;
        }
        public void StopMove()
        {
            isMoving = false;
            Wheel.DOKill();
            Audio.Sound.GetInfo("z_0x5b50.seg/audio/sound/sfxcgxzzi13201.ogg")?.Stop(false, true);
        }
        public void DropRope()
        {
            isPullingRope = true;
            // The target is SpriteDownPoint's world y, while PullRope returns to the stored local
            // y. When the tween completes, FixedUpdate stops resizing the rope.
            SpritePoint.DOMoveY(SpriteDownPoint.position.y, 0.6f).SetLink(SpritePoint.gameObject).OnComplete(()=> 
            {
                isPullingRope = false;
            });
            Audio.Sound.Play("z_0x5b50.seg/audio/sound/sfxcgxzzi13202.ogg", false);
        }
        public void PullRope()
        {
            isPullingRope = true;
            // _oriSpriteY is recorded in InitPulley, so the sprite point goes back to its height
            // from before the first drop.
            SpritePoint.DOLocalMoveY(_oriSpriteY, 0.6f).SetLink(SpritePoint.gameObject).OnComplete(() =>
            {
                isPullingRope = false;
            });
        }
        public void HidePulley()
        {
            PulleyPart.SetActive(false);
        }

        protected PulleyControl(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            Pulley = transform;
            Wheel = BaseView.FindObject("滑轮部件/滑轮", transform).transform;
            Rope = BaseView.FindObject("滑轮部件/绳", transform).transform;
            RopeRanderer = BaseView.FindObject("滑轮部件/绳/第32课场景-汉字子-绳子", transform).GetComponent<Renderer>();
            SpriteFollowPoint = BaseView.FindObject("滑轮部件/绳/了精灵点", transform).transform;
            SpritePoint = BaseView.FindObject("了精灵", transform).transform;
            PulleyPart = BaseView.FindObject("滑轮部件", transform);
        }
    }
}
