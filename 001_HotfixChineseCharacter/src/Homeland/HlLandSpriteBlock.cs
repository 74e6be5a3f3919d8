/*
 * Places the homeland main scene's sprite widgets and runs the greeting, voice and guide steps,
 * then hands control to the building, holiday and boss-defence flows through notifications.
 * Notices route to PreInitSprite, InitSprite or InitGuideSprite. These merge the stored mainland
 * sprite list with newly obtained sprites (capped at eight when new ones arrive), size
 * _view.sceneSpriteWidgets, match sprites to building missions and create one widget per sprite.
 * Each widget receives GenerateSpriteEndCallback, whose count decides when StartSprite plays
 * greetings and then calls StartGameProgress; after a pre-init notice, InitSprite goes straight to
 * StartGameProgress. Guide flows mask a building and repeat a voice line on a coroutine until that
 * building's click callback saves the sprite list, unlocks the building and hides the guide. Every
 * async step checks Destroyed after each await and stops if the block is gone.
 */
using Cinemachine;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 场景精灵Block 除新精灵出现或者第一次登录进场景以外 任何时候prefab组件都应为激活状态
    /// </summary>
    public class HlLandSpriteBlock : BlockMediator
    {
        /// <summary>
        /// Key passed to the base mediator; new hides the base NAME constant.
        /// </summary>
        public new const string NAME = "HlLandSpriteBlock";

        /// <summary>
        /// Scene view cast from ViewComponent in OnRegistered; every init path reallocates its
        /// sceneSpriteWidgets array, and all the widget loops in this class walk that array.
        /// </summary>
        private HomelandMainLandSceneView _view;

        /// <summary>
        /// Compared with sceneSpriteWidgets.Length in GenerateSpriteEndCallback; with 5 widgets,
        /// only the 5th call can start StartSprite.
        /// </summary>
        private int _completeGenerateSpriteCount;

        /// <summary>
        /// Set only by GuideBuildingClickCallback; it ends the while loops in LoopShowGuide and
        /// LoopVoiceGuide and stops InitGuideSprite from showing the mask if the building was
        /// clicked during the intro voice.
        /// </summary>
        private bool _isClickBuilding;

        /// <summary>
        /// The single widget created by InitGuideSprite, also read by PlayGuideSpriteAnima and by
        /// GuideBuildingClickCallback for its SpriteId.
        /// </summary>
        private HlLandSpriteWidget _guideSprite;

        /// <summary>
        /// Handle of the timeout that shows the guide building's flower cost 6.1 s into the intro.
        /// </summary>
        private ITimeHandler _guideTime;

        /// <summary>
        /// Coroutine id shared by both guide flows: LoopShowGuide from InitGuideSprite and
        /// LoopVoiceGuide from ShowGuideMask; the matching click callback removes it.
        /// </summary>
        private ILRSCoroutine.CoroutineID _guideCoroutine;

        private GameProxy _gameProxy;

        /// <summary>
        /// Newly obtained sprite ids from the game proxy, trimmed in place to the last eight; its
        /// Count later decides which voice lines StartSprite plays and whether StartGameProgress
        /// sends the defence notices.
        /// </summary>
        private List<string> _newSprtie;

        /// <summary>
        /// Name voice clip for a single new sprite, filled by LoadNewSpriteName; while it is null,
        /// the single vjld02021 line is played instead of the two-part announcement.
        /// </summary>
        private AudioClip _newSpriteName;

        /// <summary>
        /// Building to highlight after the sprites appear; InitSprite sets it when
        /// CheckIsGuideUnLockBuilding does not return -1.
        /// </summary>
        private HlBuildingType _guideUnLockBuilding;

        /// <summary>
        /// While true, new widgets are made non-interactive, the completion callback does not start
        /// StartSprite, and ShowGuideMask runs instead; PreInitSprite forces it to false and
        /// InitSprite recomputes it.
        /// </summary>
        private bool _isNeedGuideOtherBuilding = true;

        /// <summary>
        /// 是否预加载了精灵
        /// </summary>
        private bool _hasPreInit;

        /// <summary>
        /// 是否需要忽略配音
        /// </summary>
        private bool _isNeedIgnoreSound;

        /// <summary>
        /// 预加载的时候后端发消息 需要把表现当前可点击状态存下来
        /// </summary>
        private bool _isCanInteractive;

        public HlLandSpriteBlock() : base(NAME)
        {
        }

        /// <summary>
        /// No proxies or command types are registered; the proxies used here are fetched from
        /// AppCore.Facade when needed.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// Each notice in this list maps to one case in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            var notices = new List<string>
            {
                "homelandmainlandcmds_init_sprite",
                "homelandmainlandcmds_init_guide_sprite",
                "homelandmainlandcmds_set_sprite_is_can_click",
                "homelandmainlandcmds_show_scene_sprite",
                "homelandmainlandcmds_hide_scene_sprite",
                "homelandmainlandcmds_pre_init_sprite",
                "hllandbossattackcmds_play_sprite_happy_after_stack"
            };

            return notices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandmainlandcmds_init_sprite":

                    InitSprite();
                    break;
                case "homelandmainlandcmds_init_guide_sprite":

                    InitGuideSprite();
                    break;
                case "homelandmainlandcmds_set_sprite_is_can_click":

                    // args[0] must be a boxed bool; the value is also stored for widgets created
                    // later.
                    SetSpriteIsCanInteractive((bool) args[0]);
                    break;
                case "homelandmainlandcmds_pre_init_sprite":
                    // Set before PreInitSprite starts and never cleared here, so a later
                    // init_sprite notice skips straight to StartGameProgress and
                    // GenerateSpriteEndCallback no longer triggers StartSprite.
                    _hasPreInit = true;
                    PreInitSprite();
                    break;
                case "homelandmainlandcmds_show_scene_sprite":

                    ShowSprite();
                    break;
                case "homelandmainlandcmds_hide_scene_sprite":

                    HideSprite();
                    break;
                case "hllandbossattackcmds_play_sprite_happy_after_stack":
                    PlayHappyAfterAttack();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // The as-cast gives null unless ViewComponent is a HomelandMainLandSceneView, and
            // every later member access through _view would then throw.
            _view = ViewComponent as HomelandMainLandSceneView;
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // Read once at registration: while the boss defence guide is not done, StartSprite
            // skips the greeting and announcement voices.
            _isNeedIgnoreSound = !_gameProxy.HLHasBossDefenceGuide();
        }

        /// <summary>
        /// 预加载精灵
        /// </summary>
        private async void PreInitSprite()
        {
            XPI.Log.Info("开始预 初始化精灵数据");
            var oldSprtie = _gameProxy.HlGetMainlandSprite();
            // Pre-init never runs a building guide, so widgets take _isCanInteractive and nothing
            // waits for a guide mask.
            _isNeedGuideOtherBuilding = false;
            _newSprtie = _gameProxy.HlGetNewGetSprite();
            var missionBuilding = _view.homelandProxy.GetTempBuildingMission();
            // Mission sprite ids are reassigned only when the proxy reports 0 for
            // GetTempIsFormInteractiveScene and at least one mission exists.
            var isNeedOutOfOrder = _view.homelandProxy.GetTempIsFormInteractiveScene() != 0 ? false : true;
            if (missionBuilding.Count == 0)
            {
                isNeedOutOfOrder = false;
            }

            int spriteIndex = 0;
            if (_newSprtie.Count == 0)
            {
                XPI.Log.Info("没有新精灵解锁");

                // The array is sized before any widget exists; with no sprites the method returns,
                // so no completion callback ever runs.
                _view.sceneSpriteWidgets = new HlLandSpriteWidget[oldSprtie.Count];
                if (oldSprtie.Count == 0)
                {
                    return;
                }

                if (isNeedOutOfOrder)
                {
                    // After OutOfOrder, sprite i goes into mission i while both lists have an
                    // entry; 5 sprites and 3 missions fill missions 0 to 2 and leave 2 sprites
                    // without a mission.
                    ChineseCharacterUtility.OutOfOrder(oldSprtie);

                    for (int i = 0; i < oldSprtie.Count; i++)
                    {
                        if (i >= missionBuilding.Count)
                        {
                            break;
                        }

                        missionBuilding[i].spriteId = oldSprtie[i];
                    }

                    // Writes the reassigned spriteId values back through the homeland proxy.
                    _view.homelandProxy.RefreshBuildingMissionDstas(missionBuilding);
                }
            }
            else
            {
                XPI.Log.Info("有新精灵解锁");
                // 最大展示8个精灵 如果是新解锁的超过8个 前面的直接不展示 直接增长进去
                if (_newSprtie.Count > 8)
                {
                    // Keeps only the last eight new ids by removing from the front; 11 new ids
                    // lose the first 3.
                    int outOfIndex = _newSprtie.Count - 8;
                    for (int i = 0; i < outOfIndex; i++)
                    {
                        _newSprtie.RemoveAt(0);
                    }
                }

                // Must finish before the merge so _newSpriteName is ready; a cancellation is
                // swallowed and the Destroyed check ends the method.
                await LoadNewSpriteName().SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                // 覆盖到总的精灵集合数据中
                var addNewSpriteCount = _newSprtie.Count;
                XPI.Log.Info("展示新精灵数量：" + addNewSpriteCount);

                // 有自动清除掉最开始的几个重合精灵
                int needRemoveSpriteCount = oldSprtie.Count - (8 - addNewSpriteCount);
                // Drops old ids from the front so that old plus new fits in eight: 6 old and 3 new
                // give 6 - (8 - 3) = 1 removed, leaving 5 + 3; with 8 new ids, every old id is
                // removed.
                if (needRemoveSpriteCount > 0)
                {
                    XPI.Log.Info("场景原数据中多出精灵数量：" + needRemoveSpriteCount);

                    for (int i = 0; i < needRemoveSpriteCount; i++)
                    {
                        oldSprtie.RemoveAt(0);
                    }
                }

                // In pre-init the new ids join the old list, and the single GenerateSpriteInGround
                // call below creates every sprite, new or old, in place.
                oldSprtie.AddRange(_newSprtie);
                _view.sceneSpriteWidgets = new HlLandSpriteWidget[oldSprtie.Count];

                _gameProxy.HlSetMainlandSprite(oldSprtie);

                if (isNeedOutOfOrder)
                {
                    ChineseCharacterUtility.OutOfOrder(oldSprtie);

                    for (int i = 0; i < oldSprtie.Count; i++)
                    {
                        if (i >= missionBuilding.Count)
                        {
                            break;
                        }

                        missionBuilding[i].spriteId = oldSprtie[i];
                    }

                    _view.homelandProxy.RefreshBuildingMissionDstas(missionBuilding);
                }
            }

            // Fills slots from 0; because _hasPreInit is set, the completion callback only counts
            // and the later init_sprite notice continues the flow.
            await GenerateSpriteInGround(oldSprtie, spriteIndex, missionBuilding).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            XPI.Log.Info("====预加载 初始化结束=======", Color.red);
        }

        /// <summary>
        /// 展示场景精灵
        /// </summary>
        private async void InitSprite()
        {
            // Pre-init already placed the widgets, so only the interaction and UI step remains.
            if (_hasPreInit)
            {
                XPI.Log.Info("已经预加载结束 直接开始StartGameProgress");
                StartGameProgress();
                return;
            }

            // -1 means no building needs the unlock guide; any other value is cast to
            // HlBuildingType.
            var needGuideBuilding = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME)
                .CheckIsGuideUnLockBuilding(_view);

            _isNeedGuideOtherBuilding = true;
            if (needGuideBuilding == -1)
            {
                _isNeedGuideOtherBuilding = false;
            }
            else
            {
                _guideUnLockBuilding = (HlBuildingType) needGuideBuilding;
            }

            XPI.Log.Info("开始初始化精灵数据");
            List<string> oldSprList = _gameProxy.HlGetMainlandSprite();
            _newSprtie = _gameProxy.HlGetNewGetSprite();

            List<BuildingMissionData> missionBuilding = _view.homelandProxy.GetTempBuildingMission();
            bool isNeedOutOfOrder = _view.homelandProxy.GetTempIsFormInteractiveScene() != 0 ? false : true;
            if (missionBuilding.Count == 0)
            {
                isNeedOutOfOrder = false;
            }

            int spriteIndex = 0;
            if (_newSprtie.Count == 0)
            {
                XPI.Log.Info($"没有新精灵解锁  _isNeedGuideOtherBuilding：{_isNeedGuideOtherBuilding}" +
                             $" _view.gameProxy.HLHasBossDefenceGuide():{_view.gameProxy.HLHasBossDefenceGuide()}" +
                             $" _view.dayNightProxy.IsShowNight:{_view.dayNightProxy.IsShowNight} " +
                             $"_view.mainLandProxy.bossAttackType:{_view.mainLandProxy.bossAttackType}");

                // Without new sprites, the night check and defence notices are sent here, before
                // any widget exists; with new sprites, StartGameProgress sends them instead.
                if (!_isNeedGuideOtherBuilding)
                {
                    _view.dayNightProxy.ShowOtherFalseCheckIsNight();
                    AppCore.Facade.SendNotification("hllandbossattackcmds_start_defence");
                    // The defence guide notice goes out only by day, only while that guide is not
                    // done, and only when the attack type is 主动防御.
                    if (!_view.dayNightProxy.IsShowNight && !_view.gameProxy.HLHasBossDefenceGuide() &&
                        _view.mainLandProxy.bossAttackType == BossAttackType.主动防御)
                    {
                        AppCore.Facade.SendNotification("hllandbossattackcmds_start_defence_guide");
                    }
                }

                _view.sceneSpriteWidgets = new HlLandSpriteWidget[oldSprList.Count];
                // With no widgets, GenerateSpriteEndCallback would never fire, so StartSprite is
                // called directly.
                if (oldSprList.Count == 0)
                {
                    StartSprite();
                }
                else
                {
                    if (isNeedOutOfOrder)
                    {
                        ChineseCharacterUtility.OutOfOrder(oldSprList);
                        for (int i = 0; i < oldSprList.Count; i++)
                        {
                            if (i >= missionBuilding.Count)
                            {
                                break;
                            }

                            missionBuilding[i].spriteId = oldSprList[i];
                        }

                        _view.homelandProxy.RefreshBuildingMissionDstas(missionBuilding);
                    }


                    // Each widget reports through GenerateSpriteEndCallback; once the count
                    // reaches the array length and no guide is pending, StartSprite runs.
                    await GenerateSpriteInGround(oldSprList, spriteIndex, missionBuilding);

                    if (Destroyed)
                    {
                        return;
                    }

                    // With a guide pending, the completion callback does not start StartSprite;
                    // the guide mask is shown instead once all widgets exist.
                    if (_isNeedGuideOtherBuilding)
                    {
                        await ShowGuideMask(_guideUnLockBuilding);
                        if (Destroyed)
                        {
                            return;
                        }
                    }
                }
            }
            else
            {
                XPI.Log.Info("有新精灵解锁");
                // 最大展示8个精灵 如果是新解锁的超过8个 前面的直接不展示 直接增长进去
                if (_newSprtie.Count > 8)
                {
                    int outOfIndex = _newSprtie.Count - 8;
                    for (int i = 0; i < outOfIndex; i++)
                    {
                        _newSprtie.RemoveAt(0);
                    }
                }

                // 覆盖到总的精灵集合数据中
                var addNewSpriteCount = _newSprtie.Count;
                // Loads the name clip only when exactly one new sprite remains after trimming.
                await LoadNewSpriteName().SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                XPI.Log.Info("展示新精灵数量：" + addNewSpriteCount);

                // 有自动清除掉最开始的几个重合精灵
                int needRemoveSpriteCount = oldSprList.Count - (8 - addNewSpriteCount);
                // Same trimming as in PreInitSprite: old ids are dropped from the front until old
                // plus new fits in eight.
                if (needRemoveSpriteCount > 0)
                {
                    XPI.Log.Info("场景原数据中多出精灵数量：" + needRemoveSpriteCount);

                    for (int i = 0; i < needRemoveSpriteCount; i++)
                    {
                        oldSprList.RemoveAt(0);
                    }
                }

                // Slots 0 up to the new count minus one hold the new sprites and the rest hold the
                // old ones, matching the two creation loops below.
                _view.sceneSpriteWidgets = new HlLandSpriteWidget[oldSprList.Count + _newSprtie.Count];

                // The stored list is a copy with old ids first; oldSprList keeps only the old ids,
                // which are reordered and generated in place later.
                List<string> allSpritePut = new List<string>(oldSprList);
                allSpritePut.AddRange(_newSprtie);

                _gameProxy.HlSetMainlandSprite(allSpritePut);
                var sprEffectPrefab =
                    await AppCore.Res.LoadAsync<GameObject>(
                        "homelandmainland.seg/prefab/effectholder/通用场景光球拖尾01_holder.prefab", Token);
                // Both effect prefabs load with the block's Token; if either fails or the block is
                // destroyed, the method stops before any new widget is made.
                if (!sprEffectPrefab.IsLoaded || Destroyed)
                {
                    return;
                }

                var sprEffectChangePrefab =
                    await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/通用变身效果01_场景层_holder.prefab", Token);

                if (!sprEffectChangePrefab.IsLoaded || Destroyed)
                {
                    return;
                }

                // Only the old ids are reordered and matched to missions here; a new id gets a
                // mission bubble only if a mission already names it.
                if (isNeedOutOfOrder)
                {
                    ChineseCharacterUtility.OutOfOrder(oldSprList);

                    for (int i = 0; i < oldSprList.Count; i++)
                    {
                        if (i >= missionBuilding.Count)
                        {
                            break;
                        }

                        missionBuilding[i].spriteId = oldSprList[i];
                    }

                    _view.homelandProxy.RefreshBuildingMissionDstas(missionBuilding);
                }

                // newBaby tracks how long the announcement voice still runs; it is set only when a
                // guide is pending and is waited out before the guide mask.
                float newBaby = 0;

                if (_isNeedGuideOtherBuilding)
                {
                    // With one new sprite and a loaded name clip, vjld02017 plays and the clip
                    // follows when it ends, so 2.0 s plus a 1.3 s clip gives 3.3 s; otherwise only
                    // vjld02021 plays.
                    if (_newSprtie.Count == 1 && _newSpriteName != null)
                    {
                        float tempTme = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02017.ogg").Length;
                        newBaby = tempTme;
                        newBaby += _newSpriteName.length;
                        SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                        {
                            Audio.Voice.Play(_newSpriteName.name, _newSpriteName);
                        }, tempTme);
                    }
                    else
                    {
                        newBaby = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02021.ogg").Length;
                    }
                }

                for (int i = 0; i < _newSprtie.Count; i++)
                {
                    // The arrival sound plays once, with the first new sprite.
                    if (i == 0)
                    {
                        Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03004.ogg", false);
                    }

                    XPI.Log.Info("开始飞精灵：" + _newSprtie[i]);
                    // Slot spriteIndex also selects child spriteIndex of SpriteFllPoint as the
                    // target position, so that object needs a child for every slot used.
                    _view.sceneSpriteWidgets[spriteIndex] = AddWidget<HlLandSpriteWidget>(UnityEngine.Object
                        .Instantiate(_view.SpritePrefab, _view.Sprite.transform).transform);

                    // Every mission whose spriteId matches gets a bubble on this widget through
                    // SetMissionBuilding.
                    for (int j = 0; j < missionBuilding.Count; j++)
                    {
                        if (missionBuilding[j].spriteId == _newSprtie[i])
                        {
                            SetMissionBuilding(spriteIndex, _newSprtie[i], missionBuilding[j].buildingType);
                        }
                    }

                    _view.sceneSpriteWidgets[spriteIndex]
                        .SetEffect(
                            UnityEngine.Object.Instantiate(sprEffectPrefab.Result,
                                _view.sceneSpriteWidgets[spriteIndex].transform),
                            UnityEngine.Object.Instantiate(sprEffectChangePrefab.Result,
                                _view.sceneSpriteWidgets[spriteIndex].transform));
                    // Passes true where GenerateSpriteInGround passes false, and hands over
                    // GenerateSpriteEndCallback so this widget counts toward the completion total.
                    await _view.sceneSpriteWidgets[spriteIndex]
                        .InitSprite(_newSprtie[i], _view.SpriteFllPoint.transform.GetChild(spriteIndex).position,
                            true, GenerateSpriteEndCallback).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }

                    // During a building guide, new widgets stay non-interactive; otherwise they
                    // take the last value sent by set_sprite_is_can_click.
                    if (_isNeedGuideOtherBuilding)
                    {
                        _view.sceneSpriteWidgets[spriteIndex].SetSpriteIsCanInteractive(false);
                    }
                    else
                    {
                        _view.sceneSpriteWidgets[spriteIndex].SetSpriteIsCanInteractive(_isCanInteractive);
                    }

                    // Staggers new sprites by 0.1 s; newBaby drops by the same amount so the later
                    // wait covers only the voice time left, e.g. 3.3 s with 2 sprites leaves 3.1
                    // s.
                    await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();

                    if (Destroyed)
                    {
                        return;
                    }

                    spriteIndex = spriteIndex + 1;
                    newBaby = newBaby - 0.1f;
                }

                if (oldSprList.Count > 0)
                {
                    // OutOfOrder runs on the old ids again after missions were assigned, so
                    // placement order can differ from mission order; bubbles still match by id.
                    ChineseCharacterUtility.OutOfOrder(oldSprList);
                }

                // Old sprites fill the slots after the new ones, starting at spriteIndex, which
                // now equals the new count.
                await GenerateSpriteInGround(oldSprList, spriteIndex, missionBuilding).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                // A value of zero or less means the stagger already covered the voice, so there is
                // no extra wait.
                if (newBaby > 0)
                {
                    await UniTask.DelaySeconds(newBaby).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                }

                // Without a guide, GenerateSpriteEndCallback starts StartSprite once the last
                // widget is counted; with a guide, the mask follows the voice.
                if (_isNeedGuideOtherBuilding)
                {
                    await ShowGuideMask(_guideUnLockBuilding).SuppressCancellationThrow();
                    if (Destroyed)
                    {
                        return;
                    }
                }
            }

            XPI.Log.Info("====展示初始化结束=======", Color.red);
        }

        /// <summary>
        /// 在场景原地生成精灵
        /// </summary>
        private async UniTask GenerateSpriteInGround(List<string> mapSprite, int spriteIndex,
            List<BuildingMissionData> missionBuilding)
        {
            // Creates one widget per id from spriteIndex onward; the caller must have sized
            // sceneSpriteWidgets to hold spriteIndex + mapSprite.Count entries.
            for (int i = 0; i < mapSprite.Count; i++)
            {
                XPI.Log.Info("开始原地生精灵：" + mapSprite[i]);
                _view.sceneSpriteWidgets[spriteIndex] = AddWidget<HlLandSpriteWidget>(UnityEngine.Object
                    .Instantiate(_view.SpritePrefab, _view.Sprite.transform).transform);

                for (int j = 0; j < missionBuilding.Count; j++)
                {
                    if (missionBuilding[j].spriteId == mapSprite[i])
                    {
                        SetMissionBuilding(spriteIndex, mapSprite[i], missionBuilding[j].buildingType);
                    }
                }

                // Each widget's init is awaited before the next is created, so the widgets appear
                // one after another.
                await _view.sceneSpriteWidgets[spriteIndex]
                    .InitSprite(mapSprite[i], _view.SpriteFllPoint.transform.GetChild(spriteIndex).position,
                        false, GenerateSpriteEndCallback).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }

                // Same interaction rule as the new-sprite loop in InitSprite.
                if (_isNeedGuideOtherBuilding)
                {
                    _view.sceneSpriteWidgets[spriteIndex].SetSpriteIsCanInteractive(false);
                }
                else
                {
                    _view.sceneSpriteWidgets[spriteIndex].SetSpriteIsCanInteractive(_isCanInteractive);
                }

                // spriteIndex is a by-value parameter, so the caller's own index does not advance.
                spriteIndex++;
            }
        }

        /// <summary>
        /// 第一次进入场景的引导精灵
        /// </summary>
        private async void InitGuideSprite()
        {
            // Defaults to 精灵之家; IsDefaultChallengeTower switches to 挑战塔 with its own sprite spot,
            // camera spot and mask offset, and both cases use mask size 1200.
            HlBuildingType guideType = HlBuildingType.精灵之家;
            Vector3 spritePoint = new Vector3(-2.09f, 0f, -5.32f);
            Vector3 cameraPoint = new Vector3(-3.78f, 2.93f, -7.892f);
            Vector3 maskOffset = new Vector3(-0.1f, 2.7f, 0f);
            float maskSize = 1200f;
            if (_view.homelandCommonProxy.IsDefaultChallengeTower)
            {
                guideType = HlBuildingType.挑战塔;
                spritePoint = new Vector3(1.17f, 0.39f, -0.34f);
                cameraPoint = new Vector3(-0.06f, 6.63f, -7.892f);
                maskOffset = new Vector3(0.3f, 2.7f, 0f);
                maskSize = 1200f;
            }

            // The guide shows exactly one widget, stored both in slot 0 and in _guideSprite, so
            // the show, hide and interaction loops reach it.
            _view.sceneSpriteWidgets = new HlLandSpriteWidget[1];
            _view.sceneSpriteWidgets[0] = _guideSprite = AddWidget<HlLandSpriteWidget>(UnityEngine.Object
                .Instantiate(_view.SpritePrefab, _view.Sprite.transform).transform);

            List<string> gotSprite = _gameProxy.HlGetGotSprite();
            // The guide sprite is the last obtained id; HlGetGotSprite must return at least one id
            // or this index fails.
            string guideSpriteId = gotSprite[gotSprite.Count - 1];

            await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            var sprEffectPrefab =
                await AppCore.Res.LoadAsync<GameObject>(
                    "homelandmainland.seg/prefab/effectholder/通用场景光球拖尾01_holder.prefab", Token);
            if (!sprEffectPrefab.IsLoaded || Destroyed)
            {
                return;
            }

            var sprEffectChangePrefab =
                await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/通用变身效果01_场景层_holder.prefab", Token);
            if (!sprEffectChangePrefab.IsLoaded || Destroyed)
            {
                return;
            }

            _guideSprite.SetEffect(
                UnityEngine.Object.Instantiate(sprEffectPrefab.Result, _guideSprite.transform),
                UnityEngine.Object.Instantiate(sprEffectChangePrefab.Result, _guideSprite.transform));
            await _guideSprite.InitGuideSprite(guideSpriteId, spritePoint);
            if (Destroyed)
            {
                return;
            }

            // The camera move and the building's guide state start only after the guide sprite is
            // initialised; clicking the building then calls GuideBuildingClickCallback.
            _view.cameraWidget.MoveToGuideState(cameraPoint, null);
            _view.buildingWidgetsDic[guideType].SetGuideState(GuideBuildingClickCallback);
            float voiceTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02018.ogg").Length;
            // The flower cost appears 6.1 s in, whatever the intro voice length.
            _guideTime = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _view.buildingWidgetsDic[guideType].ShowFlowerCost(1.2f);
            }, 6.1f);
            // Plays the greeting animations alongside the intro voice.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayGuideSpriteAnima());

            // Waits for the intro voice, then shows the click mask only if the building is still
            // unclicked and the flowers cover its cost.
            await UniTask.DelaySeconds(voiceTime).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (!_isClickBuilding &&
                _gameProxy.HlCheckFlowerIsEnough(_view.buildingWidgetsDic[guideType].GetCost()))
            {
                // Converts the building position plus maskOffset to screen space with the main
                // camera, then into UI camera world space, which is the space the guide notices
                // receive.
                Vector3 maskPoint =
                    _view.Main_Camera_Camera.WorldToScreenPoint(_view.buildingWidgetsDic[guideType].transform.position +
                                                                maskOffset);
                maskPoint = AppCore.UI.UICamera.ScreenToWorldPoint(maskPoint);
                AppCore.Facade.SendNotification("appcmd_show_click_guide", maskPoint);
                AppCore.Facade.SendNotification("appcmd_show_mask_guide", maskPoint, maskSize);
                // From here the reminder voice repeats until GuideBuildingClickCallback removes
                // this coroutine.
                _guideCoroutine =
                    SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopShowGuide(guideSpriteId));
            }
            else
            {
                XPI.Log.Info("小红花不足,不显示遮罩了");
            }
        }

        /// <summary>
        /// Chains the guide sprite's animations, waiting on the durations returned by PlaySayHi and
        /// PlayDisappointed, and then leaves it idle.
        /// </summary>
        private IEnumerator PlayGuideSpriteAnima()
        {
            yield return Coro.Wait(0.15f);
            yield return Coro.Wait(_guideSprite.PlaySayHi(true));
            yield return Coro.Wait(_guideSprite.PlayDisappointed(false));
            _guideSprite.PlayIdle();
        }

        /// <summary>
        /// Finishes the first-entry guide: marks it done, clears the new flags on all sprites, and
        /// stores at most the last eight obtained ids as the mainland list.
        /// </summary>
        private void GuideBuildingClickCallback(HlBuildingType buildingType)
        {
            _gameProxy.HlCompleteFirstEnterMapSceneGuide();
            _gameProxy.HlSetAllSpriteUnNew();

            List<string> gotSpriteC = _gameProxy.HlGetGotSprite();

            // 最大展示8个精灵 如果是新解锁的超过8个 前面的直接不展示 直接增长进去
            if (gotSpriteC.Count > 8)
            {
                int outOfIndex = gotSpriteC.Count - 8;
                for (int i = 0; i < outOfIndex; i++)
                {
                    gotSpriteC.RemoveAt(0);
                }

                // If trimming dropped the guide sprite, it replaces the oldest kept id so it stays
                // on the map; with 10 ids, the last 8 are kept and the first of those may be
                // swapped out.
                if (!gotSpriteC.Exists(x => x == _guideSprite.SpriteId))
                {
                    gotSpriteC[0] = _guideSprite.SpriteId;
                }
            }

            _gameProxy.HlSetMainlandSprite(gotSpriteC);
            _gameProxy.HlAddUnlockBuilding(buildingType);
            _view.homelandCommonProxy.UpdateEnterTime();

            _view.buildingWidgetsDic[buildingType].SetIsCanClick(false);
            // Setting this before removing the coroutine also ends the LoopShowGuide loop, and it
            // blocks the mask in InitGuideSprite if the click came during the intro voice.
            _isClickBuilding = true;
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            SGlobal.CurrentScene.Coroutine.Remove(_guideCoroutine);
        }

        /// <summary>
        /// Picks vjld02016 for sprite id BO02 and vjld02043 otherwise, waits 2 s, then repeats the
        /// line every 5 s until _isClickBuilding is set or the coroutine is removed.
        /// </summary>
        private IEnumerator LoopShowGuide(string gotSprite)
        {
            string voiceKey = "homelandmainland.seg/audio/voice/vjld02043.ogg";
            if (gotSprite == "BO02")
            {
                voiceKey = "homelandmainland.seg/audio/voice/vjld02016.ogg";
            }

            yield return Coro.Wait(2f);
            while (!_isClickBuilding)
            {
                Audio.Voice.Play(voiceKey);
                yield return Coro.Wait(5);
            }
        }

        /// <summary>
        /// Runs after the sprites are placed when a building still needs unlocking: it opens the
        /// guide window, shows costs, masks the building and starts the voice reminder.
        /// </summary>
        private async UniTask ShowGuideMask(HlBuildingType guideType)
        {
            await AppCore.UI.ShowAsync(UIs.WndGuide).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            // Shows flower costs on every building type from 餐厅 up to value 7 that exists in
            // buildingWidgetsDic; missing types are skipped.
            for (int i = (int) HlBuildingType.餐厅; i <= 7; i++)
            {
                if (_view.buildingWidgetsDic.ContainsKey((HlBuildingType) i))
                {
                    _view.buildingWidgetsDic[(HlBuildingType) i].ShowFlowerCost(1.55f);
                }
            }

            if (Destroyed)
            {
                return;
            }

            Vector3 worldForward;

            // The vertical offset of 2 is shared; only the horizontal shift depends on the
            // building.
            switch (guideType)
            {
                case HlBuildingType.精灵之家:
                {
                    worldForward = new Vector3(0f, 2, 0f);
                }
                    break;
                case HlBuildingType.公园:
                {
                    worldForward = new Vector3(0.3f, 2, 0f);
                }
                    break;
                default:
                {
                    worldForward = new Vector3(0.1f, 2, 0f);
                }
                    break;
            }

            // Clicking the highlighted building now runs ClickGuideBuildingCallBack.
            _view.buildingWidgetsDic[guideType].SetGuideState(ClickGuideBuildingCallBack);
            Vector3 maskPoint =
                _view.Main_Camera_Camera.WorldToScreenPoint(_view.buildingWidgetsDic[guideType].transform.position +
                                                            worldForward);
            maskPoint = AppCore.UI.UICamera.ScreenToWorldPoint(maskPoint);
            // The UI-space point is flattened to z = 0 before both guide notices are sent.
            maskPoint.z = 0f;

            // Starts the repeating vjld02022 reminder and stores it in the shared _guideCoroutine.
            _guideCoroutine =
                SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopVoiceGuide());

            AppCore.Facade.SendNotification("appcmd_show_click_guide", maskPoint);
            AppCore.Facade.SendNotification("appcmd_show_mask_guide", maskPoint, 650f);
        }

        /// <summary>
        /// Unlike GuideBuildingClickCallback, this keeps the last eight obtained ids without
        /// forcing any sprite in and does not set _isClickBuilding; the reminder stops because its
        /// coroutine is removed.
        /// </summary>
        private void ClickGuideBuildingCallBack(HlBuildingType buildingType)
        {
            List<string> gotSpriteC = _gameProxy.HlGetGotSprite();

            // 最大展示8个精灵 如果是新解锁的超过8个 前面的直接不展示 直接增长进去
            if (gotSpriteC.Count > 8)
            {
                int outOfIndex = gotSpriteC.Count - 8;
                for (int i = 0; i < outOfIndex; i++)
                {
                    gotSpriteC.RemoveAt(0);
                }
            }

            _gameProxy.HlSetMainlandSprite(gotSpriteC);
            _gameProxy.HlAddUnlockBuilding(buildingType);

            // 屏蔽点击事件
            _view.buildingWidgetsDic[buildingType].SetIsCanClick(false);
            AppCore.Facade.SendNotification("appcmd_hide_guide");
            SGlobal.CurrentScene.Coroutine.Remove(_guideCoroutine);
        }

        /// <summary>
        /// Plays vjld02022 at once and then every 5 s.
        /// </summary>
        private IEnumerator LoopVoiceGuide()
        {
            Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02022.ogg");
            yield return Coro.Wait(5f);
            while (!_isClickBuilding)
            {
                Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02022.ogg");
                yield return Coro.Wait(5f);
            }
        }

        /// <summary>
        /// 设置入驻精灵的建筑
        /// </summary>
        private void SetMissionBuilding(int spriteIndex, string spriteId, HlBuildingType type)
        {
            _view.sceneSpriteWidgets[spriteIndex].GeneratePop(spriteId, type);
        }

        /// <summary>
        /// 设置剩余精灵是否可以互动
        /// </summary>
        /// <param name="isCan"></param>
        private void SetSpriteIsCanInteractive(bool isCan)
        {
            // Stored first so widgets still being created pick up the value, even before the array
            // exists.
            _isCanInteractive = isCan;

            if (_view.sceneSpriteWidgets == null)
            {
                return;
            }

            for (int i = 0; i < _view.sceneSpriteWidgets.Length; i++)
            {
                // Slots can still be empty while creation is being awaited, so null entries are
                // skipped.
                if (_view.sceneSpriteWidgets[i] != null)
                {
                    _view.sceneSpriteWidgets[i].SetSpriteIsCanInteractive(isCan);
                }
            }
        }

        private void PlayHappyAfterAttack()
        {
            for (int i = 0; i < _view.sceneSpriteWidgets.Length; i++)
            {
                _view.sceneSpriteWidgets[i].PlayHappyAfterAttack();
            }
        }

        /// <summary>
        /// Counts finished widgets; after pre-init it only counts, otherwise the call that brings
        /// the count up to the array length starts StartSprite when no building guide is pending.
        /// </summary>
        private void GenerateSpriteEndCallback()
        {
            _completeGenerateSpriteCount++;
            if (_hasPreInit)
            {
                return;
            }

            if (_completeGenerateSpriteCount == _view.sceneSpriteWidgets.Length && !_isNeedGuideOtherBuilding)
            {
                XPI.Log.Info("全部生成完毕 开始游戏流程");
                StartSprite();
            }
        }

        /// <summary>
        /// On a new day, all sprites say hi and one voice line plays; the method then waits the
        /// longer of the greeting and the voice before calling StartGameProgress.
        /// </summary>
        private async void StartSprite()
        {
            float sayHiTime = 0;
            float intervalTime = 0;
            // CheckIsAnotherDay also saves the current time, so only the first call on a given day
            // returns true.
            bool isAnotherDay = CheckIsAnotherDay();
            // Voices are skipped during the holiday show or while _isNeedIgnoreSound is set.
            bool isNeedIgnore = _view.mainLandProxy.isNeedShowHolidayPerform || _isNeedIgnoreSound;

            XPI.Log.Info($"是否忽略掉人声 是否处于节日展示：{_view.mainLandProxy.isNeedShowHolidayPerform} 是否处于引导屏蔽声音阶段：{_isNeedIgnoreSound}");
            if (isAnotherDay)
            {
                XPI.Log.Info("新的一天");
                // 每天第一次进的时候 触发精灵打招呼
                bool isKeepSayHiAndVoice = true;

                // 屏蔽掉节日情况下 主界面第一次进来的人声
                if (_newSprtie.Count>0 || isNeedIgnore)
                {
                    // New sprites or a voice block turn the greeting voice off on every widget;
                    // the new-sprite announcement may still play below.
                    isKeepSayHiAndVoice = false;
                    XPI.Log.Info($"不播放打招呼语音了  新解锁精灵：{_newSprtie.Count} ");
                }
                
                for (int i = 0; i < _view.sceneSpriteWidgets.Length; i++)
                {
                    if (i == 0)
                    {
                        // Only the first widget's greeting length is kept; the timeout then sets
                        // every widget idle after that time.
                        sayHiTime = _view.sceneSpriteWidgets[i].PlaySayHi(isKeepSayHiAndVoice);
                        SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                        {
                            for (int j = 0; j < _view.sceneSpriteWidgets.Length; j++)
                            {
                                _view.sceneSpriteWidgets[j].PlayIdle();
                            }
                        }, sayHiTime);
                        if (isKeepSayHiAndVoice)
                        {
                            // With int arguments, Range(0, 3) returns 0, 1 or 2, choosing one of
                            // three greeting lines.
                            int voiceTypeIndex = UnityEngine.Random.Range(0, 3);

                            switch (voiceTypeIndex)
                            {
                                case 0:
                                    intervalTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02013.ogg")
                                        .Length;
                                    break;
                                case 1:
                                    intervalTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02014.ogg")
                                        .Length;
                                    break;
                                default:
                                    intervalTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02015.ogg")
                                        .Length;
                                    break;
                            }
                        }
                        else if(!isNeedIgnore)
                        {
                            // Reached only when new sprites muted the greeting and there is no
                            // voice block; a null name clip falls back to vjld02021.
                            if (_newSpriteName == null)
                            {
                                intervalTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02021.ogg")
                                    .Length;
                            }
                            else
                            {
                                var tempTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02017.ogg")
                                    .Length;
                                intervalTime = tempTime;
                                intervalTime += _newSpriteName.length;
                                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                                {
                                    Audio.Voice.Play(_newSpriteName.name, _newSpriteName);
                                }, tempTime);
                            }
                        }
                    }
                    else
                    {
                        _view.sceneSpriteWidgets[i].PlaySayHi(isKeepSayHiAndVoice);
                    }
                }
            }
            else
            {
                XPI.Log.Info("旧的一天");
                // On a repeat visit nothing greets; only new sprites trigger the announcement,
                // which is again skipped under a voice block.
                if (_newSprtie.Count != 0)
                {
                    if (!isNeedIgnore)
                    {
                        if (_newSpriteName == null)
                        {
                            intervalTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02021.ogg").Length;
                        }
                        else
                        {
                            var tempTime = Audio.Voice.Play("homelandmainland.seg/audio/voice/vjld02017.ogg").Length;
                            intervalTime = tempTime;
                            intervalTime += _newSpriteName.length;
                            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                            {
                                Audio.Voice.Play(_newSpriteName.name, _newSpriteName);
                            }, tempTime);
                        }
                    }
                }
            }

            // The total wait is the larger of sayHiTime and intervalTime: a 2 s greeting and a 3.5
            // s voice wait 2 s, then 1.5 s more.
            await UniTask.DelaySeconds(sayHiTime).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }

            if (intervalTime > sayHiTime)
            {
                await UniTask.DelaySeconds(intervalTime - sayHiTime).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
            }

            // A new day adds 0.5 s before the hand-over.
            if (isAnotherDay)
            {
                await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow();
                if (Destroyed)
                {
                    return;
                }
            }

            StartGameProgress();
        }

        /// <summary>
        /// Hands over to the scene flows: defence notices when needed, then the holiday and
        /// building notices, widget bubbles and interaction, and finally the main UI unless the
        /// defence guide or a boss attack performance holds it back.
        /// </summary>
        private void StartGameProgress()
        {
            XPI.Log.Info($"StartGameProgress _newSprtie.Count:{_newSprtie.Count} " +
                         $"_isNeedGuideOtherBuilding:{_isNeedGuideOtherBuilding} " +
                         $"_view.dayNightProxy.IsShowNight:{_view.dayNightProxy.IsShowNight}" +
                         $"_view.dayNightProxy.IsShowNight:{_view.dayNightProxy.IsShowNight}" +
                         $" _view.mainLandProxy.bossAttackType:{_view.mainLandProxy.bossAttackType}");

            // Covers the new-sprite case; when InitSprite runs with no new sprites, it sends these
            // notices earlier.
            if (_newSprtie.Count > 0 && !_isNeedGuideOtherBuilding)
            {
                _view.dayNightProxy.ShowOtherFalseCheckIsNight();
                AppCore.Facade.SendNotification("hllandbossattackcmds_start_defence");
                if (!_view.dayNightProxy.IsShowNight && !_view.gameProxy.HLHasBossDefenceGuide() &&
                    _view.mainLandProxy.bossAttackType == BossAttackType.主动防御)
                {
                    AppCore.Facade.SendNotification("hllandbossattackcmds_start_defence_guide");
                }
            }

            // 检查节日状态
            AppCore.Facade.SendNotification("homelandmainlandcmds_start_holiday_interactive");
            XPI.Log.Info("开启节日交互");

            HomelandProxy proxy = AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME);
            // Resets the proxy's NotEnoughBackToLand flag if it is set.
            if (proxy.GetNotEnoughBackToLand())
            {
                XPI.Log.Info("app启动期间 暂存是否因小红花不够返回主场景\n");
                proxy.SetNotEnoughBackToLand(false);
            }

            XPI.Log.Info("开始建筑交互");
            AppCore.Facade.SendNotification("homelandmainlandcmds_start_building");
            for (int i = 0; i < _view.sceneSpriteWidgets.Length; i++)
            {
                _view.sceneSpriteWidgets[i].ShowPop();

                // Widgets keep their current interaction state while the defence guide is pending
                // under 主动防御, or during boss进攻; otherwise they become interactive unless a
                // building guide is pending.
                if ((!_view.gameProxy.HLHasBossDefenceGuide() && _view.mainLandProxy.bossAttackType ==
                        BossAttackType.主动防御) || _view.mainLandProxy.bossAttackType == BossAttackType.boss进攻)
                {
                    XPI.Log.Info(
                        $"{_view.sceneSpriteWidgets[i].SpriteId}处于特殊状态中  HLHasBossDefenceGuide:{_view.gameProxy.HLHasBossDefenceGuide()}  bossAttackType:{_view.mainLandProxy.bossAttackType}");
                }
                else
                {
                    XPI.Log.Info(
                        $"{_view.sceneSpriteWidgets[i].SpriteId}正常状态 判断是否处于引导建筑：{_isNeedGuideOtherBuilding}");
                    if (_isNeedGuideOtherBuilding)
                    {
                        _view.sceneSpriteWidgets[i].SetSpriteIsCanInteractive(false);
                    }
                    else
                    {
                        _view.sceneSpriteWidgets[i].SetSpriteIsCanInteractive(true);
                    }
                }
            }

            // Returns before the main UI moves in while the defence guide is waiting to start.
            if (!_view.gameProxy.HLHasBossDefenceGuide() && _view.mainLandProxy.bossAttackType ==
                BossAttackType.主动防御 && !_isNeedGuideOtherBuilding)
            {
                XPI.Log.Info("处于主动防御引导状态 先不出现ui");
                return;
            }

            // The buttons and flower title are brought in only when no boss attack performance is
            // playing.
            if (!_view.mainLandProxy.isInBossAttackPerform)
            {
                _view.mainLandProxy.UpdateHasMoveInAllUi(true);
                AppCore.Facade.SendNotification("homelandcmds_is_set_duration_move_in", true);
                AppCore.Facade.SendNotification("homelandmainlandcmds_show_button_container");
                AppCore.Facade.SendNotification("homelandcmds_show_flower_title");
            }
        }

        /// <summary>
        /// Compares the stored enterTime with today; on a new day it writes and saves the current
        /// time before returning true.
        /// </summary>
        private bool CheckIsAnotherDay()
        {
            if (ChineseCharacterUtility.IsToday(_view.homelandProxy.HomelandLocalData.enterTime))
            {
                return false;
            }
            else
            {
                _view.homelandProxy.HomelandLocalData.enterTime = ChineseCharacterUtility.GetCurrentDateTimeInt();
                _view.homelandProxy.Save();
                return true;
            }
        }

        /// <summary>
        /// Forwards the show notice to each slot of sceneSpriteWidgets.
        /// </summary>
        private void ShowSprite()
        {
            for (int i = 0; i < _view.sceneSpriteWidgets.Length; i++)
            {
                _view.sceneSpriteWidgets[i].ShowSprite();
            }
        }

        /// <summary>
        /// Forwards the hide notice to each slot of sceneSpriteWidgets.
        /// </summary>
        private void HideSprite()
        {
            for (int i = 0; i < _view.sceneSpriteWidgets.Length; i++)
            {
                _view.sceneSpriteWidgets[i].HideSprite();
            }
        }

        /// <summary>
        /// 加载新增精灵的名字语音
        /// </summary>
        /// <returns></returns>
        private async UniTask LoadNewSpriteName()
        {
            // Only a single new sprite gets its name clip; with several, _newSpriteName is left as
            // it was.
            if (_newSprtie.Count == 1)
            {
                var temp = await AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME)
                    .GetSpriteNameVoiceAudioClip(_newSprtie[0]).SuppressCancellationThrow();
                // SuppressCancellationThrow yields an (IsCanceled, Result) pair; Item2 is the
                // clip, which is the default null when the load was cancelled.
                _newSpriteName = temp.Item2;
                if (Destroyed)
                {
                    return;
                }
            }
        }

        protected override void OnRemoved()
        {
        }
    }
}
