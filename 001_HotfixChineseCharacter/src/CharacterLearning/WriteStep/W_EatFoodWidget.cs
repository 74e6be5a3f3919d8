/*
 * Runs the eat-food handwriting interaction, in which each completed stroke makes a character eat
 * one of seven food items while bowls track progress. Init resets the per-session state, prepares
 * every eat item and the bowls, and starts an intro coroutine; each stroke then goes through
 * PlayFeedback, which picks a food type through GetItemType and InitRoundTypes and plays that
 * item. Only on the last stroke is the finish callback passed through, and PlayFinishFeedback
 * later replays the item chosen for the finish. Skip and OnDispose stop the intro coroutine so it
 * cannot keep sending notifications. PageItemInfo_EatFood separately holds fixed display settings
 * for three page items.
 */
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XPI;


namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// Holds fixed display settings for three page-turn props, keyed 0, 1 and 2 for the middle,
    /// left and right sides. All three scale in with staggered delays and share a 0.35 second
    /// linear disappear.
    /// </summary>
    public class PageItemInfo_EatFood
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_EatFood()
        {
            // Filling the table here makes it ready on construction; calling SetPageItemInfo a
            // second time would throw, because Dictionary.Add rejects the keys that already exist.
            SetPageItemInfo();
        }
        /// <summary>
        /// 设置翻页图片的小道具的信息
        /// </summary>
        public void SetPageItemInfo()
        {
            PageItemInfo info = null;
            info = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.05f,
                disappearDuration = 0.35f,
                disappearTweenEase = DG.Tweening.Ease.Linear
            };
            pageItemInfoDic.Add(0, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
                disappearDuration = 0.35f,
                disappearTweenEase = DG.Tweening.Ease.Linear
            };
            pageItemInfoDic.Add(1, info);
            info = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
                disappearDuration = 0.35f,
                disappearTweenEase = DG.Tweening.Ease.Linear
            };
            pageItemInfoDic.Add(2, info);
        }
    }

    public class W_EatFoodWidget : WriteInteractionBaseWidget
    {
        /// <summary>
        /// Must run after the base Init has set stroke totals, the sprite and the camera, because
        /// every step below reads those values.
        /// </summary>
        public override async Cysharp.Threading.Tasks.UniTask Init(int strokeCount, Action finish)
        {
            await base.Init(strokeCount, finish);
            // The await can finish after the widget was disposed or hidden; stopping here leaves
            // items, bowls and the coroutine untouched.
            if (IsDisposed || !gameObject.activeSelf)
                return;
            _currentStrokeCount = 0;
            for (int i = 0; i < eatItems.Length; i++)
            {
                eatItems[i].bowlsManagerForWrite = bowlsManagerForWrite;
                eatItems[i].isFinish = false;
            }
            // Starts as 0..6, one slot per eat item, and is then reordered so each session draws
            // food types in a different order.
            _eatTypeIndexes = new int[eatItems.Length];
            for (int i = 0; i < eatItems.Length; i++)
            {
                eatItems[i].spriteIndex = _spriteId;
                eatItems[i].spriteName = _spriteName;
                eatItems[i].Init(_spriteAnimator, 0, _spritePrefab.transform, _uiCamera, null, EatEffect);
                _eatTypeIndexes[i] = i;
            }
            _eatTypeIndexes = _eatTypeIndexes.OutOfOrder();
            bowlsManagerForWrite.InitBowls(_totalStrokeCount);
            // The used-type history is created only once and kept across Init calls, so the finish
            // item chosen in earlier sessions still affects the next round.
            if (_usedType == null)
                _usedType = new List<int>();
            _roundAllTypes = new List<int>();
            _randomIndex = -1;

            // Removes any intro coroutine left from an earlier Init so two intros never run at
            // once.
            if (_startGameCor != null)
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartCor());
        }
        /// <summary>
        /// Intro sequence: hides the progress bar, waits half a second, shows camera, bowls, sprite
        /// and write panel, and then waits for the opening voice before the character's
        /// pronunciation plays.
        /// </summary>
        IEnumerator StartCor()
        {
            AppCore.Facade.SendNotification(CharacterLearningCmds.HIDE_CHARACTER_PROGRESS_BAR);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
            bowlsManagerForWrite?.ShowBowls();
            ScaleShowSprite();
            AppCore.UI.Show(UIs.WndWriteStepPanel);
            AppCore.Facade.SendNotification(WriteStepCmds.SET_COMPLETE_A_STROKE_DELAY_TIME);
            AppCore.Facade.SendNotification(WriteStepCmds.IS_SHOW_COMMON_WRITE_UI, true);
            yield return Coro.Wait((PlayOpenPrologue()));
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
        }
        /// <summary>
        /// 缩放显示Sprite动画
        /// </summary>
        protected override void ScaleShowSprite()
        {
            base.ScaleShowSprite();
            _spriteAnimator.Play("太一_通用_待机");
        }
        // 播放反馈效果
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            if (_startGameCor != null)
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            // The world point is taken to screen space with the UI camera and then back through
            // UIPosToWorldPos, giving the position that the eat item plays at.
            Vector3 vector = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(vector);
            EatEffect.SetActive(false);
            float clipDuratin = 0;
            // Only fruit and chili get a 2.4 second clip length; bubble gum asks for a type that
            // GetAnimationLength does not list and gets 0, like the remaining types.
            itemType = (EatFoodItemType)GetItemType();
            switch (itemType)
            {
                case EatFoodItemType.水果:
                    clipDuratin = GetAnimationLength(SpriteAnimationType.训练_吃东西);
                    break;
                case EatFoodItemType.辣椒:
                    clipDuratin = GetAnimationLength(SpriteAnimationType.训练_喷东西);
                    break;
                case EatFoodItemType.泡泡糖:
                    clipDuratin = GetAnimationLength(SpriteAnimationType.泡泡糖);
                    break;
                case EatFoodItemType.汽水:
                    break;
                case EatFoodItemType.冰淇淋:
                    break;
                case EatFoodItemType.鱼骨头:
                    break;
                case EatFoodItemType.鱼:
                    break;
            }
            // The enum value is used directly as an index into eatItems, so its numbering has to
            // match the slot order set in SetGameParameter.
            _currentEatItem = eatItems[(int)itemType];
            _currentEatItem.clipDuratin = clipDuratin;
            _currentEatItem.GetReady();
            _currentStrokeCount++;
            // Only the last stroke receives the finish callback; with 3 total strokes, strokes 1
            // and 2 pass null and stroke 3 passes finish.
            if (_currentStrokeCount >= _totalStrokeCount)
            {
                _currentEatItem.PlayCor(pos, rot, cb, finish);
            }
            else
            {
                _currentEatItem.PlayCor(pos, rot, cb, null);
            }
        }
        protected float GetAnimationLength(SpriteAnimationType type)
        {
            switch (type)
            {
                case SpriteAnimationType.训练_吃东西:
                    return 2.4f;
                case SpriteAnimationType.训练_喷东西:
                    return 2.4f;
                default:
                    return 0f;
            }
        }
        /// <summary>
        /// 随机类型的食物  不会重复
        /// </summary>
        private int GetItemType()
        {
            if (_isRandomShowProp)
            {
                int returnValue;
                if (InitRoundTypes())
                {
                    _randomIndex++;
                    // After a full pass (index 7 with seven types) the last value served is kept.
                    // If the new order would start with it, the first and last slots swap.
                    // Example: last served 3, new order [3,5,…,1] becomes [1,5,…,3], so the same
                    // food never appears twice in a row across passes.
                    if (_randomIndex >= _eatTypeIndexes.Length)
                    {
                        returnValue = _eatTypeIndexes[_randomIndex - 1];
                        _eatTypeIndexes = _eatTypeIndexes.OutOfOrder();
                        if (returnValue == _eatTypeIndexes[0])
                        {
                            _eatTypeIndexes[0] = _eatTypeIndexes[_randomIndex - 1];
                            _eatTypeIndexes[_randomIndex - 1] = returnValue;
                        }
                        _randomIndex = 0;
                    }
                    return _eatTypeIndexes[_randomIndex];
                }
                else
                {
                    // _randomIndex starts at -1, so the first stroke reads element 0. The list
                    // holds exactly _totalStrokeCount entries, one per stroke.
                    return _roundAllTypes[++_randomIndex];
                }
            }
            else
            {
                return (int)itemType;
            }
        }
        /// <summary>
        /// 初始化每一轮的类型
        /// </summary>
        private bool InitRoundTypes()
        {
            if (_roundAllTypes.Count == 0)
            {
                _eatTypeIndexes = _eatTypeIndexes.OutOfOrder();
                // Once the history holds as many entries as there are types, it is cleared and
                // reduced to a single entry taken from the reordered array, which restarts the
                // cycle.
                if (_usedType.Count >= _eatTypeIndexes.Length)
                {
                    for (int i = 0; i < _eatTypeIndexes.Length; i++)
                    {
                        if (_usedType[_usedType.Count - 1] != _eatTypeIndexes[i])
                        {
                            _usedType.Clear();
                            _usedType.Add(_eatTypeIndexes[i]);
                        }
                    }
                }
                else
                {
                    // Otherwise the first type in the new order that has not been used yet is
                    // appended, so the history grows by one entry per round.
                    for (int i = 0; i < _eatTypeIndexes.Length; i++)
                    {
                        if (!_usedType.Contains(_eatTypeIndexes[i]))
                        {
                            _usedType.Add(_eatTypeIndexes[i]);
                            break;
                        }
                    }
                }
                // When strokes are at least the number of types, the shuffle-without-repeat path
                // in GetItemType handles the selection. In that case _roundAllTypes only holds the
                // shuffled order, so later strokes skip this setup.
                if (_totalStrokeCount >= _eatTypeIndexes.Length)
                {
                    _roundAllTypes.AddRange(_eatTypeIndexes);
                    return true;
                }
                // For a short round, the first _totalStrokeCount types of a fresh order are taken.
                // Example: 3 strokes give [4,1,6]; if the newest used type is 2, a random slot is
                // overwritten, for example giving [4,2,6], so the finish item is sure to appear in
                // the round.
                _eatTypeIndexes = _eatTypeIndexes.OutOfOrder();
                for (int i = 0; i < _totalStrokeCount; i++)
                {
                    _roundAllTypes.Add(_eatTypeIndexes[i]);
                }
                if (!_roundAllTypes.Contains(_usedType[_usedType.Count - 1]))
                {
                    _roundAllTypes[UnityEngine.Random.Range(0, _roundAllTypes.Count)] = _usedType[_usedType.Count - 1];
                }
                return false;
            }
            // Later calls only report which path applies, since the round was already built.
            return _totalStrokeCount >= _eatTypeIndexes.Length;
        }
        public override void PlayHappy()
        {
            base.PlayHappy();
            // The first name match wins and picks the sound for that character; a prefab name that
            // matches none of these plays no sound.
            if (_spritePrefab.name.Contains("太一")) Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty186_1.ogg", false);
            else if (_spritePrefab.name.Contains("房日兔")) Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty186_2.ogg", false);
            else if (_spritePrefab.name.Contains("心月狐")) Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty186_3.ogg", false);
            else if (_spritePrefab.name.Contains("冬至")) Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty186_5.ogg", false);
            else if (_spritePrefab.name.Contains("猛豹")) Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty186_4.ogg", false);
        }

        public override void SetFinishAndPlayHappy()
        {
            // Items are marked finished before PlayHappy runs, so they are already in that state
            // when the celebration plays.
            for (int i = 0; i < eatItems.Length; i++)
            {
                eatItems[i].isFinish = true;
            }
            PlayHappy();
        }
        public override void PlayFinishFeedback(Action finish)
        {
            // In random mode the finish item is the newest _usedType entry, not the item eaten
            // last. In a short round InitRoundTypes made sure that type was in the round.
            if (_isRandomShowProp)
            {
                _currentEatItem = eatItems[_usedType[_usedType.Count - 1]];
            }
            else
            {
                _currentEatItem = eatItems[(int)itemType];
            }
            // The word picture is saved, if that callback is set, before the finish feedback
            // starts.
            _saveWordPicture?.Invoke();
            _currentEatItem.PlayFeedback(finish);
        }

        public override void OnShowTotalFinalEffect()
        {
            base.OnShowTotalFinalEffect();
            bowlsManagerForWrite.SetLayer(0);
        }
        public override void Skip()
        {
            if (_startGameCor != null)
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            // Each item is skipped and the bowls are cleared before base.Skip, so nothing is left
            // showing from the interrupted stroke.
            for (int i = 0; i < eatItems.Length; i++)
            {
                eatItems[i].Skip();
            }
            bowlsManagerForWrite?.ClearBowls();
            base.Skip();
        }

        #region Fildes

        /// <summary>
        /// Asset path of this widget's prefab.
        /// </summary>
        public const string AB = "writestep_eatfood.seg/prefab/w_eatfood.prefab";
        public GameObject EatFruit { get; set; }

        public GameObject EatPepper { get; set; }


        public GameObject EatBubbleGum { get; set; }


        public GameObject EatFishbone { get; set; }


        public GameObject EatFish { get; set; }


        public GameObject EatSoda { get; set; }


        public GameObject EatIcecream { get; set; }

        public GameObject Bowl { get; set; }


        public GameObject EatEffectParent { get; set; }

        public GameObject EatEffect { get; set; }

        #endregion

        #region ViewData

        /// <summary>
        /// Slot order is fixed in SetGameParameter and must match the EatFoodItemType values used
        /// as indexes.
        /// </summary>
        public EatItemForWriteBase[] eatItems;
        public BowlsManagerForWriteEatFood bowlsManagerForWrite;
        /// <summary>
        /// Default food type, used when random selection is off.
        /// </summary>
        public EatFoodItemType itemType = EatFoodItemType.辣椒;
        private int _currentStrokeCount;

        #endregion

        #region Fildes

        private Transform _oriEatEffectParent;
        private EatItemForWriteBase _currentEatItem;
        private int[] _eatTypeIndexes;
        /// <summary>
        /// Position within _eatTypeIndexes or _roundAllTypes for the current stroke; -1 means no
        /// type has been served yet.
        /// </summary>
        private int _randomIndex = -1;
        /// <summary>
        /// History of finish types across sessions; its last entry is the finish item in random
        /// mode.
        /// </summary>
        private List<int> _usedType;
        /// <summary>
        /// Food types for the current round; it is empty until the first stroke builds it.
        /// </summary>
        private List<int> _roundAllTypes;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _startGameCor;

        #endregion

        #region Init

        protected W_EatFoodWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Finds child objects by name path under this widget's transform. SetGameParameter reads
        /// them, so this has to run first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            EatFruit = BaseView.FindObject("吃水果", transform);
            EatPepper = BaseView.FindObject("吃辣椒", transform);
            EatBubbleGum = BaseView.FindObject("吃泡泡糖", transform);
            EatFishbone = BaseView.FindObject("吃鱼骨头", transform);
            EatFish = BaseView.FindObject("吃鱼", transform);
            EatSoda = BaseView.FindObject("吃汽水", transform);
            EatIcecream = BaseView.FindObject("吃冰淇淋", transform);
            Bowl = BaseView.FindObject("碗管理", transform);
            EatEffectParent = BaseView.FindObject("吃特效", transform);
            EatEffect = BaseView.FindObject("吃特效/吃东西特效", transform);
        }

        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.EatFood;
            _spriteNameList = new List<string>()
            {
                "太一",
                "心月狐",
                "房日兔",
                "猛豹",
                "冬至",
            };
            // The slot index is the food type index: fruit 0, pepper 1, bubble gum 2, soda 3, ice
            // cream 4, fish bone 5, fish 6.
            eatItems = new EatItemForWriteBase[7];
            eatItems[0] = AddWidget<EatFruitForWrite>(EatFruit.transform);
            eatItems[1] = AddWidget<EatPepperForWrite>(EatPepper.transform);
            eatItems[2] = AddWidget<EatBubbleForWrite>(EatBubbleGum.transform);
            eatItems[3] = AddWidget<EatSodaForWrite>(EatSoda.transform);
            eatItems[4] = AddWidget<EatIceCreamForWrite>(EatIcecream.transform);
            eatItems[5] = AddWidget<EatBoneForWrite>(EatFishbone.transform);
            eatItems[6] = AddWidget<EatFishForWrite>(EatFish.transform);
            bowlsManagerForWrite = AddWidget<BowlsManagerForWriteEatFood>(Bowl.transform);

            // Each item then looks up the objects it needs relative to the widget's root
            // transform.
            for (int i = 0; i < eatItems.Length; i++)
            {
                eatItems[i].FindOutside(transform);
            }
        }

        /// <summary>
        /// Combines every sound and voice clip of this segment into one list.
        /// </summary>
        protected override List<string> GetAllAudioClip()
        {
            List<string> AllClip = new List<string>();
            AllClip.AddRange(writestep_eatfood_seg.audio.sound.all);
            AllClip.AddRange(writestep_eatfood_seg.audio.voice.all);
            return AllClip;
        }
        /// <summary>
        /// Three opening and three ending voice keys.
        /// </summary>
        protected override void AddOpenAndEndingAudioKeys()
        {
            _openAudioKeys = new string[3];
            _openAudioKeys[0] = writestep_eatfood_seg.audio.voice.vxzty0101_ogg;
            _openAudioKeys[1] = writestep_eatfood_seg.audio.voice.vxzty0102_ogg;
            _openAudioKeys[2] = writestep_eatfood_seg.audio.voice.vxzty0103_ogg;
            _endingAudioKeys = new string[3];
            _endingAudioKeys[0] = writestep_eatfood_seg.audio.voice.vxzty0104_ogg;
            _endingAudioKeys[1] = writestep_eatfood_seg.audio.voice.vxzty0105_ogg;
            _endingAudioKeys[2] = writestep_eatfood_seg.audio.voice.vxzty0106_ogg;
        }

        /// <summary>
        /// Loads the five character prefabs one after another under the names in _spriteNameList.
        /// If the widget is disposed or any load returns nothing, the method stops and the later
        /// characters are left out of the dictionary.
        /// </summary>
        protected override async UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();

            var temp_TaiYi = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("writestep_eatfood.seg/prefab/s_taiyi.prefab", Token);
            if (IsDisposed || temp_TaiYi == null || null == temp_TaiYi.Result) return;
            _spriteLoadedPreDic.TryAdd("太一", temp_TaiYi.Result);


            var temp_XinYueHu = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("writestep_eatfood.seg/prefab/s_xinyuehu.prefab", Token);
            if (IsDisposed || temp_XinYueHu == null || null == temp_XinYueHu.Result) return;
            _spriteLoadedPreDic.TryAdd("心月狐", temp_XinYueHu.Result);


            var temp_FangRiTu = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("writestep_eatfood.seg/prefab/s_fangritu.prefab", Token);
            if (IsDisposed || temp_FangRiTu == null || null == temp_FangRiTu.Result) return;
            _spriteLoadedPreDic.TryAdd("房日兔", temp_FangRiTu.Result);


            var temp_MengBao = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("writestep_eatfood.seg/prefab/s_mengbao.prefab", Token);
            if (IsDisposed || temp_MengBao == null || null == temp_MengBao.Result) return;
            _spriteLoadedPreDic.TryAdd("猛豹", temp_MengBao.Result);


            var temp_DongZhi = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("writestep_eatfood.seg/prefab/s_dongzhi.prefab", Token);
            if (IsDisposed || temp_DongZhi == null || null == temp_DongZhi.Result) return;
            _spriteLoadedPreDic.TryAdd("冬至", temp_DongZhi.Result);




        }
        #endregion

        #region Workflow
        /// <summary>
        /// Also stops the intro coroutine so it does not run after the widget is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_startGameCor != null)
                ChineseCharacterUtility.RemoveCor(_startGameCor);
        }
        #endregion


    }
}
