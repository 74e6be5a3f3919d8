/*
 * Runs the candy-catching round in the homeland candy scene: it reacts to scene notifications,
 * prepares character textures, loads the normal UI, spawns two AI balls and drives the start,
 * guide and timeout flow. PreInitDragBallData must run before ResStartInitDragBallData, because it
 * creates _normalUiWidget and _aiParents. ResStartInitDragBallData then starts GenerateAIs, which
 * fills _spriteBallAIs that the start, guide and timeout handlers loop over. The first round
 * starts with _isNeedGuide and _isFistGuide set to true. During that round the AIs and obstacles
 * wait until the player's first candy catch, and a looping DOTween sequence replays the reminder
 * voice until the guide ends.
 */
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 拖接糖果球
    /// </summary>
    public class HlCandyDragBallBlock : BlockMediator
    {
        #region 代码变量声明
        /// <summary>
        /// 名称
        /// </summary>
        public const string NAME = "HlCandyDragBallBlock";

        /// <summary>
        /// 界面控制
        /// </summary>
        private HomelandCandySpriteSceneView _view;
        /// <summary>
        /// 普通界面控制
        /// </summary>
        private HlCandyNormalUiWidget _normalUiWidget;
        /// <summary>
        /// 生成角色ui控制
        /// </summary>
        private HlCandyGenerateChaTexCtrlWidget _generateChaTexCtrlWidget;
        /// <summary>
        /// AI点
        /// </summary>
        private Transform[] _aiParents;
        /// <summary>
        /// AI球数组
        /// </summary>
        private HlCandyAiBallWidget[] _spriteBallAIs;
        /// <summary>
        /// 角色纹理数组
        /// </summary>
        private Texture[] _cTexes;
        /// <summary>
        /// 纹理索引
        /// </summary>
        private int _texIndex;
        /// <summary>
        /// 完成等待
        /// </summary>
        private bool _isDoneWait;
        /// <summary>
        /// 是否需要播放引导
        /// </summary>
        private bool _isNeedGuide;
        /// <summary>
        /// 引导动态
        /// </summary>
        private Tween _guideTween;
        /// <summary>
        /// 是否第一个引导
        /// </summary>
        private bool _isFistGuide;
        #endregion
        
        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public HlCandyDragBallBlock() : base(NAME) { }
        #endregion

        #region 方法声明
        /// <summary>
        /// 注册数据
        /// </summary>
        /// <returns></returns>
        public override List<IProxy> RegisterProxies() { return null; }

        /// <summary>
        /// 注册命令
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, Type> RegisterCommandTypes() { return null; }

        /// <summary>
        /// 监听消息
        /// </summary>
        /// <returns></returns>
        public override List<string> ListenNotices()
        {
            // Each name here has a matching case in HandleNotices, so adding a notice needs both a
            // new entry here and a new case there.
            return new List<string>
            {
                HomelandCandySpriteCmds.PROGRESS_TIME_OUT,
                HomelandCandySpriteCmds.PROGRESS_TIME_OUT_IMMEDIATELY,
                HomelandCandySpriteCmds.PREPARE_CHARACTER,
                HomelandCandySpriteCmds.PRE_INIT_DRAG_BALL,
                HomelandCandySpriteCmds.RESTAR_INIT_DRAG_BALL,
                HomelandCandySpriteCmds.START_DRAG_BALL,
                HomelandCandySpriteCmds.ON_DOWN_SPRITE,
                HomelandCandySpriteCmds.ON_UP_SPRITE_AND_STOP,
                HomelandCandySpriteCmds.ON_SPRITE_GET_CANDY,
                HomelandCandySpriteCmds.ON_AI_MOVE,
                HomelandCandySpriteCmds.DESTORY_REMAIN
            };
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="args"></param>
        public override void HandleNotices(string name, params object[] args)
        {
            // Dispatches each subscribed notice to its handler; args are ignored by every case and
            // unknown names fall through to the empty default.
            switch (name)
            {
                case HomelandCandySpriteCmds.PROGRESS_TIME_OUT:
                    this.OnProgressTimeOut();
                    break;
                case HomelandCandySpriteCmds.PROGRESS_TIME_OUT_IMMEDIATELY:
                    this.OnProgressTimeOutImmediately();
                    break;
                case HomelandCandySpriteCmds.PREPARE_CHARACTER:
                    this.PrepareCharacters();
                    break;
                case HomelandCandySpriteCmds.PRE_INIT_DRAG_BALL:
                    this.PreInitDragBallData();
                    break;
                case HomelandCandySpriteCmds.RESTAR_INIT_DRAG_BALL:
                    this.ResStartInitDragBallData();
                    break;
                case HomelandCandySpriteCmds.START_DRAG_BALL:
                    this.StartPart();
                    break;
                case HomelandCandySpriteCmds.ON_DOWN_SPRITE:
                    this.OnDownSprite();
                    break;
                case HomelandCandySpriteCmds.ON_UP_SPRITE_AND_STOP:
                    this.OnUpSpriteAndStop();
                    break;
                case HomelandCandySpriteCmds.ON_SPRITE_GET_CANDY:
                    this.OnSpriteGetCandy();
                    break;
                case HomelandCandySpriteCmds.ON_AI_MOVE:
                    this.OnAIMove();
                    break;
                case HomelandCandySpriteCmds.DESTORY_REMAIN:
                    this.DestroyRemain();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 监听生命周期
        /// </summary>
        protected override void OnRegistered() { this._view = base.ViewComponent as HomelandCandySpriteSceneView; }
        
        /// <summary>
        /// 预初始化投球数据
        /// </summary>
        private async void PreInitDragBallData()
        {
            // Candy and obstacle managers are initialised before the UI prefab load is awaited, so
            // they are ready even if the load fails or the block is destroyed meanwhile.
            this._view.HlCandyFallCandyMgr_Widget.InitData();
            
            this._view.HlCandyFallObstacleMgr_Widget.InitData();

            // The load is tied to this.Token, and the result is only used if the block still
            // exists and the asset actually loaded.
            var temp = await AppCore.Res.LoadAsync<GameObject>(
                "homelandcandysprite.seg/prefab/hlcandynormalui.prefab",
                this.Token,
                default(ReleasePolicy));
            
            if (!this.Destroyed && temp.IsLoaded)
            {
                // The UI prefab is placed under the window layer of the UI system, not under the
                // scene view.
                var uiTrans = UnityEngine.Object.Instantiate(temp.Result, AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
                this._normalUiWidget = base.AddWidget<HlCandyNormalUiWidget>(uiTrans.transform);
                this._normalUiWidget.InitData();
                // Both guide flags start true, so the first round always runs the guide;
                // OnProgressTimeOutImmediately clears _isNeedGuide and OnSpriteGetCandy clears
                // _isFistGuide.
                this._isNeedGuide = true;
                this._isFistGuide = true;
                
                // The two AI anchor points are the first two children of AiPoint, and index i
                // pairs with _spriteBallAIs[i] in ResStartInitDragBallData.
                this._aiParents = new Transform[2];
                this._aiParents[0] = this._view.AiPoint.transform.GetChild(0);
                this._aiParents[1] = this._view.AiPoint.transform.GetChild(1);
                
                AppCore.UI.ShowAsync(Main.UIs.WndGuide);
            }
        }

        /// <summary>
        /// 重开初始化投球数据
        /// </summary>
        private void ResStartInitDragBallData()
        {
            // Resets candies, obstacles and UI for a new round; it relies on _normalUiWidget
            // having been created by PreInitDragBallData.
            this._view.HlCandyFallCandyMgr_Widget.ReStartInitData();
            
            this._view.HlCandyFallObstacleMgr_Widget.ReStartInitData();
            
            this._normalUiWidget.ReStartInitData();
            
            Log.Info("PlayerBall设置父层级对象："+this._view.AiPoint.transform.parent.name);
            // The player ball is re-parented to AiPoint's parent, so it sits beside the AI
            // anchors.
            this._view.HlCandyPlayerBall.transform.SetParent(this._view.AiPoint.transform.parent);
            
            // On the very first call the AI array is still null, so this reset is skipped and
            // GenerateAIs creates it; on restarts each AI drops its candies and returns to its
            // anchor with that anchor's layer.
            if (this._spriteBallAIs != null)
            {
                for (int i = 0,iLen = this._spriteBallAIs.Length; i < iLen; i++)
                {
                    //一个一个删除
                    this._spriteBallAIs[i].DestroyCandyOneByOne();
                    this._spriteBallAIs[i].SetOnPoint(this._aiParents[i],false);
                    this._spriteBallAIs[i].SetLayer(this._aiParents[i].gameObject.layer);
                }
            }
            
            // AI generation runs as a scene coroutine because it waits between steps.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.GenerateAIs());
        }

        /// <summary>
        /// 生成额外的孩子
        /// </summary>
        /// <returns></returns>
        private IEnumerator GenerateAIs()
        {
            // The AI widgets come from the view and are cached once; later rounds reuse the same
            // two instances.
            if (this._spriteBallAIs == null)
            {
                this._spriteBallAIs = new HlCandyAiBallWidget[2];
                this._spriteBallAIs[0] = this._view.HlCandyAiBall_0_Widget;
                this._spriteBallAIs[1] = this._view.HlCandyAiBall_1_Widget;
            }
            var proxy = AppCore.Facade.GetProxy<HlCandySpriteProxy>(HlCandySpriteProxy.NAME);
            HlToolDes[] dess = new HlToolDes[2];
            // Picks a ball type for each AI from the level difficulty, always excluding the
            // player's own tool type; the 简单 case also keeps the two AIs from sharing a type. A
            // level type outside the three cases leaves both entries at the enum default.
            switch (proxy.GetCurrentLevelData().levelType)
            {
                case HlCandyLollipopLevelType.简单:
                    dess[0] = this.GetBallType(1,this._view.HlCandyPlayerBall_Widget.toolType);
                    dess[1] = this.GetBallType(1,this._view.HlCandyPlayerBall_Widget.toolType,dess[0]);
                    break;
                case HlCandyLollipopLevelType.中等:
                    dess[0] = this.GetBallType(2,this._view.HlCandyPlayerBall_Widget.toolType);
                    dess[1] = this.GetBallType(3,this._view.HlCandyPlayerBall_Widget.toolType);
                    break;
                case HlCandyLollipopLevelType.困难:
                    dess[0] = this.GetBallType(4,this._view.HlCandyPlayerBall_Widget.toolType);
                    dess[1] = this.GetBallType(5,this._view.HlCandyPlayerBall_Widget.toolType);
                    break;
                default: break;
            }
            // AI sprites are reset before the 1 second wait, and sprites[i] is indexed with the
            // same i as the two AI widgets.
            var sprites = proxy.ResetAiSprite();
            yield return Coro.Wait(1f);
            for (int i = 0; i < this._spriteBallAIs.Length; i++)
            {
                // Each AI is marked as AI, given its sprite and ball, and aimed at the player ball
                // with a fixed offset; after a 0.2 s pause it receives the guide flag and is
                // shown. A further 0.2 s pause comes before the next AI, so the two appear
                // staggered.
                this._spriteBallAIs[i].SetIsAi(true);
                this._spriteBallAIs[i].InitBallData(sprites[i]);
                this._spriteBallAIs[i].SetBall(dess[i]);
                this._spriteBallAIs[i].InitAiData(this._view.HlCandyPlayerBall_Widget.spriteBallTrans,new Vector3(12.65f,0,1.6f));
                yield return Coro.Wait(0.2f);
                this._spriteBallAIs[i].SetIsNeedGuide(this._isNeedGuide);
                this._spriteBallAIs[i].ShowForAI();
                yield return Coro.Wait(0.2f);

            }
        }
        
        /// <summary>
        /// 获取即将到来的球的类别
        /// </summary>
        /// <param name="level"></param>
        /// <param name="excps"></param>
        /// <returns></returns>
        private HlToolDes GetBallType(int level,params HlToolDes[] excps)
        {
            // Ball types come in groups of three consecutive enum values per level, starting from
            // 糖果乐园_球1_01. For example, level 2 gives base+3, base+4 and base+5.
            var toolTypes = new HlToolDes[3];
            toolTypes[0] = (HlToolDes)((int)HlToolDes.糖果乐园_球1_01 + (level-1)*3);
            for (int i = 1; i < toolTypes.Length; i++)
            {
                toolTypes[i] = (HlToolDes)((int)toolTypes[i - 1] + 1);
            }

            // Returns the first of the three values that matches none of the exclusions. For
            // example, at level 1 with the player on base+0 and excps {base+0}, the result is
            // base+1.
            for (int i = 0; i < toolTypes.Length; i++)
            {
                bool contains = true;
                for (int j = 0; j < excps.Length; j++)
                {
                    if (toolTypes[i] == excps[j])
                    {
                        contains = false;
                        break;
                    }
                }

                if (contains)
                {
                    return toolTypes[i];
                }
            }
            
            // If all three values are excluded, the level-1 first ball is returned regardless of
            // level.
            return HlToolDes.糖果乐园_球1_01;
        }
        
        /// <summary>
        /// 摧毁剩余数据
        /// </summary>
        public void DestroyRemain()
        {
            // Only the falling candies and obstacles are cleared; the AI and player balls are left
            // as they are.
            this._view.HlCandyFallCandyMgr_Widget.DestroyAll();
            this._view.HlCandyFallObstacleMgr_Widget.DestroyAll();
        }

        /// <summary>
        /// sprite按下
        /// </summary>
        private void OnDownSprite()
        {
            // Pressing the player sprite rewinds and pauses the reminder loop and hides the drag
            // hint, so neither repeats while the player is dragging.
            this._guideTween.Pause();
            this._guideTween.Goto(0);
            AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);
        }

        /// <summary>
        /// sprite提起
        /// </summary>
        private void OnUpSpriteAndStop()
        {
            // The voice and drag hint are replayed on release only until the first candy is
            // caught.
            if (this._isFistGuide)
            {
                Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05013.ogg");
                this.ShowGuide();
            }
            // Goto with play set to true restarts the reminder loop from its beginning, so the 5
            // second silence counts from the release.
            this._guideTween.Goto(0, true);
        }

        /// <summary>
        /// 显示引导
        /// </summary>
        private void ShowGuide()
        {
            // The hint ends at the candy centre point but at the player ball's height, so the hint
            // moves horizontally.
            var endWorldPos = this._view.HlCandyFallCandyMgr_Widget.GetCenterPointPos();
            endWorldPos.y = this._view.HlCandyPlayerBall_Widget.spriteBallTrans.transform.position.y;
            // World positions from the main camera are projected to screen space and then back
            // through the UI camera, so the drag hint can be drawn on the UI layer.
            var localPos = AppCore.UI.UICamera.ScreenToWorldPoint(
                this._view.Main_Camera_Camera.WorldToScreenPoint(
                    this._view.HlCandyPlayerBall_Widget.spriteBallTrans.transform.position));
            var endPos = this._view.Main_Camera_Camera.WorldToScreenPoint(endWorldPos);
            var endUiPos = AppCore.UI.UICamera.ScreenToWorldPoint(endPos);
            AppCore.Facade.SendNotification(AppCmd.SHOW_DRAG_GUIDE, localPos,endUiPos);
        }
        
        /// <summary>
        /// Sprite获得糖果
        /// </summary>
        private void OnSpriteGetCandy()
        {
            // The first caught candy ends the guide phase. It hides the hint and builds the
            // repeating reminder: a 5 s wait, the voice, then a wait as long as the clip, looping
            // forever. The sequence is not auto-killed, is bound to the view object and is created
            // paused.
            if (this._isFistGuide)
            {
                this._guideTween.Pause();
                this._guideTween.Goto(0);
                AppCore.Facade.SendNotification(AppCmd.HIDE_DRAG_GUIDE);
                var temp = Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05013.ogg");
                this._guideTween = DOTween.Sequence().AppendInterval(5f).AppendCallback(() =>
                {
                    Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05013.ogg");
                }).AppendInterval(temp.Length)
                    .SetLoops(-1).SetAutoKill(false).SetLink(this._view.gameObject).Pause();
                // Once the guide is over, everything held back during it starts: the AIs, falling
                // obstacles and the round timer. Setting isWaitGuide to false lets candies fall
                // normally.
                this._isFistGuide = false;
                for (int i = 0,iLen = this._spriteBallAIs.Length; i < iLen; i++)
                {
                    this._spriteBallAIs[i].SetUnstay();
                    this._spriteBallAIs[i].StartAI();
                }
                this._view.HlCandyFallObstacleMgr_Widget.StartFall();
                this._view.HlCandyFallCandyMgr_Widget.isWaitGuide = false;
                this._normalUiWidget.UnpauseTime();
            }

            // On every catch the reminder is paused and restarted only when the player is not
            // pressing the ball, so reminders resume after an idle catch.
            this._guideTween.Pause();
            if (this._view.HlCandyPlayerBall_Widget.IsDowning == false)
            {
                this._guideTween.Goto(0, true);
            }
        }

        /// <summary>
        /// AI移动时
        /// </summary>
        private void OnAIMove()
        {
            Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05014.ogg");
        }

        /// <summary>
        /// 监听移除
        /// </summary>
        protected override void OnRemoved()
        {
            // The reminder sequences are built with SetAutoKill(false), so they stay alive until
            // killed here.
            if (this._guideTween != null)
            {
                this._guideTween.Kill();
            }
        }

        /// <summary>
        /// 在进度超时中
        /// </summary>
        private void OnProgressTimeOut()
        {
            // The finish sequence runs as a scene coroutine because it waits for the voice and a
            // short delay.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.PlayFinish());
        }

        /// <summary>
        /// 玩法完成
        /// </summary>
        /// <returns></returns>
        private IEnumerator PlayFinish()
        {
            // The mask stays up for the length of the finish voice clip; FINISH_DRAG_BALL is sent
            // 0.5 s after the mask is hidden.
            this._normalUiWidget.ShowMaskPanel();
            this._normalUiWidget.Play(true,null);
            yield return Coro.Wait(
                Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05005.ogg").Length);
            this._normalUiWidget.HideMaskPanel();
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification(HomelandCandySpriteCmds.FINISH_DRAG_BALL);
        }

        /// <summary>
        /// 当进度超时立刻
        /// </summary>
        private void OnProgressTimeOutImmediately()
        {
            // The first timeout ends the guide for good, so later rounds take the non-guide path
            // in OnStartTime and GenerateAIs passes false to the AIs.
            if (this._isNeedGuide)
            {
                this._isNeedGuide = false;
                Log.Info("------引导结束-------");
                this._guideTween.Pause();
                this._guideTween.Kill();
            }
            
            // Player input is disabled and all balls are held in place before falling stops, so
            // nothing moves or catches after time runs out.
            this._view.HlCandyPlayerBall_Widget.SetInteracive(false);
            this._view.HlCandyPlayerBall_Widget.SetStay();
            
            for (int i = 0,iLen = this._spriteBallAIs.Length; i < iLen; i++)
            {
                this._spriteBallAIs[i].StopAI();
                this._spriteBallAIs[i].SetStay();
            }
            
            this._view.HlCandyFallCandyMgr_Widget.StopFall();
            this._view.HlCandyFallObstacleMgr_Widget.StopFall();
        }

        /// <summary>
        /// 开始部分
        /// </summary>
        private void StartPart()
        {
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.PlayStartPart());
            
        }

        /// <summary>
        /// 开始部分
        /// </summary>
        /// <returns></returns>
        private IEnumerator PlayStartPart()
        {
            // The player is moved to the play point half a second before the UI intro plays.
            AppCore.Facade.SendNotification(HomelandCandySpriteCmds.MOVE_TO_PLAYPOINT);
            yield return Coro.Wait(0.5f);
            this._normalUiWidget.ShowMaskPanel();
            // The progress bar is shown only after the intro finishes, and OnStartTime is passed
            // to it as the start callback.
            this._normalUiWidget.Play(false,()=>
            {
                this._normalUiWidget.ShowProgress(this.OnStartTime);
            });
            // Candies are prepared during the intro but begin falling only in OnStartTime.
            this._view.HlCandyFallCandyMgr_Widget.PrepareCandy();
        }

        /// <summary>
        /// 当开始时
        /// </summary>
        private void OnStartTime()
        {
            // The player ball is told whether this round is a guided one before any of the two
            // paths start.
            this._view.HlCandyPlayerBall_Widget.SetIsNeedGuide(this._isNeedGuide);
            
            if (this._isNeedGuide)
            {
                // In the guided round the timer is paused and only candies fall, with isWaitGuide
                // set; obstacles and AIs wait for the first catch in OnSpriteGetCandy.
                this._normalUiWidget.PauseTime();
                this._view.HlCandyFallCandyMgr_Widget.isWaitGuide = true;
                this._view.HlCandyFallCandyMgr_Widget.StartFall();
                // After 1.5 s the voice plays and a paused reminder loop is built with an extra
                // start delay of one clip length. The loop is started, the drag hint is shown and
                // input is enabled.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, ()=>
                {
                    var temp = Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05013.ogg");
                    this._guideTween = DOTween.Sequence().AppendInterval(5f).AppendCallback(() =>
                    {
                        Audio.Voice.Play("homelandcandysprite.seg/audio/voice/vjld05013.ogg");
                    }).AppendInterval(temp.Length)
                        .SetLoops(-1).SetDelay(temp.Length).SetAutoKill(false).SetLink(this._view.gameObject).Pause();
                    this._guideTween.Goto(0, true);
                    ShowGuide();
                    this._view.HlCandyPlayerBall_Widget.SetCamera(this._view.Main_Camera_Camera);
                    this._view.HlCandyPlayerBall_Widget.SetInteracive(true);
                },1.5f,true);
            }
            else
            {
                // Without the guide, candies, obstacles, player input and both AIs all start at
                // once.
                this._view.HlCandyFallCandyMgr_Widget.StartFall();
                this._view.HlCandyFallObstacleMgr_Widget.StartFall();
                this._view.HlCandyPlayerBall_Widget.SetInteracive(true);
                for (int i = 0,iLen = this._spriteBallAIs.Length; i < iLen; i++)
                {
                    this._spriteBallAIs[i].SetUnstay();
                    this._spriteBallAIs[i].StartAI();
                }
            }
                
        }
        
        /// <summary>
        /// 准备角色
        /// </summary>
        public void PrepareCharacters()
        {
            // The texture generator widget is created and initialised only once and reused on
            // later calls.
            if (this._generateChaTexCtrlWidget == null)
            {
                this._generateChaTexCtrlWidget =
                    AddWidget<HlCandyGenerateChaTexCtrlWidget>(this._view.GenerateCharacterTexture.transform);
                this._generateChaTexCtrlWidget.Init();
            }
            
            // Texture generation runs as a scene coroutine because each texture arrives through a
            // callback.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, this.GetCharacterTexes());
        }

        /// <summary>
        /// 获取角色纹理
        /// </summary>
        /// <returns></returns>
        private IEnumerator GetCharacterTexes()
        {
            // The texture array is allocated once, using the character count of the first call,
            // and then reused.
            var cs = AppCore.Facade.GetProxy<HlCandySpriteProxy>(HlCandySpriteProxy.NAME).GetChracters();
            if (this._cTexes == null)
            {
                this._cTexes = new Texture[cs.Length];
            }
            
            //将此脚本显示出来
            _generateChaTexCtrlWidget.gameObject.SetActive(true);
            
            // _texIndex selects the character and the slot in _cTexes; OnGetTex advances it, so
            // the loop counter i only counts iterations.
            this._texIndex = 0;
            for (int i = 0; i < cs.Length; i++)
            {
                yield return null;
                this._isDoneWait = false;
                // Each request is followed by a per-frame wait until OnGetTex sets _isDoneWait, so
                // textures are generated one at a time and in order.
                this._generateChaTexCtrlWidget.GetCharacter(cs[this._texIndex],this.OnGetTex);
                while (!this._isDoneWait)
                {
                    yield return null;
                }
            }

            // The index is reset and the generator hidden before the characters and their textures
            // are handed to the candy manager together.
            this._texIndex = 0;
            
            //设置脚本不激活
            _generateChaTexCtrlWidget.gameObject.SetActive(false);
           
            this._view.HlCandyFallCandyMgr_Widget.SetTexes(cs,this._cTexes);
        }

        /// <summary>
        /// 获取纹理
        /// </summary>
        /// <param name="t"></param>
        private void OnGetTex(Texture t)
        {
            // Stores the texture in the slot for the current request, then advances the index and
            // releases the waiting loop in GetCharacterTexes.
            this._cTexes[this._texIndex] = t;
            
            this._texIndex++;
            this._isDoneWait = true;
        }

        #endregion
       
    }

}
