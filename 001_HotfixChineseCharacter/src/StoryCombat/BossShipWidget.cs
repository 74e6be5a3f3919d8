/*
 * Controls a boss character in a story-combat scene. InitBoss loads the boss prefab through
 * StoryCombatProxy, places it under _bearSpawnTf, then plays an entrance that moves this widget
 * along a curved path. The public Do* methods, Attack and LastHit are then called from outside to
 * fire animator triggers on the boss, mostly paired with one-shot sounds and effect holders.
 * _bossAnimator and _angerEffect only exist once the asynchronous load has finished, so those
 * calls depend on Init having completed. The position reached at the end of the entrance is kept
 * for DoOriPos.
 */
using System;
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using DG.Tweening;
using App.Main;
using Cysharp.Threading.Tasks;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class BossShipWidget : BaseWidget
    {
        /// <summary>
        /// Both effect objects are looked up by child name under this widget in InitFinder; the
        /// second one is replayed by ShowStartEffect.
        /// </summary>
        public GameObject ShowEffect { get; private set; }
        public GameObject Xing_xing_xiao_guoStoryCombat { get; private set; }
        
        /// <summary>
        /// Taken from child 0 of the instantiated boss, so it stays null until InitBoss finishes
        /// loading.
        /// </summary>
        protected Animator _bossAnimator;
        protected Animator _emitterAnimator;
        
        /// <summary>
        /// Set once the entrance tween has had its 0.8 seconds; it is Vector3.zero until then,
        /// which is where DoOriPos would move to.
        /// </summary>
        protected Vector3 _currentPos;
        
        /// <summary>
        /// Owner object passed with every coroutine added to the scene's coroutine list; created in
        /// Initialize and disposed in OnDispose.
        /// </summary>
        protected ILRuntime.Redstone.ISObject _refSObject;
        
        /// <summary>
        /// Child 1 of the instantiated boss, so the prefab's child order decides what this refers
        /// to.
        /// </summary>
        protected GameObject _angerEffect;
        protected GameObject _hitEffect;

        /// <summary>
        /// Parent transform for the instantiated boss.
        /// </summary>
        protected Transform _bearSpawnTf;

        protected BossShipWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ShowEffect = BaseView.FindObject("小熊入场示威效果", transform);
            Xing_xing_xiao_guoStoryCombat = BaseView.FindObject("星星效果", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The null-conditional keeps disposal from throwing when Initialize never ran.
            _refSObject?.Dispose();
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Init()
        {
            // InitBoss is async void, so Init returns before the boss exists and callers cannot
            // await it.
            InitBoss();
        }
        
        protected virtual async void InitBoss()
        {
            // SuppressCancellationThrow turns cancellation into a (IsCanceled, Result) tuple
            // instead of an exception; Item2 is the loaded prefab used below.
            var ret = await AppCore.Facade.GetProxy<StoryCombatProxy>(nameof(StoryCombatProxy))
                .LoadBoss().SuppressCancellationThrow();
            var bossTf = GameObject.Instantiate(ret.Item2, _bearSpawnTf).transform;
            bossTf.name = "小笨熊";
            // Fixed child indexes: child 0 carries the Animator and child 1 is the anger effect.
            _bossAnimator = bossTf.GetChild(0).GetComponent<Animator>();
            _angerEffect = bossTf.GetChild(1).gameObject;
            // The entrance starts only after the boss has been instantiated.
            DoShowAnimation();
        }
        

        void DoShowAnimation()
        {
            // With no current scene the coroutine is never added, so nothing moves and _currentPos
            // keeps its default.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowAnimationCor());
        }

        public void DoTalkAnimation()
        {
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, TalkAnimationCor());
        }

        IEnumerator ShowAnimationCor()
        {
            Vector3[] path = new Vector3[3];
            path[0] = transform.position;
            path[2] = new Vector3(0, 0.5f, 12.15f);
            // The middle point lies 30% of the way to the end and is pushed 3 units along -z.
            // Example: start (0,0.5,0) gives a middle point of (0,0.5,3.645) minus (0,0,3), which
            // is (0,0.5,0.645), so the path bows toward the camera side.
            path[1] = path[0] + (path[2] - path[0]) * 0.3f + Vector3.back * 3f;
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01003.ogg", Token);
            // Scale and path tweens run side by side over the same 0.8 s; SetLink ties each tween
            // to this gameObject's lifetime.
            transform.DOScale(1f, 0.8f).SetEase(Ease.OutCubic).SetLink(gameObject);
            var t = transform.DOPath(path, 0.8f
                , PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.OutCubic).SetLink(gameObject);
            // The wait matches the tween length, so the position read next is the path's end
            // point.
            yield return Coro.Wait(0.8f);
            _currentPos = transform.position;
        }

        IEnumerator TalkAnimationCor()
        {
            _bossAnimator.SetTrigger("Talk");
            // The voice line depends on IsInFreeCheckpoint, and the wait lasts as long as the
            // returned clip.
            if (AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy)).IsInFreeCheckpoint())
            {
                yield return Coro.Wait(Audio.Voice.Play("storycombatbase.seg/audio/voice/vgg01002.ogg").Length);
            }
            else
            {
                yield return Coro.Wait(Audio.Voice.Play("storycombatbase.seg/audio/voice/vgg01011.ogg").Length);
            }
            _bossAnimator.SetTrigger("Idle");
            // After a 0.25 s pause the boss and the emitter get their attack triggers together,
            // then the coroutine holds for 1.6 s.
            yield return Coro.Wait(0.25f);
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01004.ogg", Token);
            _bossAnimator.SetTrigger("Strike");
            _emitterAnimator.SetTrigger("Attack");
            yield return Coro.Wait(1.6f);
        }
        
        public void DoUpHand()
        {
            _bossAnimator.SetTrigger("UpHand");
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01083.ogg", Token);
        }

        public void DoAnger()
        {
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01090.ogg", Token);
            _bossAnimator.SetTrigger("Anger");
            // The effect is hidden before it is shown, so every call shows it again even if it is
            // already visible.
            EffectManager.HideHolders(_angerEffect.name,_angerEffect);
            EffectManager.ShowHolders(_angerEffect.name, _angerEffect);
        }

        public void DoHit()
        {
            // Random.Range with ints excludes the upper bound, so this yields 0 or 1 and picks one
            // of the two hit sounds.
            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01072.ogg", Token);
                    break;
                case 1:
                    Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01073.ogg", Token);
                    break;
            }
            EffectManager.ShowHolders("通用受击02", _hitEffect);
            // The hit effect is hidden again after 0.5 s; the sequence is linked to _hitEffect
            // rather than to this widget.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                EffectManager.HideHolders("通用受击02", _hitEffect);
            }).SetLink(_hitEffect);
            _bossAnimator.SetTrigger("Hit");
            _emitterAnimator.SetTrigger("Hit");
        }

        public void Attack(bool isRight)
        {
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01080.ogg", Token);
            if (isRight)
            {
                _bossAnimator.SetTrigger("RightAttack");
            }
            else
            {
                _bossAnimator.SetTrigger("LeftAttack");
            }
        }

        public void DoOriPos()
        {
            // The return move goes to whatever _currentPos holds, so it only means the
            // post-entrance spot after ShowAnimationCor has finished.
            transform.DOMove(_currentPos, 0.5f).SetLink(gameObject);
        }

        public void LastHit()
        {
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01087_1.ogg",Token);
            // Three 1 s tweens run at once: five full turns about the local -x axis, a move offset
            // by (-1, 2.9, -4) from the current position because of SetRelative, and a shrink to
            // zero.
            transform.DOBlendableLocalRotateBy(Vector3.left * 360 * 5, 1f, RotateMode.LocalAxisAdd).SetLink(gameObject);
            transform.DOMove(new Vector3(-1f, 2.9f, -4f), 1f).SetRelative().SetLink(gameObject);
            transform.DOScale(0f, 1f).SetLink(gameObject);
        }

        public void ShowStartEffect()
        {
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01087_2.ogg",Token);
            // Same hide-then-show step as DoAnger, so the star effect is shown afresh on each
            // call.
            EffectManager.HideHolders(Xing_xing_xiao_guoStoryCombat.name,Xing_xing_xiao_guoStoryCombat);
            EffectManager.ShowHolders(Xing_xing_xiao_guoStoryCombat.name, Xing_xing_xiao_guoStoryCombat);
        }
    }
}
