/*
 * Loads a caged sprite for the story-combat scene and runs its reveal sequence. Initialize
 * resolves the children found by InitFinder, subscribes to trigger events and starts LoadSprite,
 * which instantiates the sprite's prefab under a spawn point inside the cage hierarchy and fetches
 * its animator and audio. Init must supply the main camera before CompleteState runs, because
 * guide placement converts positions through it. The ending coroutine shows a guide and waits for
 * a click on the box or a timeout. It then waits for DoBroken, plays the dance and fly-out
 * sequence, and hands off to ShowCharacterConsolidate, with Facade notifications carrying the flow
 * to other UI.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.Coro;
using Babybus.Evo.Gestures;
using static XPI.Aud;
using static XPI.Res;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class SpriteBoxWidget : BaseWidget
    {
        #region Spring

        public UnityEngine.GameObject MoveObj { get; private set; }           
        public UnityEngine.GameObject Jing_ling_sheng_cheng_dian_wei { get; private set; }
        public UnityEngine.GameObject Longzi_shengzi { get; private set; }
        public UnityEngine.GameObject Longzi_zhaozi { get; private set; }
        public UnityEngine.GameObject Jing_ling_fei_chu_xiao_guo { get; private set; }
        public UnityEngine.GameObject Jing_ling_zhao_zi_sui_lie_xiao_guo { get; private set; }
        public UnityEngine.GameObject Zhao_zi_zhan_shi_dian { get; private set; }
        public UnityEngine.GameObject MaskPoint { get; private set; }
        protected SpriteBoxWidget(UnityEngine.Transform transform) : base(transform) {}
		/// <summary>
		/// Every path is resolved relative to this widget's transform, and all but the last two lie
		/// under the object stored in MoveObj. Initialize reads MoveObj right after this runs, so a
		/// renamed prefab node would surface there first as a null reference.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			MoveObj = BaseView.FindObject("汉字@精灵罩子_NOani_0", transform);
			Jing_ling_sheng_cheng_dian_wei = BaseView.FindObject("汉字@精灵罩子_NOani_0/longzi_1/longzi_2/longzi_3/shengzi_09/shengzi_08/shengzi_07/shengzi_06/shengzi_05/shengzi_04/shengzi_03/shengzi_02/shengzi_10/shengzi_00/shengzi_01/longzi_5/longzi_6/longzi_7/longzi_8/longzi_9/longzi_10/longzi_11/longzi_12/longzi_13/longzi_14/longzi_15/longzi_16/dj_001/精灵生成点位", transform);
			Longzi_shengzi = BaseView.FindObject("汉字@精灵罩子_NOani_0/longzi_shengzi", transform);
			Longzi_zhaozi = BaseView.FindObject("汉字@精灵罩子_NOani_0/longzi_zhaozi", transform);
			Jing_ling_fei_chu_xiao_guo = BaseView.FindObject("汉字@精灵罩子_NOani_0/精灵飞出效果", transform);
			Jing_ling_zhao_zi_sui_lie_xiao_guo = BaseView.FindObject("汉字@精灵罩子_NOani_0/精灵罩子碎裂效果", transform);
			Zhao_zi_zhan_shi_dian = BaseView.FindObject("罩子展示点", transform);
			MaskPoint = BaseView.FindObject("MaskPoint", transform);
		}

        #endregion
        
        /// <summary>
        /// Stays null when the prefab fails to load. Every use guards against that case, and
        /// CompleteCoroutine then skips straight to the settlement screen.
        /// </summary>
        private UnityEngine.Animator _currentSpriteAnimator;
        private UnityEngine.Animator _spriteBoxAnimator;
        private UnityEngine.Transform _moveTrans;
        private UnityEngine.BoxCollider _boxCollider;
        
        /// <summary>
        /// Owner key passed with the completion coroutine in CompleteState. It is created in
        /// Initialize and disposed in OnDispose.
        /// </summary>
        private ISObject _refSObject;
        private string _spriteId;
        /// <summary>
        /// This flag and _isBroken are only ever set to true in this class, so each widget instance
        /// runs its click-and-break sequence once.
        /// </summary>
        private bool _isClickSpriteBox;

        private UnityEngine.AudioClip _danceAudioClip;
        private UnityEngine.AudioClip _spriteNameAudioClip;

        
        private StoryCombatProxy _proxy;
        private UnityEngine.Camera _mainCamera;
        private bool _isBroken;
        #region 公共方法

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            // The base call runs first so the finder properties are populated before MoveObj is
            // dereferenced below.
            base.Initialize();
            _refSObject = new SObjectInternal();
            _moveTrans = MoveObj.transform;
            _spriteBoxAnimator = MoveObj.GetComponent<UnityEngine.Animator>();
            _boxCollider = gameObject.GetComponent<UnityEngine.BoxCollider>();
            // Unsubscribed in OnTriggerEnter after the first matching hit, and again in OnDispose.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);

            _proxy = AppCore.Facade.GetProxy<StoryCombatProxy>("StoryCombatProxy");
            // Fire-and-forget async call, so Initialize returns before any sprite asset is ready.
            // Calls made early still find _currentSpriteAnimator null and skip the sprite
            // animation.
            LoadSprite();
        }

        /// <summary>
        /// 释放
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _refSObject?.Dispose();
            // The object may already be destroyed at dispose time, so unsubscribing is attempted
            // only while it still exists.
            if (gameObject != null)
            {             
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        public void Init(UnityEngine.Camera camera)
        {
            _mainCamera = camera;
        }
        
        private async void LoadSprite()
        {
            _spriteId = _proxy.SpriteId;
            var resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            // SuppressCancellationThrow turns cancellation into a tuple instead of an exception.
            // Item2 is the loaded value and is null when the load did not produce one.
            var prefab = (await resourceUtility.LoadSpriteDefaultPrefab(_spriteId).SuppressCancellationThrow()).Item2;
            // Disposal can happen during any await, so the widget is re-checked after each load
            // before touching scene objects.
            if (IsDisposed)
            {
                return;
            }
            if (prefab != null)
            {
                var spriteObj = UnityEngine.Object.Instantiate(prefab, Jing_ling_sheng_cheng_dian_wei.transform).transform;
                spriteObj.localPosition = UnityEngine.Vector3.zero;
                // The proxy's SpriteSize is a uniform scale factor. CompleteCoroutine later grows
                // the sprite to 1.25 times this value.
                spriteObj.localScale = _proxy.SpriteSize * UnityEngine.Vector3.one;
                _currentSpriteAnimator = spriteObj.GetComponent<UnityEngine.Animator>();
                var animatorOverrideController = (await GetSpriteDefaultAnimator(_spriteId).SuppressCancellationThrow()).Item2;
                if (IsDisposed)
                {
                    return;
                }
                // Assigned even if the override load returned null, in which case the sprite's
                // Animator is left with no controller.
                _currentSpriteAnimator.runtimeAnimatorController = animatorOverrideController;
                var danceAudioClip = await resourceUtility.GetSpriteAnimationSoundAudioClip(_spriteId, SpriteAnimationType.训练_跳舞1).SuppressCancellationThrow();
                _danceAudioClip = danceAudioClip.Item2;
                if (IsDisposed)
                {
                    return;
                }
                var spriteNameAudioClip = await resourceUtility.GetSpriteNameVoiceAudioClip(_spriteId).SuppressCancellationThrow();
                _spriteNameAudioClip = spriteNameAudioClip.Item2;
            }
            else
            {
                // A missing prefab hides the whole widget rather than showing an empty cage.
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 获取精灵默认动画控制器
        /// </summary>
        /// <param name="spriteId"></param>
        /// <returns></returns>
        public async Cysharp.Threading.Tasks.UniTask<UnityEngine.AnimatorOverrideController> GetSpriteDefaultAnimator(string spriteId)
        {
            // Starts from a shared base controller and swaps in only the clips that load. Any of
            // the Dance, Show or Depress slots whose clip is missing keeps the base controller's
            // clip.
            var result = await AppCore.Res.LoadAsync<UnityEngine.RuntimeAnimatorController>("storycombatbase.seg/animator/sprite.controller", Token);
            var overrideController = new UnityEngine.AnimatorOverrideController(result?.Result);
            var idle = await AppCore.Res.LoadAsync<UnityEngine.AnimationClip>(GetSpriteIdlePath(spriteId, SpriteAnimationType.训练_跳舞1.ToString()), Token);
            if (idle?.Result != null)
            {
                overrideController["Dance"] = idle.Result;
            }
            var onAir = await AppCore.Res.LoadAsync<UnityEngine.AnimationClip>(GetSpriteIdlePath(spriteId, SpriteAnimationType.剧情战斗_展示.ToString()), Token);
            if (onAir?.Result != null)
            {
                overrideController["Show"] = onAir.Result;
            }
            var depress = await AppCore.Res.LoadAsync<UnityEngine.AnimationClip>(GetSpriteIdlePath(spriteId, SpriteAnimationType.通用_沮丧.ToString()), Token);
            if (depress?.Result != null)
            {
                overrideController["Depress"] = depress.Result;
            }
            return overrideController;
        }

        /// <summary>
        /// Builds a per-type asset path from table data. For a sprite whose type id is A and type
        /// name is B, the path is "A.seg/animation/B_" + aniName + ".anim", where aniName is the
        /// enum member's name.
        /// </summary>
        private string GetSpriteIdlePath(string spriteId, string aniName)
        {
            var tableProxy = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy");
            var spriteTypeId = tableProxy.GetSpriteTypeID(spriteId);
            var spriteTypeName = tableProxy.GetSpriteTypeName(spriteId);
            return $"{spriteTypeId}.seg/animation/{spriteTypeName}_{aniName}.anim";
        }

        /// <summary>
        /// 获取精灵罩子点位
        /// </summary>
        /// <returns></returns>
        public UnityEngine.Vector3 GetSpriteBoxPoint()
        {
            // Reads the live world position of the box object, which changes while its Animator or
            // the move tweens run.
            return _spriteBoxAnimator.transform.position;
        }

        #endregion
    
        #region 私有方法

        /// <summary>
        /// 首次展示精灵
        /// </summary>
        public void FirstShowSprite()
        {
            // Activates the cage, puts the sprite into its Depress state and lifts the cage to
            // local Y 1.06 over 0.6 s. SetLink ties the tween to this GameObject's lifetime.
            _moveTrans.gameObject.SetActive(true);
            if (_currentSpriteAnimator != null)
            {
                _currentSpriteAnimator.SetTrigger("Depress");
            }
            _moveTrans.DOLocalMoveY(1.06f, 0.6f).SetLink(gameObject);
        }

        /// <summary>
        /// 碰撞盒子
        /// </summary>
        /// <param name="obj"></param>
        private void OnTriggerEnter(object obj)
        {
            // The argument is cast straight to Collider. Only a collider whose name contains the
            // marker text triggers the Hit animation.
            if (((UnityEngine.Collider)obj).name.Contains("小笨熊"))
            {
                _spriteBoxAnimator.SetTrigger("Hit");
                // Disabling the collider and unsubscribing together make the Hit trigger fire at
                // most once.
                _boxCollider.enabled = false;
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        /// <summary>
        /// 展示盒子
        /// </summary>
        public void ShowBox()
        {
            // The cage is switched off while the Show trigger is set and it is moved to a fixed
            // local point. It reappears there already in that state, with the sprite set back to
            // Depress.
            _moveTrans.gameObject.SetActive(false);
            _spriteBoxAnimator.SetTrigger("Show");
            _moveTrans.localPosition = new UnityEngine.Vector3(5.76f, 0.95f, 12.96f);
            _moveTrans.gameObject.SetActive(true);
            if (_currentSpriteAnimator != null)
            {
                _currentSpriteAnimator.SetTrigger("Depress");
            }
        }

        /// <summary>
        /// 碰撞罩子后展示精灵
        /// </summary>
        public void ShowSaveSprite()
        {
            // The move to the display point starts after a 0.5 s delay and lasts 1 s.
            _moveTrans.DOMove(Zhao_zi_zhan_shi_dian.transform.position, 1f).SetDelay(0.5f).SetLink(gameObject);
        }

        /// <summary>
        /// 通关
        /// </summary>
        /// <param name="mainCamera"></param>
        /// <param name="isAllRight"></param>
        public void CompleteState(UnityEngine.Camera mainCamera, bool isAllRight)
        {
            // Does nothing when there is no current scene. The coroutine is registered under
            // _refSObject.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, CompleteCoroutine(mainCamera, isAllRight));
        }

        private System.Collections.IEnumerator CompleteCoroutine(UnityEngine.Camera mainCamera, bool isAllRight)
        {
            if (_currentSpriteAnimator != null)
            {

                // One wait object is reused for every 0.1 s poll.
                var wait = Wait(0.1f);

                var timeCount = 0;
                StartFirstGuide();
                _spriteBoxAnimator.gameObject.OnClick(ClickSpriteBox);
                // Polls every 0.1 s. After 50 polls (about 5 s) without a click, ClickSpriteBox is
                // called automatically, and its guard lets this loop exit.
                while (!_isClickSpriteBox)
                {
                    yield return wait;
                    timeCount++;
                    if (timeCount >= 50)
                    {
                        ClickSpriteBox();
                    }
                }

                // Blocks until DoBroken sets _isBroken. Without that call the coroutine never
                // reaches the dance or the settlement screen.
                while (!_isBroken)
                {
                    yield return wait;
                }
                yield return Wait(0.5f);

                // Stopping the box Animator freezes the cage's pose before the spawn point is
                // pulled out of it.
                _spriteBoxAnimator.enabled = false;

                var shengZi = Jing_ling_sheng_cheng_dian_wei.transform;
                // Reparenting the spawn point to the widget root means it no longer inherits the
                // cage chain's transforms. It is then turned 180 degrees to face the other way.
                shengZi.SetParent(transform);
                shengZi.localEulerAngles = new UnityEngine.Vector3(0f, -180f, 0f);
                //精灵跳舞
                _currentSpriteAnimator.SetTrigger("Dance");
                if (_danceAudioClip != null)
                {
                    Audio.Sound.Play(_danceAudioClip.name, _danceAudioClip, null);
                }
                App.Main.EffectManager.ShowHolders("通用开心特效01", Jing_ling_sheng_cheng_dian_wei);

                var emoji = 3f;
                // Range with int bounds excludes 3, so cases 0 and 1 and the default for 2 are
                // each chosen with equal chance.
                switch (UnityEngine.Random.Range(0, 3))
                {
                    case 0:
                        Audio.Voice.PlayAsync("storycombatbase.seg/audio/voice/vgg01006.ogg", Token);
                        break;
                    case 1:
                        Audio.Voice.PlayAsync("storycombatbase.seg/audio/voice/vgg01007.ogg", Token);
                        break;
                    default:
                        Audio.Voice.PlayAsync("storycombatbase.seg/audio/voice/vgg01008.ogg", Token);
                        break;
                }
                
                // The dance wait is the first clip whose name contains "Dance", with a 3 s floor,
                // scaled by 0.96. A 2.5 s clip gives 3 × 0.96 = 2.88 s. A 4 s clip gives 3.84 s.
                // With no matching clip the 3 s floor applies.
                var actEmoji = 0f;
                var clips = _currentSpriteAnimator.runtimeAnimatorController.animationClips;
                foreach (var clip in clips)
                {
                    if (clip.name.Contains("Dance"))
                    {
                        actEmoji = clip.length;
                        break;
                    }
                }
                if (emoji > actEmoji)
                {
                    actEmoji = emoji;
                }
                yield return Wait(actEmoji * 0.96f);
                
                Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01092.ogg", Token);
                //精灵飞出
                App.Main.EffectManager.ShowHolders("精灵飞出效果", Jing_ling_fei_chu_xiao_guo);
                // The sprite is placed at a fixed local offset and collapsed to zero scale before
                // its Show trigger. The DOScale below then grows it back.
                _currentSpriteAnimator.transform.localPosition = new UnityEngine.Vector3(-0.2f, 2.66f, 14f);
                _currentSpriteAnimator.transform.localScale = UnityEngine.Vector3.zero;
                _currentSpriteAnimator.SetTrigger("Show");
                yield return Wait(0.5f);
                //显示精灵名字内容
                AppCore.Facade.SendNotification("storycombatcmds_show_sprite_name");
                yield return Wait(0.2f);
                // For example, a SpriteSize of 0.8 targets a uniform scale of 1.0, reached
                // linearly over 0.15 s.
                var scaleSize = _proxy.SpriteSize * 1.25f;
                //精灵到指定位置变大
                _currentSpriteAnimator.transform.DOScale(scaleSize * UnityEngine.Vector3.one, 0.15f).SetLink(gameObject).SetEase(Ease.Linear);
                
                //播放精灵名称
                if (_spriteNameAudioClip != null)
                {
                    Audio.Voice.Play(_spriteNameAudioClip.name, _spriteNameAudioClip, null);
                }

                // The island flag in StorageBabyInfoProxy picks between two endings. One hands the
                // sprite to the island fly-out effect over about 3.8 s. The other shrinks it to
                // zero over 0.5 s with an InBack ease and waits 2.55 s in total.
                if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState)
                {
                    AppCore.Facade.SendNotification("segmentcmds_show_sprite_island");
                    yield return Wait(1.8f);
                    //精灵飞出回归
                    App.Main.EffectManager.HideHolders("精灵飞出效果", Jing_ling_fei_chu_xiao_guo);
                    AppCore.Facade.SendNotification("storycombatcmds_hide_sprite_name");
                    AppCore.Facade.SendNotification("segmentcmds_show_sprite_island_fly_out_effect", mainCamera, new UnityEngine.Vector3(-0.2f, 2.2f, 0));
                    yield return Wait(2f);
                }
                else
                {
                    yield return Wait(1.8f);
                    AppCore.Facade.SendNotification("storycombatcmds_hide_sprite_name");
                    _currentSpriteAnimator.transform.DOScale(UnityEngine.Vector3.zero, 0.5f).SetLink(gameObject).SetEase(Ease.InBack);
                    yield return Wait(0.75f);
                }
            }

            // Reached on both paths, so settlement still happens when the sprite never loaded.
            ShowCharacterConsolidate(isAllRight);
        }

        private void ClickSpriteBox()
        {
            // Both the OnClick handler and the timeout in CompleteCoroutine can call this. The
            // flag keeps the guide stop and the notification to a single run.
            if (_isClickSpriteBox)
            {
                return;
            }
            StopFirstGuide();
            _isClickSpriteBox = true;
            AppCore.Facade.SendNotification("storycombatcmds_hit_sprite_box");
        }

        /// <summary>
        /// Hides the two cage children, plays the break sound and effect, then sets _isBroken to
        /// release the waiting coroutine.
        /// </summary>
        public void DoBroken()
        {
            Longzi_zhaozi.SetActive(false);
            Longzi_shengzi.SetActive(false);
            //精灵罩子碎裂音效
            Audio.Sound.PlayAsync("storycombatbase.seg/audio/sound/sfxcggg01091.ogg", Token);
            //精灵罩子碎裂效果
            App.Main.EffectManager.ShowHolders("精灵罩子碎裂效果", Jing_ling_zhao_zi_sui_lie_xiao_guo);
            _isBroken = true;
        }

        public async void ShowCharacterConsolidate(bool isAllRight)
        {
            // All three audio channels are stopped before the story-combat windows close, so no
            // sprite voice or dance sound plays over the settlement screen.
            Audio.Bgm.StopAll();
            Audio.Sound.StopAll();
            Audio.Voice.StopAll();
            _proxy.SharJahFinish(false);
            AppCore.UI.Close(Main.UIs.FrmBack);
            AppCore.UI.Close(Main.UIs.WndStoryCombat);
            // The settlement notification is sent only after the window has finished showing. It
            // carries the proxy's Words and the isAllRight result.
            await AppCore.UI.ShowAsync(Main.UIs.WndCharacterConsolidate);
            await AppCore.Facade.SendNotificationAsync("_segmentsettlementcmds_is_show_end_panel", _proxy.Words, isAllRight);
        }

        private void StartFirstGuide()
        {
            // The click guide appears only while the proxy's first-guide flag is false. The voice
            // prompt and the mask guide around MaskPoint are shown on every run.
            if (!_proxy.IsStoryCombatFirstSpriteGuideEd)
            {
                AppCore.Facade.SendNotification("appcmd_show_click_guide", new UnityEngine.Vector3(0, 200, 0));
            }
            Audio.Voice.Play("storycombatbase.seg/audio/voice/vgg01014.ogg", false);
            AppCore.Facade.SendNotification("appcmd_show_mask_guide", WordToUIPosition(MaskPoint.transform.position), 420f);
        }

        private void StopFirstGuide()
        {
            if (!_proxy.IsStoryCombatFirstSpriteGuideEd)
            {
                AppCore.Facade.SendNotification("appcmd_hide_guide", _moveTrans.position);
            }
            // The flag is set to true on every stop, so later runs skip the click guide. Stopping
            // the voice by path ends the prompt started in StartFirstGuide, and a null info means
            // nothing is stopped.
            _proxy.IsStoryCombatFirstSpriteGuideEd = true;
            AppCore.Facade.SendNotification("appcmd_hide_mask_guide");
            var audio = Audio.Voice.GetInfo("storycombatbase.seg/audio/voice/vgg01014.ogg");
            audio?.Stop();
        }

        /// <summary>
        /// 世界坐标转UI坐标
        /// </summary>
        /// <param name="wordPos"></param>
        /// <returns></returns>
        protected UnityEngine.Vector3 WordToUIPosition(UnityEngine.Vector3 wordPos)
        {
            // Projects a world point through _mainCamera to screen space, then back into world
            // space through the UI camera, with z forced to 0. _mainCamera is set only by Init, so
            // that call must come first.
            wordPos = _mainCamera.WorldToScreenPoint(wordPos);
            wordPos = AppCore.UI.UICamera.ScreenToWorldPoint(wordPos);
            wordPos.z = 0;
            return wordPos;
        }

        #endregion

    }
}
