/*
 * Hides three effect objects under the timeline's character hierarchy during initialisation, then
 * turns them back on one frame after the timeline starts playing. The objects are found by fixed
 * hierarchy paths relative to the director, and the base class handles the rest of playback.
 */
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using UnityEngine;
using App.Main;
using RenderHeads.Media.AVProVideo;
using DG.Tweening;
using UnityEngine.Timeline;
using XPI;



namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class P001_04_01_TLWidget:TimelineBaseWidget
    {      
        private GameObject _stickEffect;
        private GameObject _poorMilkEffect;
        private GameObject _poorFlourEffect;

        protected override void Init()
        {
            base.Init();
            
            // Each path must match the timeline prefab's hierarchy exactly; Transform.Find returns
            // null on any mismatch, and reading .gameObject from it then throws.
            _poorFlourEffect = _director.transform.Find("角色/汉字@厨师_NOani_0/汉字@面粉_NOani_0 (1)/flour_000/flour_001/flour_002/flour_003/flour_005/面粉特效_厨师").gameObject;
            _poorMilkEffect = _director.transform.Find("角色/汉字@厨师_NOani_0/汉字@牛奶_NOani_0/milk_000/milk_001/milk_004/精品课倒牛奶特效").gameObject;
            _stickEffect = _director.transform.Find("角色/汉字@牛大力_NOani_0/汉字@搅拌勺_NOani_0/勺_000/勺_001/勺_002/搅拌反馈特效01").gameObject;
            
            // Kept hidden so the effects do not show before playback begins; Start re-enables
            // them.
            _stickEffect.SetActive(false);
            _poorMilkEffect.SetActive(false);
            _poorFlourEffect.SetActive(false);
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            // Start is async void and is not awaited, so the base playback begins before the
            // effects reappear.
            Start();
        }

        public async void Start()
        {
            // The one-frame wait lets the base StartPlay take effect first; the widget may be
            // disposed during the wait, hence the IsDisposed check before touching the objects.
            await UniTask.DelayFrame(1).SuppressCancellationThrow();
            
            if (IsDisposed)
            {
                return;
            }

            _stickEffect.SetActive(true);
            _poorMilkEffect.SetActive(true);
            _poorFlourEffect.SetActive(true);
        }
        protected P001_04_01_TLWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
