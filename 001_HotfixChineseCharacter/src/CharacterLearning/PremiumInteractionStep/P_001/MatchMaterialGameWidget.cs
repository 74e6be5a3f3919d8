/*
 * Runs a 3D drag-and-match game where each material item is dragged into one of two buckets, big
 * or small, while two characters voice prompts and react. StartTimelineOrInteraction wraps every
 * item in an MM_DragItemWidget and hands it callbacks. The items use those callbacks to count
 * successes, voice checks, and start, stop or escalate the guide. The guide opens with a one-off
 * two-voice intro, then loops a prompt every 8 s that steers toward the size with fewer matches,
 * adding a drag hint from its second pass. When the matched count reaches the item count, both
 * stir rods bob and Finish runs; LoadAndSetShadow binds the shadow texture and CommonFinish
 * unbinds it.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class MatchMaterialGameWidget : InteractionPremiumBaseWidget
    {
        /// <summary>
        /// 物体阴影渲染器
        /// </summary>
        public Renderer ShadowRender { get; private set; }

        /// <summary>
        /// 物体阴影相机
        /// </summary>
        public Camera ShadowCamera { get; private set; }

        /// <summary>
        /// One drag widget per child of the material root, in hierarchy order; the guide helpers
        /// scan it front to back, so the first unused item of a size is the one hinted.
        /// </summary>
        private MM_DragItemWidget[] _itemWidgets;
        
        /// <summary>
        /// The first character's body and head animators get the same triggers together in every
        /// call here.
        /// </summary>
        private Animator _duoBaoAnimator;
        private Animator _duoBaoHeadAnimator;
        private Animator _diDaAnimator;

        /// <summary>
        /// 搅拌棒
        /// </summary>
        private Transform[] _rods;
        /// <summary>
        /// 搅拌桶
        /// </summary>
        private Transform[] _bucket;

        /// <summary>
        /// 目标数量
        /// </summary>
        private int _targetCount;
        /// <summary>
        /// 已匹配数量
        /// </summary>
        private int _count;
        /// <summary>
        /// 大物品数量
        /// </summary>
        private int _bigCount;
        /// <summary>
        /// 大物品拖拽错误次数
        /// </summary>
        private int _errorCount;
        /// <summary>
        /// 小物品数量
        /// </summary>
        private int _smallCount;
        
        /// <summary>
        /// 是否第一次引导
        /// </summary>
        private bool _isFirstGuided;
        /// <summary>
        /// 是否正在第一次引导
        /// </summary>
        private bool _isFirstGuiding;

        /// <summary>
        /// Armed by ErrorShowDragGuide and consumed by the next ErrorBucketTips call with isStart
        /// true, so each escalated hint starts at most one looping bucket shake.
        /// </summary>
        private bool _isNeedErrorBucketTips;

        /// <summary>
        /// StopGuide does not kill _firstGuideTween, so the intro still reaches its closing
        /// StartGuide call unless CommonFinish kills it; _guideTween holds the looping prompt.
        /// </summary>
        private Tween _firstGuideTween;
        private Tween _guideTween;
        private Tween _shakeTween;
        private Tween _errorShakeTween;
        private Tween _duoBaoTalkTween;
        private Tween _diDaTalkTween;
        private MM_DragItemWidget _guideItem;

        /// <summary>
        /// Tie-break toggle used only when both counts are equal: 0 means the next looping prompt
        /// targets the big bucket, 1 the small one; ErrorShowDragGuide reads it without flipping
        /// it.
        /// </summary>
        private int _guideVoiceIndex;
        
        /// <summary>
        /// Hides the base AB constant with this game's prefab asset path.
        /// </summary>
        public new const string AB = "p_001.seg/prefab/matchmaterialgame.prefab";

        protected MatchMaterialGameWidget(Transform transform) : base(transform)
        { }

        /// <summary>
        /// Both shadow objects are looked up relative to this widget's transform after the base
        /// finder runs; LoadAndSetShadow and CommonFinish dereference them without null checks.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            ShadowRender = BaseView.FindObject("GameMgr/书本通用投影/Quad", transform).GetComponent<Renderer>();
            ShadowCamera = BaseView.FindObject("GameMgr/书本通用投影/Camera", transform).GetComponent<Camera>();
        }

        protected override void Init()
        {
            base.Init();
            AppCore.Facade.SendNotification("characterlearningpremiumcmds_hide_character_progress_bar");
            _duoBaoAnimator = GameMgr.Find("角色/汉字@新多宝_日常服_NOani_0").GetComponent<Animator>();
            _duoBaoHeadAnimator = GameMgr.Find("角色/汉字@新多宝_日常服_NOani_0/汉字@新多宝_NOani_0").GetComponent<Animator>();
            _diDaAnimator = GameMgr.Find("角色/太一_NOani_0").GetComponent<Animator>();
            // Index 0 is the 大 bucket and index 1 the 小 bucket in both arrays; every isBig ? 0 : 1
            // lookup and ShakeBucket's resting scales rely on that order.
            _rods = new Transform[]
            {
                GameMgr.Find("场景/汉字主版本_搅拌桶 大/汉字主版本_匹配大小_搅拌_搅拌棍"),
                GameMgr.Find("场景/汉字主版本_搅拌桶 小/汉字主版本_匹配大小_搅拌_搅拌棍")
            };
            _bucket = new Transform[]
            {
                GameMgr.Find("场景/汉字主版本_搅拌桶 大"),
                GameMgr.Find("场景/汉字主版本_搅拌桶 小")
            };
        }

        /// <summary>
        /// Binds a render texture to the shadow camera and quad material, loading a shared default
        /// asynchronously when rt is null. The camera is disabled first and stays disabled if the
        /// load fails or the widget is disposed while awaiting; being async void, callers cannot
        /// observe that outcome.
        /// </summary>
        public async void LoadAndSetShadow(RenderTexture rt)
        {
            ShadowCamera.enabled = false;
            if (rt == null)
            {
                IRes<RenderTexture> res = await AppCore.Res.LoadAsync<RenderTexture>("_segment#characterlearningmanager/texture/shadowrt.rendertexture", Token);
                // IsDisposed is rechecked because the widget may have been torn down during the
                // await.
                if (res != null && res.IsLoaded && !IsDisposed)
                {
                    rt = res.Result;
                }
                else
                {
                    return;
                }
            }
            ShadowCamera.targetTexture = rt;
            ShadowCamera.enabled = true;
            // Renderer.material gives this renderer its own material instance, so the texture
            // change does not touch the shared material.
            ShadowRender.material.SetTexture("_MainTex", rt);
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            // The white fade transition plays only on a normal start; a skip goes straight to game
            // setup.
            if (!isSkip)
            {
                AppCore.UI.Show(UIs.WndFadeWhiteToChange);
                AppCore.Facade.SendNotification("commoncmds_set_mask_color", new Color(1,1,1,1));
                AppCore.Facade.SendNotification("commoncmds_fade_with_to_change_state", false);
            }
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", CameraPoint);
            // Only the first child of the material root is used; its child count fixes
            // _targetCount, so every child counts toward the total DoFinishCheck must reach.
            var parentTransform = GameMgr.Find("材料").GetChild(0);
            parentTransform.gameObject.SetActive(true);
            var count = parentTransform.childCount;
            _targetCount = count;
            _itemWidgets = new MM_DragItemWidget[count];
            var mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Prop_Camera_Camera;
            // The PhysicsRaycaster lets event-system drag events reach the 3D items; Finish turns
            // it and the camera off again.
            mainCamera.GetComponent<PhysicsRaycaster>().enabled = true;
            mainCamera.enabled = true;
            for (int i = 0; i < count;i++)
            {
                var item = AddWidget<MM_DragItemWidget>(parentTransform.GetChild(i));
                item.Init(mainCamera, EffectPlayer, PlaySuccess, DoFinishCheck, PlayCheckVoice, PlayItemVoice);
                item.SetTipGuide(StartGuide, StopGuide, ErrorShowDragGuide, ErrorBucketTips);
                _itemWidgets[i] = item;
            }
            // With zero items StartGuide returns immediately, because _count already equals
            // _targetCount.
            StartGuide();
        }
        
        /// <summary>
        /// Counts a correct drop by size; these counts decide which bucket the looping guide
        /// prompts next.
        /// </summary>
        private void PlaySuccess(bool isBig)
        {
            _duoBaoAnimator.SetTrigger("Play");
            _duoBaoHeadAnimator.SetTrigger("Play");
            _diDaAnimator.SetTrigger("Play");
            if (isBig)
            {
                _bigCount += 1;
            }
            else
            {
                _smallCount += 1;
            }
        }

        /// <summary>
        /// Called once per matched item. On the last one the guide stops and the rods play a 0.6 s
        /// bob before Finish: down over 0.3 s, up to 0.15 over 0.1 s, back over 0.1 s, then a 0.2 s
        /// hold. Otherwise the guide restarts its idle timer.
        /// </summary>
        private void DoFinishCheck()
        {
            _count += 1;
            if (_count >= _targetCount)
            {
                StopGuide();
                DOTween.Sequence()
                    .AppendCallback(() =>
                    {
                        Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05087.ogg");
                        // The rods are activated here and moved to local Y 0; their starting
                        // height comes from the scene.
                        _rods[0].gameObject.SetActive(true);
                        _rods[1].gameObject.SetActive(true);
                        _rods[0].DOLocalMoveY(0, 0.3f).SetLink(_rods[0].gameObject);
                        _rods[1].DOLocalMoveY(0, 0.3f).SetLink(_rods[1].gameObject);
                    })
                    .AppendInterval(0.3f)
                    .AppendCallback(() =>
                    {
                        _rods[0].DOLocalMoveY(0.15f, 0.1f).SetLink(_rods[0].gameObject);
                        _rods[1].DOLocalMoveY(0.15f, 0.1f).SetLink(_rods[1].gameObject);
                    })
                    .AppendInterval(0.1f)
                    .AppendCallback(() =>
                    {
                        _rods[0].DOLocalMoveY(0, 0.1f).SetLink(_rods[0].gameObject);
                        _rods[1].DOLocalMoveY(0, 0.1f).SetLink(_rods[1].gameObject);
                    })
                    .AppendInterval(0.2f)
                    .OnComplete(Finish)
                    .SetLink(_rods[0].gameObject)
                    .SetLink(_rods[1].gameObject);
            }
            else
            {
                StartGuide();
            }
        }

        /// <summary>
        /// Voices the check line through the character paired with that bucket size. It kills any
        /// earlier talk sequence so that sequence's pending Idle trigger cannot cut this line
        /// short.
        /// </summary>
        private void PlayCheckVoice(bool isBig)
        {
            if (isBig)
            {
                _diDaTalkTween?.Kill();
                _diDaAnimator.SetTrigger("Talk");
                float time = Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05002.ogg").Length;
                _diDaTalkTween = DOTween.Sequence()
                    .AppendInterval(time)
                    .AppendCallback(() =>
                    {
                        _diDaAnimator.SetTrigger("Idle");
                    })
                    .SetLink(_diDaAnimator.gameObject);
            }
            else
            {
                _duoBaoTalkTween?.Kill();
                _duoBaoAnimator.SetTrigger("Talk");
                _duoBaoHeadAnimator.SetTrigger("Talk");
                float time = Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05034.ogg").Length;
                _duoBaoTalkTween = DOTween.Sequence()
                    .AppendInterval(time)
                    .AppendCallback(() =>
                    {
                        _duoBaoAnimator.SetTrigger("Idle");
                        _duoBaoHeadAnimator.SetTrigger("Idle");
                    })
                    .SetLink(_duoBaoAnimator.gameObject)
                    .SetLink(_duoBaoHeadAnimator.gameObject);
            }
        }

        /// <summary>
        /// Kills the intro sequence and undoes LoadAndSetShadow before the base finish logic runs.
        /// </summary>
        protected override void CommonFinish()
        {
            _firstGuideTween?.Kill();
            ShadowCamera.enabled = false;
            ShadowRender.gameObject.SetActive(false);
            ShadowCamera.targetTexture = null;
            ShadowRender.material.SetTexture("_MainTex", null);
            base.CommonFinish();
        }

        /// <summary>
        /// Disables the raycaster and main camera that StartTimelineOrInteraction enabled.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            var mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Prop_Camera_Camera;
            mainCamera.GetComponent<PhysicsRaycaster>().enabled = false;
            mainCamera.enabled = false;
        }

        /// <summary>
        /// Returns early while the intro guide is speaking, so item pronunciations do not talk over
        /// it.
        /// </summary>
        private void PlayItemVoice(bool isBig)
        {
            if (_isFirstGuiding)
            {
                return;
            }
            AppCore.Facade.SendNotification("premiuminteractionstepcmds_play_charater_pronounciation", isBig?"大":"小");
        }

        /// <summary>
        /// Restarts the prompt from scratch: StopGuide clears the old loop, and nothing is
        /// scheduled while an item is down or all items are matched. The first call runs
        /// FirstGuide. Later calls build an endless loop of a 5 s wait, a prompt and a 3 s wait,
        /// giving one prompt every 8 s.
        /// </summary>
        private void StartGuide()
        {
            StopGuide();
            // The loop callback captures count, which survives across iterations, so the first
            // prompt only speaks and shakes and the drag hint starts on the second.
            var count = 0;
            // 要放下的材料
            bool isHaveDown = CheckIsHaveDownItem();
            if (isHaveDown)
            {
                return;
            }
            if (_count >= _targetCount)
            {
                return;
            }
            if (!_isFirstGuided)
            {
                _isFirstGuided = true;
                FirstGuide();
            }
            else
            {
                _guideTween = DOTween.Sequence()
                    .AppendInterval(5f)
                    .AppendCallback(() =>
                    {
                        bool isPlayFloatGuide = true;
                        // Example: small 2 and big 1 prompts the big bucket; small 1 and big 1
                        // falls back to _guideVoiceIndex, flipping it each time.
                        if (_smallCount == _bigCount)
                        {
                            if (_guideVoiceIndex == 0)
                            {
                                _guideVoiceIndex = 1;
                                isPlayFloatGuide = true;
                            }
                            else
                            {
                                _guideVoiceIndex = 0;
                                isPlayFloatGuide = false;
                            }
                        }
                        else if (_smallCount > _bigCount)
                        {
                            isPlayFloatGuide = true;
                        }
                        else
                        {
                            isPlayFloatGuide = false;
                        }
                        MM_DragItemWidget pickItem;
                        if (isPlayFloatGuide)
                        {
                            DuoBaoGuideVoice();
                            ShakeBucket(0);
                            pickItem = GetBigItem();
                        }
                        else
                        {
                            DiDaGuideVoice();
                            ShakeBucket(1);
                            pickItem = GetSmallItem();
                        }
                        // pickItem is null once no unused item of that size remains, in which case
                        // only the voice and shake play.
                        if (++count > 1 && pickItem != null)
                        {
                            ShowDragGuide(pickItem.GetGuidePos(), _bucket[isPlayFloatGuide?0:1].transform.position);
                        }
                    })
                    .AppendInterval(3f)
                    .SetLoops(-1)
                    .SetLink(gameObject);
            }
        }

        // 显示拖拽指引
        private void ShowDragGuide(Vector3 startPos,Vector3 endPos)
        {
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide",startPos,endPos);
        }

        /// <summary>
        /// Escalates after repeated wrong drops. Once at least two calls have accumulated and no
        /// item is down, it resets the counter, arms the bucket tip and shows one drag hint.
        /// </summary>
        private void ErrorShowDragGuide()
        {
            _errorCount += 1;
            // 小于2次不引导
            if (_errorCount < 2)
            {
                return;
            }
            // 要放下的材料
            bool isHaveDown = CheckIsHaveDownItem();
            if (isHaveDown)
            {
                return;
            }
            _errorCount = 0;
            _isNeedErrorBucketTips = true;
            bool isPlayFloatGuide=true;
            // Uses the same side choice as the looping prompt, but only reads _guideVoiceIndex, so
            // on a tie the hint targets the side the next looping prompt would pick.
            if (_smallCount == _bigCount)
            {
                if (_guideVoiceIndex == 0)
                {
                    isPlayFloatGuide = true;
                }
                else
                {
                    isPlayFloatGuide = false;
                }
            }
            else if (_smallCount > _bigCount)
            {
                isPlayFloatGuide = true;
            }
            else
            {
                isPlayFloatGuide = false;
            }
            MM_DragItemWidget pickItem;
            if (isPlayFloatGuide)
            {
                pickItem = GetBigItem();
            }
            else
            {
                pickItem = GetSmallItem();
            }
            if (pickItem != null)
            {
                ShowDragGuide(pickItem.GetGuidePos(), _bucket[isPlayFloatGuide ? 0 : 1].transform.position);
            }
        }

        /// <summary>
        /// The hide notification clears any drag hint shown by either guide path.
        /// </summary>
        private void StopGuide()
        {
            _guideTween?.Kill();
            StopShakeBucket();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// The first character speaks while the big bucket shakes; after that voice's length the
        /// second speaks while the small bucket shakes. Five seconds later StartGuide begins the
        /// regular loop. _isFirstGuiding stays true until the second voice ends.
        /// </summary>
        private void FirstGuide()
        {
            _isFirstGuiding = true;
            var duraiton = DuoBaoGuideVoice();
            ShakeBucket(0);
            _firstGuideTween = DOTween.Sequence()
                .AppendInterval(duraiton)
                .AppendCallback(() =>
                {
                    DiDaGuideVoice();
                    ShakeBucket(1);
                })
                .AppendInterval(5f)
                .AppendCallback(StartGuide)
                .SetLink(gameObject);
        }

        /// <summary>
        /// Returns the clip length so FirstGuide can time its next step; the Idle trigger fires
        /// when the clip ends.
        /// </summary>
        private float DuoBaoGuideVoice()
        {
            _duoBaoTalkTween?.Kill();
            _duoBaoAnimator.SetTrigger("Talk");
            _duoBaoHeadAnimator.SetTrigger("Talk");
            float time = Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05036.ogg").Length;
            _duoBaoTalkTween = DOTween.Sequence()
                .AppendInterval(time)
                .AppendCallback(() =>
                {
                    _duoBaoAnimator.SetTrigger("Idle");
                    _duoBaoHeadAnimator.SetTrigger("Idle");
                })
                .SetLink(_duoBaoAnimator.gameObject)
                .SetLink(_duoBaoHeadAnimator.gameObject);
            return time;
        }

        private float DiDaGuideVoice()
        {
            _diDaTalkTween?.Kill();
            _diDaAnimator.SetTrigger("Talk");
            float time = Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05003.ogg").Length;
            _diDaTalkTween = DOTween.Sequence()
                .AppendInterval(time)
                .AppendCallback(() =>
                {
                    _diDaAnimator.SetTrigger("Idle");
                    // The intro counts as over when this voice ends, which re-enables
                    // PlayItemVoice.
                    if (_isFirstGuiding)
                    {
                        _isFirstGuiding = false;
                    }
                })
                .SetLink(_diDaAnimator.gameObject);
            return time;
        }

        /// <summary>
        /// Kills any running error shake on every call, so a call with isStart false only stops the
        /// loop. A new loop starts only when isStart is true and ErrorShowDragGuide armed the flag;
        /// OnKill restores the bucket's scale.
        /// </summary>
        private void ErrorBucketTips(bool isBig,bool isStart)
        {
            _errorShakeTween?.Kill();
            if (!_isNeedErrorBucketTips)
            {
                return;
            }
            if (!isStart)
            {
                return;
            }
            _isNeedErrorBucketTips = false;

            var tf = _bucket[isBig ? 0 : 1];
            var go = tf.gameObject;
            var defaultScale = tf.localScale;
            // Example with scale (1,1,1): s1 becomes (0.84,0.84,1.2) after both 0.7 factors. s2 is
            // (1.1,1.1,1.1), because x is squashed only after s2 was computed.
            var s1 = defaultScale * 1.2f;
            s1.y *= 0.7f;
            var s2 = defaultScale * 1.1f;
            s1.x *= 0.7f;
            // One cycle squashes to s1 with a sound while rising to local Y 0.2, then eases to s2.
            // It returns to the default scale while dropping to Y 0.052, holds 0.2 s, waits 1 s
            // and repeats until killed.
            _errorShakeTween = DOTween.Sequence()
                .Append(
                    tf.DOScale(s1, 0.2f)
                        .SetLink(go)
                        .OnStart(() =>
                        {
                            Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05081.ogg");
                        })
                )
                .Join(
                    tf.DOLocalMoveY(0.2f, 0.15f)
                        .SetLink(go))
                .Append(
                    tf.DOScale(s2, 0.2f)
                        .SetLink(go))
                .Append(
                    tf.DOScale(defaultScale, 0.2f)
                        .SetLink(go))
                .Join(
                    tf.DOLocalMoveY(0.052f, 0.2f)
                        .SetLink(go))
                .Append(
                    tf.DOScale(defaultScale, 0.2f)
                        .SetLink(go)
                )
                .AppendInterval(1f)
                .SetLoops(-1)
                .SetLink(go)
                .OnKill(() =>
                {
                    if (tf != null)
                    {
                        tf.localScale = defaultScale;
                    }
                });
        }

        /// <summary>
        /// One-shot version of the error shake, after a 0.5 s delay. Resting scales are fixed (1
        /// for the big bucket, 0.6 for the small) rather than read from the transform, so a shake
        /// cut off mid-squash never becomes the new rest size. There is only one _shakeTween, so
        /// shaking one bucket cancels the other's.
        /// </summary>
        private void ShakeBucket(int index)
        {
            var tf = _bucket[index];
            // Stops tweens targeting this transform, such as StopShakeBucket's 0.1 s return,
            // before the new sequence starts.
            tf.DOKill();
            var go = tf.gameObject;
            var defaultScale = index == 0 ? Vector3.one : Vector3.one * 0.6f;
            var s1 = defaultScale * 1.2f;
            s1.y *= 0.7f;
            var s2 = defaultScale * 1.1f;
            s1.x *= 0.7f;

            _shakeTween?.Kill();
            _shakeTween = DOTween.Sequence()
                .AppendInterval(0.5f)
                .Append(
                    tf.DOScale(s1, 0.2f)
                    .SetLink(go)
                    .OnStart(() =>
                    {
                        Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05081.ogg");
                    })
                )
                .Join(
                    tf.DOLocalMoveY(0.2f, 0.15f)
                        .SetLink(go))
                .Append(
                    tf.DOScale(s2, 0.2f)
                        .SetLink(go))
                .Append(
                    tf.DOScale(defaultScale, 0.2f)
                        .SetLink(go))
                .Join(
                    tf.DOLocalMoveY(0.052f, 0.2f)
                        .SetLink(go))
                .Append(
                    tf.DOScale(defaultScale, 0.2f)
                        .SetLink(go)
                )
                .SetLink(go);
        }

        /// <summary>
        /// Returns both buckets to rest: local Y 0.052 over 0.1 s, scale 1 for index 0 and 0.6 for
        /// index 1.
        /// </summary>
        private void StopShakeBucket()
        {
            _shakeTween?.Kill();
            var t1 = _bucket[0];
            var t2 = _bucket[1];
            if (t1 != null)
            {
                t1.DOKill();
                t1.localScale = Vector3.one;
                var pos = t1.localPosition;
                pos.y = 0.052f;
                t2.DOScale(Vector3.one, 0.1f)
                    .SetLink(t2.gameObject);
                t1.DOLocalMove(pos, 0.1f)
                    .SetLink(t1.gameObject);
            }
            if (t2 != null)
            {
                t2.DOKill();
                var pos = t2.localPosition;
                pos.y = 0.052f;
                t2.DOScale(Vector3.one * 0.6f, 0.1f)
                    .SetLink(t2.gameObject);
                t2.DOLocalMove(pos, 0.1f)
                    .SetLink(t2.gameObject);
            }
        }

        /// <summary>
        /// Returns the first unused big item in array order, or null when none remain.
        /// </summary>
        private MM_DragItemWidget GetBigItem()
        {
            for(int i = 0;i < _itemWidgets.Length; i++)
            {
                var item = _itemWidgets[i];
                if (!item.CheckIsUsed() && item.CheckIsBig())
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of GetBigItem for small items.
        /// </summary>
        private MM_DragItemWidget GetSmallItem()
        {
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                var item = _itemWidgets[i];
                if (!item.CheckIsUsed() && !item.CheckIsBig())
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// True if any item reports CheckIsDown; both guide paths stay silent while this holds.
        /// </summary>
        private bool CheckIsHaveDownItem()
        {
            for (int i = 0; i < _itemWidgets.Length; i++)
            {
                var item = _itemWidgets[i];
                if (item.CheckIsDown())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
