/*
 * Runs the ice-cream writing interaction. A sprite is loaded, scaled in and animated, while
 * IceCreamMgrWidget handles cups and flying ice-cream items. Init starts the StartGame coroutine,
 * which moves the camera, shows the write panel and plays the prologue. Each correct stroke
 * triggers WriteTrueFeedback and PlayFeedback, and PlayFinishFeedback runs SpriteEatShow, which
 * picks the ending from the item count. The flags _isWriteFeedBack and _isStartEat keep stroke
 * feedback from interrupting eating, and the two coroutine IDs are removed before restarting and
 * again in Skip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_IceCreamWidget : WriteInteractionBaseWidget
    {

        /// <summary>
        /// Collects every sound and voice clip of the ice-cream segment into one list.
        /// </summary>
        protected override List<string> GetAllAudioClip()
        {
            List<string> allAudioClip = new List<string>();
            allAudioClip.AddRange(writestep_icecream_seg.audio.sound.all);
            allAudioClip.AddRange(writestep_icecream_seg.audio.voice.all);
            return allAudioClip;
        }
        
        public const string AB = "writestep_icecream.seg/prefab/w_icecream.prefab";
        private IceCreamMgrWidget _mgrWidget;
        private GameObject _mouthEffect;
        private GameObject _shiverEffect;
        private GameObject _freezeEffect;

        public GameObject GameMgr { get; private set; }

        private bool _isWriteFeedBack;
        private bool _isStartEat;
        private int _playWriteTrueSoundIndex;

        protected W_IceCreamWidget(Transform transform) : base(transform)
        {

        }

        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.IceCream;

            _spriteNameList.Add("小滴答");

            // Uses GameMgr, which InitFinder assigns, so this depends on InitFinder having run
            // first; a null GameMgr would throw here.
            _mgrWidget = AddWidget<IceCreamMgrWidget>(GameMgr.transform);
        }

        protected override void InitFinder()
        {

            base.InitFinder();
            GameMgr = FindObject("GameMgr", transform);
        }

        protected override void AddOpenAndEndingAudioKeys()
        {
            _isRandomAudioKeys = false;
            _openAudioKeys = new string[] { "writestep_icecream.seg/audio/voice/vxzty2401.ogg" };
            _endingAudioKeys = new string[]
            {
                "writestep_icecream.seg/audio/voice/vxzty2402.ogg",
                "writestep_icecream.seg/audio/voice/vxzty2403.ogg",
                "writestep_icecream.seg/audio/voice/vxzty2404.ogg"
            };
        }
        
        /// <summary>
        /// A cancelled or failed load returns early and leaves the dictionary empty. The key "小滴答"
        /// matches the name added to _spriteNameList in SetGameParameter.
        /// </summary>
        protected override async UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();

            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("writestep_icecream.seg/prefab/xiaodida.prefab", Token);

            if (IsDisposed || null == res || null == res.Result)
            {
                return;
            }

            _spriteLoadedPreDic.TryAdd("小滴答", res.Result);
        }

        public override async UniTask Init(int strokeCount, Action finish)
        {
            await base.Init(strokeCount, finish);

            // Stops if the widget was disposed or deactivated while the base Init was awaited.
            if (IsDisposed || !gameObject.activeSelf)
            {
                return;
            }

            _mgrWidget.Init(_totalStrokeCount);
            // The mouth effect is found under the sprite prefab, while the freeze and shiver
            // effects are found under the animator's transform.
            _mouthEffect = GetTransform(_spritePrefab.transform, "通用精灵吃东西特效").gameObject;
            _freezeEffect = _spriteAnimator.transform.Find("冻住解冻特效").gameObject;
            _shiverEffect = _spriteAnimator.transform.Find("发抖特效").gameObject;
            _isStartEat = false;

            // Removes any earlier intro coroutine so that a repeated Init does not run two intros
            // at once.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        private CoroutineID _startGameCor;

        /// <summary>
        /// Intro timeline: 0.5 s camera move, sprite scale-in, 0.3 s, speak animation and panel,
        /// 0.5 s, cup, then the prologue duration before going idle and playing the character's
        /// pronunciation.
        /// </summary>
        IEnumerator StartGame()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPoint.transform);
            AppCore.Facade.SendNotification(CharacterLearningCmds.HIDE_CHARACTER_PROGRESS_BAR);

            yield return Coro.Wait(0.5f);

            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);

            ScaleShowSprite();

            yield return Coro.Wait(0.3f);

            PlaySpriteAnim(IceCreamSpriteAnimType.Speak);
            AppCore.UI.Show(UIs.WndWriteStepPanel);
            AppCore.Facade.SendNotification(WriteStepCmds.SET_COMPLETE_A_STROKE_DELAY_TIME);
            AppCore.Facade.SendNotification(WriteStepCmds.IS_SHOW_COMMON_WRITE_UI, true);

            yield return Coro.Wait(0.5f);
            _mgrWidget.ShowCup();

            // Waits for whatever duration PlayOpenPrologue returns.
            yield return Coro.Wait(PlayOpenPrologue());

			PlaySpriteAnim(IceCreamSpriteAnimType.Idle);
            ChangeSpritePrefabLayer(0);
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
        }

        protected override void ScaleShowSprite()
        {
            // Resets both flags so feedback works again after a restart.
            _isWriteFeedBack = false;
            _isStartEat = false;
            _spritePrefab.SetActive(true);
            // From() tweens the scale up from 0 to the current scale over 0.3 s, and SetLink ties
            // the tween to the sprite's GameObject lifetime.
            _spritePrefab.transform.DOScale(0,0.3f).From().SetLink(_spritePrefab);
        }

        public override void StopOpenPrologue()
        {
            base.StopOpenPrologue();

            // Returns to idle only when an opening audio name is set.
            if (string.IsNullOrEmpty(_openKeyAudioName))
            {
                return;
            }

            PlaySpriteAnim(IceCreamSpriteAnimType.Idle);
        }

        public override void WriteTrueFeedback()
        {
            // Ignored while a happy reaction is still playing or once eating has started.
            if (_isWriteFeedBack || _isStartEat)
            {
                return;
            }

            _isWriteFeedBack = true;
            PlaySpriteAnim(IceCreamSpriteAnimType.Happy1);
            PlayHappySound();

            // After the length of the happy clip, returns to idle, unless eating began in the
            // meantime, which then keeps control of the animation.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (!_isStartEat)
                {
	                _isWriteFeedBack = false;
	                PlaySpriteAnim(IceCreamSpriteAnimType.Idle);    
                }
            }, GetAnimatorLength(_spriteAnimator, "小滴答_冰淇淋场景_开心1"));
        }

        private void PlayHappySound()
        {

            // The counter is incremented before the parity test: call 1 plays sfxcgxie010, call 2
            // plays sfxcgxie011, and so on. Each branch first stops the other clip so the two
            // never overlap.
            _playWriteTrueSoundIndex++;

            if (_playWriteTrueSoundIndex % 2 == 0)
            {
                IAudioPlaybackInfo sfxcgxie010 =
                    Audio.Sound.GetInfo("writestep_icecream.seg/audio/sound/sfxcgxie010.ogg");
                if (sfxcgxie010 is {IsPlaying: true})
                {
                    sfxcgxie010.Stop(false, true);
                }

                Audio.Sound.Play("writestep_icecream.seg/audio/sound/sfxcgxie011.ogg");
            }
            else
            {
                IAudioPlaybackInfo sfxcgxie011 =
                    Audio.Sound.GetInfo("writestep_icecream.seg/audio/sound/sfxcgxie011.ogg");
                if (sfxcgxie011 is {IsPlaying: true})
                {
                    sfxcgxie011.Stop(false, true);
                }

                Audio.Sound.Play("writestep_icecream.seg/audio/sound/sfxcgxie010.ogg");
            }
        }

        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // A stroke landing during the intro cancels the rest of the intro sequence.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            // Converts the world point to screen space through _uiCamera, then back into this
            // widget's world space with UIPosToWorldPos.
            Vector3 uiPos = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(uiPos);
            _mgrWidget?.FlyMethod(pos, cb, finish);
        }

        private CoroutineID _endShowCor;

        public override void PlayFinishFeedback(Action finish)
        {
            if (_endShowCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endShowCor);
            }

            _endShowCor = ChineseCharacterUtility.StartCor(RefSObject, SpriteEatShow(finish));
        }

        IEnumerator SpriteEatShow(Action finish)
        {
            _isStartEat = true;
            _saveWordPicture?.Invoke();
            _mgrWidget.FlyToEatPos(0.8f);
            // The number of items collected decides the number of bites and the ending.
            int count = _mgrWidget.curIceCreamItemWidgets.Count;

            for (int i = 0; i < count; i++)
            {
                PlaySpriteEatSound();
                PlaySpriteAnim(IceCreamSpriteAnimType.Eat);

                _mouthEffect.SetActive(true);
                // Hiding and replaying the holders restarts the mouth effect on every bite.
                EffectManager.HideHolders(_mouthEffect.name, _mouthEffect);
                EffectManager.PlayHolders(_mouthEffect.name, _mouthEffect);
                yield return Coro.Wait(0.8f);
            }

            // Example: count 2 gives 2 × 0.8 s of bites plus this 1.4 s, then the shiver ending
            // with 2 s more.
            yield return Coro.Wait(1.4f);
            // Count 1 is the happy ending and count 2 the shiver ending. Any other count, 0
            // included, takes the freeze ending. Indexes 0 to 2 match the three ending keys set in
            // AddOpenAndEndingAudioKeys.
            switch (count)
            {
                //不冷，1个
                case 1:
                    PlaySpriteAnim(IceCreamSpriteAnimType.Happy2);

                    yield return Coro.Wait(0.7f);
                    Audio.Voice.Play(_endingAudioKeys[0]);
                    yield return Coro.Wait(2);
                    break;
                //有点冷，2个
                case 2:
                    Audio.Sound.Play("writestep_icecream.seg/audio/sound/sfxcgxie013.ogg");
                    PlaySpriteAnim(IceCreamSpriteAnimType.Shiver);
                    EffectManager.PlayHolders(_shiverEffect.name, _shiverEffect);
                    Audio.Voice.Play(_endingAudioKeys[1]);
                    yield return Coro.Wait(2f);
                    break;
                //太冷了，3个
                default:
                    Audio.Sound.Play("writestep_icecream.seg/audio/sound/sfxcgxie014.ogg");
                    PlaySpriteAnim(IceCreamSpriteAnimType.Freeze);
                    EffectManager.PlayHolders(_freezeEffect.name, _freezeEffect);
                    Audio.Voice.Play(_endingAudioKeys[2]);
                    yield return Coro.Wait(1.5f);
                    break;
            }

            PlaySpriteAnim(IceCreamSpriteAnimType.Idle);
            finish?.Invoke();
        }

        private void PlaySpriteEatSound()
        {
            // Allows only one instance at a time; a new bite sound replaces the oldest.
            Audio.Sound.Play("writestep_icecream.seg/audio/sound/sfxcgxie012.ogg", new PlayOptions()
            {
                MaxNumPlayStrategy = MaxNumPlayStrategy.StealOldest,
                MaxNumAllowed = 1
            });
        }

        public override void PlayHappy()
        {
            ShowFinalEffect();
        }

        public override void SpeakSentenceOver()
        {
            PlaySpriteAnim(IceCreamSpriteAnimType.Idle);
        }

        private void PlaySpriteAnim(IceCreamSpriteAnimType animType)
        {
            ResetAnim();
            // Eat plays its state directly from time 0 so each bite restarts the clip, while the
            // other types set a bool after ResetAnim has cleared them all.
            if (animType == IceCreamSpriteAnimType.Eat)
            {
                _spriteAnimator.Play("小滴答_冰淇淋场景_张嘴吃", 0, 0f);
            }
            else
            {
                _spriteAnimator.SetBool(GetAnimName(animType), true);
            }
        }

        private void ResetAnim()
        {
            _spriteAnimator.SetBool(GetAnimName(IceCreamSpriteAnimType.Idle), false);
            _spriteAnimator.SetBool(GetAnimName(IceCreamSpriteAnimType.Speak), false);
            _spriteAnimator.SetBool(GetAnimName(IceCreamSpriteAnimType.Eat), false);
            _spriteAnimator.SetBool(GetAnimName(IceCreamSpriteAnimType.Happy1), false);
            _spriteAnimator.SetBool(GetAnimName(IceCreamSpriteAnimType.Happy2), false);
            _spriteAnimator.SetBool(GetAnimName(IceCreamSpriteAnimType.Freeze), false);
            _spriteAnimator.SetBool(GetAnimName(IceCreamSpriteAnimType.Shiver), false);
        }

        /// <summary>
        /// Animator bool parameters must be named exactly like the enum members, so renaming a
        /// member breaks its animation.
        /// </summary>
        private string GetAnimName(IceCreamSpriteAnimType animType)
        {
            return Enum.GetName(typeof(IceCreamSpriteAnimType), animType);
        }

        /// <summary>
        /// Cancels both coroutines and hides the effects before completing the manager, so no
        /// scheduled step runs after the skip.
        /// </summary>
        public override void Skip()
        {
            if (_endShowCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endShowCor);
            }

            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            if (_freezeEffect != null)
            {
                EffectManager.HideHolders(_freezeEffect.name, _freezeEffect);
            }

            if (_mouthEffect != null)
            {
                EffectManager.HideHolders(_mouthEffect.name, _mouthEffect);
                _mouthEffect.SetActive(false);
            }

            _mgrWidget?.CompleteGame();
            base.Skip();
        }
    }
}
