/*
 * Runs a handwriting interaction in which each finished stroke flies a key into one lock of a gift
 * box, and finishing the character opens the box to play a prop animation with a character sprite.
 * InitFinder finds the props by child name, and SetGameParameter wraps them as play items
 * alongside a gift box manager. Init picks the five gift types for the current sprite, shuffles
 * their indices and starts the opening coroutine. PlayFeedback runs once per stroke and hands the
 * finish callback only to the last stroke's unlock. PlayFinishFeedback opens the box, and Skip
 * stops coroutines and returns every key clone to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    ///<summary>
    /// 趣味互动:玩礼物
    ///</summary>
    public class W_PlayGiftWidget : WriteInteractionBaseWidget
    {
        /// <summary>
        /// Path of the prefab for this widget inside the playgift segment.
        /// </summary>
        public const string AB = "writestep_playgift.seg/prefab/w_playgift.prefab";
        /// <summary>
        /// Each object below is found by child name in InitFinder. The ten prop objects become play
        /// items in SetGameParameter, Gift hosts the gift box manager, and Key is the template that
        /// flying keys are cloned from.
        /// </summary>
        public GameObject Ball { get; private set; }
		public GameObject Whistle { get; private set; }
		public GameObject Firefly { get; private set; }
		public GameObject Crab { get; private set; }
		public GameObject Car { get; private set; }
		public GameObject Headwear { get; private set; }
		public GameObject Balloon { get; private set; }
		public GameObject Duck { get; private set; }
		public GameObject Bone { get; private set; }
		public GameObject Doll { get; private set; }
		public GameObject Gift { get; private set; }
		public GameObject Key { get; private set; }

        protected W_PlayGiftWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Ball = BaseView.FindObject("写字_踢球", transform);
            Whistle = BaseView.FindObject("哨子", transform);
            Firefly = BaseView.FindObject("萤火虫", transform);
            Crab = BaseView.FindObject("螃蟹", transform);
            Car = BaseView.FindObject("小汽车", transform);
            Headwear = BaseView.FindObject("小猪头套", transform);
            Balloon = BaseView.FindObject("气球", transform);
            Duck = BaseView.FindObject("鸭子", transform);
            Bone = BaseView.FindObject("骨头", transform);
            Doll = BaseView.FindObject("娃娃", transform);
            Gift = BaseView.FindObject("礼物盒", transform);
            Key = BaseView.FindObject("钥匙", transform);
        }

        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.PlayGift;
            // The order matters: PlayRandomAnimator passes the index of the current sprite name to
            // InitEffect, so "壁水貐" gives 1.
            _spriteNameList = new List<string>() { "太一", "壁水貐", "磊兽", "戌狗", "午马" };
            // Needs InitFinder to have filled Gift and the props first; a child missing from the
            // prefab fails here when its transform is read.
            _giftBox = AddWidget<GiftBoxManagerForWrite>(Gift.transform);
            _playItemList = new List<PlayItemForWriteBase>();
            // Props are matched later by object name rather than by position, so this order only
            // decides which item Find returns first when several names match.
            _playItemList.Add(AddWidget<PlayBallForWrite>(Ball.transform));
            _playItemList.Add(AddWidget<PlayWhistleForWrite>(Whistle.transform));
            _playItemList.Add(AddWidget<PlayEatGlowwormForWrite>(Firefly.transform));
            _playItemList.Add(AddWidget<PlayCrabForWrite>(Crab.transform));
            _playItemList.Add(AddWidget<PlayCarForWrite>(Car.transform));
            _playItemList.Add(AddWidget<PlayPigHeadForWrite>(Headwear.transform));
            _playItemList.Add(AddWidget<PlayBalloonForWrite>(Balloon.transform));
            _playItemList.Add(AddWidget<PlayDuckForWrite>(Duck.transform));
            _playItemList.Add(AddWidget<PlayBoneForWrite>(Bone.transform));
            _playItemList.Add(AddWidget<PlayDollForWrite>(Doll.transform));
        }

        //获取需要预加载的音频列表
        protected override List<string> GetAllAudioClip()
        {
            List<string> allAudios = new List<string>();
            // Every sound and voice clip of the playgift segment is preloaded together.
            allAudios.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_playgift_seg.audio.sound.all);
            allAudios.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_playgift_seg.audio.voice.all);
            return allAudios;
        }

        /// <summary>
        /// 设置开场音效和结束音效
        /// </summary>
        protected override void AddOpenAndEndingAudioKeys()
        {
            // Three voice clips for the opening prologue and one for the ending.
            _openAudioKeys = new string[]
            {
                "writestep_playgift.seg/audio/voice/vxzty0301.ogg",
                "writestep_playgift.seg/audio/voice/vxzty0302.ogg",
                "writestep_playgift.seg/audio/voice/vxzty0303.ogg",
            };
            _endingAudioKeys = new string[]
            {
                "writestep_playgift.seg/audio/voice/vxzty0304.ogg"
            };
        }

        /// <summary>
        /// 趣味互动：开始播放字体动态贴图
        /// </summary>
        public override async UniTask Init(int strokeCount, Action finish)
        {
            // The await can let the widget be disposed or hidden, so setup stops early in either
            // case.
            await base.Init(strokeCount, finish);
            if (IsDisposed || !gameObject.activeSelf)
                return;
            _spriteGiftType = new List<SpriteAnimationType>();
            // Each known sprite gets five gift types, always starting with the ball. An unknown
            // name leaves the list empty, and GetSpriteAnimationType then falls back to
            // _defaultType.
            switch (_spriteName)
            {
                case "太一":
                    _spriteGiftType.Add(SpriteAnimationType.写字_踢球);
                    _spriteGiftType.Add(SpriteAnimationType.哨子);
                    _spriteGiftType.Add(SpriteAnimationType.萤火虫);
                    _spriteGiftType.Add(SpriteAnimationType.螃蟹);
                    _spriteGiftType.Add(SpriteAnimationType.小汽车);
                    break;
                case "壁水貐":
                    _spriteGiftType.Add(SpriteAnimationType.写字_踢球);
                    _spriteGiftType.Add(SpriteAnimationType.小猪头套);
                    _spriteGiftType.Add(SpriteAnimationType.萤火虫);
                    _spriteGiftType.Add(SpriteAnimationType.鸭子);
                    _spriteGiftType.Add(SpriteAnimationType.气球);
                    break;
                case "磊兽":
                    _spriteGiftType.Add(SpriteAnimationType.写字_踢球);
                    _spriteGiftType.Add(SpriteAnimationType.哨子);
                    _spriteGiftType.Add(SpriteAnimationType.气球);
                    _spriteGiftType.Add(SpriteAnimationType.骨头);
                    _spriteGiftType.Add(SpriteAnimationType.娃娃);
                    break;
                case "戌狗":
                    _spriteGiftType.Add(SpriteAnimationType.写字_踢球);
                    _spriteGiftType.Add(SpriteAnimationType.小猪头套);
                    _spriteGiftType.Add(SpriteAnimationType.小汽车);
                    _spriteGiftType.Add(SpriteAnimationType.气球);
                    _spriteGiftType.Add(SpriteAnimationType.娃娃);
                    break;
                case "午马":
                    _spriteGiftType.Add(SpriteAnimationType.写字_踢球);
                    _spriteGiftType.Add(SpriteAnimationType.萤火虫);
                    _spriteGiftType.Add(SpriteAnimationType.螃蟹);
                    _spriteGiftType.Add(SpriteAnimationType.鸭子);
                    _spriteGiftType.Add(SpriteAnimationType.骨头);
                    break;
                default:
                    break;
            }
            // Rebuilt as indices into _spriteGiftType and then shuffled, so five types give 0 to 4
            // in random order.
            _randomList.Clear();
            for (int i = 0; i < _spriteGiftType.Count; i++)
            {
                _randomList.Add(i);
            }
            ChineseCharacterUtility.OutOfOrder(_randomList);
            // _currentStrokeCount is compared with the total in PlayFeedback, and _currentCount
            // picks the next lock position; both restart for the new character.
            _currentStrokeCount = 0;
            _currentCount = 0;
            _giftBox.Init(strokeCount);
            // Created only once and kept across Init calls, so props already shown for an earlier
            // character are avoided until the cycle completes.
            if (_usedType == null)
            {
                _usedType = new List<SpriteAnimationType>();
            }
            // Stops any earlier opening sequence so two do not run at once.
            if (_startGameCor != null)
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartCor());
        }

        /// <summary>
        /// 预加载角色贴图
        /// </summary>
        protected override async UniTask LoadSprites()
        {
            // Names and paths are paired by index. A disposal or failed load returns early and
            // leaves the dictionary partly filled, and TryAdd ignores a name that is already
            // present.
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            string[] spriteNames = { "午马", "太一", "壁水貐", "磊兽", "戌狗" };
            string[] spritePaths =
            {
                "writestep_playgift.seg/prefab/s_wuma.prefab",
                "writestep_playgift.seg/prefab/s_taiyi.prefab",
                "writestep_playgift.seg/prefab/s_bishuiyu.prefab",
                "writestep_playgift.seg/prefab/s_leishou.prefab",
                "writestep_playgift.seg/prefab/s_xugou.prefab",
            };
            for (int i = 0; i < spriteNames.Length; i++)
            {
                var res = await AppCore.Res.LoadAsync<GameObject>(spritePaths[i], Token, XPI.Res.ReleasePolicy.Default);
                if (IsDisposed || res == null || res.Result == null)
                    return;
                _spriteLoadedPreDic.TryAdd(spriteNames[i], res.Result);
            }
        }

        /// <summary>
        /// Opening timeline: hide the progress bar, wait 0.8 s, enable the UI camera, show sprite
        /// and box, wait 0.5 s, open the writing panel with a 1 s stroke delay, choose the prop,
        /// wait out the prologue, then ask for the pronunciation.
        /// </summary>
        private IEnumerator StartCor()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.8f);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            ScaleShowSprite();
            _giftBox.ShowGiftBox();
            yield return Coro.Wait(0.5f);
            AppCore.UI.Show(UIs.WndWriteStepPanel);
            AppCore.Facade.SendNotification("writestepcmds_set_complete_a_stroke_delay_time", 1f);
            AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", true);
            // The prop is chosen here so it is ready by the time the box is opened in PlayOpenBox.
            PlayRandomAnimator(_giftBox.GiftPoint.position);
            // Waits for the duration that PlayOpenPrologue returns.
            yield return Coro.Wait(PlayOpenPrologue());
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        /// <summary>
        /// 缩放出现字的表现
        /// </summary>
        protected override void ScaleShowSprite()
        {
            base.ScaleShowSprite();
            _spriteAnimator.Play("太一_通用_待机");
        }

        /// <summary>
        /// 播放笔画完成的表现：一个一个解锁勾勾
        /// </summary>
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // A stroke finished during the opening cuts the rest of it short, including the
            // pronunciation notification.
            if(_startGameCor != null)
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            // Counted before the comparison: with 3 strokes, strokes 1 and 2 pass null for finish
            // and stroke 3 passes the real callback.
            _currentStrokeCount++;
            if (_currentStrokeCount >= _totalStrokeCount)
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayUnlockGiftBox(pos, rot, cb, finish));
            }
            else
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayUnlockGiftBox(pos, rot, cb, null));
            }
        }

        /// <summary>
        /// 播放完成的逻辑：打开礼物盒子，播放动效
        /// </summary>
        public override void PlayFinishFeedback(Action finish)
        {
            // Called, if set, before the box starts opening.
            _saveWordPicture?.Invoke();
            // The prop animation starts only when the box reports that it has opened.
            _giftBox.OpenBox(delegate
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayOpenBox(finish));
            });
        }

        #region 播放具体表现
        /// <summary>
        /// 表现开锁：一个一个锁定
        /// </summary>
        private IEnumerator PlayUnlockGiftBox(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // _currentCount is raised a few lines below, before the first wait, so strokes that
            // overlap still fly to different locks.
            Vector3 targetPos = _giftBox.GetLockPos(_currentCount);
            // The stroke position is in the UI camera's world space; it goes to screen space and
            // then back to world space through UIPosToWorldPos.
            Vector3 uiPos = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(uiPos);
            var wps = GetBezierWayPoints(pos, targetPos, Vector3.up, 1.2f);
            float duration = 0.5f;
            Transform key = GetGenerateKey();
            // The key is placed while inactive and then shown at scale zero, so it grows in from
            // the stroke point.
            key.gameObject.SetActive(false);
            key.position = pos;
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");
            key.gameObject.SetActive(true);
            key.localScale = Vector3.zero;
            _currentCount++;
            yield return Coro.Wait(0.2f);
            // The scale-up and the following wait both last 0.5 s, so the flight starts once the
            // key is at full size.
            key.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetLink(key.gameObject);
            yield return Coro.Wait(0.5f);
            // The stroke callback fires after the key appears and before it flies.
            if (cb != null) cb();
            key.DOPath(wps, duration, PathType.CubicBezier).SetEase(Ease.Linear).SetLink(key.gameObject);
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty061.ogg");
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty063.ogg");
            yield return Coro.Wait(duration);
            // The lock opens only after the flight duration has passed; the key is then hidden and
            // moved from the in-use list back to the pool.
            _giftBox.OpenALock();
            key.gameObject.SetActive(false);
            _keyClones.Add(key);
            _useKeyClones.Remove(key);
            if (finish != null) finish();
        }

        /// <summary>
        /// 表现开箱子
        /// </summary>
        private IEnumerator PlayOpenBox(Action finish)
        {
            // Timeline: the prop feedback starts at once and owns finish, effects show at 0.2 s,
            // and the box hides at 0.7 s. With showDuration 2 the container effect is hidden at
            // 0.7 + 1.6 = 2.3 s.
            _currentPlayItem.PlayFeedBack(_giftBox.GiftPoint.position, finish);
            yield return Coro.Wait(0.2f);
            _giftBox.ShowEffects(_currentPlayItem.showContainEffect);
            yield return Coro.Wait(0.5f);
            _giftBox.Hide();
            yield return Coro.Wait(_currentPlayItem.showDuration - 0.4f);
            _giftBox.HideShowContainerEffect();
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 获取一个钥匙，优先复用已回收的
        /// </summary>
        private Transform GetGenerateKey()
        {
            // Reuses the first pooled key when one exists, otherwise clones Key under the same
            // parent. Either way the returned key is recorded in _useKeyClones until
            // PlayUnlockGiftBox or Skip returns it.
            Transform key = null;
            if (_keyClones.Count > 0)
            {
                key = _keyClones[0];
                _keyClones.RemoveAt(0);
                _useKeyClones.Add(key);
                return key;
            }
            key = UnityEngine.Object.Instantiate(Key.gameObject, Key.transform.parent).transform;
            _useKeyClones.Add(key);
            return key;
        }

        /// <summary>
        /// 随机贴图动画
        /// </summary>
        private void PlayRandomAnimator(Vector3 pos)
        {
            // The previous prop is stopped before a new one is chosen.
            _currentSpriteAnimationType = GetSpriteAnimationType();
            if(_currentPlayItem != null) _currentPlayItem.Stop();
            _currentPlayItem = null;
            // Matches the first play item whose object name contains the enum name. With no match,
            // it logs and skips the whole interaction.
            _currentPlayItem = _playItemList.Find(item => item.gameObject.name.Contains(_currentSpriteAnimationType.ToString()));
            if (_currentPlayItem == null) 
            {
                XPI.Log.Info($"------------找不到相应道具: {_currentSpriteAnimationType}-------------", Color.red);
                Skip();
                return;
            }
            _currentPlayItem.spriteName = _spriteName;
            _currentPlayItem.InitSprite(_spritePrefab, _spriteAnimator);
            _currentPlayItem.Init(_uiCamera, _moveSpeed, SpritePoint.transform);
            _currentPlayItem.isFinished = false;
            // FindIndex gives -1 for a sprite name that is not in _spriteNameList.
            _currentPlayItem.InitEffect(_spriteNameList.FindIndex(item => item == _spriteName));
        }

        /// <summary>
        /// 获取礼物出现类型
        /// </summary>
        private SpriteAnimationType GetSpriteAnimationType()
        {
            // With random props off, this always returns _defaultType.
            if(_isRandomShowProp)
            {
                // The first loop returns the first type in the fresh shuffle that has not been
                // used yet. Example: with types A–E and A, B, C, D used, it returns E.
                ChineseCharacterUtility.OutOfOrder(_randomList);
                for (int i = 0; i < _randomList.Count; i++)
                {
                    if(!_usedType.Contains(_spriteGiftType[_randomList[i]]))
                    {
                        _usedType.Add(_spriteGiftType[_randomList[i]]);
                        return _usedType[_usedType.Count - 1];
                    }
                }
                // Reached once every type has been used. It starts a new cycle with the first
                // shuffled type that differs from the last one shown, so no prop appears twice in
                // a row across cycles.
                for (int i = 0; i < _randomList.Count; i++)
                {
                    if(_spriteGiftType[_randomList[i]] != _usedType[_usedType.Count - 1])
                    {
                        _usedType.Clear();
                        _usedType.Add(_spriteGiftType[_randomList[i]]);
                        return _usedType[_usedType.Count - 1];
                    }
                }
            }
            return _defaultType;
        }

        public override void PlayHappy()
        {
            base.PlayHappy();
            // The extra sound plays only when the loaded sprite prefab's name contains "太一".
            if (_spritePrefab.name.Contains("太一"))
            {
                Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty193.ogg");
            }
        }

        /// <summary>
        /// 设置完成动效并立即播放happy
        /// </summary>
        public override void SetFinishAndPlayHappy()
        {
            // The current prop is marked finished before the happy animation plays.
            if (_currentPlayItem != null) _currentPlayItem.isFinished = true;
            PlayHappy();
        }

        public override void Skip()
        {
            // Order: stop the opening, stop the prop, hide every key, move the in-use keys back
            // into the pool, then run the base skip, reset the box and hide the template key.
            if (_startGameCor != null)
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            if (_currentPlayItem != null) _currentPlayItem.Stop();
            if (_keyClones.Count > 0)
            {
                for (int i = 0; i < _keyClones.Count; i++)
                {
                    _keyClones[i].gameObject.SetActive(false);
                }
            }
            if (_useKeyClones.Count > 0)
            {
                for (int i = 0; i < _useKeyClones.Count; i++)
                {
                    _useKeyClones[i].gameObject.SetActive(false);
                }
            }
            _keyClones.AddRange(_useKeyClones);
            _useKeyClones.Clear();
            base.Skip();
            _giftBox.ResetGiftBox();
            Key.gameObject.SetActive(false);
        }

        /// <summary>
        /// 获取二阶锚点贝塞尔曲线的点集
        /// </summary>
        /// <param name="startPos">起始位置</param>
        /// <param name="endPos">结束位置</param>
        /// <param name="dir">方向</param>
        /// <param name="length">控制点的长度</param>
        public Vector3[] GetBezierWayPoints(Vector3 startPos, Vector3 endPos, Vector3 dir, float length, float rate = .5f)
        {                   
            // Builds two cubic Bezier segments in DOTween's groups of three, a waypoint plus its
            // two control points; the path starts from the key's current position. Example: start
            // (0,0,0), end (2,0,0), dir up, length 1.2, rate 0.5 gives wp0 (1,1.2,0), controls
            // (0,0.6,0) and (0.4,1.2,0), then end (2,0,0) with controls (1.6,1.2,0) and (2,0.6,0).
            Vector3[] wayPoints = new Vector3[6];
            wayPoints[3] = endPos;
            wayPoints[0] = startPos + (endPos - startPos) * rate + dir * length;
            wayPoints[1] = startPos + dir * length * 0.5f;
            wayPoints[2] = wayPoints[0] + (startPos - endPos).normalized * length * 0.5f;
            wayPoints[4] = wayPoints[0] + (endPos - startPos).normalized * length * 0.5f;
            wayPoints[5] = wayPoints[3] + dir * length * 0.5f;
            return wayPoints;
        }
        #endregion

        /// <summary>
        /// Returned when random props are off, or when no type can be picked.
        /// </summary>
        private SpriteAnimationType _defaultType = SpriteAnimationType.螃蟹;

        protected Dictionary<SpriteAnimationType, float> _clipLengths; //动画片段时长
        private List<SpriteAnimationType> _spriteGiftType; //角色对应的礼物类型
        private List<PlayItemForWriteBase> _playItemList; //所有的礼物出现动画
        private List<SpriteAnimationType> _usedType; //已经出现了的类型,当循环一遍之后清空
        private SpriteAnimationType _currentSpriteAnimationType; //当前出现的礼物动画类型
        private PlayItemForWriteBase _currentPlayItem; //当前正在出现的礼物动画
        /// <summary>
        /// Shuffled indices into _spriteGiftType; GetSpriteAnimationType reshuffles them on every
        /// pick.
        /// </summary>
        private List<int> _randomList = new List<int>(); //随机列表
        //礼物盒
        private GiftBoxManagerForWrite _giftBox;
        //钥匙
        private List<Transform> _keyClones = new List<Transform>();
        /// <summary>
        /// Keys currently in flight; every clone sits in exactly one of these two lists.
        /// </summary>
        private List<Transform> _useKeyClones = new List<Transform>();
        //计数
        private int _currentStrokeCount;//当前一共几笔了
        /// <summary>
        /// Also the index of the next lock position asked of the gift box.
        /// </summary>
        private int _currentCount;//当前有几个解锁了
        //移动速度
        private readonly float _moveSpeed = 7f;
        //开场协程
        private ILRSCoroutine.CoroutineID _startGameCor;
        
    }

    //位置信息记录类
    public class PageItemInfo_PlayGift{

	    /// <summary>
	    /// Keys 0 to 2 are filled by the constructor. Calling SetPageItemInfo again would throw,
	    /// because Dictionary.Add rejects a duplicate key.
	    /// </summary>
	    public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

        public PageItemInfo_PlayGift()
        {
            SetPageItemInfo();
        }

        public void SetPageItemInfo()
        {
            PageItemInfo itemInfo = null;
            // All three entries are centred and scale in; only their delays differ: 0.1, 0.15 and
            // 0.25 s.
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.1f
            };
            pageItemInfoDic.Add(0, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.15f
            };
            pageItemInfoDic.Add(1, itemInfo);
            itemInfo = new PageItemInfo()
            {
                side = PageItemSide.中间,
                showType = PageItemShowType.缩放,
                showDelay = 0.25f
            };
            pageItemInfoDic.Add(2, itemInfo);
        }
    }
}
