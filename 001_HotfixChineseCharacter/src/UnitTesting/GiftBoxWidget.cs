/*
 * Runs a gift box prefab through idle, hit, show and open states, using tweens, Animancer clips
 * and map-keyed effects. Initialize starts the map's column effect, starts loading the hide clip
 * and begins idling. OnShow rewinds the box and freezes the effect animancer on that clip, while
 * OpenHide plays the energy effect and sounds and then calls Hide. The idle tweens take their
 * tokens from _idleTokenRing, which StopIdle and Hide replace, and the clip load uses _tokenRing.
 */
namespace Hotfix.ChineseCharacter.UnitTesting
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using XPI;
    using static XPI.Res;
    using App.Main.Effects;
    using Animancer;
    using Cysharp.Threading.Tasks;

    /// <summary>
    /// 礼物盒
    /// </summary>
    public class GiftBoxWidget : BaseWidget
    {
        private NamedAnimancerComponent _animancer;
        private TokenRing _idleTokenRing;
        private string _boxEffectKey;
        private TokenRing _tokenRing;
        /// <summary>
        /// Started once in Initialize and awaited by both OnShow and HideBoxEffect, so the clip is
        /// loaded a single time and reused.
        /// </summary>
        private Task<IRes<AnimationClip>> _hideEffectAniTask;

        public GameObject Box {private set; get;}
        public GameObject Han_zi__li_wu_he_NOani_0 {private set; get;}
        public NamedAnimancerComponent Han_zi__li_wu_he_NOani_0_NamedAnimancerComponent {private set; get;}

        public const string AB = "unittestingdriving.seg/prefab/giftbox.prefab";

        public GiftBoxWidget(Transform transform) : base(transform)
        {

        }

        protected GiftBoxWidget(Transform transform, object parent) : base(transform, parent)
        {

        }

        protected override void Initialize()
        {
            _tokenRing = TokenRing.Create();
            _idleTokenRing = TokenRing.Create();
            // Reads the component that InitFinder assigns, so that lookup must have run before
            // this.
            _animancer = Han_zi__li_wu_he_NOani_0_NamedAnimancerComponent;
            var mapKey = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>("UnitTestingDrivingProxy").mapInfo.GetMapKey();
            _boxEffectKey = mapKey + "礼物盒光柱特效";
            gameObject.GetComponentInChildren<EffectPlayer>().Play(_boxEffectKey);
            _hideEffectAniTask = LoadHideAni();
            StartIdle();
        }

        public async UniTaskVoid PlayHit(CancellationToken token)
        {
            StopIdle();
            // Each yoyo pair shrinks and returns to full scale, so 0.8 over 0.08s and back is
            // followed by 0.9 over 0.08s and back, about 0.32s in total.
            await transform.DOScale(Vector3.one * 0.8f, 0.08f).SetLoops(2, LoopType.Yoyo).SetToken(token);
            await transform.DOScale(Vector3.one * 0.9f, 0.08f).SetLoops(2, LoopType.Yoyo).SetToken(token);
        }

        public async UniTaskVoid HideBoxEffect()
        {
            var effectAnimancer = GetEffectAnimancer();
            if (effectAnimancer != null)
            {
                await _hideEffectAniTask;
                effectAnimancer.Stop();
                // The awaited task yields an IRes, and its Result is the clip played here, at
                // normal speed so the effect runs through its hide motion.
                effectAnimancer.Play(_hideEffectAniTask.Result.Result).Speed = 1;
            }
        }

        private NamedAnimancerComponent GetEffectAnimancer()
        {
            var components = gameObject.GetComponentsInChildren<NamedAnimancerComponent>();
            for (var i = 0 ; i < components.Length ; i++)
            {
                // Returns the first child animancer that is not the box's own, and null when the
                // box's is the only one.
                if (components[i] != _animancer)
                    return components[i];
            }

            return null;
        }

        public async UniTaskVoid OnShow()
        {
            Box.transform.localScale = Vector3.one;
            Box.SetActive(true);
            var effectAnimancer = GetEffectAnimancer();
            if (effectAnimancer != null)
            {
                await _hideEffectAniTask;
                effectAnimancer.Stop();
                // Speed 0 after Stop keeps the clip from advancing, which holds the effect in its
                // unhidden pose for the next open.
                effectAnimancer.Play(_hideEffectAniTask.Result.Result).Speed = 0;
            }
            
            gameObject.GetComponentInChildren<EffectPlayer>().Hide("礼物盒能量特效");
            StartIdle();
            _animancer.Stop();
            _animancer.Play(_animancer.Animations[0]);
            // The box's first animation is started and then frozen here, and OpenHide later sets
            // its speed back to 1.
            SetPause(true);
        }
            
        /// <summary>
        /// 光柱隐藏
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public async UniTaskVoid OpenHide(CancellationToken token)
        {
            SetPause(false);
            // The 1.5s delay is created before the 0.5s one, so both run at once and the box
            // starts hiding 1.5s after the call, not 2.0s.
            UniTask effectTask = UniTask.DelaySeconds(1.5f, false, PlayerLoopTiming.Update, token);//光柱停留时间1.5秒
            gameObject.GetComponentInChildren<EffectPlayer>().Play("礼物盒能量特效");
            Audio.Sound.Play("unittestingdriving.seg/audio/sound/sfxcgcs133.ogg");
            //光柱升起
            await UniTask.DelaySeconds(0.5f, false, PlayerLoopTiming.Update, token);
            Audio.Sound.Play("unittestingdriving.seg/audio/sound/sfxcgcs134.ogg");
            await effectTask;
            Hide(token).Forget();
        }

        //光柱隐藏之后隐藏整个礼物盒
        public async UniTaskVoid Hide(CancellationToken token)
        {
            // Disposes the ring that issued the looping StartIdle or StopIdle token before scaling
            // the box to zero.
            _idleTokenRing?.Dispose();
            _idleTokenRing = TokenRing.Create();
            await Box.transform.DOScale(Vector3.zero, 0.3f).SetToken(token);
            Box.SetActive(false);
        }

        public void StopIdle()
        {
            _idleTokenRing?.Dispose();
            _idleTokenRing = TokenRing.Create();
            var token = _idleTokenRing.GetToken("StopIdle", true);
            // Moves the box back to local Y 0 over 0.3s instead of leaving it wherever the idle
            // loop stopped.
            Box.transform.DOLocalMoveY(0, 0.3f).SetToken(token);
        }
        
        private void StartIdle()
        {
            var token = _idleTokenRing.GetToken("StartIdle", true);
            Box.transform.localPosition = Vector3.zero;
            // A loop count of -1 with Yoyo bobs the box between Y 0 and 1.5 every 0.5s until its
            // token's ring is disposed.
            Box.transform.DOLocalMoveY(1.5f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetToken(token);
        }

        private void SetPause(bool isPause)
        {
            // The guard skips the change when no state has been played yet.
            if(_animancer.States != null && _animancer.States.Current != null)
                _animancer.States.Current.Speed = isPause ? 0 : 1;
        }

        private Task<IRes<AnimationClip>> LoadHideAni()
        {
            var token = _tokenRing.GetToken("LoadHideAni", true);
            var mapInfo = AppCore.Facade.GetProxy<UnitTestingDrivingProxy>("UnitTestingDrivingProxy").mapInfo;
            var hideAniUrl = mapInfo.GetGiftEffectHideAniUrl();
            return AppCore.Res.LoadAsync<AnimationClip>(hideAniUrl, token);
        }
            
        protected override void OnDispose()
        {
            _tokenRing?.Dispose();
            _idleTokenRing?.Dispose();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Box = BaseView.FindObject("_Box",transform);
            Han_zi__li_wu_he_NOani_0 = BaseView.FindObject("_Box/Box/汉字@礼物盒_NOani_0",transform);
            Han_zi__li_wu_he_NOani_0_NamedAnimancerComponent = Han_zi__li_wu_he_NOani_0.GetComponent<NamedAnimancerComponent>();

        }
    }
}
