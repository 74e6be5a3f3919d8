/*
 * Runs the player's bird in a tap-to-fly game. Each tap gives the Rigidbody an upward push. Update
 * clamps the bird between the ground and a ceiling and turns ground contact into a bounce, and a
 * third bounce in a row puts the bird into an idle wait. Obstacle triggers stun the bird by
 * removing its Rigidbody for two seconds. The three Init callbacks let the owning controller pause
 * or resume scrolling, start tap tips and knock the scenery back. Init must run before taps or
 * collisions arrive, since it sets the jump force and the SphereCollider used when the bird is
 * grounded.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using App.Main;
    using Babybus.Evo.RemoteControl;
    using DG.Tweening;
    using UnityEngine;
    using ILRSTunnel = ILRuntime.Redstone.ILRSTunnel;
    using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
    using Coro = ILRuntime.Redstone.Coro;

    public class Niao_Bird_Flying : BaseWidgetWithSObject
    {
        private bool _isCanClick = true;
        private Rigidbody _body;
        /// <summary>
        /// Upward force for each tap, set in Init. AddForce is called with its default mode once
        /// per tap, so the push is a single physics step and not a sustained thrust.
        /// </summary>
        private Vector3 _jumpForce;
        private Collider _collider;
        /// <summary>
        /// Counts every tap and is never reset, so the character effect fires on taps 3, 6, 9 and
        /// so on.
        /// </summary>
        private int _number;
        private GameObject _characterEffect;
        public Animator Ani { get; private set; }
        public GameObject EndPoint { get; private set; }
        public GameObject BirdMom { get; private set; }
        public GameObject DizzinessEffect { get; private set; }
        public GameObject Shadow { get; private set; }
        public Transform CameraPoint { get; private set; }
        public bool IsGameStart { get; set; }
        public bool IsGameOver { get; set; }
        private Action<bool> _stopAndStart;
        private Action _startLoopTips;
        private Action _crash;
        /// <summary>
        /// True from an obstacle hit until the two-second recovery ends, and while true CheckClick
        /// refuses taps.
        /// </summary>
        private bool _isCrash;
        /// <summary>
        /// Ground bounces since the last tap. Click sets it to 0 and CrashBackGround raises it, so
        /// three grounds in a row without a tap trigger the idle wait.
        /// </summary>
        public int _crashCount;

        public void Init(Action<bool> stopAndStart, Action startLoopTips, Action crash, GameObject characterEffect)
        {
            _jumpForce = new Vector3(0, 180, 0);
            _stopAndStart = stopAndStart;
            _startLoopTips = startLoopTips;
            _crash = crash;
            _characterEffect = characterEffect;
            _collider = gameObject.GetComponent<SphereCollider>();
        }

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

        /// <summary>
        /// The name test uses the same string the controller uses to find its obstacle templates.
        /// Hiding the dizziness holder before showing it restarts an effect that is already
        /// playing. The obstacle's CapsuleCollider is disabled so it cannot hit the bird again
        /// during the stun. Destroying the Rigidbody holds the bird in the air until the delayed
        /// callback adds a new one, unless DestroyRigibody has ended the game in the meantime.
        /// </summary>
        private void OnTriggerEnter(object obj)
        {
            Collider other = (Collider)obj;
            if (other.name.Contains("障碍物"))
            {
                Ani.SetTrigger("Crash");
                _isCrash = true;
                App.Main.EffectManager.HideHolders(DizzinessEffect.name, DizzinessEffect);
                App.Main.EffectManager.ShowHolders(DizzinessEffect.name, DizzinessEffect);
                other.GetComponent<Animator>().SetTrigger("Crash");
                Audio.Sound.Play("z_0x98de.seg/audio/sound/sfxcgxzniao07403.ogg", false);
                other.GetComponent<CapsuleCollider>().enabled = false;
                if (_body != null)
                {
                    UnityEngine.Object.Destroy(_body);
                }
                _crash?.Invoke();
                DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
                {
                    if (!IsGameOver)
                    {
                        _body = gameObject.AddComponent<Rigidbody>();
                        IsGameStart = true;
                    }
                    _isCrash = false;
                    App.Main.EffectManager.HideHolders(DizzinessEffect.name, DizzinessEffect);
                    other.GetComponent<CapsuleCollider>().enabled = true;
                }).SetLink(gameObject);
            }
        }

        /// <summary>
        /// Below local y 0.1 the bird is pushed up to 0.15 and a bounce begins. Between 0.1 and 0.2
        /// the shadow shows. At 4.2 the bird is clamped to form a ceiling. Tilting happens only
        /// while IsGameStart is true.
        /// </summary>
        private void Update()
        {
            if (transform.localPosition.y < 0.1)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, 0.15f, transform.localPosition.z);
                ChineseCharacterUtility.StartCor(RefSObject, CrashBackGround());
            }
            else if (transform.localPosition.y < 0.2f)
            {
                if (Shadow != null)
                {
                    Shadow.SetActive(true);
                }
            }
            else if (Shadow != null)
            {
                Shadow.SetActive(false);
            }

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
        /// The nose turns forward at 50 degrees per second and stops once the x angle leaves the
        /// 280–360 and 0–50 range. After a tap sets x to -35 (read back as 325), it takes about 1.7
        /// s to pass 85 degrees and stop just beyond 50.
        /// </summary>
        private void Rotate()
        {
            if (transform.rotation.eulerAngles.x >= 280 || transform.rotation.eulerAngles.x <= 50)
            {
                transform.Rotate(50 * Time.deltaTime, 0, 0);
            }
        }

        /// <summary>
        /// Accepts a tap only when the game is running, the bird is not stunned, its world y is
        /// under 3.2 and it is off the ground (local y above 0.1). Every rejected tap other than
        /// game-over and stun still nudges the tilt by one frame.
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
            if (_isCanClick && transform.position.y < 3.2f && transform.localPosition.y > 0.1f)
            {
                return true;
            }

            Rotate();
            return false;
        }

        /// <summary>
        /// Reuses or adds a Rigidbody, because a stun, a ground stop or the controller may have
        /// removed it. Velocity is zeroed before the push so every tap gives the same jump whatever
        /// the current fall speed.
        /// </summary>
        public void Click()
        {
            if (gameObject.GetComponent<Rigidbody>() == null)
            {
                _body = gameObject.AddComponent<Rigidbody>();
            }
            else if (_body == null)
            {
                _body = gameObject.GetComponent<Rigidbody>();
            }

            Fly();
            _crashCount = 0;
            Audio.Sound.Play("z_0x98de.seg/audio/sound/sfxcgxzniao07401.ogg", false);
            _body.velocity = Vector3.zero;
            _body.AddForce(_jumpForce);
            transform.rotation = Quaternion.Euler(-35, 90, 0);
            _number++;
            if (_number % 3 == 0)
            {
                PlayWord();
            }
        }

        /// <summary>
        /// Clearing IsGameStart first makes later frames return at once while this bounce is in
        /// progress. Bounces 1 and 2 push up with 120 and then 80. The third stops scrolling, parks
        /// the bird at y 0.12 and drops its Rigidbody. At 0.12 the bird is above the 0.1 ground
        /// test, so it neither bounces again nor fails CheckClick. The SphereCollider stays
        /// disabled until the controller's tip loop turns it back on after a tap.
        /// </summary>
        private IEnumerator CrashBackGround()
        {
            if (!IsGameStart)
            {
                yield break;
            }
            IsGameStart = false;
            _crashCount++;
            if (_crashCount >= 3)
            {
                _collider.enabled = false;
                _crashCount = 0;
                _stopAndStart?.Invoke(false);
                transform.localPosition = new Vector3(transform.localPosition.x, 0.12f, transform.localPosition.z);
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
                Audio.Sound.Play("z_0x98de.seg/audio/sound/sfxcgxzniao07402.ogg", false);
                yield return null;
                IsGameStart = true;
            }
        }

        /// <summary>
        /// Works like an obstacle stun with a caller-given length. The Rigidbody is found or
        /// created only so there is always one to destroy.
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
        /// IsGameOver stops any pending stun or Invincible timer from re-adding physics, and also
        /// blocks taps.
        /// </summary>
        public void DestroyRigibody()
        {
            IsGameStart = false;
            IsGameOver = true;
            UnityEngine.Object.Destroy(gameObject.GetComponent<Rigidbody>());
        }

        /// <summary>
        /// The bird tweens to a point 1.3 above EndPoint's world position, and after 3.567 s it
        /// idles and turns to face y 160.
        /// </summary>
        public void FlyingToEndTarget()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);
            transform.DOLocalMove(new Vector3(EndPoint.transform.position.x, EndPoint.transform.position.y + 1.3f, EndPoint.transform.position.z), 1, false).OnComplete(() =>
            {
                Happy();
            }).SetLink(gameObject);
            DOTween.Sequence().AppendInterval(3.567f).AppendCallback(() =>
            {
                Idle();
                transform.DOLocalRotate(new Vector3(0, 160, 0), 0.3f);
            }).SetLink(gameObject);
        }
        /// <summary>
        /// Turning the effect off and on again restarts any playback tied to its enable, before the
        /// pronunciation notification is sent.
        /// </summary>
        private void PlayWord()
        {
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        /// <summary>
        /// Squashes the bird to 0.7 on the Y scale over 0.3 s, then returns it to 1 over 0.2 s, as
        /// feedback for a bounce.
        /// </summary>
        private void DoBridScale()
        {
            transform.DOScaleY(0.7f, 0.3f).OnComplete(() =>
            {
                transform.DOScaleY(1, 0.2f).SetLink(gameObject);
            }).SetLink(gameObject);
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
            Audio.Sound.Play("z_0x98de.seg/audio/sound/sfxcgxzniao07404.ogg", false);
            Ani.SetTrigger("Happy");
        }

        /// <summary>
        /// Both objects start at zero scale and are enabled before tweening, so they grow into view
        /// over 0.2 s.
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

        protected Niao_Bird_Flying(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Ani = gameObject.GetComponent<Animator>();
            // Finds the dizziness effect at a fixed path below the bird's own transform.
            DizzinessEffect = BaseView.FindObject("小鸟_1/小鸟_2/小鸟_3/小鸟_4/通用眩晕效果01", this.transform);
            FindOutside(this.transform.parent);
        }
        /// <summary>
        /// EndPoint, BirdMom and CameraPoint are looked up under the parent of outParent, while
        /// Shadow is looked up directly under outParent.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            Transform outParentPa = outParent.parent;
            EndPoint = BaseView.FindObject("PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/终点", outParentPa);
            BirdMom = BaseView.FindObject("PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/鸟妈妈", outParentPa);
            CameraPoint = BaseView.FindObject("CameraPoint", outParentPa).transform;
            Shadow = BaseView.FindObject("影子", outParent);
        }
    }
}
