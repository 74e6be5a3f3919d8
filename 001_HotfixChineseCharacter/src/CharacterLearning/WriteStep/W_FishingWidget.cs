/*
 * Runs the fishing version of a write-step interaction, where each finished stroke makes one of
 * four item widgets play its feedback from a spawn point toward the bucket. SetGameParameter
 * creates the item widgets, collects the spawn points and attaches the bowl manager, and
 * LoadSprites fills the sprite prefab dictionary. Init resets the per-session state, prepares
 * every item and starts the opening coroutine. Each PlayFeedback call then takes an item index
 * from GetIndex and a position from GetGeneratePoint, and Skip stops all of this at once.
 * PageItemInfo_Fishing is a separate fixed table of show settings for nineteen page items.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// Works with the base write-interaction widget through its overrides; most shared state, such
    /// as _totalStrokeCount, _spriteAnimator and _isRandomShowProp, comes from the base class.
    /// </summary>
    public class W_FishingWidget : WriteInteractionBaseWidget
    {
        public const string AB = "writestep_fishing.seg/prefab/w_fishing.prefab";

        /// <summary>
        /// Fish, Conch, Squid and Crab are the roots of the four item widgets; InitItems attaches
        /// the items to them in this order, so their positions in _itemList are 0 to 3.
        /// </summary>
        public GameObject Fish { get; private set; }
        public GameObject Conch { get; private set; }
        public GameObject Squid { get; private set; }
        public GameObject Crab { get; private set; }

        /// <summary> 桶 </summary>
        public GameObject Bucket { get; private set; }

        /// <summary>
        /// The transform moved by tweens; Skip kills its tweens and parks it at a local y of -100.
        /// </summary>
        public Transform Paw { get; private set; }
        public Transform BasketPoint { get; private set; }
        public GameObject WaterEffect { get; private set; }
        /// <summary>
        /// Relies on InitFinder having already set Fish, Conch, Squid, Crab and Bucket. Items are
        /// built before the spawn points, and the bowl manager is attached under the bucket object.
        /// </summary>
        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.Fishing;
            this._spriteNameList = new List<string>() { "太一", "氐土貉", "亥猪", "子鼠", "腓腓", "房日兔" };
            InitItems();
            InitFishPoints();
            // Each item gets this same manager in Init, so every catch is routed to one shared set
            // of bowls.
            _bowlsManagerForWrite = AddWidget<BowlsManagerForWrite>(Bucket.transform);
        }

        protected override List<string> GetAllAudioClip()
        {
            var temp = new List<string>();
            temp.AddRange(writestep_fishing_seg.audio.sound.all);
            temp.AddRange(writestep_fishing_seg.audio.voice.all);
            return null;
        }

        /// <summary>
        /// Created once in SetGameParameter; Init sizes its bowls to the stroke count and Skip
        /// clears them.
        /// </summary>
        private BowlsManagerForWrite _bowlsManagerForWrite;

        /// <summary>
        /// 互动类型
        /// </summary>
        private readonly FishType _fishItemType;
        /// <summary>
        /// Four item widgets whose array positions are the type values used by _typeIndexes,
        /// _usedType and _roundAllTypes.
        /// </summary>
        private FishItemForWriteBase[] _itemList;
        /// <summary>
        /// 鱼生成点集合
        /// </summary>
        private List<Transform> _fishGeneratePoints;
        /// <summary>
        /// 当前鱼生成点索引
        /// </summary>
        private int _currentFishGeneratePointIndex;
        /// <summary>
        /// The item that received the latest stroke, set in PlayFeedback.
        /// </summary>
        private FishItemForWriteBase _currentItem;
        /// <summary>
        /// A permutation of 0..3 that is reshuffled whenever a new round or a new block of the
        /// round is built.
        /// </summary>
        private int[] _typeIndexes;
        /// <summary>
        /// Strokes handled since the last Init; when it reaches _totalStrokeCount, the final-stroke
        /// branch of PlayFeedback runs.
        /// </summary>
        private int _currentStrokeCount;
        /// <summary>
        /// Lead types of earlier rounds. It is kept across Init calls and cleared only after all
        /// four types have led once.
        /// </summary>
        private List<int> _usedType;
        /// <summary>
        /// Item order for the current round, read from the front with _randomIndex. It is empty
        /// after Init and filled on the first stroke.
        /// </summary>
        private List<int> _roundAllTypes;
        /// <summary>
        /// Next read position in _roundAllTypes; Init sets it back to 0.
        /// </summary>
        int _randomIndex = -1;

        protected W_FishingWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up children by name under this transform. Paw is read through .transform directly,
        /// so a missing "爪子" object fails here.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Fish = BaseView.FindObject("[抓鱼]", transform);
            Conch = BaseView.FindObject("[抓海螺]", transform);
            Squid = BaseView.FindObject("[抓乌贼]", transform);
            Crab = BaseView.FindObject("[抓螃蟹]", transform);
            Bucket = BaseView.FindObject("桶管理", transform);
            Paw = BaseView.FindObject("爪子", transform).transform;
            WaterEffect = BaseView.FindObject("通用水花效果01", transform);
        }

        /// <summary>
        /// The array order fixes the type values: 0 fish, 1 conch, 2 squid, 3 crab. Each item also
        /// receives the scene camera from the camera proxy and the UI camera.
        /// </summary>
        private void InitItems()
        {
            _itemList = new FishItemForWriteBase[4];
            _itemList[0] = AddWidget<FishFishItemForWrite>(Fish.transform);
            _itemList[1] = AddWidget<FishConchItemForWrite>(Conch.transform);
            _itemList[2] = AddWidget<FishSquidForWrite>(Squid.transform);
            _itemList[3] = AddWidget<FishCrabForWrite>(Crab.transform);
            var temp = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            for (int i = 0; i < _itemList.Length; i++)
            {
                _itemList[i].SceneCameraTrans = temp.SceneCamera.transform;
                _itemList[i].SceneCamera = temp.SceneCamera;
                _itemList[i].UICamera = AppCore.UI.UICamera;
            }
        }

        /// <summary>
        /// Takes every direct child of "鱼生成点" in hierarchy order. Init and GetGeneratePoint later
        /// reorder this list.
        /// </summary>
        private void InitFishPoints()
        {
            _fishGeneratePoints = new List<Transform>();
            var temp = BaseView.FindObject("鱼生成点", transform).transform;
            for (int i = 0; i < temp.childCount; i++)
            {
                _fishGeneratePoints.Add(temp.GetChild(i));
            }
        }

        /// <summary>
        /// Three opening and three ending voice clips. The base class consumes these arrays.
        /// </summary>
        protected override void AddOpenAndEndingAudioKeys()
        {
            _openAudioKeys = new string[3];
            _openAudioKeys[0] = "writestep_fishing.seg/audio/voice/vxzty0201.ogg";
            _openAudioKeys[1] = "writestep_fishing.seg/audio/voice/vxzty0202.ogg";
            _openAudioKeys[2] = "writestep_fishing.seg/audio/voice/vxzty0203.ogg";

            _endingAudioKeys = new string[3];
            _endingAudioKeys[0] = "writestep_fishing.seg/audio/voice/vxzty0204.ogg";
            _endingAudioKeys[1] = "writestep_fishing.seg/audio/voice/vxzty0205.ogg";
            _endingAudioKeys[2] = "writestep_fishing.seg/audio/voice/vxzty0206.ogg";

        }
        /// <summary>
        /// Stops early if the widget was disposed while base.Init was awaited, or if its object is
        /// inactive, which leaves the previous state and starts no coroutine.
        /// </summary>
        public override async UniTask Init(int strokeCount, Action finish)
        {
            await base.Init(strokeCount, finish);
            if (IsDisposed)
            {
                return;
            }
            if (!gameObject.activeSelf)
            {
                return;
            }
            _currentStrokeCount = 0;
            // Reorders the spawn points for this session. The reordering is relied on in place
            // because the return value is not used.
            ChineseCharacterUtility.OutOfOrder(_fishGeneratePoints);
            _typeIndexes = new int[_itemList.Length];
            for (int i = 0; i < _itemList.Length; i++)
            {
                _itemList[i].isFinish = false;
                _itemList[i].spriteName = _spriteName;
                _itemList[i].spriteIndex = _spriteId;
                // Every item gets the same paw, basket point and water effect, so only one item
                // should animate them at a time.
                _itemList[i].InitData(_uiCamera, _spritePrefab, _spriteAnimator, Paw, BasketPoint, null, null, WaterEffect, null, null);
                _itemList[i].Init();
                _itemList[i].bowlsManagerForWrite = _bowlsManagerForWrite;
                // Fills _typeIndexes with 0..3 before it is shuffled below.
                _typeIndexes[i] = i;
            }

            _typeIndexes = ChineseCharacterUtility.OutOfOrder(_typeIndexes);
            _bowlsManagerForWrite.InitBowls(_totalStrokeCount);

            // _usedType is null only on the first Init, so each item's basket scale is multiplied
            // by the bowl scale once per widget lifetime. Repeating it on later Inits would shrink
            // or grow the items again.
            if (_usedType == null)
            {
                _usedType = new List<int>();
                for (int i = 0; i < _itemList.Length; i++)
                {
                    _itemList[i].inBasketScale *= _bowlsManagerForWrite.BowlScale;
                }
            }
            // Clearing the round list makes the first GetIndex call of this session build a fresh
            // round.
            _roundAllTypes = new List<int>();
            _randomIndex = 0;

            // Cancels any opening sequence left from an earlier Init before starting a new one.
            if (!(_startGameCor is null)) ChineseCharacterUtility.RemoveCor(_startGameCor);
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartCor());
        }

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _startGameCor;
        /// <summary>
        /// Opening sequence. It hides the progress bar, waits 0.8 s, shows the sprite, bowls and
        /// write panel, and sends the write-UI notifications. It then waits for the time value from
        /// PlayOpenPrologue before requesting the character pronunciation. PlayFeedback and Skip
        /// cancel it, so a stroke during the prologue cuts off its remaining steps.
        /// </summary>
        private IEnumerator StartCor()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");

            yield return ILRuntime.Redstone.Coro.Wait(0.8f);
            ScaleShowSprite();
            _bowlsManagerForWrite.ShowBowls();
            AppCore.UI.Show(UIs.WndWriteStepPanel);

            AppCore.Facade.SendNotification("writestepcmds_set_complete_a_stroke_delay_time");
            AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", true);
            //播放开场白
            yield return ILRuntime.Redstone.Coro.Wait(PlayOpenPrologue());
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        /// <summary>
        /// Loads the six sprite prefabs one after another and keys them by the same names as
        /// _spriteNameList. The method returns at the first disposal or failed load, leaving only
        /// the prefabs loaded so far. TryAdd leaves an existing key unchanged.
        /// </summary>
        protected override async UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            var temp = await AppCore.Res.LoadAsync<GameObject>("writestep_fishing.seg/prefab/s_taiyi.prefab", this.Token);
            if (IsDisposed || temp == null || temp.Result == null)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("太一", temp.Result);
            temp = await AppCore.Res.LoadAsync<GameObject>("writestep_fishing.seg/prefab/s_dituhe.prefab", this.Token);
            if (IsDisposed || temp == null || temp.Result == null)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("氐土貉", temp.Result);
            temp = await AppCore.Res.LoadAsync<GameObject>("writestep_fishing.seg/prefab/s_haizhu.prefab", this.Token);
            if (IsDisposed || temp == null || temp.Result == null)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("亥猪", temp.Result);
            temp = await AppCore.Res.LoadAsync<GameObject>("writestep_fishing.seg/prefab/s_zishu.prefab", this.Token);
            if (IsDisposed || temp == null || temp.Result == null)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("子鼠", temp.Result);
            temp = await AppCore.Res.LoadAsync<GameObject>("writestep_fishing.seg/prefab/s_feifei.prefab", this.Token);
            if (IsDisposed || temp == null || temp.Result == null)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("腓腓", temp.Result);
            temp = await AppCore.Res.LoadAsync<GameObject>("writestep_fishing.seg/prefab/s_fangritu.prefab", this.Token);
            if (IsDisposed || temp == null || temp.Result == null)
            {
                return;
            }
            _spriteLoadedPreDic.TryAdd("房日兔", temp.Result);
        }

        /// <summary>
        /// Plays the idle state named after 太一 whichever sprite is shown, so every sprite's
        /// animator needs a state of that name.
        /// </summary>
        protected override void ScaleShowSprite()
        {
            base.ScaleShowSprite();
            _spriteAnimator.Play("太一_通用_待机");
        }

        /// <summary>
        /// 播放反馈效果
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="rot"></param>
        /// <param name="cb"></param>
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            if (!(_startGameCor is null)) ChineseCharacterUtility.RemoveCor(_startGameCor);
            _currentStrokeCount++;
            _currentItem = _itemList[GetIndex()];
            if (_currentStrokeCount >= _totalStrokeCount)
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _saveWordPicture?.Invoke();
                }, 0.5f);
                _currentItem.PlayFeedBack(pos, GetGeneratePoint(), rot, cb, finish);
            }
            else
            {
                _currentItem.PlayFeedBack(pos, GetGeneratePoint(), rot, cb, null);
            }
        }

        /// <summary>
        /// The fishing version has no extra closing animation and calls finish at once.
        /// </summary>
        public override void PlayFinishFeedback(Action finish)
        {
            finish?.Invoke();
        }

        /// <summary>
        /// Picks the sound by checking the prefab name against the six sprite names in a fixed
        /// order. The first match wins, and a name with no match plays no sound.
        /// </summary>
        public override void PlayHappy()
        {
            base.PlayHappy();
            if (_spritePrefab.name.Contains("太一"))
            {
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty193.ogg", false);
            }
            else if (_spritePrefab.name.Contains("房日兔"))
            {
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty201.ogg", false);
            }
            else if (_spritePrefab.name.Contains("氐土貉"))
            {
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty203.ogg", false);
            }
            else if (_spritePrefab.name.Contains("腓腓"))
            {
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty205.ogg", false);
            }
            else if (_spritePrefab.name.Contains("亥猪"))
            {
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty197.ogg", false);
            }
            else if (_spritePrefab.name.Contains("子鼠"))
            {
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty199.ogg", false);
            }
        }

        /// <summary>
        /// In random mode the round list is built on demand and read in sequence. Otherwise the
        /// fixed _fishItemType value is used as the array index.
        /// </summary>
        private int GetIndex()
        {
            if (_isRandomShowProp)
            {
                InitRoundTypes();
                return _roundAllTypes[_randomIndex++];
            }
            return (int)_fishItemType;
        }

        /// <summary>
        /// Builds the whole round only while the list is empty. The lead type is the first shuffled
        /// type not in _usedType. Once all four have led, _usedType is reset to a type other than
        /// the last lead. The rest of the round comes from shuffled blocks of four, and the list is
        /// finally reversed, so the lead is consumed on the final stroke.
        /// </summary>
        private void InitRoundTypes()
        {
            if (_roundAllTypes.Count == 0)
            {
                _typeIndexes = ChineseCharacterUtility.OutOfOrder(_typeIndexes);
                int switchIndex;
                // All four types have led once, so the history restarts with a type other than the
                // last lead, and no round repeats the previous lead.
                if (_usedType.Count >= _typeIndexes.Length)
                {
                    for (int i = 0; i < _typeIndexes.Length; i++)
                    {
                        if (_usedType[_usedType.Count - 1] != _typeIndexes[i])
                        {
                            _usedType.Clear();
                            _usedType.Add(_typeIndexes[i]);
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _typeIndexes.Length; i++)
                    {
                        if (_usedType.Contains(_typeIndexes[i]))
                        {
                            continue;
                        }
                        _usedType.Add(_typeIndexes[i]);
                        break;
                    }
                }

                // Starting at the array length forces a shuffle on the first non-lead entry.
                switchIndex = _typeIndexes.Length;

                for (int i = 0; i < _totalStrokeCount; i++)
                {
                    if (i == 0)
                    {
                        _roundAllTypes.Add(_usedType[_usedType.Count - 1]);
                        continue;
                    }
                    // At each block boundary the new permutation's first entry is swapped with its
                    // last if it equals the previous entry. This keeps two adjacent strokes from
                    // ever using the same item, since entries inside one permutation differ.
                    // Example: lead 2, shuffle [2,0,3,1] becomes [1,0,3,2], so the round starts
                    // 2,1,0,3.
                    if (switchIndex >= _typeIndexes.Length)
                    {
                        _typeIndexes = ChineseCharacterUtility.OutOfOrder(_typeIndexes);
                        if (_typeIndexes[0] == _roundAllTypes[_roundAllTypes.Count - 1])
                        {
                            _typeIndexes[0] = _typeIndexes[_typeIndexes.Length - 1];
                            _typeIndexes[_typeIndexes.Length - 1] = _roundAllTypes[_roundAllTypes.Count - 1];
                        }
                        switchIndex = 0;
                    }
                    _roundAllTypes.Add(_typeIndexes[switchIndex]);
                    switchIndex++;
                }
                // Example: with 3 strokes and lead 2, the list [2,1,0] becomes [0,1,2], so the
                // strokes use 0, then 1, then 2.
                _roundAllTypes.Reverse();
            }
        }

        /// <summary>
        /// Advances before reading, so the list is walked from index 1 on the first pass. When it
        /// passes the end, the list is reshuffled and restarts at 0. If the new first point equals
        /// the last one used, it is swapped with the last entry, so the same point is never used
        /// twice in a row.
        /// </summary>
        private Vector3 GetGeneratePoint()
        {
            _currentFishGeneratePointIndex++;
            if (_currentFishGeneratePointIndex >= _fishGeneratePoints.Count)
            {
                var temp = _fishGeneratePoints[_currentFishGeneratePointIndex - 1];
                ChineseCharacterUtility.OutOfOrder(_fishGeneratePoints);
                if (_fishGeneratePoints[0] == temp)
                {
                    // Here the index equals Count, so index - 1 is the last slot of the list.
                    _fishGeneratePoints[0] = _fishGeneratePoints[_currentFishGeneratePointIndex - 1];
                    _fishGeneratePoints[_currentFishGeneratePointIndex - 1] = temp;
                }
                _currentFishGeneratePointIndex = 0;
            }
            return _fishGeneratePoints[_currentFishGeneratePointIndex].position;
        }

        /// <summary>
        /// Marking every item finished before PlayHappy lets the items act on the finished state.
        /// </summary>
        public override void SetFinishAndPlayHappy()
        {
            for (int i = 0; i < _itemList.Length; i++)
            {
                _itemList[i].isFinish = true;
            }
            PlayHappy();
        }

        public override void OnShowTotalFinalEffect()
        {
            base.OnShowTotalFinalEffect();
            // Moves the bowls to layer 0 when the final effect is shown.
            _bowlsManagerForWrite.SetLayer(0);
        }

        /// <summary>
        /// Cancels the opening coroutine first so it cannot show UI after the skip. It then kills
        /// the paw tweens, parks the paw out of view, stops every item, hides the splash and
        /// empties the bowls.
        /// </summary>
        public override void Skip()
        {
            if (!(_startGameCor is null)) ChineseCharacterUtility.RemoveCor(_startGameCor);
            base.Skip();
            Paw.DOKill();
            Paw.localPosition = Vector3.up * -100;
            for (int i = 0; i < _itemList.Length; i++)
            {
                _itemList[i].Stop();
            }
            if (WaterEffect)
            {
                WaterEffect.SetActive(false);
            }
            _bowlsManagerForWrite.ClearBowls();
        }
    }
    /// <summary>
    /// Fixed show settings for page items, keyed 0 to 18 by item index. The constructor fills the
    /// table; calling SetPageItemInfo again on the same instance throws, because Dictionary.Add
    /// rejects keys already present.
    /// </summary>
    public class PageItemInfo_Fishing
    {
        public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();
        public PageItemInfo_Fishing()
        {
            SetPageItemInfo();
        }
        public void SetPageItemInfo()
        {
            PageItemInfo tempInfo = null;

            #region 顶层
            // Keys 0 to 3 form the top layer, all on the right side and shown by scaling, with
            // their own delays.
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.3f,
            };
            pageItemInfoDic.Add(0, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.48f,
            };
            pageItemInfoDic.Add(1, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f,
            };
            pageItemInfoDic.Add(2, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.2f,
            };
            pageItemInfoDic.Add(3, tempInfo);

            #endregion

            #region 中层


            // Key 4 is the only middle-layer item.
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f,
            };
            pageItemInfoDic.Add(4, tempInfo);

            #endregion

            #region 底层

            // Keys 5 to 16 form the bottom layer. All but 16 scale in, with delays between 0.08
            // and 0.45 s.
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.45f,
            };
            pageItemInfoDic.Add(5, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.08f,
            };
            pageItemInfoDic.Add(6, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.12f,
            };
            pageItemInfoDic.Add(7, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.18f,
            };
            pageItemInfoDic.Add(8, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.17f,
            };
            pageItemInfoDic.Add(9, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.右面,
                showType = PageItemShowType.缩放,
                showDelay = 0.31f,
            };
            pageItemInfoDic.Add(10, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.32f,
            };
            pageItemInfoDic.Add(11, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.29f,
            };
            pageItemInfoDic.Add(12, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.28f,
            };
            pageItemInfoDic.Add(13, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.4f,
            };
            pageItemInfoDic.Add(14, tempInfo);

            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.缩放,
                showDelay = 0.35f,
            };
            pageItemInfoDic.Add(15, tempInfo);

            // Key 16 moves instead of scaling, dropping along y from 3 to 1.03 with linear easing
            // after a 0.5 s delay.
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.左面,
                showType = PageItemShowType.位移,
                showDelay = 0.5f,
                showTweenEase = Ease.Linear,
                startPos = new Vector3(-0.6054994f, 3f, -0.63f),
                endPos = new Vector3(-0.6054994f, 1.03f, -0.63f),
            };
            pageItemInfoDic.Add(16, tempInfo);

            #endregion
            #region 蒙板
            // The mask moves from startPos to endPos over 0.3 s, and its disappearance also uses
            // linear easing.
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.位移,
                showDuration = 0.3f,
                showTweenEase = Ease.Linear,
                disappearTweenEase = Ease.Linear,
                startPos = new Vector3(-2.983f, -0.1f, -0.02f),
                endPos = new Vector3(-2.983f, 0.09f, -0.26f),
            };
            pageItemInfoDic.Add(17, tempInfo);
            #endregion

            #region 大网
            // The net uses side 无 and a duration of 0, and is set along y from -0.25 to about
            // -0.056.
            tempInfo = new PageItemInfo()
            {
                side = PageItemSide.无,
                showType = PageItemShowType.位移,
                showDuration = 0,
                showTweenEase = Ease.Linear,
                startPos = new Vector3(0.03299987f, -0.25f, 0.1060001f),
                endPos = new Vector3(0.03299987f, -0.05599994f, 0.1060001f),
            };
            pageItemInfoDic.Add(18, tempInfo);
            #endregion
        }
    }
}
