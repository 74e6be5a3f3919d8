/*
 * Runs a toy-assembly writing step: loads the 芒种 character prefab and five colour/black toy sprite
 * pairs, opens the WndAssamblyToy window with them, then initialises AssamblyToyMgrWidget and
 * starts the StartGame coroutine. During writing, PlayFeedback hands each stroke's position to the
 * manager, which flies it to a toy part. PlayFinishFeedback runs EndShow, which picks a character
 * performance from the last toy the manager reports. The flags _isWriteFeedBack and _isStartShow
 * gate the per-stroke animation. _startGameCor and _endCor keep the running coroutines so they can
 * be removed before a restart or skip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.WriteStep;
using ILRuntime.Redstone;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 玩具组装
    /// </summary>
    public class W_AssamblyToyWidget : WriteInteractionBaseWidget
    {
        /// <summary>
        /// ScaleShowSprite places the character at this object's position each time the game
        /// starts.
        /// </summary>
        public GameObject WaitPos { get; private set; }//触摸区域
        public GameObject AssamblyToyMgr { get; private set; }//组装玩具管理器
        public GameObject showFloorEF;//生成特效

        /// <summary>
        /// The two lists are index-aligned; LoadSprite fills them in the order bear, jean, robot,
        /// policecar, airplane, and index i of this list holds the black version of toy i in
        /// _toyPic.
        /// </summary>
        private List<Sprite> _garyToyPic = new List<Sprite>();
        private List<Sprite> _toyPic = new List<Sprite>();
        public AssamblyToyMgrWidget mgrWidget;

        /// <summary>
        /// _isWriteFeedBack is true while the WriteFeedBack animation is running. _isStartShow is
        /// true from the start of EndShow until ScaleShowSprite runs again. Either one blocks
        /// WriteTrueFeedback.
        /// </summary>
        private bool _isWriteFeedBack = false;
        private bool _isStartShow = false;
        /// <summary>
        /// These coroutine handles are kept so an earlier StartGame or EndShow can be removed
        /// before a new one starts.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _endCor;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _startGameCor;
        public GameObject PlayJeanEF { get; private set; }//手敲琴特效

        public const string AB = "writestep_assamblytoy.seg/prefab/w_assamblytoy.prefab";

        protected W_AssamblyToyWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Returns every sound path of the segment followed by every voice path.
        /// </summary>
        protected override List<string> GetAllAudioClip()
        {
            var tempGroup = new List<string>();
            tempGroup.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.audio.sound.all);
            tempGroup.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.audio.voice.all);
            return tempGroup;
        }

        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.AssemblyToy;
            _spriteNameList.Add("芒种");
            // Needs AssamblyToyMgr, which InitFinder sets; if this ran before InitFinder,
            // AssamblyToyMgr would be null and this line would throw.
            mgrWidget = this.AddWidget<AssamblyToyMgrWidget>(AssamblyToyMgr.transform);
        }

        protected override void AddOpenAndEndingAudioKeys()
        {
            // The ending keys are not random; GetEndingKey picks one by assembly count.
            _isRandomAudioKeys = false;
            _openAudioKeys = new[]{ "writestep_assamblytoy.seg/audio/voice/vxzty0601.ogg" };
            _endingAudioKeys = new[]
            {
                "writestep_assamblytoy.seg/audio/voice/vxzty0602.ogg",
                "writestep_assamblytoy.seg/audio/voice/vxzty0603.ogg",
                "writestep_assamblytoy.seg/audio/voice/vxzty0604.ogg",
            };
        }

        protected override async UniTask LoadSprites()
        {
            // A fresh dictionary is made on each call. The 芒种 entry is added only if the load
            // returned a result and the widget is not disposed, so a failed load leaves the
            // dictionary empty.
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();

            // 1. 加载芒种角色预制体
            var mangZhongSprite = await AppCore.Res.LoadAsync<GameObject>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.prefab.s_mangzhong_prefab, Token);
            if (!IsDisposed && mangZhongSprite != null && mangZhongSprite.Result != null)
            {
                _spriteLoadedPreDic.TryAdd("芒种", mangZhongSprite.Result);
            }
        }

        public override async UniTask Init(int strokeCount, Action finish)
        {
            await base.Init(strokeCount, finish);
            // Everything after base.Init runs only if the widget is still alive and active.
            if (!IsDisposed && gameObject.activeSelf)
            {
                // 初始化相机
                AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
                // InitGame is async void, so Init returns before the sprites load and before the
                // window opens.
                InitGame(strokeCount);
            }
        }

        //独立初始化拼玩具
        private async void InitGame(int strokeCount)
        {
            // 加载UI图片 - 使用 R.* 常量
            var loadSprite = LoadSprite();
            // SuppressCancellationThrow turns cancellation into a normal return; the IsDisposed
            // and activeSelf checks below decide what still runs.
            var success = await loadSprite.SuppressCancellationThrow();

            if (!IsDisposed && gameObject.activeSelf)
            {
                var openWindow = AppCore.UI.ShowAsync(UIs.WndAssamblyToy, _toyPic, _garyToyPic);
                await openWindow;
            }

            // If the object went inactive while the window was opening, the window is hidden
            // again.
            if (!gameObject.activeSelf && AppCore.UI.IsShowing(UIs.WndAssamblyToy))
                AppCore.UI.Hide(UIs.WndAssamblyToy);

            //初始化交互

            if (!IsDisposed && gameObject.activeSelf)
            {
                mgrWidget.InitManager(strokeCount, _mainCamera);

                // Removing the earlier coroutine keeps two StartGame sequences from running at
                // once.
                if (_startGameCor != null) ChineseCharacterUtility.RemoveCor(_startGameCor);
                _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
            }
        }

        public async UniTask LoadSprite()
        {
            // Both lists are cleared first. The two sprites of each pair load at the same time,
            // but the pairs load one after another. If the widget is disposed between pairs, the
            // method returns with the lists only partly filled.
            _garyToyPic.Clear();
            _toyPic.Clear();
            XPI.Res.IRes<Sprite>[] temRes;
            var t1 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.bear_png, Token).AsUniTask();
            var t2 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.bear_black_png, Token).AsUniTask();
            var result = await UniTask.WhenAll(t1, t2).SuppressCancellationThrow();
            // Item2 holds the results in the order t1, t2: element 0 is the colour sprite and
            // element 1 is the black sprite.
            temRes = result.Item2;
            if (IsDisposed) return;
            _toyPic.Add(temRes[0].Result);
            _garyToyPic.Add(temRes[1].Result);

            t1 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.jean_png, Token).AsUniTask();
            t2 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.jean_black_png, Token).AsUniTask();
            result = await UniTask.WhenAll(t1, t2).SuppressCancellationThrow();
            temRes = result.Item2;
            if (IsDisposed) return;
            _toyPic.Add(temRes[0].Result);
            _garyToyPic.Add(temRes[1].Result);

            t1 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.robot_png, Token).AsUniTask();
            t2 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.robot_black_png, Token).AsUniTask();
            result = await UniTask.WhenAll(t1, t2).SuppressCancellationThrow();
            temRes = result.Item2;
            if (IsDisposed) return;
            _toyPic.Add(temRes[0].Result);
            _garyToyPic.Add(temRes[1].Result);

            t1 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.policecar_png, Token).AsUniTask();
            t2 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.policecar_black_png, Token).AsUniTask();
            result = await UniTask.WhenAll(t1, t2).SuppressCancellationThrow();
            temRes = result.Item2;
            if (IsDisposed) return;
            _toyPic.Add(temRes[0].Result);
            _garyToyPic.Add(temRes[1].Result);

            t1 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.airplane_png, Token).AsUniTask();
            t2 = AppCore.Res.LoadAsync<Sprite>(R.CharacterLearning.CharacterLearning.WriteStep.writestep_assamblytoy_seg.ui.airplane_black_png, Token).AsUniTask();
            result = await UniTask.WhenAll(t1, t2).SuppressCancellationThrow();
            temRes = result.Item2;
            if (IsDisposed) return;
            _toyPic.Add(temRes[0].Result);
            _garyToyPic.Add(temRes[1].Result);
        }


        /// <summary>
        /// Timeline: 0.5 s wait, the character scales in and the toys reset, 0.2 s wait, the write
        /// panel opens, then a wait for the opening voice before FlyIdle and the pronunciation.
        /// </summary>
        IEnumerator StartGame()
        {
            AppCore.Facade.SendNotification(CharacterLearningCmds.HIDE_CHARACTER_PROGRESS_BAR);
            yield return Coro.Wait(0.5f);
            ScaleShowSprite();
            mgrWidget.ResetToyAndShowUI();
            yield return Coro.Wait(0.200f);
            AppCore.UI.Show(UIs.WndWriteStepPanel);
            AppCore.Facade.SendNotification(WriteStepCmds.SET_COMPLETE_A_STROKE_DELAY_TIME);
            AppCore.Facade.SendNotification(WriteStepCmds.IS_SHOW_COMMON_WRITE_UI, true);
            // PlayOpenPrologue starts the voice and returns its length, so this wait lasts as long
            // as the clip.
            yield return Coro.Wait(PlayOpenPrologue());
            _spriteAnimator.SetTrigger("FlyIdle");
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
        }


        /// <summary>
        /// 动画播放形态精灵
        /// </summary>
        protected override void ScaleShowSprite()
        {
            _spritePrefab.SetActive(true);
            // DOKill stops any running tween. DOScale(0, 0.3f).From() grows the sprite from scale
            // 0 to its current scale over 0.3 s.
            _spritePrefab.transform.DOKill();
            _spritePrefab.transform.position = WaitPos.transform.position;
            _spritePrefab.transform.DOScale(0, 0.300f).From();
            showFloorEF.SetActive(true);
            // Resetting both flags here is the only place _isStartShow goes back to false, which
            // lets write feedback play again after a show.
            _isWriteFeedBack = false;
            _isStartShow = false;
        }

        protected override float PlayOpenPrologue()
        {
            _spriteAnimator.SetTrigger("Speak");
            _openKeyAudioName = GetOpenKey();
            return Audio.Voice.Play(_openKeyAudioName).Length;
        }

        public override void StopOpenPrologue()
        {
            // If no opening voice has been started, there is nothing to stop and the animator
            // trigger is skipped too.
            if (string.IsNullOrEmpty(_openKeyAudioName))
                return;
            var info = Audio.Voice.GetInfo(_openKeyAudioName);
            if (info != null && info.IsPlaying)
            {
                info.Stop();
            }

            _spriteAnimator.SetTrigger("FlyIdle");
        }

        /// <summary>
        /// 播放反馈动画
        /// </summary>
        /// <param name="pos">起始位置</param>
        /// <param name="rot">起始旋转角度</param>
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // Writing cuts the start sequence short, so if the first stroke comes during the
            // prologue, the FlyIdle and pronunciation steps never run.
            if (_startGameCor != null) ChineseCharacterUtility.RemoveCor(_startGameCor);
            //UI坐标
            var uiPos = _uiCamera.WorldToScreenPoint(pos);
            pos = UIPosToWorldPos(uiPos);
            mgrWidget.FlyToToyPartPos(pos, cb, finish);
        }

        public override void PlayFinishFeedback(System.Action finish)
        {
            // Any earlier EndShow is removed before a new one starts.
            if (_endCor != null) ChineseCharacterUtility.RemoveCor(_endCor);
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }

        IEnumerator EndShow(Action finish)
        {
            _isStartShow = true;
            _saveWordPicture?.Invoke();//C++保存图片

            // The 0.2 s pause gives the picture-save callback time before the character starts
            // flying.
            yield return Coro.Wait(0.2f); //等待保存图片

            var type = mgrWidget.GetLastToy();
            // The character and its children move to layer 13 for the show; ShowFinalEffect sets
            // them back to layer 0.
            _spritePrefab.gameObject.SetLayer(13,true);

            _spriteAnimator.SetTrigger("Fly");
            CurveMover.Move(_spritePrefab, mgrWidget.GetSpriteShowPos(type), 0.8f, null, 0.3f);
            mgrWidget.ToyChangeSmall((int)type);


            yield return Coro.Wait(0.5f); //等待玩具交互
            _spriteAnimator.SetTrigger("FlyIdle");
            yield return Coro.Wait(0.3f); //等待角色跳到舞台中间
            // time starts at 1 and is replaced by the chosen animation's length. For the airplane,
            // the common animation length is then overridden with 4 × 2 = 8 seconds.
            float time = 1;
            switch (type)
            {
                case WriteToyType.Bear:
                    time = GetAnimatorLength(_spriteAnimator, "芒种-写字玩具互动-精灵与玩具熊交互");
                    _spriteAnimator.SetTrigger("BearToyShow");
                    Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty102.ogg");
                    break;
                case WriteToyType.Jean:
                    time = GetAnimatorLength(_spriteAnimator, "芒种-写字玩具互动-手敲琴表演");
                    // The effect is parented to the character with zero local offset so it moves
                    // with it. ShowFinalEffect and Skip put it back under the character's parent.
                    PlayJeanEF.transform.SetParent(_spritePrefab.transform);
                    PlayJeanEF.transform.localPosition = Vector3.zero;
                    PlayJeanEF.transform.localEulerAngles = Vector3.zero;
                    PlayJeanEF.transform.localScale = Vector3.one;
                    PlayJeanEF.SetActive(true);

                    _spriteAnimator.SetTrigger("JeanToyShow");
                    Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty103.ogg");
                    break;
                default:
                    Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty104.ogg");
                    time = GetAnimatorLength(_spriteAnimator, "芒种-写字玩具互动-通用开心表演");
                    _spriteAnimator.SetTrigger("CommonToyShow");
                    if (type == WriteToyType.AirPlane)
                    {
                        time = 4 * 2; //4s喷气* 2组
                        Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty107.ogg");
                    }
                    else if (type == WriteToyType.Robot)
                    {
                        Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty105.ogg");
                    }
                    else if (type == WriteToyType.PoliceCar)
                    {
                        Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty106.ogg");
                    }
                    break;
            }

            mgrWidget.ToyPlayShow((int)type);
            showFloorEF.SetActive(false);
            yield return Coro.Wait(time); //等待玩具表演
            mgrWidget.GetPlayShowTime((int)type);

            // finish runs only after the performance wait has ended.
            finish?.Invoke();
        }

        public override string GetEndingKey()
        {
            // Sets the Speak trigger as a side effect of fetching the key.
            _spriteAnimator.SetTrigger("Speak");
            // GetAssemblyNum is used as a 1-based count. For example, 2 gives index 1, which is
            // vxzty0603. A count of 0 or above 3 logs an error and falls back to the first key.
            var num = mgrWidget.GetAssemblyNum() - 1;
            if (num < 0 || num >= _endingAudioKeys.Length)
            {
                Debug.LogError("！！！拼玩具 播放的音频编号错误！！！");
                return _endingAudioKeys[0];
            }

            return _endingAudioKeys[num];
        }

        public override void PlayHappy()
        {
            ShowFinalEffect();
        }

        protected override void ShowFinalEffect()
        {
            // The toys and the character go back to layer 0 before the base final effect plays.
            for (var i = 0; i < mgrWidget.toys.Count; i++)
            {
                //设置层级
                mgrWidget.toys[i].gameObject.SetLayer(0,true);
            }

            _spritePrefab.gameObject.SetLayer(0,true);
            PlayJeanEF.transform.SetParent(_spritePrefab.transform.parent);
            base.ShowFinalEffect();
        }

        public override void OnShowTotalFinalEffect()
        {
            _spriteAnimator.SetTrigger("FlyIdle");
            base.OnShowTotalFinalEffect();
        }

        /// <summary>
        /// 正确的反馈
        /// </summary>
        public override void WriteTrueFeedback()
        {
            //需要注意的是
            //1. 在进行拆玩具的过程中(因为飞回中锋位置了,表示拆玩具结束了)
            //2. 如果已经触发过动画状态,需要保证本动画播放完
            if (_isWriteFeedBack || _isStartShow)
                return;
            // The flag blocks repeats for 1.8 s. The delayed callback clears it only if no show
            // has started, so once EndShow begins, feedback stays blocked until ScaleShowSprite
            // resets it.
            _isWriteFeedBack = true;
            _spriteAnimator.SetTrigger("WriteFeedBack");
            Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty100.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                //如果在播放播放不是撤销了的状态,则是正常状态
                if (!_isStartShow)
                    _isWriteFeedBack = false;
            }, 1.8f);
        }

        public override void Skip()
        {
            // Skip removes the start coroutine, hides the toy window and effects, moves the Jean
            // effect back under the character's parent, completes the manager's game, and then
            // runs the base Skip.
            if (_startGameCor != null) ChineseCharacterUtility.RemoveCor(_startGameCor);
            if (AppCore.UI.IsShowing(UIs.WndAssamblyToy))
                AppCore.UI.Hide(UIs.WndAssamblyToy);

            showFloorEF?.SetActive(false);
            PlayJeanEF.SetActive(false);
            if (_spritePrefab != null)
                PlayJeanEF.transform.SetParent(_spritePrefab.transform.parent);
            mgrWidget?.CompleteGameMethod();
            base.Skip();
        }

        public void PlaySpriteAnim(SpriteAnimType animType)
        {
            // The animator needs a bool parameter named exactly after the enum member; for
            // example, SpriteAnimType.X sets the bool "X".
            _spriteAnimator.SetBool(GetAnimName(animType), true);
        }

        private string GetAnimName(SpriteAnimType animType)
        {
            return Enum.GetName(typeof(SpriteAnimType), animType);
        }


        protected override void InitFinder()
        {
            base.InitFinder();
            // The paths are searched relative to this widget's transform. SetGameParameter,
            // ScaleShowSprite and EndShow use the objects found here.
            WaitPos = BaseView.FindObject("SpritePoint/WaitPos", transform);
            AssamblyToyMgr = BaseView.FindObject("AssamblyToyMgr", transform);
            PlayJeanEF = BaseView.FindObject("SpritePoint/芒种手敲琴特效", transform);
        }
    }
}
