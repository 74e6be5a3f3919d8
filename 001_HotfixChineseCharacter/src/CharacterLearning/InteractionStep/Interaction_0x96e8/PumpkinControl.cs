using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public class PumpkinControl : BaseWidgetWithSObject
    {
        public Transform Pumpkin { get; private set; }
        public Animator Anim { get; private set; }
        public SkinnedMeshRenderer Renderer { get; private set; }
        public Transform WaterTrans { get; private set; }
        public Transform Shadow { get; private set; }
        public GameObject GrownUpEffectObj { get; private set; }// 长成时的特效

        public PumpkinState state = PumpkinState.未发芽;
        public float enoughWaterTime = 1.0f; // 足够成长的水的时间
        public float enoughWaterTimeGrowOut = 1.0f; // 可以发芽的水的时间
        public float outOfWaterTime = 3.0f; // 说需要多久没水枯萎
        public float regrowTime = 1.5f; // 枯萎后需要多少时间水才能重新发芽
        public Texture greenTex;
        public Texture yellowTex;
        public bool isNeedHint; // 是否需要引导动画
        public bool isCanHint; // 种子状态下是否可以引导动画
        public bool isDoneGrowOut; //  是否已经完成发芽阶段

        private Tween _hintTween;
        private Vector3 _oriShadowScale;
        private float _getWaterTime = 0;
        private float _notGetWaterTime = 0;
        private bool _isCloudIn;
        private bool _isAutoWithered;
        private Material[] _mats;
        private System.Action _halfWaterCallback;
        private System.Action _grownUpCallback;

        protected PumpkinControl(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            Pumpkin = transform;
            Anim = BaseView.FindObject("南瓜_NOani_0", transform).GetComponent<Animator>();
            Renderer = BaseView.FindObject("南瓜_NOani_0/新汉字-新字教学-第2课道具-南瓜", transform).GetComponent<SkinnedMeshRenderer>();
            this.Shadow = BaseView.FindObject("影子", transform).transform;
        }
        public void FindOutside()
        {
            WaterTrans = BaseView.FindObject("新汉字-新字教学-第2课场景-日雨-初始坑/水", transform.parent).transform;
        }
        public void Init()
        {
            // WaterTrans must already be set by FindOutside. The shadow's scale is saved before it
            // is hidden so that GrownUp can restore it.
            WaterTrans.localScale = Vector3.zero;
            _oriShadowScale = Shadow.localScale;
            Shadow.localScale = Vector3.zero;
            // Registered here and removed in OnDispose. Without Init, the watering logic in
            // LateUpdate never runs.
            gameObject.HandleLateUpdateEvent(LateUpdate);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleLateUpdateEvent(LateUpdate);
        }
        public void InitPumpkin(bool isAutoWithered, System.Action halfWaterCallback, System.Action grownUpCallback)
        {
            // Must run before any Play* method, since they all write to _mats[0]. Unity's
            // Renderer.materials gives per-renderer instances, so texture changes stay on this
            // pumpkin.
            _mats = Renderer.materials;
            _isAutoWithered = isAutoWithered;
            _halfWaterCallback = halfWaterCallback;
            _grownUpCallback = grownUpCallback;
        }
        public bool GrowOut()
        {
            if (state == PumpkinState.未发芽)
            {
                PlayGrowOut();
                state = PumpkinState.发芽;
                // Sprouting restarts the dry-time count and clears the cloud flag, so the 发芽 state
                // starts from a clean frame.
                _notGetWaterTime = 0;

                _isCloudIn = false;
                return true;
            }
            return false;
        }
        void OutOfWater()
        {
            if (state == PumpkinState.发芽)
            {
                PlayWithered();
                state = PumpkinState.未发芽;
            }
        }
        void GrownUp()
        {
            if (state == PumpkinState.发芽)
            {
                if (isDoneGrowOut)
                {
                    StopHint();
                }
                isNeedHint = false;
                isDoneGrowOut = false;
                PlayGrownUp();
                Shadow.DOScale(_oriShadowScale, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
                state = PumpkinState.长成;

                _grownUpCallback?.Invoke();
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            }
        }
        public void SetCloudIn(bool isIn)
        {
            _isCloudIn = isIn;
        }
        void LateUpdate()
        {
            // States run 未发芽 → 发芽 → 长成. A pumpkin only drops back from 发芽 to 未发芽 through
            // OutOfWater.
            if (state == PumpkinState.发芽)
            {
                if (_isCloudIn)
                {
                    _getWaterTime += Time.deltaTime;
                    _notGetWaterTime = 0;
                    // _getWaterTime keeps counting after sprouting. With both thresholds at 1.0, a
                    // pumpkin sprouts after 1.0 s of rain and grows at 2.0 s; at 1.5 s the water
                    // scale is 1.5 / 2.0 = 0.75.
                    WaterTrans.localScale = Vector3.one * _getWaterTime / (enoughWaterTime + enoughWaterTimeGrowOut);
                    if (_getWaterTime >= enoughWaterTime + enoughWaterTimeGrowOut)
                    {
                        GrownUp();
                    }
                    else if (_halfWaterCallback != null)
                    {
                        // With the defaults, the halfway point is (1.0 + 1.0) × 0.5 = 1.0, the
                        // same as the sprout threshold. The callback therefore fires on the first
                        // watered frame after sprouting, and only once because it is then cleared.
                        if (_getWaterTime >= (enoughWaterTimeGrowOut + enoughWaterTime) * 0.5f)
                        {
                            _halfWaterCallback?.Invoke();
                            _halfWaterCallback = null;
                        }
                    }
                    if (isDoneGrowOut)
                    {
                        StopHint();
                    }
                }
                else
                {
                    // GrowPumpkinControl passes false for every pumpkin, so pumpkins there never
                    // wither.
                    if (_isAutoWithered)
                    {
                        _notGetWaterTime += Time.deltaTime;
                        if (_notGetWaterTime >= outOfWaterTime)
                        {
                            WaterTrans.DOScale(Vector3.zero, 0.8f).SetLink(gameObject);
                            OutOfWater();
                        }
                    }
                    if (isDoneGrowOut && isCanHint)
                    {
                        StartHint();
                    }
                }
                // Cleared every frame in 发芽, so the cloud must call SetCloudIn(true) again each
                // frame to keep watering.
                _isCloudIn = false;
            }
            else
            {
                // In 未发芽 the flag is not cleared each frame, only by GrowOut. Once rain reaches a
                // seed, it keeps counting until it sprouts.
                if (state == PumpkinState.未发芽 && _isCloudIn)
                {
                    _getWaterTime += Time.deltaTime;
                    _notGetWaterTime = 0;
                    WaterTrans.localScale = Vector3.one * _getWaterTime / (enoughWaterTime + enoughWaterTimeGrowOut);
                    if (_getWaterTime >= enoughWaterTime)
                    {
                        GrowOut();
                    }
                }
            }
        }
        public void StartHint()
        {
            if (_hintTween == null)
            {
                // Built once and paused, with auto-kill off so it can be replayed. Goto(0, true)
                // restarts it from the beginning.
                _hintTween = Pumpkin.DOScale(1.15f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetAutoKill(false).Pause().SetLink(gameObject);
            }
            if (_hintTween.IsPlaying() == false)
            {
                _hintTween.Goto(0, true);
            }
        }
        public void StopHint()
        {
            if (_hintTween != null)
            {
                _hintTween.Pause();
                // Rewinding to position 0 returns the pumpkin to the scale it had when the tween
                // was created.
                _hintTween.Goto(0, false);
            }
        }
        public float PlayGrowOut()
        {
            Audio.Sound.Play("z_0x96e8.seg/audio/sound/sfxcgxzyu04902.ogg");
            _mats[0].SetTexture("_CookedUV1", AppCore.Res.Load<Texture>("z_0x96e8.seg/texture/pumpkinnewleaf.jpg").Result);
            _mats[0].SetFloat("_B", 0);
            Anim.SetTrigger("GrowOut");
            return 1.6f;
        }
        public void PlayWithered()
        {
            Anim.SetTrigger("Withered");
            _mats[0].SetTexture("_CookedUV1", AppCore.Res.Load<Texture>("z_0x96e8.seg/texture/pumpkinoldleaf.jpg").Result);
            // Drives the material's _B value from 0 to 1 over 0.5 s.
            DOTween.To(() => 0, x => _mats[0].SetFloat("_B", x), 1, 0.5f).SetLink(gameObject);
        }
        public void PlayGrownUp()
        {
            Audio.Sound.Play("z_0x96e8.seg/audio/sound/sfxcgxzyu04901.ogg");
            Anim.SetTrigger("GrownUp");
            _mats[0].SetTexture("_CookedUV1", AppCore.Res.Load<Texture>("z_0x96e8.seg/texture/pumpkinnewleaf.jpg").Result);
            DOTween.To(() => 0, x => _mats[0].SetFloat("_B", x), 1, 0.5f).SetLink(gameObject);
        }

    }
}
