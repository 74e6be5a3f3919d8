/*
 * Runs the embroidery variant of the character-writing step. Init resets the round counters, stops
 * leftover flights and loads a model onto the hidden embroidery machine, taking either a fixed
 * model or one for the current character. It then starts StartGame, which moves the camera, pops
 * the machine in and plays the prologue. Each stroke's PlayFeedback starts a FlyToPen coroutine
 * that arcs a pooled yarn ball to the centre of a model part and then has EmbroiderMethod
 * embroider it, and the finish callback fires once completions reach the total stroke count.
 * PlayFinishFeedback runs EndShow for the closing speech, and Skip stops every stored coroutine
 * and tears the model down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using static Hotfix.Audio;
using static Hotfix.AppCore;
using App.Main;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 刺绣
    /// </summary>
    public class W_EmbroiderWidget : WriteInteractionBaseWidget
    {
        /// <summary>
        /// 预设包路径
        /// </summary>
        public const string AB = "writestep_embroider.seg/prefab/w_embroider.prefab";

        #region 属性

        /// <summary>
        /// Found by path in InitFinder; WoolenBall is the template that GetOrInstanceFlyObj clones,
        /// and the effect objects are moved and restarted through EffectManager rather than
        /// instantiated.
        /// </summary>
        public GameObject GameMgr { get; private set; }
        public GameObject EmbroiderMachine { get; private set; }
        public GameObject WoolenBall { get; private set; }
        public GameObject ChangeBrushEffect { get; private set; }
        public GameObject ChangeEffect { get; private set; }
        public GameObject WoolenBallRotateEffect { get; private set; }

        #endregion

        #region 变量

        /// <summary>
        /// 渲染器缓存
        /// </summary>
        private List<Renderer> _rds = new List<Renderer>();

        /// <summary>
        /// Fetched from the facade on every access instead of being cached, so each use gets
        /// whatever proxy is registered under that name at that moment.
        /// </summary>
        private W_EmbroiderProxy EmbroiderProxy { get => AppCore.Facade.GetProxy<W_EmbroiderProxy>("W_EmbroiderProxy"); }

        /// <summary>
        /// 当前文字
        /// </summary>
        private string _character;

        /// <summary>
        /// 当前显示的序列号
        /// </summary>
        private int _curShowNum;

        /// <summary>
        /// 当前需要绣几笔
        /// </summary>
        private int _curNeedWriteCount;

        /// <summary>
        /// 完成几笔了
        /// </summary>
        private int _completeWriteNum;

        /// <summary>
        /// 当前汉字刺绣模型脚本
        /// </summary>
        private EmbroiderModelBaseWidget _currentModelBaseWidget;

        /// <summary>
        /// 名词对应的音频
        /// </summary>
        private AudioClip _termsAudioClip;

        /// <summary>
        /// 开始游戏携程
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _startGameCor;

        /// <summary>
        /// 绣的过程携程
        /// </summary>
        private List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID> _flyToEmbroiderCor = new List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID>();

        /// <summary>
        /// 结束携程
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _endCor;

        /// <summary>
        /// 飞行毛线缓存池
        /// </summary>
        private List<Transform> _flyObjs = new List<Transform>();

        /// <summary>
        /// 记录刺绣的部件（按笔画记录）
        /// </summary>
        private int _embroiderIndex;

        /// <summary>
        /// 记录刺绣的部件（按需要绣的笔画记录）
        /// </summary>
        private int _showEmbroiderIndex;

        #endregion

        protected W_EmbroiderWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Init, the model loaders and the flight coroutines use these objects without null checks,
        /// so each relative path has to match the prefab hierarchy under this transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            GameMgr = BaseView.FindObject("GameMgr", transform);
            EmbroiderMachine = BaseView.FindObject("GameMgr/汉字主版本-写环节-刺绣-刺绣机", transform);
            WoolenBall = BaseView.FindObject("GameMgr/毛线球", transform);
            ChangeBrushEffect = BaseView.FindObject("GameMgr/变笔刷特效", transform);
            ChangeEffect = BaseView.FindObject("GameMgr/变身特效", transform);
            WoolenBallRotateEffect = BaseView.FindObject("GameMgr/刺绣毛线旋转特效", transform);
        }

        protected override void SetGameParameter()
        {
            // The single sprite key declared here is the same key LoadSprites uses when it stores
            // the loaded prefab.
            _wType = WritingInteractionType.Embroider;
            _spriteNameList = new List<string>() { "太一" };
        }

        /// <summary>
        /// 获取需要加载的所有音频资源
        /// </summary>
        protected override List<string> GetAllAudioClip()
        {
            List<string> list = new List<string>();

            // Merges the sound and voice path lists from the generated resource tables, so every
            // clip in both folders is requested.
            list.AddRange(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep.writestep_embroider_seg.audio.sound.all);
            list.AddRange(Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep.writestep_embroider_seg.audio.voice.all);

            return list;
        }

        protected override void AddOpenAndEndingAudioKeys()
        {
            // The stored first-time flag picks one of two prologue voice keys; EndShow sets that
            // flag to true when a round ends.
            _openAudioKeys = new string[] { WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepEmbroider ? "writestep_embroider.seg/audio/voice/vxzty0802.ogg" : "writestep_embroider.seg/audio/voice/vxzty0801.ogg" };

            // In the fixed case the single ending key is null, and GetEndingKey returns element 0
            // as it is, so callers receive null.
            _endingAudioKeys = new string[] { EmbroiderProxy.IsFixedGift ? null : WriteStepProxy.SentenceAudio(_character)};
        }
        /// <summary>
        /// The character and the fixed flag are set before the base initialization is awaited, so
        /// any IsFixedGift read during that await sees the value for the current character.
        /// </summary>
        public override async UniTask Init(int strokeCount, Action finish)
        {
            //字
            _character = WriteStepProxy.CurCharacter;

            //当前刺绣是否需要固定（进库的才固定，因为刺绣模型内容固定了）
            EmbroiderProxy.SetIsFixedCommonGift(_character);

            // The await may outlast the widget, so nothing past this point runs if it was disposed
            // or hidden meanwhile.
            await base.Init(strokeCount, finish);

            //组件需要显示才可以加载模型或者进去游戏
            if (IsDisposed || gameObject.activeSelf == false) return;

            //字
            _character = WriteStepProxy.CurCharacter;
            // _curShowNum counts flights launched, _curNeedWriteCount counts flights that have
            // arrived, and _completeWriteNum counts finished embroider timers; all three start
            // from zero each round.
            _curNeedWriteCount = 0;
            _completeWriteNum = 0;
            _curShowNum = 0;

            //清除正在刺绣的携程
            foreach (var cor in _flyToEmbroiderCor)
            {
                // Stopping the previous round's flights keeps them from advancing the counters
                // that were just reset.
                ChineseCharacterUtility.RemoveCor(cor);
            }
            _flyToEmbroiderCor.Clear();

            //模型部件清零
            _showEmbroiderIndex = 0;
            // These running totals are only advanced in the fixed case, where one stroke can cover
            // several model parts.
            _embroiderIndex = 0;

            //父节点初始化
            SetSpriteAnimator("Idle");

            //加载物体预设
            if (EmbroiderProxy.IsFixedGift)
            {
                // Both loaders are async void and are not awaited, so StartGame starts right away
                // and the model can be attached after the machine has already appeared.
                GetFixedGiftModel();
            }
            else
            {
                GetGiftModel();
            }
            // The machine stays at zero scale until StartGame tweens it to full size.
            EmbroiderMachine.transform.localScale = Vector3.zero;

            //开始游戏携程
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            // Any earlier StartGame is removed first, so only one opening sequence runs at a time.
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        /// <summary>
        /// 获取固定模型
        /// </summary>
        private async void GetFixedGiftModel()
        {
            // Waits half a second before loading the fixed prefab; after each await the widget is
            // checked for disposal or hiding, and the load's success flag is discarded.
            await UniTask.Delay(500).SuppressCancellationThrow(); if (IsDisposed || gameObject.activeSelf == false) return;
            var (result, modelPrefab) = await EmbroiderProxy.GetFixedModel().SuppressCancellationThrow(); if (IsDisposed || gameObject.activeSelf == false) return;

            // Instantiated under GameMgr, then reparented to the machine with the same local
            // offset the character model uses, so it scales together with the machine's pop-in
            // tween.
            GameObject fixedModel = UnityEngine.Object.Instantiate(modelPrefab, GameMgr.transform);
            fixedModel.transform.SetParent(EmbroiderMachine.transform);
            fixedModel.transform.localPosition = new Vector3(0, 1.872f, 0.1534843f);
            fixedModel.transform.localScale = Vector3.one;

            //场景物体脚本创建
            if (_currentModelBaseWidget != null)
            {
                // The previous model widget is disposed first so that only one model widget is
                // ever attached.
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }

            // The first child of this model holds the parts that FlyToPen and EmbroiderMethod
            // address by index.
            _currentModelBaseWidget = AddWidget<EmbroiderModelBaseWidget>(fixedModel.transform);
            _currentModelBaseWidget.Init(_character, _mainCamera, _totalStrokeCount);
        }

        /// <summary>
        /// 获取非固定模型
        /// </summary>
        private async void GetGiftModel()
        {
            // Loads the character card, then the term audio, then the model, checking for disposal
            // or hiding between steps.
            await LoadAndInitCharacterCard(_character); if (IsDisposed || gameObject.activeSelf == false) return;

            var audioClip = await WriteStepProxy.GetTermAudioName(_character).SuppressCancellationThrow();
            // Stored even when the load yields no clip; EndShow falls back to a 1.5 second wait
            // when it finds null.
            _termsAudioClip = audioClip.Item2;

            if (IsDisposed || gameObject.activeSelf == false) return;
            var (_, modelPrefab) = await WriteStepProxy.GetCharacterModel(_character).SuppressCancellationThrow(); if (IsDisposed || gameObject.activeSelf == false) return;

            GameObject characterModel = UnityEngine.Object.Instantiate(modelPrefab, GameMgr.transform);
            characterModel.transform.SetParent(EmbroiderMachine.transform);
            characterModel.transform.localPosition = new Vector3(0, 1.872f, 0.1534843f);
            characterModel.transform.localScale = Vector3.one;

            //场景物体脚本创建
            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }

            _currentModelBaseWidget = AddWidget<EmbroiderModelBaseWidget>(characterModel.transform);
            _currentModelBaseWidget.Init(_character, _mainCamera, _totalStrokeCount);
        }

        protected override async UniTask LoadSprites()
        {
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();

            // If the load fails or the widget is disposed, the method returns with the dictionary
            // left empty.
            var amigoRes = await AppCore.Res.LoadAsync<GameObject>("writestep_embroider.seg/prefab/taiyi.prefab", Token).AsUniTask(); if (IsDisposed || amigoRes == null || null == amigoRes.Result) return;
            _spriteLoadedPreDic.TryAdd("太一", amigoRes.Result);
        }

        #region 开始

        /// <summary>
        /// The timing is a 0.3 s wait after the camera move, a 0.15 s machine pop-in, then another
        /// 0.3 s before the ready UI and prologue. The first-time flag is read here, before EndShow
        /// can set it.
        /// </summary>
        private IEnumerator StartGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint.transform);
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.3f);

            EmbroiderMachine.transform.DOScale(1, 0.15f).SetLink(EmbroiderMachine);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            ScaleShowSprite();

            yield return Coro.Wait(0.3f);
            ShowAndSetReadyToWriteUI();
            var isFirstLoad = WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepEmbroider;

            //播放开场白
            ChineseCharacterUtility.StartCor(RefSObject, PlayOpenPrologueToWrite(isFirstLoad));
        }
        protected override float PlayOpenPrologue()
        {
            // Switches the sprite to its speaking state before the base class starts the prologue
            // audio and returns its duration.
            SetSpriteAnimator("Speak");

            return base.PlayOpenPrologue();
        }

        public override void StopOpenPrologue()
        {
            // With no prologue playing, the method returns early and leaves the animator
            // untouched.
            if (string.IsNullOrEmpty(_openKeyAudioName)) return;

            base.StopOpenPrologue();
            SetSpriteAnimator("Idle");
        }
        #endregion
        #region 飞向笔

        /// <summary>
        /// The sprite flies from its spot to just below the pen position along a three-point
        /// Catmull-Rom path whose middle point is raised one unit above the midpoint. For example,
        /// a start of (0,0,0) and an end of (2,0,0) give a middle point of (1,1,0).
        /// </summary>
        protected override IEnumerator SpriteFlyToWritePanel()
        {
            var spriteTf = _spritePrefab.transform;
            var spriteScale = spriteTf.localScale;

            ChangeSpritePrefabLayer(13);

            //太一飞向毛笔的路径
            Vector3[] wps = new Vector3[3];
            wps[0] = spriteTf.position;
            wps[2] = _spriteChangeToPenPos - Vector3.up * 0.3f;
            wps[1] = wps[0] + (wps[2] - wps[0]) / 2 + Vector3.up * 1;

            spriteTf.DOLocalRotate(new Vector3(0f, -45f, 0f), 0.3f).SetLink(_spritePrefab);

            // Waits out the 0.3 s turn before starting the 0.8 s flight, during which the sprite
            // also shrinks to 65% of its scale.
            yield return Coro.Wait(0.3f);
            spriteTf.DOPath(wps, 0.8f, PathType.CatmullRom).SetLink(_spritePrefab);
            spriteTf.DOScale(spriteScale * 0.65f, 0.8f).SetLink(_spritePrefab);

            SetSpriteAnimator("Fly");

            // The brush effect plays at 0.7 s into the 0.8 s flight, and the sprite is hidden 0.1
            // s later, as the flight ends.
            yield return Coro.Wait(0.7f);

            //变笔刷特效
            PlaySpriteChangeEffect(ChangeBrushEffect, spriteTf);

            yield return Coro.Wait(0.1f);

            SetSpriteAnimator("Idle");

            //把太一隐藏
            _spritePrefab.SetActive(false);

            if (_wordTf != null)
            {
                // Killing the tweens stops any remaining path or scale tween from overwriting the
                // reset position below.
                spriteTf.DOKill();
                //太一回到起点
                Vector3 world = _uiCamera.WorldToScreenPoint(_wordTf.position);

                // Converts the word anchor from UI screen space into world space and parks the
                // hidden sprite just left of it and slightly lower, ready for EndShow to reveal
                // it.
                spriteTf.position = UIPosToWorldPos(world) - new Vector3(1f, 0.12f, 0);
            }
            spriteTf.localEulerAngles = new Vector3(-8f, 5f, 0f);
            // Restores the scale captured before the flight, undoing the 65% shrink.
            spriteTf.localScale = spriteScale;

            yield return Coro.Wait(0.1f);

            //播放字的读音+笔顺
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            //开始答题
            AppCore.Facade.SendNotification("writestepcmds_set_can_write_character");
        }
        #endregion

        #region 结束反馈
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb = null, Action finish = null)
        {
            // The stroke position comes in UI camera space and is converted through screen space
            // into world space, so the yarn starts where the stroke appears.
            var world = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(world);

            //飞向模型
            _flyToEmbroiderCor.Add(ChineseCharacterUtility.StartCor(RefSObject, FlyToPen(pos, cb, finish)));
        }

        /// <summary>
        /// At most _totalStrokeCount flights launch. In the normal case the target part index
        /// equals the stroke order. In the fixed case GetNeedEmbroiderNum's result for this stroke
        /// number is added to a running total and the last covered part is targeted: results of 2
        /// and then 1 give indices 1 and then 2.
        /// </summary>
        private IEnumerator FlyToPen(Vector3 pos, Action cb, Action finish)
        {
            if (_curShowNum >= _totalStrokeCount) yield break;
            _curShowNum++;

            //绣的位置索引
            int embroiderIndex = _curShowNum - 1;
            if (EmbroiderProxy.IsFixedGift)
            {
                _showEmbroiderIndex += EmbroiderProxy.GetNeedEmbroiderNum(_curShowNum);
                embroiderIndex = _showEmbroiderIndex - 1;
            }
            //取得绣的模型transform
            var child = _currentModelBaseWidget.transform.GetChild(0).GetChild(embroiderIndex);
            //需要飞过去的点
            Vector3 worldPos = GetCenterPos(child);

            var curFlyTF = GetOrInstanceFlyObj();
            //移动起点
            GameObject trailEf = curFlyTF.Find("刺绣毛线拖尾特效").gameObject;
            // Hiding and then showing the trail restarts it before the ball is moved to the start
            // point.
            EffectManager.HideHolders(trailEf.name, trailEf);
            EffectManager.ShowHolders(trailEf.name, trailEf);
            curFlyTF.position = pos;
            ChineseCharacterUtility.ChangeLayer(curFlyTF, 13);
            // The callback fires once the ball is placed, before the ball flies.
            cb?.Invoke();

            Vector3[] path001 = new Vector3[3];
            path001[0] = curFlyTF.position;
            path001[2] = worldPos;
            // The same raised-midpoint arc as the sprite's flight, covered in 0.5 s.
            path001[1] = path001[0] + (path001[2] - path001[0]) / 2 + Vector3.up * 1;

            curFlyTF.DOPath(path001, 0.5f, PathType.CatmullRom).SetLink(curFlyTF.gameObject);
            if (curFlyTF.childCount != 0)
            {
                //毛线球顺时针旋转
                Transform rotateTf = curFlyTF.GetChild(0);
                // The ball's child spins one full turn over the flight and then scales to zero.
                // The pooled object itself stays active, and the pool only reuses inactive
                // entries, so within a round each flight clones a new ball until Skip deactivates
                // them.
                rotateTf.DOBlendableRotateBy(new Vector3(0, 0, 360), 0.5f, RotateMode.LocalAxisAdd).SetLoops(1, LoopType.Restart).SetLink(rotateTf.gameObject).OnComplete(() =>
                {
                    if (rotateTf != null)
                    {
                        rotateTf.localScale = Vector3.zero;
                    }
                });
            }
            curFlyTF.gameObject.SetActive(true);

            Audio.Sound.Play("writestep_embroider.seg/audio/sound/sfxcgxie003.ogg", false);

            // Matches the 0.5 s flight before the trail is hidden.
            yield return Coro.Wait(0.5f);

            if (trailEf != null)
            {
                EffectManager.HideHolders(trailEf.name, trailEf);
            }

            // Arrivals are counted apart from launches, and the part index is recomputed with a
            // second running total. Every flight waits the same 0.5 s, so arrivals follow launch
            // order and the embroidered part matches the one that was flown to.
            _curNeedWriteCount++;
            if (_curNeedWriteCount > _totalStrokeCount) yield break;
            //开始绘画
            if (_curNeedWriteCount - 1 >= 0)
            {
                int index = _curNeedWriteCount - 1;
                if (EmbroiderProxy.IsFixedGift)
                {
                    _embroiderIndex += EmbroiderProxy.GetNeedEmbroiderNum(_curNeedWriteCount);
                    index = _embroiderIndex - 1;
                }
                // The model widget embroiders the part before the timer that counts completion is
                // started.
                _currentModelBaseWidget.EmbroiderPart(index);
                EmbroiderMethod(curFlyTF, index, finish);
            }
        }

        /// <summary>
        /// Plays the embroider sound, moves the spin effect to the part's bounds centre and
        /// restarts it. A one-second dummy tween then acts as a timer; whichever completion brings
        /// the count to the total invokes finish.
        /// </summary>
        private void EmbroiderMethod(Transform flyTf, int index, Action finish)
        {
            Audio.Sound.Play("writestep_embroider.seg/audio/sound/sfxcgxie004.ogg", false);

            var child = _currentModelBaseWidget.transform.GetChild(0).GetChild(index);
            //需要飞过去的点
            Vector3 worldPos = GetCenterPos(child);

            WoolenBallRotateEffect.transform.position = worldPos;

            EffectManager.HideHolders(WoolenBallRotateEffect.name, WoolenBallRotateEffect);
            EffectManager.ShowHolders(WoolenBallRotateEffect.name, WoolenBallRotateEffect);

            // The tween animates nothing; it is linked to the yarn object, so destroying that
            // object also kills the timer before it can count.
            DOTween.To(() => 0, (x) => { }, 1, 1f).SetLink(flyTf.gameObject).OnComplete(() =>
            {
                _completeWriteNum++;
                if (_completeWriteNum >= _totalStrokeCount)
                {
                    finish?.Invoke();
                }
            });
        }

        /// <summary>
        /// 飞行毛线（对象池）
        /// </summary>
        private Transform GetOrInstanceFlyObj()
        {
            // The flag records whether an inactive pooled ball was found; when none is found, a
            // new clone of WoolenBall is created under GameMgr and added to the pool.
            Transform tf = null;
            bool isActive = false;

            if (_flyObjs.Count > 0)
            {
                for (int i = 0; i < _flyObjs.Count; i++)
                {
                    if (_flyObjs[i].gameObject.activeSelf == false)
                    {
                        isActive = true;
                        tf = _flyObjs[i];
                        break;
                    }
                }
            }

            if (isActive == false)
            {
                tf = UnityEngine.Object.Instantiate(WoolenBall, GameMgr.transform).transform;
                _flyObjs.Add(tf.transform);
            }

            // The child's scale and rotation are reset because the last flight spun it and zeroed
            // its scale.
            tf.localScale = Vector3.one;
            tf.GetChild(0).localScale = Vector3.one;
            tf.GetChild(0).localEulerAngles = Vector3.zero;
            tf.gameObject.SetActive(true);

            return tf;
        }

        /// <summary>
        /// 获取当前部位的中心点
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        private Vector3 GetCenterPos(Transform tf)
        {
            // The shared list is cleared on every call, so only this part's renderers are
            // measured.
            _rds.Clear();
            _rds.AddRange(tf.GetComponentsInChildren<Renderer>());

            // A part with no renderers logs an error and falls back to the model's own position.
            if (_rds.Count <= 0)
            {
                Debug.LogError("---没有Renderer---");
                return _currentModelBaseWidget.transform.position;
            }

            // The bounds start at the first renderer's centre with zero size and then grow to
            // enclose every renderer, so the result is the centre of their combined box.
            var centerBound = new Bounds(_rds[0].bounds.center, Vector3.zero);
            for (int i = 0; i < _rds.Count; i++)
            {
                centerBound.Encapsulate(_rds[i].bounds);
            }

            return centerBound.center;
        }
        #endregion
        #region 绘制完成
        public override void PlayFinishFeedback(Action finish)
        {
            // A repeated finish call restarts the ending rather than running two at once.
            if (_endCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }

        private IEnumerator EndShow(Action finish)
        {
            // Setting the flag switches the prologue key that AddOpenAndEndingAudioKeys picks next
            // time.
            WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepEmbroider = true;
            _saveWordPicture?.Invoke();
            //是否不需要直接刚开始显示偏旁部首
            AppCore.Facade.SendNotification("writestepcmds_is_direct_show_common_write_ui", false);

            if (_spritePrefab != null)
            {
                // The transform effect plays, then 0.1 s later the sprite reappears at its saved
                // scale and goes back to layer 0 after another 0.5 s.
                PlaySpriteChangeEffect(ChangeEffect, _spritePrefab.transform);
                yield return Coro.Wait(0.1f);
                _spritePrefab.transform.localScale = _spriteScale;
                _spritePrefab.SetActive(true);
                SetSpriteAnimator("Idle");
                yield return Coro.Wait(0.5f);
                ChangeSpritePrefabLayer(0);
            }

            // The normal case shows the character cards and reads the term, while the fixed case
            // plays one fixed voice line instead.
            if (EmbroiderProxy.IsFixedGift == false)
            {
                //展示卡牌
                if (_mainCamera != null)
                {
                    if (_currentModelBaseWidget != null && _currentModelBaseWidget.CardsPos != null)
                    {
                        // The card anchor goes from the main camera's screen space into the UI
                        // camera's world space so the UI cards appear over the model.
                        Vector3 cardScreenPos = _mainCamera.WorldToScreenPoint(_currentModelBaseWidget.CardsPos.transform.position);
                        Vector3 uiChildTestCardWPos = AppCore.UI.UICamera.ScreenToWorldPoint(cardScreenPos);

                        AppCore.Facade.SendNotification("writestepcmds_show_cards", uiChildTestCardWPos);

                        yield return Coro.Wait(0.3f);

                    }
                }

                SetSpriteAnimator("Speak");
                yield return Coro.Wait(0.3f);

                //播放名词
                float waitTime = 1.5f;


                if (_termsAudioClip == null)
                {
                    XPI.Log.Error("音频为空");
                }
                else
                {
                    // The clip's play length sets both the card reading time and the wait that
                    // follows it.
                    waitTime = Voice.Play(_termsAudioClip.name, _termsAudioClip).Length;
                }

                AppCore.Facade.SendNotification("writestepcmds_read_and_scale_cards", waitTime);
                yield return Coro.Wait(waitTime);
                SetSpriteAnimator("Idle");
            }
            else
            {
                SetSpriteAnimator("Speak");
                float waitTime = Voice.Play("writestep.seg/audio/voice/vxzty0803.ogg", false).Length;
                yield return Coro.Wait(waitTime);
                SetSpriteAnimator("Idle");
            }


            yield return Coro.Wait(0.5f);

            // Called after a final 0.5 s pause, whichever branch ran.
            finish?.Invoke();
        }


        public override string GetEndingKey()
        {
            // The sprite only switches to speaking when an ending sentence exists, which is the
            // non-fixed case.
            if (EmbroiderProxy.IsFixedGift == false)
            {
                SetSpriteAnimator("Speak");
            }

            return _endingAudioKeys[0];
        }

        public override void PlayHappy()
        {
            ShowFinalEffect();
        }

        public override void SpeakSentenceOver()
        {
            SetSpriteAnimator("Idle");
        }

        #endregion

        #region 动画控制

        /// <summary>
        /// All three state flags are cleared before one is set, so at most one of Speak, Idle and
        /// Fly is true at a time.
        /// </summary>
        private void SetSpriteAnimator(string animName)
        {
            ResetAnim();
            _spriteAnimator.SetBool(animName, true);
        }

        private void ResetAnim()
        {
            if (_spriteAnimator == null || _spriteAnimator.transform == null) return;

            _spriteAnimator.SetBool("Speak", false);
            _spriteAnimator.SetBool("Idle", false);
            _spriteAnimator.SetBool("Fly", false);
        }

        #endregion

        /// <summary>
        /// 太一和刺绣机缩小
        /// </summary>
        public void ScaleHideSceneObj()
        {
            // The sprite and the machine both shrink to zero over 0.3 s, and the cards are told to
            // stop and scale away as well.
            if (_spritePrefab != null)
            {
                //大小缩放
                _spritePrefab.transform.DOScale(0, 0.3f).SetLink(_spritePrefab);
            }

            AppCore.Facade.SendNotification("writestepcmds_stop_and_scale_hide_cards");

            EmbroiderMachine.transform.DOScale(0, 0.3f).SetLink(EmbroiderMachine);
        }

        /// <summary>
        /// Stops the ending, deactivates every pooled ball so it can be reused, stops the opening
        /// and flight coroutines, hides the effects, and closes the cards window. It then stops and
        /// disposes the model before the base skip, and closes the cards window once more after it.
        /// </summary>
        public override void Skip()
        {
            //结束
            if (_endCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }

            for (int i = _flyObjs.Count - 1; i >= 0; i--)
            {
                _flyObjs[i].gameObject.SetActive(false);
            }

            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }

            for (int i = _flyToEmbroiderCor.Count - 1; i >= 0; i--)
            {
                ChineseCharacterUtility.RemoveCor(_flyToEmbroiderCor[i]);
            }
            _flyToEmbroiderCor.Clear();

            EffectManager.HideHolders(WoolenBallRotateEffect.name, WoolenBallRotateEffect);
            EffectManager.HideHolders(ChangeEffect.name, ChangeEffect);
            EffectManager.HideHolders(ChangeBrushEffect.name, ChangeBrushEffect);

            AppCore.UI.Close(UIs.WndCharacterCards);

            if (_currentModelBaseWidget != null)
            {
                _currentModelBaseWidget.Stop();
                _currentModelBaseWidget.Dispose(true);
                _currentModelBaseWidget = null;
            }

            base.Skip();

            AppCore.UI.Close(UIs.WndCharacterCards);
        }
    }
}
