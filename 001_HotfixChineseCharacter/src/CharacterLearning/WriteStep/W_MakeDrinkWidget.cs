/*
 * Runs one drink-making writing interaction: it loads a single sprite prefab and adds a
 * MakeDrinkMgrWidget child that owns the cups and juices. It drives the sprite's Animator through
 * bool parameters named after DrinkSpriteAnimType members. Init finds the ear effects, initialises
 * the manager and starts the opening coroutine, and each stroke's feedback hands a converted
 * position to the manager. The finish feedback runs a timed drinking sequence whose animation and
 * ear effects depend on how many juice types the manager reports. Two coroutine handles are
 * cancelled before each restart and in Skip, and two flags keep per-stroke reactions from
 * overriding the drinking sequence.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_MakeDrinkWidget : WriteInteractionBaseWidget
    {
        public GameObject WaitPos { get; private set; }
        public GameObject MakeDrinkMgr { get; private set; }
        /// <summary>
        /// Child widget created in SetGameParameter; this class asks it for the juice types and cup
        /// count and delegates cup movement and drinking to it.
        /// </summary>
        public MakeDrinkMgrWidget mgrWidget;

        /// <summary>
        /// Assigned in Init from the sprite prefab's "mouth" child.
        /// </summary>
        private Transform _mouth;
        /// <summary>
        /// True while a WriteFeedBack animation is playing, so another correct stroke cannot
        /// restart it; cleared by the delayed callback in WriteTrueFeedback and by ScaleShowSprite.
        /// </summary>
        private bool _isWriteFeedBack;
        /// <summary>
        /// Set when the drinking sequence begins; from then on WriteTrueFeedback and its pending
        /// callback leave the Animator alone.
        /// </summary>
        private bool _isStartDrink;
        /// <summary>
        /// 结算协程
        /// </summary>
        private ILRSCoroutine.CoroutineID _drinkCor;
        private MakeDrinkProxy _drinkProxy;

        //耳朵喷气特效
        public GameObject[] leftEarEF_Frame11;
        public GameObject[] rightEarEF_Frame11;

        public GameObject[] leftEarEF_Frame35;
        public GameObject[] rightEarEF_Frame35;

        public GameObject[] leftEarEF_Frame38;
        public GameObject[] rightEarEF_Frame6;

        /// <summary>
        /// Single objects used only by the DrinkShow branch, which indexes no juice type.
        /// </summary>
        public GameObject leftEarEF_Frame45;
        public GameObject rightEarEF_Frame26;

        //开场协程
        private ILRSCoroutine.CoroutineID _startGameCor;

        #region 文件名字
        public const string AB = "writestep_makedrink.seg/prefab/w_makedrink.prefab";
        #endregion

        protected W_MakeDrinkWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Builds the preload list from every sound clip of the segment followed by every voice
        /// clip.
        /// </summary>
        protected override List<string> GetAllAudioClip()
        {
            List<string> audioClips = new List<string>();
            audioClips.AddRange((IEnumerable<string>)R.CharacterLearning.CharacterLearning.WriteStep.writestep_makedrink_seg.audio.sound.all);
            audioClips.AddRange((IEnumerable<string>)R.CharacterLearning.CharacterLearning.WriteStep.writestep_makedrink_seg.audio.voice.all);
            return audioClips;
        }

        /// <summary>
        /// The sprite name added here must match the key LoadSprites stores the prefab under.
        /// MakeDrinkMgr must already have been found by InitFinder, or reading its transform fails.
        /// </summary>
        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.MakeDrink;
            _spriteNameList.Add("囚牛");
            mgrWidget = AddWidget<MakeDrinkMgrWidget>(MakeDrinkMgr.transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            WaitPos = BaseView.FindObject("SpritePoint/WaitPos", transform);
            MakeDrinkMgr = BaseView.FindObject("MakeDrinkMgr", transform);
        }


        /// <summary>
        /// Opening and ending keys are fixed, not random; GetEndingKey picks an ending by cup
        /// count, so the ending array order follows cup counts 1 to 3.
        /// </summary>
        protected override void AddOpenAndEndingAudioKeys()
        {
            _isRandomAudioKeys = false;
            _openAudioKeys = new string[]
            {
                "writestep_makedrink.seg/audio/voice/vxzty0501.ogg"
            };
            _endingAudioKeys = new string[]
            {
                "writestep_makedrink.seg/audio/voice/vxzty0502.ogg",
                "writestep_makedrink.seg/audio/voice/vxzty0503.ogg",
                "writestep_makedrink.seg/audio/voice/vxzty0504.ogg",
            };
        }

        /// <summary>
        /// If the widget is disposed during the await, or the load yields nothing, it returns with
        /// the dictionary left empty and no error.
        /// </summary>
        protected override async UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            string path = "writestep_makedrink.seg/prefab/s_qiuniu.prefab";
            IRes<GameObject> iloadOperation = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if(this.IsDisposed) return;
            if(iloadOperation == null || iloadOperation.Result == null) return;
            _spriteLoadedPreDic.TryAdd("囚牛", iloadOperation.Result);
        }

        /// <summary>
        /// Stops after the base init if the widget was disposed or deactivated meanwhile. InitGame
        /// is async void and is not awaited, so Init returns once the opening coroutine has been
        /// started.
        /// </summary>
        public override async UniTask Init(int strokeCount, Action finish)
        {
            await base.Init(strokeCount, finish);
            if (this.IsDisposed || !this.gameObject.activeSelf) return;
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            _isStartDrink = false;
            _mouth = GetTransform(_spritePrefab.transform, "mouth");
            InitGame(strokeCount);
        }

        /// <summary>
        /// Looks up every ear effect under the LEar3 and REar3 children of the loaded sprite.
        /// Within each array the three entries keep the same variant order, which is the order
        /// juice type indices address.
        /// </summary>
        private void GetLoadEffect()
        {
            Transform LEar3 = GetTransform(_spritePrefab.transform, "LEar3");
            Transform REar3 = GetTransform(_spritePrefab.transform, "REar3");
            this.leftEarEF_Frame11 = new GameObject[]
            {
                this.GetTransform(LEar3, "耳朵喷气特效-L黄01_11帧开启").gameObject,
                this.GetTransform(LEar3, "耳朵喷气特效-L紫01_11帧开启").gameObject,
                this.GetTransform(LEar3, "耳朵喷气特效-L红01_11帧开启").gameObject
            };

            this.rightEarEF_Frame11 = new GameObject[]
            {
                this.GetTransform(REar3, "耳朵喷气特效-R黄02_11帧开启").gameObject,
                this.GetTransform(REar3, "耳朵喷气特效-R紫02_11帧开启").gameObject,
                this.GetTransform(REar3, "耳朵喷气特效-R红02_11帧开启").gameObject,
            };

            this.leftEarEF_Frame35 = new GameObject[]
            {
                this.GetTransform(LEar3, "耳朵喷气特效-L黄03_35帧开启").gameObject,
                this.GetTransform(LEar3, "耳朵喷气特效-L紫03_35帧开启").gameObject,
                this.GetTransform(LEar3, "耳朵喷气特效-L红03_35帧开启").gameObject
            };

            this.rightEarEF_Frame35 = new GameObject[]
            {
                this.GetTransform(REar3, "耳朵喷气特效-R黄04_35帧开启").gameObject,
                this.GetTransform(REar3, "耳朵喷气特效-R紫04_35帧开启").gameObject,
                this.GetTransform(REar3, "耳朵喷气特效-R红04_35帧开启").gameObject,
            };

            this.leftEarEF_Frame38 = new GameObject[]
            {
                this.GetTransform(LEar3, "耳朵喷气特效-L黄02_38帧开启").gameObject,
                this.GetTransform(LEar3, "耳朵喷气特效-L紫02_38帧开启").gameObject,
                this.GetTransform(LEar3, "耳朵喷气特效-L红02_38帧开启").gameObject
            };

            this.rightEarEF_Frame6 = new GameObject[]
            {
                this.GetTransform(REar3, "耳朵喷气特效-R黄01_6帧开启").gameObject,
                this.GetTransform(REar3, "耳朵喷气特效-R紫01_6帧开启").gameObject,
                this.GetTransform(REar3, "耳朵喷气特效-R红01_6帧开启").gameObject
            };

            this.leftEarEF_Frame45 = this.GetTransform(LEar3, "耳朵喷气特效01-L紫_45帧开启").gameObject;
            this.rightEarEF_Frame26 = this.GetTransform(REar3, "耳朵喷气特效01-R黄_26帧开启").gameObject;
        }

        /// <summary>
        /// Fetches the proxy before the coroutine that uses it. Any earlier opening coroutine is
        /// removed first, so a repeated Init does not run two openings at once.
        /// </summary>
        private async void InitGame(int strokeCount)
        {
            _drinkProxy = AppCore.Facade.GetProxy<MakeDrinkProxy>("MakeDrinkProxy");
            GetLoadEffect();
            mgrWidget.InitManager(strokeCount);
            if(_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        /// <summary>
        /// Opening timeline: it waits 0.5 s, shows the sprite and cup, plays Thirst with a sound
        /// and opens the write panel. It then waits 0.5 s plus the length PlayOpenPrologue returns,
        /// and finally switches to FlyIdle on layer 0 and triggers the character pronunciation.
        /// </summary>
        private System.Collections.IEnumerator StartGame()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.5f);

            ScaleShowSprite();
            mgrWidget.ShowCup();

            PlaySpriteAnim(DrinkSpriteAnimType.Thirst);
            _drinkProxy.GetAnimName(DrinkSpriteAnimType.Thirst, _spritePrefab.name);

            Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty194.ogg");

            AppCore.UI.Show(UIs.WndWriteStepPanel);
            AppCore.Facade.SendNotification("writestepcmds_set_complete_a_stroke_delay_time");
            AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", true);

            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(PlayOpenPrologue());
            
            PlaySpriteAnim(DrinkSpriteAnimType.FlyIdle);
            ChangeSpritePrefabLayer(0);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        /// <summary>
        /// Hides any ear effects left from a previous round before the sprite becomes visible. It
        /// tweens the scale up from 0 over 0.3 s, with SetLink tying the tween to the sprite's
        /// lifetime. It moves the sprite and its children to layer 13 and clears both flags for the
        /// new round.
        /// </summary>
        protected override void ScaleShowSprite()
        {
            SetHideEarEffect();
            _spritePrefab.SetActive(true);
            _spritePrefab.transform.DOScale(0, 0.3f).From().SetLink(_spritePrefab);
            _spritePrefab.SetLayer(13, true);
            _isWriteFeedBack = false;
            _isStartDrink = false;
        }

        /// <summary>
        /// With no opening audio name it keeps the current animation. Otherwise it jumps to the
        /// same FlyIdle and layer 0 state that StartGame reaches at its end.
        /// </summary>
        public override void StopOpenPrologue()
        {
            base.StopOpenPrologue();
            if(string.IsNullOrEmpty(_openKeyAudioName))
            {
                return;
            }
            PlaySpriteAnim(DrinkSpriteAnimType.FlyIdle);
            ChangeSpritePrefabLayer(0);
        }

        /// <summary>
        /// 反馈
        /// </summary>
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // The first stroke feedback cancels any opening sequence still running, so its later
            // steps cannot overwrite the state set by writing.
            if(_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            // The world position is projected to the screen through the UI camera, then mapped
            // back to world space by UIPosToWorldPos, before the manager flies the cup there.
            Vector3 uiPos = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(uiPos);
            mgrWidget.FlyToTable(pos, cb, finish);
        }

        /// <summary>
        /// Removes a running drinking coroutine before starting a new one, so two sequences never
        /// drive the sprite together.
        /// </summary>
        public override void PlayFinishFeedback(Action finish)
        {
            if(_drinkCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_drinkCor);
            }
            _drinkCor = ChineseCharacterUtility.StartCor(RefSObject, SpriteDrinkShow(finish));
        }

        /// <summary>
        /// Timeline: it saves the word picture and waits 0.3 s, moves the cups to the drinking
        /// position and waits 0.7 s, then plays Drink and waits 0.3 s. The manager drinks for 3.3
        /// s, followed by a 0.5 s wait, the cups are hidden, and after another 0.3 s the sprite
        /// returns to layer 13 for the result animation.
        /// </summary>
        private System.Collections.IEnumerator SpriteDrinkShow(Action finish)
        {
            _isStartDrink = true;

            _saveWordPicture?.Invoke();
            yield return Coro.Wait(0.3f);

            Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty012.ogg");
            mgrWidget.MoveToDrinkPos();
            //抱起 和杯子飞行
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            yield return Coro.Wait(0.7f);
            PlaySpriteAnim(DrinkSpriteAnimType.Drink);
            Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty004.ogg");
            yield return Coro.Wait(0.3f);
            
            // Reused below: after drinking, each branch overwrites it with the result animation's
            // length minus the time already waited.
            float time = 3.3f; //时间根据动画时间计算而来
            //喝汁液
            mgrWidget.DrinkJucies(time);
            yield return Coro.Wait(time + 0.5f);
            mgrWidget.HideCups();
            //播动画
            yield return Coro.Wait(0.3f);
            _spritePrefab.SetLayer(13, true);
            
            //根据喝的不同汁液播动画
            List<WriteJuiceType> juiceTypes = mgrWidget.MakeJuiceTypes();
            // With one juice type both ears fire the Frame11 and Frame35 effects of that type.
            // With two types the first type lights the right Frame6 effect and the second the left
            // Frame38 effect. Any other count, including zero, plays DrinkShow with the two single
            // effects.
            int index;
            if(juiceTypes.Count == 1)
            {
                Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty005.ogg");
                Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty006.ogg");
                PlaySpriteAnim(DrinkSpriteAnimType.Drink1);
                string animName = _drinkProxy.GetAnimName(DrinkSpriteAnimType.Drink1, _spritePrefab.name);
                time = GetAnimatorLength(_spriteAnimator,animName);
                // For example, a juice type of value 2 selects the third entry of each array; a
                // value outside 0..2 would index past the end.
                index = (int)juiceTypes[0];
                yield return Coro.Wait(0.11f);
                leftEarEF_Frame11[index].gameObject.SetActive(true);
                rightEarEF_Frame11[index].gameObject.SetActive(true);
                yield return Coro.Wait(0.95f);
                leftEarEF_Frame35[index].gameObject.SetActive(true);
                rightEarEF_Frame35[index].gameObject.SetActive(true);
                // Fixed offsets per branch: 1.16 here, 1.25 for two types and 1.53 for the rest.
                // With a 3.0 s Drink1 clip the final wait below is 3.0 - 1.16 = 1.84 s.
                time -= 1.16f;
            }
            else if (juiceTypes.Count == 2)
            {
                Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty008.ogg");
                Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty009.ogg"); 
                PlaySpriteAnim(DrinkSpriteAnimType.Drink2);
                string animName = _drinkProxy.GetAnimName(DrinkSpriteAnimType.Drink2, _spritePrefab.name);
                time = GetAnimatorLength(_spriteAnimator, animName);
                index = (int)juiceTypes[0];
                yield return Coro.Wait(0.06f);
                rightEarEF_Frame6[index].gameObject.SetActive(true);
                yield return Coro.Wait(1.02f);
                index = (int)juiceTypes[1];
                leftEarEF_Frame38[index].gameObject.SetActive(true);
                time -= 1.25f;
            }
            else
            {
                Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty010.ogg");
                Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty011.ogg"); 
                PlaySpriteAnim(DrinkSpriteAnimType.DrinkShow);
                string animName = _drinkProxy.GetAnimName(DrinkSpriteAnimType.DrinkShow, _spritePrefab.name);
                time = GetAnimatorLength(_spriteAnimator, animName);

                yield return Coro.Wait(0.85f);
                rightEarEF_Frame26.SetActive(true);
                yield return Coro.Wait(0.68f);
                leftEarEF_Frame45.SetActive(true);
                time -= 1.53f;
            }

            yield return Coro.Wait(time);
            // The sprite leaves layer 13 before finish is invoked; the Speak animation and its
            // sound start right after the callback returns.
            _spritePrefab.SetLayer(0, true);
            finish?.Invoke();
            PlaySpriteAnim(DrinkSpriteAnimType.Speak);
            Audio.Sound.Play("writestep_makedrink.seg/audio/sound/sfxcgxzty007.ogg");
        }

        /// <summary>
        /// Maps cup counts 1, 2 and 3 to ending keys 0, 1 and 2; two cups gives index 1. Any other
        /// count logs an error and falls back to the first key.
        /// </summary>
        public override string GetEndingKey()
        {
            int cupNum = mgrWidget.GetCupNum() - 1;
            if(cupNum < 0 || cupNum >= _endingAudioKeys.Length) 
            {
                XPI.Log.Info("！！！播放的音频编号错误！！！", Color.red);
                return _endingAudioKeys[0];
            }
            return _endingAudioKeys[cupNum];
        }

        public override void PlayHappy()
        {
            ShowFinalEffect(); 
        }

        public override void OnShowTotalFinalEffect()
        {
            PlaySpriteAnim(DrinkSpriteAnimType.DrinkIdle);
            base.OnShowTotalFinalEffect();
        }

        /// <summary>
        /// Ignored while a feedback animation is already playing or once drinking has started.
        /// </summary>
        public override void WriteTrueFeedback()
        {
            if(_isWriteFeedBack) return;
            if(_isStartDrink) return;
            _isWriteFeedBack = true;
            PlaySpriteAnim(DrinkSpriteAnimType.WriteFeedBack);
            string animName = _drinkProxy.GetAnimName(DrinkSpriteAnimType.WriteFeedBack, _spritePrefab.name);
            // Runs after the feedback clip's length. It checks _isStartDrink again, because
            // drinking may have begun during the delay and its animation must not be replaced with
            // FlyIdle.
            ChineseCharacterUtility.Invoke(RefSObject, () =>{
                if(_isStartDrink) return;
                _isWriteFeedBack = false;
                PlaySpriteAnim(DrinkSpriteAnimType.FlyIdle);
            }, GetAnimatorLength(_spriteAnimator,animName));
        }

        /// <summary>
        /// Clears every known bool first, so at most one animation parameter is true at a time.
        /// </summary>
        private void PlaySpriteAnim(DrinkSpriteAnimType animType)
        {
            ResetAnim();
            _spriteAnimator.SetBool(GetAnimName(animType), true);
        }

        /// <summary>
        /// Covers ten DrinkSpriteAnimType members; a member added to the enum but missing here
        /// would stay true once set.
        /// </summary>
        private void ResetAnim()
        {
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.FlyIdle), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.Speak), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.Fly), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.Thirst), false);

            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.DrinkShow), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.Drink), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.Drink1), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.Drink2), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.WriteFeedBack), false);
            _spriteAnimator.SetBool(GetAnimName(DrinkSpriteAnimType.DrinkIdle), false);
        }

        /// <summary>
        /// The Animator's bool parameter names must equal the enum member names exactly.
        /// </summary>
        private string GetAnimName(DrinkSpriteAnimType animType)
        {
            return System.Enum.GetName(typeof(DrinkSpriteAnimType), animType);
        }

        /// <summary>
        /// Returns early when the effects have not been looked up yet; only leftEarEF_Frame11 is
        /// checked, on the basis that GetLoadEffect fills all fields together.
        /// </summary>
        private void SetHideEarEffect()
        {
            if (this.leftEarEF_Frame11 == null)
            {
                return;
            }
            for (int i = 0; i < this.leftEarEF_Frame11.Length; i++)
            {
                this.leftEarEF_Frame11[i].SetActive(false);
            }

            for (int j = 0; j < this.rightEarEF_Frame11.Length; j++)
            {
                this.rightEarEF_Frame11[j].SetActive(false);
            }

            for (int i = 0; i < this.leftEarEF_Frame35.Length; i++)
            {
                this.leftEarEF_Frame35[i].SetActive(false);
            }

            for (int j = 0; j < this.rightEarEF_Frame35.Length; j++)
            {
                this.rightEarEF_Frame35[j].SetActive(false);
            }

            for (int j = 0; j < this.leftEarEF_Frame38.Length; j++)
            {
                this.leftEarEF_Frame38[j].SetActive(false);
            }

            for (int j = 0; j < this.rightEarEF_Frame6.Length; j++)
            {
                this.rightEarEF_Frame6[j].SetActive(false);
            }

            this.leftEarEF_Frame45.SetActive(false);
            this.rightEarEF_Frame26.SetActive(false);
        }

        /// <summary>
        /// Tells the manager to skip, then cancels both coroutines so neither resumes after the
        /// skip. If the opening voice is still known to the voice player it calls Pause(false), and
        /// it hides the ear effects before the base skip runs.
        /// </summary>
        public override void Skip()
        {
            this.mgrWidget?.SkipGameMethod();
            if(_drinkCor != null) {
                ChineseCharacterUtility.RemoveCor(_drinkCor); 
            }
            if(_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            if(Audio.Voice.GetInfo(_openKeyAudioName) != null)
            {
                Audio.Voice.Pause(false);
            }
            SetHideEarEffect();
            base.Skip();
        }
    }

    /// <summary>
    /// Display settings for five page items keyed 0 to 4, built once in the constructor. Calling
    /// SetPageItemInfo again would throw from Dictionary.Add on the duplicate keys.
    /// </summary>
    public class PageItemInfo_MakeDrink
    {
        public Dictionary<int,PageItemInfo> pageItemInfoDic = new Dictionary<int,PageItemInfo>();

        public PageItemInfo_MakeDrink()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo pageItemInfo = null;

            // Keys 0 to 3 are centred and scaled in with delays of 0.2, 0.3, 0.15 and 0.1 s; key 4
            // is on the left with a 0.4 s delay.
            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f
            };
            pageItemInfoDic.Add(0, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f
            };
            pageItemInfoDic.Add(1, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(2, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(3, pageItemInfo);

            pageItemInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f
            };
            pageItemInfoDic.Add(4, pageItemInfo);
        }
    }
}
