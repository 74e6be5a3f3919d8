/*
 * Drives a tap-to-flap bird in a side-scrolling minigame. Click gives the bird a fixed upward
 * impulse through a Rigidbody it creates on demand. Update keeps the bird between a floor and a
 * ceiling, switches its shadow, and tilts it while the game runs. Hitting a trigger whose name
 * contains "障碍物" removes physics for two seconds and tells the controller. Each floor touch runs
 * CrashBackGround, which bounces the bird twice and on the third touch parks it and hands control
 * to the controller's tap-waiting loop. The Rigidbody is added and destroyed repeatedly, so every
 * user of _body first checks it or looks it up again.
 */
using System;
using System.Collections;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class Niao_Bird_Flying : BaseWidgetWithSObject
    {
        /// <summary>
        /// Physics body for gravity and jumps; while it is absent the bird hangs where it is.
        /// Unity's == null also reports true once the component has been destroyed.
        /// </summary>
        private Rigidbody _body;
        /// <summary>
        /// Set to 180 upward in Init; Click zeroes velocity before applying it, so every tap gives
        /// the same lift however fast the bird was falling.
        /// </summary>
        private Vector3 _jumpForce;
        private Collider _collider;
        /// <summary>
        /// Count of taps the bird accepted; every third (3, 6, 9, ...) calls PlayWord.
        /// </summary>
        private int _number;
        private GameObject _characterEffect;
        private System.Action<bool> _stopAndStart;
        private Action _startLoopTips;
        private Action _crash;
        /// <summary>
        /// True from an obstacle hit until the two-second recovery callback runs; CheckClick
        /// refuses taps meanwhile.
        /// </summary>
        private bool _isCrash;
        public Animator Ani { get; private set; }
        public GameObject EndPoint { get; private set; }
        public GameObject BirdMom { get; private set; }
        public GameObject DizzinessEffect { get; private set; }
        public GameObject Shadow { get; private set; }
        public Transform CameraPoint { get; private set; }
        /// <summary>
        /// Gates Rotate in Update and makes CrashBackGround a no-op while false; cleared during
        /// bounces and stuns, set again when physics returns.
        /// </summary>
        public bool IsGameStart { get; set; }
        public bool IsGameOver { get; set; }
        private bool _isCanClick = true;
        /// <summary>
        /// Handle of the latest CrashBackGround; FlyingToEndTarget removes it so a pending bounce
        /// does not run during the final move.
        /// </summary>
        private ILRSCoroutine.CoroutineID _crashCor;

        /// <summary>
        /// Must run before any tap, since it sets the jump force and the controller callbacks:
        /// stopAndStart pauses or resumes scrolling, startLoopTips waits for a tap after grounding,
        /// crash briefly reverses the scroll.
        /// </summary>
        public void Init(Action<bool> stopAndStart, Action startLoopTips, Action crash, GameObject characterEffect)
        {
            _jumpForce = new Vector3(0, 180, 0);
            _stopAndStart = stopAndStart;
            _startLoopTips = startLoopTips;
            _crash = crash;
            _characterEffect = characterEffect;
            _collider = gameObject.GetComponent<SphereCollider>();
        }

        /// <summary>
        /// Subscribes to per-frame and trigger events; OnDispose and FlyingToEndTarget unsubscribe
        /// the same handlers.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUpdateEvent(Update);
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        private void OnTriggerEnter(object obj)
        {
            // The event payload is the other collider.
            var other = (Collider) obj;
            if (other.name.Contains("障碍物"))
            {
                Ani.SetTrigger("Crash");
                _isCrash = true;
                App.Main.EffectManager.HideHolders(DizzinessEffect.name, DizzinessEffect);
                App.Main.EffectManager.ShowHolders(DizzinessEffect.name, DizzinessEffect);
                other.GetComponent<Animator>().SetTrigger("Crash");
                Audio.Sound.Play("z_0x9e1f.seg/audio/sound/sfxcgxzniao07403.ogg");
             
                // Disabling the obstacle's collider stops the still-overlapping bird from
                // triggering again; the delayed callback enables it after the stun.
                other.GetComponent<CapsuleCollider>().enabled = false;
                if (_body != null)
                {
                    // Without a Rigidbody the bird stops falling and stays frozen for the stun.
                    UnityEngine.Object.Destroy(_body);
                }

                _crash?.Invoke();
             
               // After 2 s physics comes back unless the game ended meanwhile; SetLink kills the
               // sequence if the bird object is destroyed.
               DOTween.Sequence()
                    .AppendInterval(2)
                    .AppendCallback(() =>
                    {
                        if (!IsGameOver)
                        {
                            _body=gameObject.AddComponent<Rigidbody>();
                            IsGameStart = true;
                        }

                        _isCrash = false;
                        App.Main.EffectManager.HideHolders(DizzinessEffect.name, DizzinessEffect);
                        other.GetComponent<CapsuleCollider>().enabled = true;
                    })
                    .SetLink(gameObject);
            }
        }

        /// <summary>
        /// Height bands use localPosition: below 0.1 is a floor hit, 0.1 to 0.2 shows the shadow,
        /// above that hides it. For example, y = 0.05 is snapped to 0.15 and starts a bounce, while
        /// y = 0.15 only shows the shadow.
        /// </summary>
        private void Update()
        {
            if (transform.localPosition.y < 0.1f)
            {
                // Lifting to 0.15 takes the bird out of the floor band, so the next frame does not
                // start another bounce.
                transform.localPosition = new Vector3(transform.localPosition.x, 0.15f, transform.localPosition.z);
                _crashCor = (RefSObject.StartCor(CrashBackGround()));
            }
            else if (transform.localPosition.y < 0.2f)
            {
                if (Shadow != null)
                {
                    Shadow.SetActive(true);
                }
            }
            else
            {
                if (Shadow != null)
                {
                    Shadow.SetActive(false);
                }
            }

            // Ceiling in local units; CheckClick separately refuses taps at world y 3.2 or above.
            if (transform.localPosition.y > 4.2f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 4.2f, transform.localPosition.z);
            }

            if (IsGameStart)
            {
                Rotate();
            }
        }

        /// <summary>
        /// Pitches the nose down at 50°/s until eulerAngles.x reaches 50. After a tap sets -35
        /// (reported as 325), 85° remain, so the tilt stops after about 1.7 s.
        /// </summary>
        private void Rotate()
        {
            if ((transform.rotation.eulerAngles.x >= 280) || (transform.rotation.eulerAngles.x <= 50))
            {
                transform.Rotate(50 * Time.deltaTime, 0, 0);
            }
        }

        /// <summary>
        /// The controller asks this before each tap. A refusal caused by height also advances the
        /// tilt by one frame's step.
        /// </summary>
        public bool CheckClick()
        {
            if (IsGameOver)
            {
                return false;
            }

            if (_isCrash)
            {
                return false;
            }

            if (!_isCanClick || transform.position.y >= 3.2f || transform.localPosition.y <= 0.1f)
            {
                Rotate();
                return false;
            }

            return true;
        }

        public void Click()
        {
            // The controller adds Rigidbodies directly, so an existing component is reused and
            // _body is looked up again only when it is null or destroyed.
            if (gameObject.GetComponent<Rigidbody>() == null)
            {
                _body = gameObject.AddComponent<Rigidbody>();
            }
            else
            {
                if (_body == null)
                {
                    _body = gameObject.GetComponent<Rigidbody>();
                }
            }

            Fly();
            // A tap resets the floor-hit count, so only three floor touches without a tap between
            // them ground the bird.
            _crashCount = 0;
            Audio.Sound.Play("z_0x9e1f.seg/audio/sound/sfxcgxzniao07401.ogg");

            _body.velocity = Vector3.zero;
            _body.AddForce(_jumpForce);
            // Nose up at -35 facing yaw 90; Rotate then brings it down again.
            transform.rotation = Quaternion.Euler(-35, 90, 0);
            _number++;
            if (_number % 3 == 0)
            {
                PlayWord();
            }
        }

        /// <summary>
        /// Deactivating first means the activation fires again even if the effect is still active
        /// from the previous word.
        /// </summary>
        void PlayWord()
        {
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        public int _crashCount;

        /// <summary>
        /// Floor-hit handling: hit 1 bounces with force 120 and hit 2 with 80, each with a squash.
        /// Hit 3 disables the collider, stops the scroll, parks the bird at 0.12 (above the 0.1
        /// floor, so Update does not retrigger), removes physics and starts the tap loop. After hit
        /// 3, IsGameStart stays false until the controller sets it.
        /// </summary>
        IEnumerator CrashBackGround()
        {
            if (IsGameStart)
            {
                IsGameStart = false;

                _crashCount++;

                if (_crashCount >= 3)
                {
                    _collider.enabled = false;
                    _crashCount = 0;
                    _stopAndStart?.Invoke(false);
                    transform.localPosition =
                        new Vector3(transform.localPosition.x, 0.12f, transform.localPosition.z);
                    // The body is fetched or created only so the Destroy below is sure to remove
                    // any Rigidbody present.
                    if (_body == null)
                    {
                        if (gameObject.GetComponent<Rigidbody>() != null)
                        {
                            _body = gameObject.GetComponent<Rigidbody>();
                        }
                        else
                        {
                            _body = gameObject.AddComponent<Rigidbody>();
                        }
                    }

                    UnityEngine.Object.Destroy(_body);
                    Idle();
                    _startLoopTips?.Invoke();
                }
                else
                {
                    // With no body, for example during a stun, no bounce happens and IsGameStart
                    // remains false until the stun callback sets it.
                    if (_body == null)
                    {
                        yield break;
                    }

                    _body.velocity = new Vector3(0, 0, 0);
                    if (_crashCount == 1)
                    {
                        _body.AddForce(new Vector3(0, 120, 0));
                    }
                    else if (_crashCount == 2)
                    {
                        _body.AddForce(new Vector3(0, 80, 0));
                    }

                    DoBridScale();
                    transform.rotation = Quaternion.Euler(-35, 90, 0);
                    Audio.Sound.Play("z_0x9e1f.seg/audio/sound/sfxcgxzniao07402.ogg");

                    yield return null;
                    IsGameStart = true;
                }
            }
        }

        /// <summary>
        /// Coroutine that removes physics and reverses the scroll via the crash callback for `time`
        /// seconds, then restores both unless the game is over.
        /// </summary>
        public IEnumerator Invincible(float time)
        {
            if (_body == null)
            {
                if (gameObject.GetComponent<Rigidbody>() != null)
                {
                    _body = gameObject.GetComponent<Rigidbody>();
                }
                else
                {
                    _body = gameObject.AddComponent<Rigidbody>();
                }
            }

            UnityEngine.Object.Destroy(_body);
            _crash?.Invoke();
            yield return Coro.Wait(time);
            if (!IsGameOver)
            {
                _body = gameObject.AddComponent<Rigidbody>();
                IsGameStart = true;
            }
        }

        /// <summary>
        /// Ends the bird's play: IsGameOver blocks taps and stops the delayed restorers from adding
        /// the Rigidbody back.
        /// </summary>
        public void DestroyRigibody()
        {
            IsGameStart = false;
            IsGameOver = true;
            UnityEngine.Object.Destroy(gameObject.GetComponent<Rigidbody>());
        }

        /// <summary>
        /// Final sequence: cancels any bounce and stops floor and obstacle handling, moves the
        /// camera, and tweens the bird over 1 s to EndPoint's world position raised by 1.3 before
        /// playing Happy. At 3.567 s it switches to idle and turns to yaw 160.
        /// </summary>
        public void FlyingToEndTarget()
        {
            if (_crashCor != null)
            {
                _crashCor.RemoveCor();
            }

            gameObject.UnHandleUpdateEvent(Update);
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);

            transform.DOLocalMove(new Vector3(EndPoint.transform.position.x, EndPoint.transform.position.y + 1.3f,
                    EndPoint.transform.position.z), 1)
                .OnComplete(() => { Happy(); })
                .SetLink(gameObject);

            DOTween.Sequence()
                .AppendInterval(3.567f)
                .AppendCallback(() =>
                {
                    Idle();
                    transform.DOLocalRotate(new Vector3(0, 160, 0), 0.3f);
                })
                .SetLink(gameObject);
        }

        /// <summary>
        /// Squashes the height to 0.7 over 0.3 s, then restores it to 1 over 0.2 s.
        /// </summary>
        private void DoBridScale()
        {
            transform.DOScaleY(0.7f, 0.3f)
                .OnComplete(() => { transform.DOScaleY(1f, 0.2f).SetLink(gameObject); })
                .SetLink(gameObject);
        }

        private void Idle()
        {
            Ani.SetTrigger("Idle");
        }

        public void Fly()
        {
            Ani.SetTrigger("Fly");
        }

        private void Happy()
        {
            Audio.Sound.Play("z_0x9e1f.seg/audio/sound/sfxcgxzniao07404.ogg");
            Ani.SetTrigger("Happy");
        }

        /// <summary>
        /// The controller calls this 1.5 s after the fifth spawn-trigger hit; both objects pop in
        /// from zero scale over 0.2 s.
        /// </summary>
        public void ShowEnd()
        {
            EndPoint.transform.localScale = Vector3.zero;
            EndPoint.SetActive(true);
            EndPoint.transform.DOScale(1, 0.2f).SetLink(EndPoint);
            BirdMom.transform.localScale = Vector3.zero;
            BirdMom.SetActive(true);
            BirdMom.transform.DOScale(1, 0.2f).SetLink(BirdMom);
        }

        #region base

        protected Niao_Bird_Flying(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Paths are relative. FindOutside searches the grandparent for the end-point objects and
        /// the camera point, and the parent for the shadow.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Ani = gameObject.GetComponent<Animator>();
            DizzinessEffect = FindObject($"小鸟_1/小鸟_2/小鸟_3/小鸟_4/通用眩晕效果01", transform);
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            var findOutside = outParent.parent;
            EndPoint = FindObject($"PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/终点", findOutside);
            BirdMom = FindObject($"PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/鸟妈妈", findOutside);
            CameraPoint = FindObject("CameraPoint", findOutside).transform;
            Shadow = FindObject($"影子", outParent);
        }

        #endregion
    }
}
