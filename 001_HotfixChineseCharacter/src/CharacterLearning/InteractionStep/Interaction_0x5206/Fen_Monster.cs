/*
 * Drives one coin monster in the 0x5206 game. Init places the monster, stores the paths and the
 * completion callback, and plays the show animation. Update moves it back and forth along local X
 * between MinDis and MaxDis while IsMonstMove is true. The speed comes from Move, NormolSpeed or
 * SlowSpeed. OnHit stops the movement, shows the character and the hit feedback, and starts
 * CoinIn. CoinIn throws the coins out along the two paths, raises the collection effect once per
 * coin, destroys the monster and invokes the callback. Update is registered in Initialize and
 * removed in OnDispose.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5206
{
    public class Fen_Monster : BaseWidgetWithSObject
    {
        private Animator _animator;
        /// <summary>
        /// Filled in Initialize from the children of CoinParent. Each entry is the grandchild
        /// GetChild(0).GetChild(0) of one child, so every child needs that depth.
        /// </summary>
        public Transform[] _coinArray;
        private Transform[] _path1;
        private Transform[] _path2;
        private GameObject _characterEffect;
        private GameObject _allowEffect;
        private Transform _lightPigEffectTf;
        private Action _nextCallBack;
        /// <summary>
        /// The number of seconds it takes to move one local unit. A larger value is slower. See
        /// Update.
        /// </summary>
        private float _moveSpeed;
        /// <summary>
        /// Bounds on local X for the back-and-forth motion. They default to the range from -1 to 1.
        /// </summary>
        public float MinDis { get; set; } = -1;
        public float MaxDis { get; set; } = 1;
        public bool IsMonstMove { get; set; }
        private float _slowSpeed = 1;
        /// <summary>
        /// Because Update divides by the speed, this 0.5 moves 2 units per second. The _slowSpeed
        /// of 1 above moves 1 unit per second.
        /// </summary>
        private float _normolSpeed = 0.5f;

        protected override void Initialize()
        {
            base.Initialize();
            // Update only runs because of this registration. The Update method has no other caller
            // in this class.
            gameObject.HandleUpdateEvent(Update);
            _animator = gameObject.GetComponentInChildren<Animator>();
            int coinCount = CoinParent.childCount;
            _coinArray = new Transform[coinCount];
            for (int i = 0; i < coinCount; i++)
            {
                _coinArray[i] = CoinParent.GetChild(i).GetChild(0).GetChild(0);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // By OnDispose, CoinIn may already have destroyed the object. Unity's overloaded ==
            // reports a destroyed object as null, so unregistering is skipped.
            if (null == gameObject)
            {
                return;
            }
            gameObject.UnHandleUpdateEvent(Update);
        }

        public void Init(GameObject characterEffect, GameObject allowEffect, GameObject lightPigEffect, Action nextCallBack, Transform[] path1, Transform[] path2)
        {
            _allowEffect = allowEffect;
            // The collection effect that CoinIn raises is this fixed descendant of lightPigEffect,
            // at indices 0, 0, 1.
            _lightPigEffectTf = lightPigEffect.transform.GetChild(0).GetChild(0).GetChild(1);
            _path1 = path1;
            _path2 = path2;
            gameObject.SetActive(true);
            transform.localPosition = new Vector3(0, -2.45f, 0);
            _characterEffect = characterEffect;
            _nextCallBack = nextCallBack;
            // Init ends with Show, so callers get the entrance animation and sound as part of
            // initialisation.
            Show();
        }

        public void PlayWord()
        {
            Vector3 pos = transform.position;
            pos.y += 1;
            _characterEffect.transform.position = pos;
            // Switching the effect off and on again restarts it, even if it is already visible.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        public void OnHit()
        {
            PlayWord();
            Hit();
            // The hit effect is hidden before it is shown so that it replays even on repeated
            // hits.
            App.Main.EffectManager.HideHolders(HitEffect.name, HitEffect);
            App.Main.EffectManager.ShowHolders(HitEffect.name, HitEffect);
            IsMonstMove = false;
            FaceExpression.SetActive(true);
            // The coroutine id is not kept, so nothing in this class can cancel the coin sequence
            // once it starts.
            ChineseCharacterUtility.StartCor(RefSObject, CoinIn(_coinArray, _path1, _path2));
        }

        public GameObject FaceExpression { get; private set; }
        public Transform CoinParent { get; private set; }
        public GameObject HitEffect { get; private set; }

        IEnumerator CoinIn(Transform[] tfs, Transform[] points1, Transform[] points2)
        {
            yield return Coro.Wait(0.5f);
            // The monster is hidden at once but destroyed only after every coin has been launched.
            gameObject.SetActive(false);
            App.Main.EffectManager.HideHolders(_allowEffect.name, _allowEffect);
            App.Main.EffectManager.ShowHolders(_allowEffect.name, _allowEffect);
            Audio.Sound.Play("z_0x5206.seg/audio/sound/sfxcgxzfen10305.ogg");
            // Even indices go along path 1 and odd indices along path 2. For example, six coins
            // send indices 0, 2 and 4 to path 1 and indices 1, 3 and 5 to path 2, one every 0.1 s.
            // The effect then rises six times by 0.034, for 0.204 in total. Each path needs at
            // least two points.
            for (int i = 0; i < tfs.Length; i++)
            {
                if (i % 2 == 0)
                {
                    Transform tf = tfs[i];
                    // Reparenting takes the coin out of the monster's hierarchy, so the Destroy at
                    // the end of the coroutine does not take the coin with it.
                    tf.SetParent(points1[0].parent);
                    tf.DOLocalRotate(new Vector3(180, 90, 90), 0.4f, RotateMode.FastBeyond360).SetLink(tf.gameObject);
                    // SetLink ties each tween to its coin's GameObject. The coin has left the
                    // monster, so the tween is not tied to the monster's lifetime.
                    tf.DOMove(points1[0].position, 0.4f).SetEase(Ease.Linear).SetLink(tf.gameObject).OnComplete(() =>
                    {
                        Transform tf1 = tf;
                        tf1.DOMove(points1[1].position, 0.3f).SetLink(tf1.gameObject).OnComplete(() =>
                        {
                            Vector3 pos = _lightPigEffectTf.localPosition;
                            pos.y += 0.034f;
                            _lightPigEffectTf.localPosition = pos;
                        });
                    });
                }
                else
                {
                    Transform tf = tfs[i];
                    tf.SetParent(points2[0].parent);
                    tf.DOLocalRotate(new Vector3(180, 90, 90), 0.4f, RotateMode.FastBeyond360).SetLink(tf.gameObject);
                    tf.DOMove(points2[0].position, 0.4f).SetEase(Ease.Linear).SetLink(tf.gameObject).OnComplete(() =>
                    {
                        Transform tf1 = tf;
                        tf1.DOMove(points2[1].position, 0.3f).SetLink(tf1.gameObject).OnComplete(() =>
                        {
                            Vector3 pos = _lightPigEffectTf.localPosition;
                            pos.y += 0.034f;
                            _lightPigEffectTf.localPosition = pos;
                        });
                    });
                }
                // The last coin starts 0.1 s before the loop ends and needs 0.7 s to land. Its
                // effect step therefore happens after the monster is destroyed and _nextCallBack
                // has run.
                yield return Coro.Wait(0.1f);
            }
            App.Main.EffectManager.HideHolders(_allowEffect.name, _allowEffect);
            GameObject.Destroy(gameObject);
            _nextCallBack?.Invoke();
        }

        public void NormolSpeed()
        {
            _moveSpeed = _normolSpeed;
        }

        public void SlowSpeed()
        {
            _moveSpeed = _slowSpeed;
        }

        /// <summary>
        /// The motion starts in the negative direction, towards MinDis.
        /// </summary>
        private int _direction = -1;
        public void Update()
        {
            if (IsMonstMove)
            {
                // The direction only flips once the position has passed a bound. The monster can
                // therefore overshoot MinDis or MaxDis by up to one frame's step before it turns.
                if (transform.localPosition.x > MaxDis)
                {
                    _direction = -1;
                }
                else if (transform.localPosition.x < MinDis)
                {
                    _direction = 1;
                }
                // Movement uses the object's own axes, while the bounds test uses localPosition.x.
                // Both agree only while the monster's local rotation keeps its X axis along the
                // parent's X. With _moveSpeed 0.5, the monster covers 2 units per second.
                transform.Translate(new Vector3(_direction, 0, 0) * Time.deltaTime / _moveSpeed, Space.Self);
            }
        }

        /// <summary>
        /// Sets the animation and the speed but not IsMonstMove. Motion only happens once that flag
        /// is set.
        /// </summary>
        public void Move(float speed)
        {
            _animator.SetTrigger("Move");
            _moveSpeed = speed;
        }

        public void Idle()
        {
            _animator.SetTrigger("Idle");
        }

        public void Show()
        {
            // The entrance sound plays only when the audio system returns no info for this clip,
            // so repeated Show calls do not stack it.
            if (Audio.Sound.GetInfo("z_0x5206.seg/audio/sound/sfxcgxzfen10304.ogg") == null)
            {
                Audio.Sound.Play("z_0x5206.seg/audio/sound/sfxcgxzfen10304.ogg");
            }
            _animator.SetTrigger("Show");
        }

        public void Hit()
        {
            _animator.SetTrigger("Hit");
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            FaceExpression = BaseView.FindObject("汉字新字教学@汉字分_硬币怪_NOani_0/28-硬币怪-惊吓", transform);
            CoinParent = BaseView.FindObject("汉字新字教学@汉字分_硬币怪_NOani_0/硬币怪_01/硬币怪_02", transform).transform;
            HitEffect = BaseView.FindObject("通用受击02", transform);
        }

        protected Fen_Monster(Transform transform) : base(transform)
        {
        }
    }
}
