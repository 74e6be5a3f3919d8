/*
 * Runs a digging mini-game for character writing, where each accepted stroke sends a shovel from
 * the stroke position to a row of holes and a digging shovel opens one hole per stroke. Init
 * resets the holes, picks as many holes as the character has strokes, loads the reward model in
 * the background and starts the intro coroutine. PlayFeedback starts one FlyToPen per stroke, and
 * each landing restarts PlayDigHole, which digs until it catches up with the landed count. When
 * the last hole is dug, the rewards appear; PlayFinishFeedback then shows the cards, and Skip
 * tears all of this down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using CoroutineID = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using RectTransform = UnityEngine.RectTransform;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_DigSandWidget:WriteInteractionBaseWidget
    {
        // 挖土铲子
        public GameObject DigShovel { get; private set; }
        // 游戏管理器
        public GameObject GameMgr { get; private set; }
        // 铲子
        public GameObject Shovel { get; private set; }
        // 铲土动画
        public Animator DigShovelAnimator { get; private set; }
        //洞口
        public GameObject Holes { get; private set; }
        //变笔刷特效
        public GameObject ChangeBrushEffect { get; private set; }
        // 变身特效
        public GameObject ChangeEffect { get; private set; }
        // 展示特效
        public GameObject ShowAwardEffect { get; private set; } 
        /// <summary>
        /// Holds one FlyToPen coroutine per stroke feedback so Init and Skip can cancel every
        /// in-flight shovel.
        /// </summary>
        private List<CoroutineID>            _flyToDigSandCor   = new List<CoroutineID>();  //生成飞行泥土协程
        private readonly List<Transform>     _holes             = new List<Transform>();//根据需要播放铲土动画的洞口容器
        private readonly List<Transform>     _flyObjs           = new List<Transform>();//泥土飞行物体容器
        private          string              _character;                                //当前要挖出的字
        /// <summary>
        /// Counts shovels that have finished flying; PlayDigHole digs until _curDigNum catches up
        /// to this value.
        /// </summary>
        private          int                 _curDigIndex;                              //当前飞行泥土数量
        /// <summary>
        /// Counts holes already opened by PlayDigHole and indexes the next hole to reveal; it never
        /// exceeds _curDigIndex.
        /// </summary>
        private          int                 _curDigNum;                                //当前挖土数量
        /// <summary>
        /// Counts shovels launched, raised as soon as a flight starts, so quick strokes each claim
        /// their own hole before earlier flights land.
        /// </summary>
        private          int                 _curShowHole;                              //当前显示洞口数量,用于显示挖出来的坑
        private          DigSandModelBaseWidget _currentModelBaseWidget;                    //创建的挖土结尾灵光物体
        private          AudioClip           _termsAudioClip;                           //术语音频
        private          CoroutineID         _startGameCor;                             //开始游戏时协程
        private          CoroutineID         _endCor;                                   //结束时协程
        private          CoroutineID         _digHoleCor;                               //铲土协程

        public const string AB = "writestep_digsand.seg/prefab/w_digsand.prefab";

        /// <summary>
        /// Protected, so instances come from the widget framework rather than direct construction.
        /// </summary>
        protected W_DigSandWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GameMgr = BaseView.FindObject("GameMgr", transform);
            Shovel = BaseView.FindObject("GameMgr/铲子", transform);
            DigShovel = BaseView.FindObject("GameMgr/挖土铲子", transform);
            // The Animator sits on the first child of the digging shovel, so the shovel prefab
            // must keep it at child index 0.
            DigShovelAnimator = DigShovel.transform.GetChild(0).GetComponent<Animator>();
            Holes = BaseView.FindObject("GameMgr/Hole", transform);
            ChangeBrushEffect = BaseView.FindObject("GameMgr/变笔刷特效", transform);
            ChangeEffect = BaseView.FindObject("GameMgr/变身特效", transform);
            ShowAwardEffect = BaseView.FindObject("GameMgr/展示特效", transform);
        }

        protected override void SetGameParameter()
        {
            // Only one sprite name is listed, and LoadSprites registers its prefab under the same
            // key.
            _wType = WritingInteractionType.DigSand;
            _spriteNameList = new List<string>()
            {
                "太一"
            };
        }

        protected override List<string> GetAllAudioClip()
        {
            List<string> list = new List<string>();
            list.Add("writestep_digsand.seg/audio/sound/sfxcgxie007.ogg");
            // The dig sound is listed with every voice clip so it is part of the audio list the
            // base class receives.
            list.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_digsand_seg.audio.voice.all);
            return list;
        }

        protected override void AddOpenAndEndingAudioKeys()
        {
            // A stored flag picks between the two opening voice lines; EndShow sets that flag to
            // true once a round finishes.
            _openAudioKeys = new[] { WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepDigSand ? 
                "writestep_digsand.seg/audio/voice/vxzty0902.ogg" : "writestep_digsand.seg/audio/voice/vxzty0901.ogg" };
            // The ending key depends on _character, so it must be built after Init has set
            // _character.
            _endingAudioKeys = new[] { WriteStepProxy.SentenceAudio(_character) };
        }

        public  override async  UniTask    Init(int strokeCount,Action finish)
        {
            // Set before awaiting base.Init because the audio keys and the gift model are derived
            // from it.
            _character = WriteStepProxy.CurCharacter;
            await base.Init(strokeCount,finish);
            // After the await the widget may have been disposed or hidden, so the reset is skipped
            // rather than run on a dead object.
            if(IsDisposed||!gameObject.activeSelf) return;
            // 变量重置
            _curDigIndex   = 0;
            _curDigNum = 0;
            _curShowHole   = 0;
            // ScaleHideSceneObj shrinks this effect to zero, so its scale is restored for the next
            // round.
            ShowAwardEffect.transform.localScale = Vector3.one * 0.7f;
            //初始化洞口数据
            for (int i = 0; i < Holes.transform.childCount; i++)
            {
                Transform hole = Holes.transform.GetChild(i);
                if (hole.childCount > 0)
                {
                    for (int j = 0; j < hole.childCount; j++)
                    {
                        // Re-enables every hole's children, undoing GetNeedDigHoles hiding those
                        // of the first selected hole in an earlier round.
                        hole.GetChild(j).gameObject.SetActive(true);
                    }
                }
                // All holes start hidden; PlayDigHole reveals them one at a time.
                hole.gameObject.SetActive(false);
            }
            
            // Must run before GetGiftModel, which reads _holes by the stroke count.
            GetNeedDigHoles(_totalStrokeCount);
            //生僻字界面小精灵的状态
            SetSpriteAnimator("Idle");
            // Not awaited, so the intro can start while the card, term audio and model load.
            GetGiftModel();
            //生成拖拽泥土协程
            for (int i = _flyToDigSandCor.Count-1; i >=0; i--)
            {
                // Removed in reverse so no stale flight from a previous round can still move
                // _curDigIndex or _curShowHole.
                _flyToDigSandCor[i].RemoveCor();
            }
            _flyToDigSandCor.Clear();
            if (_startGameCor != null)
            {
                _startGameCor.RemoveCor();
            }
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        /// <summary>
        /// 获取需要挖的坑
        /// </summary>
        private void GetNeedDigHoles(int strokeCount)
        {
            // Chooses where in the child list of Holes the dig row starts, from the stroke count.
            int holeStartIndex = 0;
            _holes.Clear();
            
            // With 12 or more strokes the row starts at hole 0; under 6 it starts at 9; otherwise
            // at 4. For 8 strokes, holes 4 to 11 are used; for 3 strokes, holes 9 to 11.
            if (strokeCount >= 12)
            {
                holeStartIndex = 0;
            }
            else if (strokeCount < 6)
            {
                holeStartIndex = 9;
            }
            else
            {
                holeStartIndex = 4;
            }
            
            // Takes exactly strokeCount consecutive holes, so Holes needs at least start index
            // plus strokeCount children.
            for (int i = holeStartIndex; i < holeStartIndex+strokeCount; i++)
            {
                _holes.Add(Holes.transform.GetChild(i));
            }

            // Needs at least one stroke, since _holes[0] is read; only this first hole has its
            // child objects hidden.
            Transform littleHole = _holes[0];
            if (littleHole.childCount > 0)
            {
                for (int i = 0; i < littleHole.childCount; i++)
                {
                    littleHole.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// 获取挖土礼物
        /// </summary>
        private async void GetGiftModel()
        {
            // Each await is followed by a disposal and active check, since this runs without being
            // awaited by Init.
            await LoadAndInitCharacterCard(_character);
            if(IsDisposed||!gameObject.activeSelf) return;
            (bool,AudioClip) res = await WriteStepProxy.GetTermAudioName(_character).SuppressCancellationThrow();
            // The clip may be null; EndShow then logs an error and falls back to a fixed 1.5
            // second wait.
            _termsAudioClip = res.Item2;
            if(IsDisposed||!gameObject.activeSelf) return;
            (bool, GameObject) res2 = await WriteStepProxy.GetCharacterModel(_character).SuppressCancellationThrow();
            if(IsDisposed||!gameObject.activeSelf) return;
            GameObject model = res2.Item2;
            
            var obj = UnityEngine.Object.Instantiate(model,GameMgr.transform);
            
            // Disposes the model from any earlier round before the new one is registered, so only
            // one model widget is tracked.
            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }
            
            _currentModelBaseWidget = AddWidget<DigSandModelBaseWidget>(obj.transform);

            // The last chosen hole is passed as the model's anchor, so the reward belongs to the
            // final hole dug; this relies on _holes holding _totalStrokeCount entries.
            Transform holeTransform = _holes[_totalStrokeCount-1];
            _currentModelBaseWidget.Init(_character,_mainCamera,holeTransform);
        } 

        /// <summary>
        /// 加载小精灵
        /// </summary>
        protected async override UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();
            var res = await AppCore.Res.LoadAsync<GameObject>("writestep_digsand.seg/prefab/taiyi.prefab", Token).AsUniTask(true);
            if(IsDisposed||res==null|| null==res.Result) return;
           
            // The key matches the single name set in SetGameParameter.
            _spriteLoadedPreDic.TryAdd("太一", res.Result);
        }
            
        private IEnumerator StartGame()
        {
            // The waits give the camera move and the sprite scale-up time to run before the write
            // UI and prologue start.
            Facade.SendNotification("scenecameracmds_move_to_point",CameraPoint.transform);
            yield return Coro.Wait(0.5f);
            Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            ScaleShowSprite();
            yield return Coro.Wait(0.3f);
            ShowAndSetReadyToWriteUI();
            // The flag is read here, before EndShow sets it, so the first round gets the
            // first-time prologue.
            bool isFirst = WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepDigSand;
            ChineseCharacterUtility.StartCor(RefSObject, PlayOpenPrologueToWrite(isFirst));
        }
        
        /// <summary>
        /// 开场提示语
        /// </summary>
        /// <returns></returns>
        protected override float PlayOpenPrologue()
        {
            SetSpriteAnimator("Speak");
            return base.PlayOpenPrologue();
        }

        /// <summary>
        /// 课程一：提示语结束
        /// </summary>
        public  override void StopOpenPrologue()
        {
            // Does nothing when no opening audio was started, which leaves the sprite animation
            // unchanged.
            if (string.IsNullOrEmpty(_openKeyAudioName)) return;
            base.StopOpenPrologue();
            SetSpriteAnimator("Idle");
        }

        /// <summary>
        /// 小精灵从展示位飞到书写位
        /// </summary>
        /// <returns></returns>
        protected override IEnumerator SpriteFlyToWritePanel()
        {
            Transform spriteTf = _spritePrefab.transform;
            Vector3 spriteScale = spriteTf.localScale;
            ChangeSpritePrefabLayer(13);
            
            Vector3[] wps = new Vector3[3];
            wps[0] = spriteTf.position;
            // The path ends 0.3 below the pen position, with a midpoint halfway along and lifted
            // by one unit to form an arc.
            wps[2] = this._spriteChangeToPenPos-Vector3.up*0.3f;
            wps[1] = (wps[2] - wps[0]) / 2 + wps[0]+Vector3.up;
            // The sprite turns for 0.3 seconds before it starts flying along the path.
            spriteTf.DOLocalRotate(new Vector3(0, -45, 0), 0.3f).SetLink(_spritePrefab);
            yield return Coro.Wait(0.3f);
            spriteTf.DOPath(wps, 0.8f, PathType.CatmullRom, PathMode.Full3D)
                .SetLink(_spritePrefab);
            // Scaling and the path both last 0.8 seconds, while the brush effect fires at 0.7 so
            // it covers the end of the flight.
            spriteTf.DOScale(spriteScale*0.65f, 0.8f).SetLink(_spritePrefab);
            SetSpriteAnimator("Fly");
            yield return Coro.Wait(0.7f);
            PlaySpriteChangeEffect(ChangeBrushEffect,spriteTf);
            yield return Coro.Wait(0.1f);
            SetSpriteAnimator("Idle");
            if (_wordTf != null)
            {
                // When a word transform exists, the tweens are killed and the sprite is put at a
                // fixed local position.
                spriteTf.DOKill();
                spriteTf.localPosition = new Vector3(-1.45f, 0, 0);
            }
            spriteTf.localEulerAngles = new Vector3(-8, 5, 0);
            // The original scale is put back before hiding, so EndShow can show the sprite again
            // at full size.
            spriteTf.localScale = spriteScale;
            _spritePrefab.SetActive(false);
            yield return Coro.Wait(0.1f);
            Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Facade.SendNotification("writestepcmds_set_can_write_character");
        }

        /// <summary>
        /// 播放反馈动画
        /// </summary>
        public override void PlayFeedback (Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // The stroke position is in UI camera space; it goes through screen space to get a
            // world point in the game scene.
            var screenPos = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(screenPos);
            
            _flyToDigSandCor.Add(ChineseCharacterUtility.StartCor(RefSObject, FlyToPen(pos, cb, finish)));
        }
        
        /// <summary>
        /// 挖铲子飞向洞口
        /// </summary>
        private  IEnumerator   FlyToPen(Vector3 pos, Action cb,Action finish)
        {
            // Once every hole has a shovel on its way, further feedback starts no flight, and
            // neither cb nor finish is called.
            if (_curShowHole >= _holes.Count) yield break;

            //先获取可用的铲土物体
            Transform curFlyTF = GetOrInstanceFlyObj();
            curFlyTF.position = pos;
            cb?.Invoke();
            
            //飞行路径
            Vector3[] wps = new Vector3[3];
            wps[0] = curFlyTF.position;
            // The first shovel flies to the first hole, and the digging shovel is placed there;
            // later shovels aim at the digging shovel, which PlayDigHole moves hole by hole.
            if (_curShowHole == 0)
            {
                wps[2] = _holes[_curShowHole].position;
                DigShovel.transform.position = wps[2];
            }
            else
            {
                wps[2] = DigShovel.transform.position;
            }

            wps[1] = (wps[2] - wps[0]) / 2 + wps[0]+Vector3.up;
            
            //生成泥土开始飞行
            _curShowHole++;
            curFlyTF.DOPath(wps, 0.8f,PathType.CatmullRom,PathMode.Full3D).SetEase(Ease.Linear).SetLink(curFlyTF.gameObject);
            //飞行结束
            yield return Coro.Wait(0.8f);
            curFlyTF.gameObject.SetActive(false);
            _curDigIndex++;
            // Stops on more than 15 landings or more landings than strokes, logging the counts
            // instead of digging again.
            if (_curDigIndex > 15 || _curDigIndex > _totalStrokeCount)
            {
                Log.Error($"======（写）挖的数量：{_curDigIndex}===笔画数：{_totalStrokeCount}");
                yield break;
            }//如果出现重复进入，那么跳出，开始挖土移动吧
              
            // Restarting is safe for the count because the new run keeps looping until _curDigNum
            // reaches _curDigIndex, so landings made while digging are still dug.
            if (_digHoleCor!=null) { _digHoleCor.RemoveCor(); }
            _digHoleCor = ChineseCharacterUtility.StartCor(RefSObject, PlayDigHole(finish));
        }

        private IEnumerator PlayDigHole(Action finish) 
        {
            // 显示挖铲子
            DigShovelAnimator.gameObject.SetActive(true);
            // Updating by zero before enabling sets the animator's pose before it is shown.
            DigShovelAnimator.Update(0);
            DigShovelAnimator.enabled = true;
            
            GameObject ef = DigShovel.transform.Find("铲土特效").gameObject;
            
            Audio.Sound.Play("writestep_digsand.seg/audio/sound/sfxcgxie007.ogg");
            // Each pass takes about 0.85 seconds; three landed shovels give three passes, about
            // 2.55 seconds.
            while (_curDigNum < _curDigIndex)
            {
                // 要同时播放特效以及两个洞口的上移动作
                yield return Coro.Wait(0.4f);
                // Hiding and then showing replays the dig effect on every pass instead of leaving
                // it on.
                EffectManager.HideHolders(ef.name,ef);
                EffectManager.ShowHolders(ef.name,ef);
                _holes[_curDigNum].gameObject.SetActive(true);
                int nextHolleIdx = _curDigNum+1;
                // The last hole has no next hole, so the shovel stays in place after the final
                // dig.
                if (nextHolleIdx < _holes.Count)
                {
                    DigShovel.transform.DOMove(_holes[nextHolleIdx].position, 0.45f,false)
                        .SetLink(DigShovel);
                }
                yield return Coro.Wait(0.45f);
                _curDigNum++;
            }

            // 挖铲子挖土结束
            DigShovelAnimator.gameObject.SetActive(false);
            DigShovelAnimator.enabled = false;
            //显示礼物
            if (_curDigNum >= _totalStrokeCount)
            {
                // Waits as long as the model reports its reward appearance takes before switching
                // its layer and showing the award effect.
                yield return Coro.Wait(_currentModelBaseWidget.AppearRewards());
                _currentModelBaseWidget.transform.GetChild(0).ChangeLayer(13);
                EffectManager.HideHolders(ShowAwardEffect.name,ShowAwardEffect);
                EffectManager.ShowHolders(ShowAwardEffect.name,ShowAwardEffect);
                finish?.Invoke();
            }
        }

        /// <summary>
        /// 获取可用的飞行物体
        /// </summary>
        /// <returns></returns>
        private Transform GetOrInstanceFlyObj()
        {
            Transform tf = null;
            bool isGet = false;
            if (_flyObjs.Count > 0)
            {
                // Reuses the first inactive flying shovel; FlyToPen hides each one after landing,
                // so the pool only grows when flights overlap.
                for (int i = 0; i < _flyObjs.Count; i++)
                {
                    if (!_flyObjs[i].gameObject.activeSelf)
                    {
                        isGet = true;
                        tf = _flyObjs[i];
                        break;
                    }
                }
            }

            if (!isGet)
            {
                // A copy of the Shovel template is made under GameMgr and kept in the pool.
                tf = UnityEngine.Object.Instantiate(Shovel,GameMgr.transform).transform;
                _flyObjs.Add(tf.transform);
            }
            // Tweens from an earlier use are killed and scale, child and trail are reset, since a
            // reused object may carry the state of its last flight.
            tf.DOKill();
            tf.localScale = Vector3.one;
            tf.GetChild(0).gameObject.SetActive(true);
            tf.GetChild(0).Find("铲子_1/铲子_2/通用场景光球拖尾01").gameObject.SetActive(true);
            tf.gameObject.SetActive(true);
            return tf;
        }

        /// <summary>
        /// 正确漫画结束处理
        /// </summary>
        public override void PlayFinishFeedback(Action finish)
        {
            if (_endCor!=null) { _endCor.RemoveCor(); }
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }
        
        /// <summary>
        /// 结束展示：精灵变回并展示卡牌
        /// </summary>
        private IEnumerator EndShow(Action finish)
        {
            // Marks the round as played, which changes the opening voice and prologue chosen next
            // time.
            WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepDigSand = true;
            
            _saveWordPicture?.Invoke();
            
            Facade.SendNotification("writestepcmds_is_direct_show_common_write_ui",false);
            
            //播放精灵变身前光效
            PlaySpriteChangeEffect(ChangeEffect, _spritePrefab.transform);
            yield return Coro.Wait(0.1f);
            _spritePrefab.transform.localScale = _spriteScale;
            _spritePrefab.SetActive(true);
            SetSpriteAnimator("Idle");
            yield return Coro.Wait(0.5f);
            
            _spritePrefab.transform.ChangeLayer(0);
            
            //计算卡牌容器位置
            Vector3 screenMidPos = _mainCamera.WorldToScreenPoint(_currentModelBaseWidget.CardsPos.transform.position);
            Vector3 renderTexturePos = AppCore.UI.UICamera.ScreenToWorldPoint(screenMidPos);
            
            //卡牌动画部分
            Facade.SendNotification("writestepcmds_show_cards", renderTexturePos);
            yield return Coro.Wait(0.3f);
            SetSpriteAnimator("Speak");
            
            yield return Coro.Wait(0.3f);
            
            // Used when the term clip is missing, so the card and sprite timing still continues.
            float audioLength = 1.5f;
            if (_termsAudioClip == null)
            {
                Log.Error($"音频为空");
            }
            else
            {
                audioLength = Audio.Voice.Play(_termsAudioClip.name,_termsAudioClip).Length;
            }
            
            // The cards read and scale for as long as the term audio lasts, and the coroutine
            // waits that same length.
            Facade.SendNotification("writestepcmds_read_and_scale_cards", audioLength);
            yield return Coro.Wait(audioLength);
            SetSpriteAnimator("Idle");
            yield return Coro.Wait(0.5f);
            
            finish?.Invoke();
        }
        
        /// <summary>
        /// 结束
        /// </summary>
        public override string GetEndingKey()
        {
            // Has a side effect: the sprite switches to speaking whenever the ending key is asked
            // for.
            SetSpriteAnimator("Speak");
            return _endingAudioKeys[0];
        }

        /// <summary>
        /// 结束音频播放完后触发
        /// </summary>
        public override void PlayHappy()
        {
             ShowFinalEffect();
        }
        
        /// <summary>
        /// 结束音频播放完后触发
        /// </summary>
        public override void SpeakSentenceOver()
        {
            SetSpriteAnimator("Idle");
        }
        
        private void SetSpriteAnimator(string animName)
        {
            // Clears all three flags first, so only one of Speak, Idle and Fly is true at a time.
            ResetAnim();
            _spriteAnimator.SetBool(animName,true);
        }
        
        private void ResetAnim()
        {
            _spriteAnimator.SetBool("Speak", false);
            _spriteAnimator.SetBool("Idle", false);
            _spriteAnimator.SetBool("Fly", false);
        }

        /// <summary>
        /// 关闭精灵
        /// </summary>
        public void ScaleHideSceneObj()
        {
            if (_spritePrefab != null)
            {
                // Shrinks rather than deactivates, so Init has to reset the award effect scale
                // before reuse.
                _spritePrefab.transform.DOScale(Vector3.zero, .3f).SetLink(_spritePrefab);
            }

            Facade.SendNotification("writestepcmds_stop_and_scale_hide_cards");
            // 展示特效
            if (_currentModelBaseWidget != null)
            {
                // The award effect and the model are only shrunk when a model exists.
                ShowAwardEffect.transform.DOScale(Vector3.zero, .3f).SetLink(ShowAwardEffect);
                _currentModelBaseWidget.transform.GetChild(0).DOScale(Vector3.zero, .3f).SetLink(_currentModelBaseWidget.transform.GetChild(0).gameObject);
            }
        }

        /// <summary>
        /// 跳过的处理
        /// </summary>
        public override void Skip()
        {
            // Every coroutine that could still move shovels or reveal holes is stopped before the
            // scene objects are reset.
            if (_startGameCor!=null) { _startGameCor.RemoveCor(); }
            if (_digHoleCor!=null) { _digHoleCor.RemoveCor(); }
            //根据数量遍历移除协程
            for (int i = _flyToDigSandCor.Count - 1; i >= 0; i--)
            {
                _flyToDigSandCor[i].RemoveCor();
            }
            _flyToDigSandCor.Clear();
            //重置所有洞口
            for (int i = 0; i < Holes.transform.childCount; i++)
            {
                Holes.transform.GetChild(i).gameObject.SetActive(false);
            }
            
            //重置铲子
            for (int i = 0; i < _flyObjs.Count; i++)
            {
                _flyObjs[i].gameObject.SetActive(false);
            }
            
            //如果挖土动画没有播放完，设置其动画结尾
            if (DigShovelAnimator.enabled)
            {
                // The animator is updated once more before being disabled, then hidden.
                DigShovelAnimator.Update(0);
                DigShovelAnimator.enabled = false;
            }
            
            DigShovelAnimator.gameObject.SetActive(false);

            //重置特效
            GameObject ef = DigShovel.transform.Find("铲土特效").gameObject;
            EffectManager.HideHolders(ef.name,ef);
            EffectManager.HideHolders(ShowAwardEffect.name,ShowAwardEffect);
            EffectManager.HideHolders(ChangeEffect.name,ChangeEffect);
            EffectManager.HideHolders(ChangeBrushEffect.name,ChangeBrushEffect);
            
            // The cards window is closed both before and after base.Skip.
            AppCore.UI.Close(UIs.WndCharacterCards);
            if (_currentModelBaseWidget != null)
            {
                // The model is stopped before being disposed and cleared, so a later Init loads a
                // fresh one.
                _currentModelBaseWidget.Stop();
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }

            base.Skip();
            AppCore.UI.Close(UIs.WndCharacterCards);
        }
    }
}
