/*
 * Runs the sprite side of the challenge tower. It reacts to named notices by placing sprites into
 * the view's array of area widgets, returning them to a separately loaded option bar, and playing
 * hit, happy and revive effects on them. Placement raises _currentPutCount until every area holds
 * a sprite; then FinishSpawnSprite closes interaction, hides the bar, starts the question phase
 * and stores each area's sprite id in the tower proxy. A resumed game refills areas by index
 * instead. A boss hit strikes the first living sprite, and a revive sends one flower per area and
 * counts their arrivals before the game continues.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using Babybus.Evo.DrawMask;
using Babybus.CodingTools;
using UnityEngine;
using XPI;
using static XPI.Res;
using PureMVC.Interfaces;
using App.Main;

namespace Hotfix.ChineseCharacter.Homeland 
{
    public class HlTowerSpriteBlock : BlockMediator
    {
        public const string NAME = "HlTowerSpriteBlock";
        private HomelandChallengeTowerSceneView _view; // 主场景 
        /// <summary>
        /// Areas filled so far. GenerateSprite ends the setup phase when this reaches the area
        /// count, and removing a single sprite lowers it again.
        /// </summary>
        private int _currentPutCount; // 当前放置精灵数量
        private HlSpriteOptionBarWidget _spriteOptionBarWidget; // 精灵栏
        /// <summary>
        /// Flowers that have reached their sprite in the current revive; it is reset to 0 once all
        /// of them have arrived.
        /// </summary>
        private int _moveCount;  // 花朵移动计数
        private HlChallengeTowerProxy _towerProxy; // 挑战塔数据层
        HlTowerSpriteAreaWidget[] _currentAreaWidgets; // 各精灵位置
        public HlTowerSpriteBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            // The block registers no proxies or commands of its own; InitBar looks the tower proxy
            // up from the facade.
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            // Every name here needs a matching case in HandleNotices, and the one string literal
            // must be spelled the same in both places.
            var noticeNames = new List<string>();
            noticeNames.Add(HomelandCmds.SHOW_SPRITEBAR);
            noticeNames.Add(HomelandCmds.HIDE_SPRITEBAR);
            noticeNames.Add(HomelandCmds.RESET_SPRITE_TO_UI_BAR);
            noticeNames.Add(HomelandChallengeTowerCmds.RESET_SPRITE_TO_UI_BAR_SCENE);
            noticeNames.Add(HomelandChallengeTowerCmds.RESET_ALL_SPRITE_TO_UI_BAR);
            noticeNames.Add(HomelandChallengeTowerCmds.PUT_SPRITE_SUCCESS_SCENE);
            noticeNames.Add(HomelandChallengeTowerCmds.PUT_SPRITE_IN_INIT);
            noticeNames.Add(HomelandChallengeTowerCmds.REBORN_ALL_SPRITE);
            noticeNames.Add(HomelandChallengeTowerCmds.PLAY_SPRITE_RIGHT_REACTION);
            noticeNames.Add(HomelandChallengeTowerCmds.START_REBORN_SHOW);
            noticeNames.Add(HomelandChallengeTowerCmds.DO_HIT_SPRITE);
            noticeNames.Add(HomelandChallengeTowerCmds.SHOW_END_SETTLEMENT_PANEL);
            noticeNames.Add(HomelandChallengeTowerCmds.FINISH_SPAWN_SPRITE);
            noticeNames.Add(HomelandChallengeTowerCmds.SPRITE_PLAY_HAPPY);
            noticeNames.Add("homelandchallengetowercmds_sprite_clickmask_switch");
            return noticeNames;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Arguments are read by position and cast directly, so a sender must pass them in the
            // order and types used here; for example, RESET_SPRITE_TO_UI_BAR needs a string, a
            // string and a bool.
            switch (name)
            {
                case HomelandCmds.SHOW_SPRITEBAR:
                    Show();
                    break;
                case HomelandCmds.HIDE_SPRITEBAR:
                    Hide();
                    break;
                case HomelandCmds.RESET_SPRITE_TO_UI_BAR:
                    ResetSpriteToUiBar((string)args[0], (string)args[1], (bool)args[2]);
                    break;       
                case HomelandChallengeTowerCmds.RESET_SPRITE_TO_UI_BAR_SCENE:
                    ResetSpriteToUiBar((string)args[0]);
                    break;
                case HomelandChallengeTowerCmds.RESET_ALL_SPRITE_TO_UI_BAR:
                    ResetAllSpriteToUiBar();
                    break;
                case HomelandChallengeTowerCmds.PUT_SPRITE_SUCCESS_SCENE:
                    GenerateSprite((string)args[0]);
                    break;
                case HomelandChallengeTowerCmds.PUT_SPRITE_IN_INIT:
                    GenerateSpriteInInit((string)args[0], (int)args[1]);
                    break;
                case HomelandChallengeTowerCmds.REBORN_ALL_SPRITE:
                    ReBorn();
                    break;
                case HomelandChallengeTowerCmds.PLAY_SPRITE_RIGHT_REACTION:
                    PlaySpriteRightReaction();
                    break;
                case HomelandChallengeTowerCmds.START_REBORN_SHOW:
                    StartShowReBronState((Transform)args[0]);
                    break;
                case HomelandChallengeTowerCmds.DO_HIT_SPRITE:
                    DoHitSprite();
                    break;
                case HomelandChallengeTowerCmds.SHOW_END_SETTLEMENT_PANEL:
                    // The bar loads asynchronously in InitBar, so it may not exist yet when this
                    // notice arrives.
                    if (_spriteOptionBarWidget != null) _spriteOptionBarWidget.SetUnNeedGuide();
                    break;
                case HomelandChallengeTowerCmds.FINISH_SPAWN_SPRITE:
                    FinishSpawnSprite();
                    break;
                case HomelandChallengeTowerCmds.SPRITE_PLAY_HAPPY:
                    PlayHappy2();
                    break;
                case "homelandchallengetowercmds_sprite_clickmask_switch":
                    ClickMskSwitch((bool)args[0]);
                    break;
                default:
                    break;
            }
        }



        protected override void OnRegistered()
        {
            // InitBar is started without being awaited, so registration returns before the bar
            // widget exists.
            _view = ViewComponent as HomelandChallengeTowerSceneView;
            InitBar();
        }

        public override void OnRemove()
        {
            // Destroys the bar and the object of every area widget; the area array is the view's
            // own array, assigned in InitBar.
            if (_spriteOptionBarWidget != null) 
                UnityEngine.Object.Destroy(_spriteOptionBarWidget.gameObject);
            if (_currentAreaWidgets != null)
            {
                for (int i = 0; i < _currentAreaWidgets.Length; i++)
                {
                    UnityEngine.Object.Destroy(_currentAreaWidgets[i].gameObject);
                }
            }
        }

        /// <summary>
        /// 初始化精灵栏中精灵选项
        /// </summary>
        async void InitBar()
        {
            _currentAreaWidgets = _view.currentAreaWidgets;
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME);
            // Token and the Destroyed check below cover the case where the block is removed while
            // the prefab is still loading.
            var resObj = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/hlspriteoptionbar.prefab", Token);
            if (!resObj.IsLoaded || Destroyed) return;
            _spriteOptionBarWidget = AddWidget<HlSpriteOptionBarWidget>(UnityEngine.Object.Instantiate
                (resObj.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
            // A saved lineup starts with its sprites already placed; an empty or null list gives
            // the plain tower bar.
            object[] sprites = _towerProxy.GetShowSprites()?.ToArray();
            if(sprites!=null&&sprites.Length>0)
                await _spriteOptionBarWidget.InitBar(SpriteOptionType.挑战塔,0,sprites).SuppressCancellationThrow();
            else
                await _spriteOptionBarWidget.InitBar(SpriteOptionType.挑战塔).SuppressCancellationThrow();
            // Checked again because initialising the bar is a second await point.
            if (Destroyed) return;
            // As the first sibling in the window layer, the bar is drawn beneath the layer's other
            // UI.
            _spriteOptionBarWidget.transform.SetAsFirstSibling();
        }
        
        /// <summary>
        /// 开始生成精灵
        /// </summary>
        async void GenerateSprite(string spriteId)
        {
            // Areas are filled in array order, and the sprite goes into the first empty one. For
            // example, with area 0 filled and area 1 empty, the sprite lands in area 1 and the
            // count goes from 1 to 2.
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                var currentArea = _currentAreaWidgets[i];
                if (currentArea.IsEmpty)
                {
                    // Each placed sprite is a clone of the same child of the scene's sprite root,
                    // parented under the area.
                    GameObject obj = UnityEngine.Object.Instantiate(_view.SceneSprite.transform.GetChild(5).gameObject, currentArea.GetSpriteParent());
                    await currentArea.GenerateSprite(spriteId, obj)
                    .SuppressCancellationThrow();
                    if (Destroyed) return;
                    // Placed sprites stay interactive until FinishSpawnSprite turns interaction
                    // off for all of them.
                    currentArea.SetSpriteIsCanInteractive(true);
                    _currentPutCount++;
                    // With 3 areas, the third successful placement brings the count to 3 and ends
                    // the setup phase; earlier placements only return.
                    if (_currentPutCount >= _currentAreaWidgets.Length)
                    {
                        //发送全部放置完毕通知
                       FinishSpawnSprite();
                    }
                    return;
                }
            }
            // Reached only when no area is empty.
            Log.Info("放置满了 仍发送放置成功回调 检查", Color.cyan);
        }

        // 完成精灵准备阶段
        private void FinishSpawnSprite()
        {
            // Also called directly by the FINISH_SPAWN_SPRITE notice. Interaction is turned off
            // and the bar hidden before the question phase starts.
            CloseInteractive();// 关闭精灵交互属性
            Log.Info("全部放置完成 完成精灵准备阶段 开始答题");
            AppCore.Facade.SendNotification(HomelandCmds.HIDE_SPRITEBAR);
            AppCore.Facade.SendNotification(HomelandChallengeTowerCmds.START_QUESTION_PROGRESS);
            // Records each area's current sprite id under that area's index, then flags the proxy
            // for saving.
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                _towerProxy.SetShowSprite(_currentAreaWidgets[i].CurrentSpriteId, i);
            }
            _towerProxy.isNeedSave = true;
            _towerProxy.CompleteTowerFirstGame();
            _spriteOptionBarWidget.SetUnNeedGuide();
        }

        /// <summary>
        /// 开始生成精灵(为断点续玩使用)
        /// </summary>
        async void GenerateSpriteInInit(string spriteId , int index)
        {
            // The literal compared here marks an empty slot: that area only shows its empty
            // effect, no sprite is placed, and _currentPutCount stays unchanged.
            if (spriteId == "空")
            {
                _currentAreaWidgets[index].ShowEmptyEffect();
            }
            else
            {
                var currentArea = _currentAreaWidgets[index];
                GameObject obj = UnityEngine.Object.Instantiate(_view.SceneSprite.transform.GetChild(5).gameObject, currentArea.GetSpriteParent());
               // Passes false to GenerateSprite, unlike the normal placement path, and leaves the
               // restored sprite non-interactive.
               await currentArea.GenerateSprite(spriteId, obj, false)
                    .SuppressCancellationThrow();
                if (Destroyed) return;
                currentArea.SetSpriteIsCanInteractive(false);
                _currentPutCount++;
            }
            // Counts every resumed slot, empty or not, so the end notice fires once all areas are
            // processed. For example, 3 areas with one empty slot still send it on the third call.
            _tempCount++;
            if (_tempCount == _currentAreaWidgets.Length)
            {
                AppCore.Facade.SendNotification(HomelandChallengeTowerCmds.SHOW_CHOOSE_SPRITE_BAR_END);
            }
          
        }

        // 关闭交互
        private void CloseInteractive()
        {
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                _currentAreaWidgets[i].SetSpriteIsCanInteractive(false);
            }
        }
        /// <summary>
        /// Counts the calls handled by GenerateSpriteInInit, empty slots included.
        /// </summary>
        int _tempCount;
        // 显示精灵选择栏
        private void Show()
        {
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02005.ogg", false);
            _spriteOptionBarWidget.ShowSpriteBar();
        }
        // 隐藏精灵选择栏
        private void Hide()
        {
            _spriteOptionBarWidget.HideSpriteBar();
        }

        // 开关UiBar的遮挡层
        private void ClickMskSwitch(bool enable)
        {
            _spriteOptionBarWidget.ClickMskSwitch(enable);
        }

        /// <summary>
        /// 复活所有精灵
        /// </summary>
        private void ReBorn()
        {
            // Revives every area at once with no flower effect; StartShowReBronState is the
            // animated path, which revives each area as its flower arrives.
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                _currentAreaWidgets[i].ReBorn();
            }
        }

        /// <summary>
        /// 退回背包中精灵
        /// </summary>
        private void ResetAllSpriteToUiBar()
        {
            // The count is reset before clearing. Each area's sprite id is forced back into the
            // bar, then its sprite is destroyed with true, whereas the single-sprite reset passes
            // false.
            _currentPutCount = 0;
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                HlTowerSpriteAreaWidget currentArea = _currentAreaWidgets[i];
                _spriteOptionBarWidget.ResetSpriteToUiBarWithForce(currentArea.CurrentSpriteId);
                currentArea.DestroyCurrentSprite(true);
            }
        }

        /// <summary>
        /// 退回背包中精灵
        /// </summary>
        private void ResetSpriteToUiBar(string name,string spriteId,bool isDragToUiBar)
        {
            // Only the bar is updated here; the scene areas are left untouched.
            _spriteOptionBarWidget.ResetSpriteToUiBar(name, spriteId, isDragToUiBar);
        }

        /// <summary>
        /// 退回背包中精灵
        /// </summary>
        private void ResetSpriteToUiBar(string spriteId)
        {
            // Only the first area holding spriteId is cleared, and the count drops only when a
            // match is found; an unknown id changes nothing.
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                HlTowerSpriteAreaWidget currentArea = _currentAreaWidgets[i];
                if (currentArea.CurrentSpriteId == spriteId)
                {
                    currentArea.DestroyCurrentSprite(false);
                    _currentPutCount--;
                    break;
                }
            }
        }

        // 精灵答题正确反馈
        private void PlaySpriteRightReaction()
        {
            // Each call overwrites duration, so the idle timeout uses the last area's happy
            // duration. For example, with durations 1.2, 1.5 and 0.8, the sprites return to idle
            // after 0.8.
            float duration = 0;
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02003_4.ogg", false);
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                //播放开心动画
                duration = _currentAreaWidgets[i].PlayHappy2(false);
            }
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                // 播放精灵回归Idle动画
                for (int i = 0; i < _currentAreaWidgets.Length; i++)
                    {
                        _currentAreaWidgets[i].PlayIdle();
                    }
            }, duration);
        }

        /// <summary>
        /// 开始播放复活效果
        /// </summary>
        async void StartShowReBronState(Transform parent)
        {
            // Loads the flower prefab once and clones it for each area; FlowerMove then flies each
            // clone to its area.
            var resObj = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/cheatflowereffect.prefab", Token);
            if (!resObj.IsLoaded || Destroyed) return;
            GameObject obj = resObj.Result;
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                // Rechecked on every iteration because each 300 ms delay is an await, during which
                // the block or the parent may be destroyed.
                if(Destroyed || parent == null || obj == null) return;
                FlowerMove(UnityEngine.Object.Instantiate(obj, parent),i);
                // Flowers leave 300 ms apart; FlowerMove counts their arrivals, not this loop.
                await UniTask.Delay(300).SuppressCancellationThrow();
            }
        }

        /// <summary>
        ///  花朵进行移动动画
        /// </summary>
        void FlowerMove(GameObject gameObj,int targetIndex)
        {
            //将拖尾线放到花朵中
            EffectManager.ShowHolders("精灵复活特效_拖尾_Holder",gameObj.transform.GetChild(0).gameObject);
            HlTowerSpriteAreaWidget area = _currentAreaWidgets[targetIndex];
            // 获得目标位置，精灵当前位置
            Vector3 targetPoint = _view.MainCamera_Camera.WorldToScreenPoint( area.GetCurrentSprite().transform.position + Vector3.up * 0.4f);
            targetPoint = AppCore.UI.UICamera.ScreenToWorldPoint(targetPoint);
            targetPoint.z = 0;
            // SetLink ties the tween to gameObj, so the tween stops when the object is destroyed.
            gameObj.transform.DOScale(1.6f, 0.5f).SetEase(Ease.Linear).SetLink(gameObj);
            CurveMover.Move(gameObj, targetPoint, 0.5f, () =>
            {
                // On arrival the image is hidden at once, the object is destroyed 2 seconds later,
                // and the target area revives.
                gameObj.GetComponent<UnityEngine.UI.Image>().enabled = false;
                UnityEngine.Object.Destroy(gameObj,2f);
                area.ReBorn();
                _moveCount++;
                // When the last flower arrives, the counter resets for the next revive and the
                // game continues; with 3 areas, the notice goes out on the third arrival.
                if (_moveCount == _currentAreaWidgets.Length)
                {
                    _moveCount = 0;
                    SendNotification(HomelandChallengeTowerCmds.FLOWER_REBORN_CONTINUE_GAME);
                }
            }, 0.5f, Ease.Linear);
        }
        
        /// <summary>
        /// 获取第一个未死亡精灵的位置
        /// </summary>
        int GetGoToDieSprite()
        {
            // Returns the index of the first area whose sprite is not dead. If every sprite is
            // dead, it logs an error and returns the array length.
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                if (!_currentAreaWidgets[i].CheckDead())
                {
                    return i;
                }
            }
            Log.Error("没找到未死精灵，检查流程！");
            return _currentAreaWidgets.Length;
        }
       
        /// <summary>
        /// boss攻击时选择精灵攻击
        /// </summary>
        private void DoHitSprite()
        {
            // The first living sprite takes the hit.
            int index = GetGoToDieSprite();  
            // If the first living sprite is in the last area, all earlier ones are dead and this
            // hit ends the round; with 3 areas and areas 0 and 1 dead, index is 2. PlayHit runs
            // immediately, and its returned duration delays both hiding all sprites and the fail
            // animation sent with true.
            if(index == _currentAreaWidgets.Length - 1) 
            {
                SendNotification(HomelandChallengeTowerCmds.DO_BOSS_HAPPY);
                SendNotification(HomelandChallengeTowerCmds.NPC_HP_BAR_SWITCH,false);
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=> 
                {                   
                    for (int i = 0; i < _currentAreaWidgets.Length; i++)
                    {
                        _currentAreaWidgets[i].HideSprite();
                    }
                    SendNotification(HomelandChallengeTowerCmds.DO_QUESTION_FAIL_ANIMATION,true);

                }, _currentAreaWidgets[index].PlayHit());
                
                return;
            }

            // Otherwise one sprite is hit, the proxy goes back into question state, and the fail
            // animation is sent with false.
            _currentAreaWidgets[index].PlayHit();
            _towerProxy.isInQuestionState = true;
            SendNotification(HomelandChallengeTowerCmds.DO_QUESTION_FAIL_ANIMATION,false);
        }

        // 精灵摸摸反馈
        void PlayHappy2()
        {
            // Plays the touch reaction on every area; unlike PlaySpriteRightReaction, no sound is
            // played and no return to idle is scheduled.
            for (int i = 0; i < _currentAreaWidgets.Length; i++)
            {
                _currentAreaWidgets[i].PlayHappy2();
            } 
        }
    }
}
