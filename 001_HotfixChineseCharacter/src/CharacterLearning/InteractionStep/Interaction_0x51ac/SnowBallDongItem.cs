/*
 * A pooled snowball that is placed, tapped, shot along world +z and then reports what happened.
 * SetPosition puts it in place and marks it ready. A tap while it is ready and not flying goes to
 * _onDownBall. Shoot starts a looping spin, detaches the shadow and switches on movement: while
 * isShooting is true, Update moves the ball forward each frame and reports _onBallOut once z
 * passes outLimit, and a trigger with a snowman-named collider reports _onBallHitSnowMan. PlayHit
 * and Disappear end the flight with different effects, and ResetItem restores the idle state when
 * the item is reused.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using XPI;
using static XPI.Aud;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class SnowBallDongItem : ItemInPoolBaseWidget
    {
        /// <summary>
        /// True from Shoot until PlayHit, Disappear or ResetItem; Update movement and trigger
        /// handling run only while it is true.
        /// </summary>
        public bool isShooting;

        /// <summary>
        /// ResetItem sets this to -1; the owner assigns the lane.
        /// </summary>
        public int laneIndex;
        /// <summary>
        /// True from SetPosition until Shoot or ResetItem; Shoot does nothing while it is false.
        /// </summary>
        public bool isInPosition;
        private IAudioPlaybackInfo _loopSound;
        /// <summary>
        /// The ball-to-shadow offset is captured once in Initialize, so the shadow keeps the same
        /// relative position after it is unparented.
        /// </summary>
        private Vector3 _shadowOffset;
            
        /// <summary>
        /// 飞出界离开四个雪人的范围
        /// </summary>
        public float outLimit = 2.5f;

        /// <summary>
        /// World units per second along +z. At the default 2.5, a ball starting at z 0 passes the
        /// default outLimit of 2.5 after about one second.
        /// </summary>
        public float moveSpeed = 2.5f;

        public Transform Ball { get; private set; }

        public Animator BallAnim { get; private set; }

        public Transform Shadow { get; private set; }

        public GameObject PopEffect { get; private set; }
        public GameObject HitEffect { get; private set; }

        public GameObject ScrollEffect { get; private set; }



        private Action<Transform> _onDownBall;
        private Action<Transform> _onBallOut;
        private Action<Transform, Transform > _onBallHitSnowMan;

        #region 重写

        protected override void Initialize()
        {
            base.Initialize();
            // Measured from the prefab's starting layout, before any movement.
            _shadowOffset = Ball.position - Shadow.position;
            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            isShooting = false;
            isInPosition = false;
            // Stopping the infinite spin tween first keeps it from overwriting the rotation reset
            // below.
            Ball.DOKill();
            Ball.localPosition = Vector3.zero;
            // Vector2.zero converts implicitly to a zero Vector3, so all three angles are cleared.
            Ball.localEulerAngles = Vector2.zero;
            laneIndex = -1;
            Shadow.position = Ball.position - _shadowOffset;
            // Reparenting to the ball makes the shadow follow an idle ball without Update's help.
            Shadow.SetParent(Ball);

            Shadow.gameObject.SetActive(false);
            BallAnim.enabled = false;

            PopEffect.SetActive(false);
            HitEffect.SetActive(false);
            ScrollEffect.SetActive(false);
        }
        #endregion

        public void InitBall(Action<Transform> onDownBall, Action<Transform> onBallOut, Action<Transform, Transform> onBallHitSnowMan)
        {
            gameObject.OnDown(OnDown);
            _onDownBall = onDownBall;
            _onBallOut = onBallOut;
            _onBallHitSnowMan = onBallHitSnowMan;
        }
        
        public void SetInteractable(bool isinteractable)
        {
            if (gameObject.GetComponent<DownEvent>() != null)
            {
                gameObject.GetComponent<DownEvent>().enabled = isinteractable;
            }
        }

        private void OnDown(DownEvent ed){
            // Taps before placement or during flight are ignored.
            if (isInPosition && !isShooting)
            {
                _onDownBall?.Invoke(transform);
            }
        }

        public void SetPosition(Vector3 p)
        {
            Ball.position = p;
            isInPosition = true;
            BallAnim.gameObject.SetActive(true);
            BallAnim.enabled = true;
            Shadow.gameObject.SetActive(true);
            Audio.Sound.Play("z_0x51ac.seg/audio/sound/sfxcgxzdong12401.ogg");
        }

        public void Shoot()
        {
            if (isInPosition)
            {
                isShooting = true;
                // Spins 360 degrees about local x every 0.3 s, looping without end until DOKill;
                // SetLink ties the tween to the ball object.
                Ball.DOBlendableLocalRotateBy(Vector3.right * 360, 0.3f, RotateMode.LocalAxisAdd)
                    .SetEase(Ease.Linear).SetLoops(-1)
                    .SetLink(Ball.gameObject);
                isInPosition = false;
                // Detaching keeps the shadow from spinning with the ball; from now on Update
                // positions it.
                Shadow.SetParent(Ball.parent);
                ScrollEffect.SetActive(true);
                // Any earlier loop handle is disposed before it is replaced, so only one handle is
                // held at a time.
                _loopSound?.Dispose();
                // The handle is kept so that PlayHit, Disappear and Recycle can stop or dispose
                // it.
                _loopSound = Audio.Sound.Play("z_0x51ac.seg/audio/sound/sfxcgxzdong12404.ogg",  true);
            }
        }

        public void PlayHit()
        {
            // Clearing this first stops Update movement and further trigger callbacks.
            isShooting = false;
            Ball.DOKill();
            HitEffect.SetActive(true);
            BallAnim.gameObject.SetActive(false);
            ScrollEffect.SetActive(false);
            _loopSound?.Stop();
            Shadow.gameObject.SetActive(false);
        }

        public void Disappear()
        {
            isShooting = false;
            ScrollEffect.SetActive(false);
            _loopSound?.Stop();
            Ball.DOKill();
            BallAnim.gameObject.SetActive(false);
            PopEffect.SetActive(true);
            Audio.Sound.Play("z_0x51ac.seg/audio/sound/sfxcgxzdong12406.ogg");
            Shadow.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (isShooting)
            {
                // The ball stops moving once past the limit, and the callback fires again on every
                // frame until the handler clears isShooting, for example through Disappear.
                if (Ball.position.z > outLimit)
                {
                    _onBallOut?.Invoke(transform);
                }
                else
                {
                    Ball.position += Vector3.forward * Time.deltaTime * moveSpeed;
                    // Keeps the detached shadow on the same offset from the ball.
                    Shadow.position = Ball.position - _shadowOffset;
                }
            }
        }

        public override void Recycle()
        {
            base.Recycle();
            // Disposes the looping sound when the item returns to the pool.
            _loopSound?.Dispose();
        }

        private void OnTriggerEnter(object other)
        {
            if (isShooting)
            {
                // The direct cast throws if the event passes an object that is not a Collider.
                var coll = (Collider)other;
                if (coll != null && coll.name.Contains("雪人"))
                {
                    Log.Info(coll.transform.name);
                    // Passes the ball's own transform and the snowman's transform, so the handler
                    // can tell which pair collided.
                    _onBallHitSnowMan?.Invoke(transform, coll.transform);
                }
            }
        }


        #region 重写Widget

        protected SnowBallDongItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The ball is the item's root, so moving or spinning Ball moves every child, including
            // the effects.
            Ball = transform;
            BallAnim = BaseView.FindObject("雪球生成", transform).GetComponent<Animator>();
            Shadow = BaseView.FindObject("影子", transform).transform;
            PopEffect = BaseView.FindObject("雪球自爆特效", transform);
            HitEffect = BaseView.FindObject("击中特效", transform);
            // The scroll effect sits under the shadow, so it follows the shadow and does not spin
            // with the ball.
            ScrollEffect = BaseView.FindObject("影子/雪球滚动特效", transform);
        }



        #endregion

        private void OnDisable()
        {
        }


        public void FindOutside(Transform outParent)
        {
        }
    }
}
