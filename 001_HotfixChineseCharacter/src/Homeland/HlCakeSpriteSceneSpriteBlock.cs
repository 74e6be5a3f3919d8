/*
 * Mediator block that runs the sprite side of a cake-feeding scene: it builds a row of sprite
 * widgets, keeps a heart counter bar, and plays a settlement sequence each time a start notice
 * arrives. On registration it reads the end-show points from the view, then fills the row with
 * either the single dragged-in sprite or up to five owned sprites. A start notice launches one
 * coroutine that feeds the sprite at _currentSpriteIndex and awards a heart. It then either
 * advances to the next sprite or, after the fifth round or the last sprite, plays the group
 * celebration. StartSettlement refuses to run while _settlementCoroutine is set, and only
 * ExitSettlement clears it, so an exit notice must come between two settlements.
 */
namespace Hotfix.ChineseCharacter.Homeland
{

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using XPI;
    using PureMVC.Interfaces;
    using ILRuntime.Redstone;
    using Hotfix;
    using App.Main;
    using static XPI.Res;
    using FishPlayOptions = XPI.Aud.PlayOptions;
    using PureMVC.Core;
    using DG.Tweening;
    using DG.Tweening.Plugins.Options;
    using Cysharp.Threading.Tasks;
    using static ILRuntime.Redstone.ILRSCoroutine;

    public class HlCakeSpriteSceneSpriteBlock : BlockMediator
    {
        /// <summary>
        /// Same string the constructor passes to the base as the block name.
        /// </summary>
        public const string NAME = "HlCakeSpriteSceneSpriteBlock";
        /// <summary>
        /// Filled by casting ViewComponent in OnRegistered; every later step dereferences it
        /// without a null check.
        /// </summary>
        private HomelandCakeSpriteSceneView _view;
        //精灵间隔
        private float _spriteSpace = 0.2f;
        //生成数量
        private int _targetCount;
        //精灵结束展示点
        private Vector3[] _spriteEndShowPos;
        //精灵点列表
        private List<String> _stackSpriteIdLsts;
        //本轮最后一件生成点坐标
        private Vector3 _lastBornPos;
        //生成精灵列表
        private List<HlCakeSpriteWidget> _spriteList = new List<HlCakeSpriteWidget>();

        //计数条插件
        private HlCakeSpriteHeartBarWidget _heartBarWidget;
        //心类
        private HlHeartControlWidget _heartControl;
        //结算协程
        private CoroutineID _settlementCoroutine;
        //结算特效
        private GameObject _settlementEffect;
        //是决定精灵还是查漏补缺进入生成
        private bool _isOnlySprite;

        /// <summary>
        /// Registers under the NAME string with no view passed here; the view is read from
        /// ViewComponent once registered.
        /// </summary>
        public HlCakeSpriteSceneSpriteBlock() : base("HlCakeSpriteSceneSpriteBlock", null) { }

        /// <summary>
        /// This block registers no proxies of its own.
        /// </summary>
        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        /// <summary>
        /// No command types are registered; this block only reacts to notices.
        /// </summary>
        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            // HandleNotices switches on exactly these three strings, so a rename must change both
            // places.
            List<string> noticeLst = new List<string>()
            {
                "homelandcakespritecmds_start_cake_settlement",
                "homelandcakespritecmds_exit_cake_settlement",
                "homelandcakespritecmds_reflesh_scene_sprite"
                //通知列表
            };
            return noticeLst;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Notice names not listed in the switch fall through and are ignored.
            switch (name)
            {
                //处理开始结算信息
                case "homelandcakespritecmds_start_cake_settlement":
                    StartSettlement(args);
                    break;
                //取消结算
                case "homelandcakespritecmds_exit_cake_settlement":
                    ExitSettlement();
                    break;
                //场景部分重写
                case "homelandcakespritecmds_reflesh_scene_sprite":
                    ReInitSprite();
                    break;

            }
        }

        //精灵场景初始化
        protected override void OnRegistered()
        {

            // The loop below relies on this cast succeeding, because it reads
            // SpriteEndShowPointAll from the view.
            this._view = ViewComponent as HomelandCakeSpriteSceneView;
            //初始化路径坐标
            _spriteEndShowPos = new Vector3[this._view.SpriteEndShowPointAll.transform.childCount];
            // Copies each child's world position in sibling order; SettlementProgress indexes this
            // array by sprite index, so it needs at least as many children as there are sprites.
            for (int i = 0; i < this._view.SpriteEndShowPointAll.transform.childCount; i++)
            {
                _spriteEndShowPos[i] = this._view.SpriteEndShowPointAll.transform.GetChild(i).position;

            }
            //初始化精灵
            InitSprite();

        }

        //初始化精灵
        private async void InitSprite()
        {
            //首先检查暂存区是否激活
            _lastBornPos = _view.SpriteBornPoint.transform.position;
            // A sprite dragged in from the temporary park switches the scene into single-sprite
            // mode.
            var sprite = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").GetTempParkSpriteToCakeSprite();
            XPI.Log.Info($"拖拽精灵进入:{sprite}");
            // Null, empty and the placeholder string "空" all mean nothing was dragged in, so the
            // normal row of owned sprites is used.
            if (sprite == "空" || sprite == null || sprite == string.Empty)
            {
                _isOnlySprite = false;
                // Owned sprite ids; the row shows at most five of them.
                _stackSpriteIdLsts = AppCore.Facade.GetProxy<GameProxy>("GameProxy").HlGetGotSprite();
                //设置生成的个数
                _targetCount = 5;
                // With 3 owned ids the row has 3 sprites in list order; with 8 the list is
                // shuffled and the first 5 are used. An empty list gives a row of zero sprites.
                if (_targetCount > _stackSpriteIdLsts.Count)
                {
                    _targetCount = _stackSpriteIdLsts.Count;

                }
                else
                {
                    //进入打乱
                    _stackSpriteIdLsts.OutOfOrder();
                }
                //生成精灵
                await GenerateSprites(_targetCount).SuppressCancellationThrow();
            }
            else
            {
                // Single mode creates one widget but sizes the heart bar for 5, because the same
                // sprite is settled five times; see the index-4 checks.
                _targetCount = 1;
                _isOnlySprite = true;
                this._stackSpriteIdLsts = new List<string>()
                {
                   sprite
                };
                //生成精灵
                await GenerateSprites(5).SuppressCancellationThrow();
            }
        }

        /// <summary>
        /// 重新初始化精灵
        /// </summary>
        private async void ReInitSprite()
        {
            //初始化数据
            for (int i = 0; _spriteList.Count > 0; i++)
            {
                //清除精灵
                _spriteList[0].Dispose(true);
                // Always disposes the front element until the list is empty, so the loop variable
                // plays no part.
                _spriteList.RemoveAt(0);
            }
            _spriteList.Clear();
            // The new row starts again at the born point, not after the old row's last sprite.
            _lastBornPos = _view.SpriteBornPoint.transform.position;
            // Multi mode can pick a different subset and order here; a one-element list in single
            // mode stays the same.
            _stackSpriteIdLsts.OutOfOrder();
            //生成精灵
            await GenerateSprites(_isOnlySprite ? 5 : _targetCount).SuppressCancellationThrow();
            // The await can finish after the block is gone; the index is then left untouched.
            if (Destroyed) { return; }
            // Reset only after generation, so during the await the index still points into the
            // old, cleared row.
            _currentSpriteIndex = 0;
        }

        /// <summary>
        /// 资产加载与精灵生成
        /// </summary>
        /// <param name="heartCount"></param>
        private async UniTask GenerateSprites(int heartCount)
        {
            //加载计数条
            if (this._heartBarWidget == null)
            {
                // Loaded once per block; later calls reuse the existing widget.
                var scoreBarRes = await AppCore.Res.LoadAsync<GameObject>("homelandcakesprite.seg/prefab/hlcakespriteheartbar.prefab", Token);
                // On a failed load or a destroyed block, no sprites are generated in this call.
                if (!scoreBarRes.IsLoaded || Destroyed) { return; }
                // The bar lives on the window layer rather than in the scene, so ShowHeart can fly
                // hearts to its icon.
                this._heartBarWidget = this.AddWidget<HlCakeSpriteHeartBarWidget>(
                      GameObject.Instantiate(scoreBarRes.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer)).transform);
            }
            // heartCount sizes the bar only; the number of sprites comes from _targetCount.
            this._heartBarWidget.InitBar(heartCount);

            //初始化精灵
            for (int i = 0; i < _targetCount; i++)
            {
                // Sprites are created one at a time, each awaited, because the next birth point
                // depends on the previous sprite's result.
                _spriteList.Add(this.AddWidget<HlCakeSpriteWidget>(GameObject.Instantiate(_view.SpritePrefab, _view.SpriteBornPoint.transform).transform));
                await _spriteList[_spriteList.Count - 1].InitSprite(_stackSpriteIdLsts[i], _lastBornPos, _view.SpriteMoveOutHalfPoint.transform.position, _view.SpriteMoveOutPoint.transform.position
                ).SuppressCancellationThrow();
                if (Destroyed) { return; }
                // Chains the row: if GetNextPos returns x = 1.0, the next sprite is born at x =
                // 1.2 after the 0.2 spacing. This needs at least _targetCount ids, which
                // InitSprite's clamp provides.
                _lastBornPos = _spriteList[_spriteList.Count - 1].GetNextPos();
                this._lastBornPos.x += _spriteSpace;
            }
            XPI.Log.Info("精灵全部加载完成");
        }
        /// <summary>
        /// 开始结算
        /// </summary>
        /// <param name="args"></param>
        private void StartSettlement(object[] args)
        {
            // args[0] must be a CakeSettlementData; any other type throws before the guard below.
            var data = (CakeSettlementData)args[0];
            // A second start while a settlement id is still stored is ignored.
            if (_settlementCoroutine != null)
            {
                Log.Info("重复结算进程,返回！！", Color.green);
                return;
            }
            //进入最后一只精灵则关闭显示工具栏
            if (data.outCount == 0 && _currentSpriteIndex == (_isOnlySprite ? 4 : _spriteList.Count - 1))
            {
                AppCore.Facade.SendNotification("homelandcakespritecmds_hide_scene_tool");
            }
            //正常开始协程
            if (_isOnlySprite)
            {
                // The coroutine runs on the current scene's runner; its id is kept so
                // ExitSettlement or OnRemoved can stop it.
                this._settlementCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, SettlementProgressOnlySprite(data));
            }
            else
            {
                this._settlementCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, SettlementProgress(data));
            }
        }
        /// <summary>
        /// 进阶选关结算进程
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private IEnumerator SettlementProgress(CakeSettlementData data)
        {
            //准备0.5s
            yield return Coro.Wait(0.5f);
            //错误处理
            if (data.enterCount == 0)
            {
                //播放遗憾
                Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04008.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop });
                //显示遗憾要吃心
                _spriteList[_currentSpriteIndex].ShowDisappointedEffect();
                //遗憾动画
                yield return Coro.Wait(_spriteList[_currentSpriteIndex].PlayDisappointed(true));
                //进入待机
                _spriteList[_currentSpriteIndex].PlayIdle(0.25f);
                //显示完工具栏
                AppCore.Facade.SendNotification("homelandcakespritecmds_fail_scene_tool");
                // On failure the index stays put, so the same sprite is settled again on the next
                // start.
                yield break;
            }
            //结算输入小于输出
            Log.Info("data.outCount==0");
            //蛋糕飞行动画
            if (data.moveCake != null)
            {
                // Cakes fly in staggered by 0.22 s each; with three cakes the last starts at 0.44
                // s, after the 0.4 s wait below begins.
                for (int i = 0; i < data.moveCake.Count; i++)
                {
                    // The mouth position is read when each tween is set up, not tracked while the
                    // sprite moves.
                    SetCakeMove(data.moveCake[i], _spriteList[_currentSpriteIndex].GetMouthPointPos(), i);
                }
                yield return Coro.Wait(0.4f);
            }

            //吞噬特效
            _spriteList[_currentSpriteIndex].ShowEatEffect();
            //吞噬动画
            yield return Coro.Wait(_spriteList[_currentSpriteIndex].PlayEat());
            //进入待机
            _spriteList[_currentSpriteIndex].PlayIdle(0.25f);

            //一轮结束,开始倒数第二个精灵的结算，通知关闭已获得数量
            if (_currentSpriteIndex == _spriteList.Count - 1)
            {
                //生成心
                ShowHeart(_spriteList[_currentSpriteIndex].GetMouthPointPos());
                //等待心动画完成

                yield return Coro.Wait(1.5f);
                //关闭进阶成功界面
                AppCore.Facade.SendNotification("homelandcakespritecmds_hide_scene_tool");
                yield return Coro.Wait(0.2f);
                Log.Info("最后一只 开始本轮精灵的结算");
                //播放音效
                Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04011.ogg", false);
                //通知整体精灵平摆
                for (int i = 0; i < _spriteList.Count; i++)
                {
                    // The sprite that just ate takes the last end point, and each other sprite
                    // takes the point at its own index.
                    if (i == _currentSpriteIndex)
                    {
                        //倒数第二只特殊动画
                        _spriteList[i].PlayLastMoveEndShowPoint(_spriteEndShowPos[_spriteEndShowPos.Length - 1]);
                        continue;
                    }
                    _spriteList[i].PlayMoveEndShowPoint(_spriteEndShowPos[i]);
                }
                yield return Coro.Wait(0.25f);
                //播放人声
                Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04015.ogg", false);
                //进入礼花效果
                if (_settlementEffect == null)
                {
                    var tran = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer);
                    // Looks among the window layer's direct children by name; once found, the
                    // effect is cached for later settlements.
                    for (int i = 0; i < tran.childCount; i++)
                    {
                        if (tran.GetChild(i).name == "通用结算彩带01_Holder")
                        {
                            _settlementEffect = tran.GetChild(i).gameObject;
                            EffectManager.ShowHolders("通用结算彩带01_Holder", _settlementEffect);
                            break;
                        }

                    }
                }
                //激活礼花
                Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04012.ogg", false);
                // Switching off and then on restarts the effect even if it is still active from an
                // earlier round.
                _settlementEffect.SetActive(false);
                _settlementEffect.SetActive(true);

                // After the loop, time holds only the last sprite's dance length, which is the
                // wait used for all of them.
                float time = 0f;
                for (int i = 0; i < _spriteList.Count; i++)
                {
                    time = _spriteList[i].PlayDance1();
                }
                // Waits for the dance before the sprites are returned to idle.
                yield return Coro.Wait(time);
                //重置待机状态
                for (int i = 0; i < _spriteList.Count; i++)
                {
                    _spriteList[i].PlayIdle(0.25f);

                }
                //如果动画时长不足4.5秒,则等满4.5秒
                if (4.5f > time)
                {
                    // Pads the time after the dance: a 3 s dance waits another 1.5 s, but a 5 s
                    // dance waits another 5 s.
                    yield return Coro.Wait(4.5f - time);
                }
                else
                {
                    yield return Coro.Wait(time);
                }
                //页面切换显示添加花的页面
                AppCore.Facade.SendNotification("homelandcmds_show_add_flower_with_settlement");
                // Ends the coroutine; _settlementCoroutine keeps its id until ExitSettlement runs.
                yield break;

            }
            //开始下一个精灵的结算
            else
            {
                //奖励粒子动画
                yield return Coro.Wait(_spriteList[_currentSpriteIndex].PlayDance1());
                //进入待机
                _spriteList[_currentSpriteIndex].PlayIdle(0.25f);
                //生成心
                ShowHeart(_spriteList[_currentSpriteIndex].GetMouthPointPos());

                //等待心动画完成
                yield return Coro.Wait(1.5f);
                //播放夸赞
                float voiceTime;
                // The integer Range excludes 3, so the values are 0, 1 or 2, and each one picks
                // one praise clip.
                var random = UnityEngine.Random.Range(0, 3);
                switch (random)
                {
                    case 0:
                        voiceTime = Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04004.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop }).Length;
                        break;
                    case 1:
                        voiceTime = Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04005.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop }).Length;
                        break;
                    default:
                        voiceTime = Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04006.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop }).Length;
                        break;
                }

                //轮到下一个精灵退场
                yield return Coro.Wait(voiceTime);
                // The current sprite leaves before the index moves, so it is the one that exits.
                _spriteList[_currentSpriteIndex].PlayMoveOut();
                // The index now names the next sprite in line.
                _currentSpriteIndex++;
                //剩余精灵前移
                for (int i = _currentSpriteIndex; i < _spriteList.Count; i++)
                {
                    // Each remaining sprite moves to the original slot of the one before it. For
                    // example, after index 1 becomes 2, sprite 2 takes sprite 1's slot and sprite
                    // 3 takes sprite 2's slot.
                    _spriteList[i].PlayMoveForward(_spriteList[i - 1].GetOirPos());
                }
                //等待精灵移动
                yield return Coro.Wait(1.5f);
                //调取开始进阶函数
                //进阶
                AppCore.Facade.SendNotification("homelandcakespritecmds_success_next_level_game");
                // Asks for the next level; the next start notice will settle the sprite that just
                // moved forward.
                yield break;
            }
        }

        /// <summary>
        /// 进阶选关结算进程
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private IEnumerator SettlementProgressOnlySprite(CakeSettlementData data)
        {
            //准备0.5s
            yield return Coro.Wait(0.5f);
            //错误处理
            if (data.enterCount == 0)
            {
                //播放遗憾
                Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04008.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop });
                //显示遗憾要吃心
                _spriteList[0].ShowDisappointedEffect();
                //遗憾动画
                yield return Coro.Wait(_spriteList[0].PlayDisappointed(true));
                //进入待机
                _spriteList[0].PlayIdle(0.25f);
                //显示完工具栏
                AppCore.Facade.SendNotification("homelandcakespritecmds_fail_scene_tool");
                // As in the multi path, a failure leaves the round count unchanged.
                yield break;
            }
            //结算输入小于输出
            Log.Info("data.outCount==0");
            //蛋糕飞行动画
            if (data.moveCake != null)
            {
                // The only widget, slot 0, is always the target; _currentSpriteIndex here counts
                // rounds, not widgets.
                for (int i = 0; i < data.moveCake.Count; i++)
                {
                    SetCakeMove(data.moveCake[i], _spriteList[0].GetMouthPointPos(), i);
                }
                // Same fixed 0.4 s wait as the multi path, whatever the number of cakes.
                yield return Coro.Wait(0.4f);
            }

            //吞噬特效
            _spriteList[0].ShowEatEffect();
            //吞噬动画
            yield return Coro.Wait(_spriteList[0].PlayEat());
            //进入待机
            _spriteList[0].PlayIdle(0.25f);

            //一轮结束,开始倒数第二个精灵的结算，通知关闭已获得数量
            if (_currentSpriteIndex == 4)
            {
                //生成心
                ShowHeart(_spriteList[0].GetMouthPointPos());
                //等待心动画完成

                yield return Coro.Wait(1.5f);
                //关闭进阶成功界面
                AppCore.Facade.SendNotification("homelandcakespritecmds_hide_scene_tool");
                // Short gap after hiding the toolbar before the finale sounds start.
                yield return Coro.Wait(0.2f);
                // Reached on the fifth round, when the count hits 4.
                Log.Info("最后一只 开始本轮精灵的结算");
                //播放音效
                Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04011.ogg", false);
                //通知单只精灵动画
                _spriteList[0].PlayLastMoveEndShowPoint(_spriteEndShowPos[0]);
                // The single sprite uses end point 0 rather than the last point used in the multi
                // path.
                yield return Coro.Wait(0.25f);
                //播放人声
                Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04015.ogg", false);
                //进入礼花效果
                if (_settlementEffect == null)
                {
                    // Same lookup by name and caching as in the multi path.
                    var tran = AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer);
                    for (int i = 0; i < tran.childCount; i++)
                    {
                        if (tran.GetChild(i).name == "通用结算彩带01_Holder")
                        {
                            _settlementEffect = tran.GetChild(i).gameObject;
                            EffectManager.ShowHolders("通用结算彩带01_Holder", _settlementEffect);
                            break;
                        }

                    }
                }
                //激活礼花
                Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04012.ogg", false);
                // Restarts the confetti even if it is still active.
                _settlementEffect.SetActive(false);
                _settlementEffect.SetActive(true);

                // Only one dance, so its length is the wait.
                float time = _spriteList[0].PlayDance1();
                yield return Coro.Wait(time);
                //重置待机状态
                _spriteList[0].PlayIdle(0.25f);
                //如果动画时长不足4.5秒,则等满4.5秒
                if (4.5f > time)
                {
                    // Pads the wait to 4.5 s in total, or waits the full dance length again if the
                    // dance was longer.
                    yield return Coro.Wait(4.5f - time);
                }
                else
                {
                    yield return Coro.Wait(time);
                }
                //页面切换显示添加花的页面
                AppCore.Facade.SendNotification("homelandcmds_show_add_flower_with_settlement");
                yield break;

            }
            //开始下一个精灵的结算
            else
            {
                //奖励粒子动画
                yield return Coro.Wait(_spriteList[0].PlayDance1());
                //进入待机
                _spriteList[0].PlayIdle(0.25f);
                //生成心
                ShowHeart(_spriteList[0].GetMouthPointPos());

                //等待心动画完成
                yield return Coro.Wait(1.5f);
                //播放夸赞
                float voiceTime;
                // Picks one of three praise clips; the wait below uses the chosen clip's Length.
                var random = UnityEngine.Random.Range(0, 3);
                switch (random)
                {
                    case 0:
                        voiceTime = Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04004.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop }).Length;
                        break;
                    case 1:
                        voiceTime = Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04005.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop }).Length;
                        break;
                    default:
                        voiceTime = Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04006.ogg", new FishPlayOptions() { PlayPolicy = XPI.Aud.PlayPolicy.Stop }).Length;
                        break;
                }
                //轮到下一个精灵退场
                yield return Coro.Wait(voiceTime);
                //精灵消失以后再增加计数

                _currentSpriteIndex++;
                //调取开始进阶函数
                //进阶
                AppCore.Facade.SendNotification("homelandcakespritecmds_success_next_level_game");
                // The round count has already gone up, so after rounds 0 to 3 the fifth start
                // reaches the finale.
                yield break;
            }
        }
        /// <summary>
        /// 蛋糕飞行路线
        /// </summary>
        /// <param name="mvoeTrans"></param>
        /// <param name="targetPos"></param>
        /// <param name="index"></param>
        private void SetCakeMove(Transform mvoeTrans, Vector3 targetPos, int index)
        {
            // Start of the arc, read once when the tween is built.
            var oirPos = mvoeTrans.position;
            // Three-point arc. From (0,0,0) to (2,1,0) the middle point is (1,0.6,0); its height
            // comes only from the start y plus 0.6.
            var path = new Vector3[]
            {
                oirPos,
                new Vector3((oirPos.x + targetPos.x)*0.5f,oirPos.y + 0.6f,(oirPos.z + targetPos.z)*0.5f),
                targetPos
            };
            // The scale tween has no delay, so later cakes shrink while they wait for their
            // staggered path to start.
            mvoeTrans.DOScale(0.7f, 0.45f).SetLink(mvoeTrans.gameObject);
            // Catmull-Rom through the three points at path resolution 10, with linear easing, so
            // speed stays even.
            mvoeTrans.DOPath(path, 0.45f,
              PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(index * 0.22f).SetEase(Ease.Linear).OnComplete(() =>
              {
                  // The cake is hidden once it reaches the mouth; SetLink ties both tweens to the
                  // cake object's life.
                  mvoeTrans.gameObject.SetActive(false);
              }).SetLink(mvoeTrans.gameObject);

        }
        /// <summary>
        /// 取消结算
        /// </summary>
        public void ExitSettlement()
        {
            // Does nothing when no settlement is stored; otherwise it stops it and clears the id
            // so StartSettlement can run again.
            if (_settlementCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_settlementCoroutine);
                _settlementCoroutine = null;
            }
        }
        /// <summary>
        /// 心动画
        /// </summary>
        private void ShowHeart(Vector3 mouthPos)
        {
            // The heart controller is built once on the view's HeartControl object and reused
            // afterwards.
            if (_heartControl == null)
            {
                _heartControl = this.AddWidget<HlHeartControlWidget>(this._view.HeartControl.transform);
                _heartControl.InitHeartControlData();
            }
            // Hearts spawn 0.3 units above the mouth.
            _heartControl.SetHeartBornPos(mouthPos, Vector3.up * 0.3f); ;
            // Needs _heartBarWidget, which GenerateSprites creates; the bar value rises only when
            // the heart reaches the bar icon.
            _heartControl.MoveHeart(2, 1, _heartBarWidget.GetIconPos(), () =>
            {
                //添加心个数
                _heartBarWidget.AddBarValue();
            });

        }

        private void ResetHeart()
        {
            // Does nothing if ShowHeart has never run.
            if (_heartControl == null) { return; }
            _heartControl.ResetHeart();
        }

        protected override void OnRemoved()
        {

            // Stops any running settlement so the coroutine does not touch widgets after the block
            // is removed.
            ExitSettlement();
        }

        //目前结算精灵序号
        private int _currentSpriteIndex;


    }


}
