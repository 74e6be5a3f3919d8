/*
 * Abstract mediator base for one writing interaction: it reacts to writing-step notices by loading
 * an interaction prefab and its pen and guide sprites, showing it for each new word, passing
 * stroke and feedback events to the interaction widget, and playing a closing sequence when
 * writing completes. Loading runs asynchronously: data setup, prefab instantiation, sprite
 * loading, then the subclass's InitWidget, announced by COMPLETE_LOAD_WRITE_INTERACTION. Most
 * notice handlers dereference _interactionWidget, so they rely on it being assigned before they
 * arrive. Completion coroutines all run on the shared _refSObject, and _isFinished keeps the
 * finish teardown to once per word.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 互动基础
    /// </summary>
    public abstract class WriteInteractionBaseBlock : BlockMediator
    {
        /// <summary>
        /// Created lazily in SetInteractionData and disposed in OnRemoved; every completion
        /// coroutine is started on it, so CommonFinish can stop them all at once with RemoveAllCor.
        /// </summary>
        protected ISObject _refSObject; //用于保存协程引用的共享对象
        /// <summary>
        /// Rebuilt on each RegisterProxies call and always returned empty.
        /// </summary>
        protected List<IProxy> _registerProxies;
        protected List<string> _listenNotices;

        /// <summary>
        /// Fetched once from the facade; its curType decides which completion sequence CompleteShow
        /// starts.
        /// </summary>
        protected WriteStepProxy _wProxy;

        /// <summary>
        /// Root of the instantiated prefab; it stays inactive until ResetPageItems shows it and is
        /// hidden again by CommonFinish.
        /// </summary>
        protected Transform _interactionTrans;

        //互动组件
        protected WriteInteractionBaseWidget _interactionWidget;

        //互动加载路径
        protected string _interactionPrefabPath;

        /// <summary>
        /// Cleared by ResetPageItems and set by CommonFinish; Finish and ForceFinish return early
        /// while it is true.
        /// </summary>
        private bool _isFinished; //互动是否已完成

        protected string _penSpritePath;
        /// <summary>
        /// An empty or null path skips the extra load in LoadAndSetPen and leaves _penFreeSprite
        /// null.
        /// </summary>
        protected string _penFreeSpritePath; //笔的Free图路径 仅部分字的部分笔画有Free的写字效果
        protected string _guideSpritePath; //指引图路径

        //笔的Sprite
        protected Sprite _penSprite;
        //笔的Free的Sprite
        protected Sprite _penFreeSprite;
        //引导的Sprite
        protected Sprite _guideSprite;
        //笔的颜色
        protected Color _penColor;

        /// <summary>
        /// Passes a null view to the base mediator.
        /// </summary>
        protected WriteInteractionBaseBlock(string mediatorName) : base(mediatorName, null)
        {

        }

        protected WriteInteractionBaseBlock(string mediatorName, BaseView view) : base(mediatorName, view)
        {

        }

        public override List<IProxy> RegisterProxies()
        {
            _registerProxies = new List<IProxy>();
            return _registerProxies;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            // Null here means this block registers no commands.
            return null;
        }


        public override List<string> ListenNotices()
        {
            // Each name here needs a matching case in HandleNotices; a listened name without one
            // is silently ignored.
            _listenNotices = new List<string>
            {
                WriteStepCmds.LOAD_WRITE_INTERACTION,
                WriteStepCmds.RESET_INIT_INTERACTION,
                WriteStepCmds.RESET_PAGEITEMS,
                WriteStepCmds.START_INTERACTION,
                WriteStepCmds.SKIP_WRITE_STEP,
                WritingCharacterCmds.AUTO_PLAY_FEED_BACK,
                WritingCharacterCmds.AUTO_WRITE_WORD_FINISH,
                WritingCharacterCmds.WRITING_HIDE_PEN,
                WritingCharacterCmds.CHARACTER_STROKEN_START,
                WritingCharacterCmds.STOP_OPEN_PROLOGUE,
                WritingCharacterCmds.WRITING_TRUE_CALL_BACK,
                WriteStepCmds.INIT_COURSE_SETTING,
                WriteStepCmds.CLICK_SCREEN_AND_SET_TO_WRITE,
            };
            return _listenNotices;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Argument layouts differ per notice: the feedback notices expect boxed Vector3 values
            // in args[0] and args[1] plus an optional WritingCombineWidget in args[2], which the
            // as-cast and ?. let be null.
            switch (name)
            {
                //加载并注册互动
                case WriteStepCmds.LOAD_WRITE_INTERACTION:
                    RegisterAndInit(args[0] as Transform);
                    break;
                //重置每次写字的道具
                case WriteStepCmds.RESET_PAGEITEMS:
                    ResetPageItems();
                    break;
                //编写字时的重置初始化
                case WriteStepCmds.RESET_INIT_INTERACTION:
                    ResetInitInteraction();
                    break;
                //开始互动
                case WriteStepCmds.START_INTERACTION:
                    Start();
                    break;
                //有三个按钮时强制完成
                case WriteStepCmds.SKIP_WRITE_STEP:
                    ForceFinish();
                    break;
                case WritingCharacterCmds.AUTO_WRITE_WORD_FINISH:
                    // The widget plays its finish feedback first and only then calls CompleteShow.
                    _interactionWidget.PlayFinishFeedback(CompleteShow);
                    break;
 
                case WritingCharacterCmds.AUTO_PLAY_FEED_BACK:
                    WritingCombineWidget cw1 = args[2] as WritingCombineWidget; 
                    // No first callback is given; when the feedback ends, the combine widget is
                    // asked whether automatic writing may finish.
                    _interactionWidget.PlayFeedback((Vector3)args[0], (Vector3)args[1], null,
                        () => cw1?.CheckAutoWriteCanFinish());
                    break;
                case WritingCharacterCmds.WRITING_HIDE_PEN:
                    WritingCombineWidget cw = args[2] as WritingCombineWidget;
                    // The first callback clears the combine widget's waiting flag; the second runs
                    // the same finish-feedback-then-CompleteShow chain as AUTO_WRITE_WORD_FINISH.
                    _interactionWidget.PlayFeedback((Vector3)args[0], (Vector3)args[1],
                        () => cw?.SetWaitForWaitFeedbackFalse()
                        , () => _interactionWidget.PlayFinishFeedback(CompleteShow));
                    break;
                case WritingCharacterCmds.CHARACTER_STROKEN_START:
                    // Only the first point of the stroke's point array is passed on.
                    _interactionWidget.SetCharacterFirstPointData((Transform)args[0], ((Vector3[])args[1])[0]);
                    break;
                case WritingCharacterCmds.STOP_OPEN_PROLOGUE:
                    _interactionWidget.StopOpenPrologue();
                    break;
                case WritingCharacterCmds.WRITING_TRUE_CALL_BACK:
                    _interactionWidget.WriteTrueFeedback();
                    break;
                case WriteStepCmds.INIT_COURSE_SETTING:
                    SetCourseInitInteraction();
                    break;
                case WriteStepCmds.CLICK_SCREEN_AND_SET_TO_WRITE:
                    _interactionWidget.SpriteFlyToWrite();
                    break;
            }
        }

        protected override void OnRegistered()
        {

        }

        /// <summary>
        /// The ?. skips disposal when no load ever created the coroutine host.
        /// </summary>
        protected override void OnRemoved()
        {
            ((System.IDisposable)_refSObject)?.Dispose();
        }

        //异步加载并注册
        private async void RegisterAndInit(Transform parent)
        {
            // Being async void, the sender cannot await this; completion is known only through the
            // COMPLETE_LOAD_WRITE_INTERACTION notification.
            SetInteractionData();
            var itemRes = await AppCore.Res.LoadAsync<GameObject>(_interactionPrefabPath, Token);
            // If the mediator was destroyed during the await or the prefab came back null, nothing
            // is instantiated and no completion notice is sent.
            if (!Destroyed && itemRes.Result != null)
            {
                // The local transform is reset so the prefab sits at the parent's origin unrotated
                // and unscaled.
                GameObject interaction = UnityEngine.Object.Instantiate(itemRes.Result);
                interaction.transform.SetParent(parent);
                interaction.transform.localPosition = Vector3.zero;
                interaction.transform.localEulerAngles = Vector3.zero;
                interaction.transform.localScale = Vector3.one;
                _interactionTrans = interaction.transform;
                interaction.SetActive(false);
                // Cancellation is suppressed so a cancelled sprite load falls through to the
                // Destroyed check instead of throwing.
                await LoadAndSetPen().SuppressCancellationThrow();
                if (!Destroyed)
                {
                    InitWidget();
                    SendNotification(WriteStepCmds.COMPLETE_LOAD_WRITE_INTERACTION);
                }
            }
        }

        //设置互动需要的数据
        private void SetInteractionData()
        {
            // The ??= assignments keep the same coroutine host and proxy across repeated loads,
            // while the prefab path is reread every time.
            _refSObject ??= new SObjectInternal();
            _wProxy ??= AppCore.Facade.GetProxy<WriteStepProxy>(WriteStepProxy.NAME);
            _interactionPrefabPath = _wProxy.GetInteractionPrePath();
        }

        //加载Pen的资源
        private async UniTask LoadAndSetPen()
        {
            // The subclass must fill the color and sprite paths here, before any load starts.
            SetPenColorAndSpritePath();

            //加载图集资源
            var result = await UniTask.WhenAll(
                AppCore.Res.LoadAsync<Sprite>(_penSpritePath, Token).AsUniTask(),
                AppCore.Res.LoadAsync<Sprite>(_guideSpritePath, Token).AsUniTask()
            ).SuppressCancellationThrow();
            if (Destroyed) return;
            // Item2 holds the load results in the order the tasks were listed: index 0 is the pen,
            // index 1 the guide.
            _penSprite = result.Item2[0].Result;
            _guideSprite = result.Item2[1].Result;
            if (!string.IsNullOrEmpty(_penFreeSpritePath))
            {
                var item3Data = await AppCore.Res.LoadAsync<Sprite>(_penFreeSpritePath, Token).AsUniTask();
                if (Destroyed) return;
                _penFreeSprite = item3Data.Result;
            }
            else
            {
                // Cleared so a free sprite from an earlier word is not reused.
                _penFreeSprite = null;
            }
        }

        //每次写新字时重置
        private void ResetPageItems()
        {
            // The subclass prepares its items first, then the current pen color and all three
            // sprites are broadcast for the writing side to use.
            InitPageItem();
            SendNotification(WriteStepCmds.CHANGE_WRITE_NEED_THINGS, _penColor, _penSprite, _guideSprite, _penFreeSprite);
            // Once the widget has saved the written picture, FREE_SAVE_WRITE_WORD_TEX is sent
            // through the facade.
            _interactionWidget.SaveWriteWordPicture(() =>
            {
                AppCore.Facade.SendNotification(WriteStepCmds.FREE_SAVE_WRITE_WORD_TEX);
            });

            _interactionTrans.gameObject.SetActive(true);
            _isFinished = false;  //此时互动处于进行中
        }

        //设置互动的Pen颜色与路径
        protected abstract void SetPenColorAndSpritePath();
        //每次写新字时道具初始化
        protected abstract void InitPageItem();
        //初始化Widget
        protected abstract void InitWidget();

        //编写字时的重置初始化
        protected abstract void ResetInitInteraction();

        /// <summary>
        /// Hook for INIT_COURSE_SETTING; it does nothing unless a subclass overrides it.
        /// </summary>
        protected virtual void SetCourseInitInteraction()
        {

        }

        //开始互动
        private void Start()
        {
            StartInteraction();
        }

        //开始互动
        protected virtual void StartInteraction()
        {

        }

        //显示完成表现
        protected virtual void CompleteShow()
        {

            // Types not listed start no sequence, so the widget's finishCallback is never reached
            // from here for them.
            switch (_wProxy.curType)
            {
                case WritingInteractionType.Fishing:
                case WritingInteractionType.EatFood:
                case WritingInteractionType.PlayGift:
                case WritingInteractionType.AssemblyToy:
                    _refSObject.StartCor(PlayCharacterAndEndingVoiceShow());
                    break;
                case WritingInteractionType.MakeDrink:
                    _refSObject.StartCor(PlayEndingVoiceShow());
                    break;
                case WritingInteractionType.AssemblyToy_Modify:
                case WritingInteractionType.PlayGift_Modify:
                case WritingInteractionType.Embroider:
                case WritingInteractionType.DigSand:
                case WritingInteractionType.MagicLiquid:
                case WritingInteractionType.Supermarket:
                    _refSObject.StartCor(PlayEndingVoiceAndSetSpriteAnimIdleShow());
                    break;
                case WritingInteractionType.Painting:
                case WritingInteractionType.IceCream:
                    _refSObject.StartCor(PlayFinalEffectAndHideWritePanel());
                    break;
                default:
                    break;
            }
        }

        //先播放亮片表现和积极反馈语音,然后出特效，然后隐藏帮手
        private IEnumerator PlayCharacterAndEndingVoiceShow()
        {
            // Timing: happy animation, 1 s, pronunciation, 0.5 s, then the ending voice length; a
            // 2.5 s voice gives 4 s before the final effect starts.
            _interactionWidget.SetFinishAndPlayHappy();
            yield return Coro.Wait(1);
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(GetEndingVoiceLengthAndPlay());
            _refSObject.StartCor(PlayFinalEffectAndHideWritePanel());
        }

        //播放积极反馈语音,然后出特效，然后隐藏帮手
        private IEnumerator PlayEndingVoiceShow()
        {
            _interactionWidget.SetFinishAndPlayHappy();
            yield return Coro.Wait(GetEndingVoiceLengthAndPlay());
            _refSObject.StartCor(PlayFinalEffectAndHideWritePanel());
        }

        //播放积极反馈语音并设置动画Sprite为微动，然后出特效，然后隐藏帮手
        private IEnumerator PlayEndingVoiceAndSetSpriteAnimIdleShow()
        {
            //这么判断的目的是只有饺子的结束语音没时间轴 需要自行判断
            if (!string.IsNullOrEmpty(_interactionWidget.GetEndingKey()))
            {
                _interactionWidget.SetFinishAndPlayHappy();
            }

            // With no ending key this waits zero and goes straight on.
            yield return Coro.Wait(GetEndingVoiceLengthAndPlay());
            _interactionWidget.SpeakSentenceOver();
            _refSObject.StartCor(PlayFinalEffectAndHideWritePanel());
        }

        //获取结束语音长度并播放
        private float GetEndingVoiceLengthAndPlay()
        {
            // An empty key plays nothing and returns 0, so the callers' waits end at once.
            var p = _interactionWidget.GetEndingKey();
            var effectLength = 0f;
            if (!string.IsNullOrEmpty(p))
            {
                var a = Audio.Voice.Play(p, false);
                effectLength = a.Length;
            }

            return effectLength;
        }

        //共用的 出特效并退出 流程
        protected IEnumerator PlayFinalEffectAndHideWritePanel()
        {
            _interactionWidget.ChangeSpritePrefabLayer(13);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            _interactionWidget.OnShowTotalFinalEffect();
            // The finish effect notice comes 0.2 s in, and the panel hide and finishCallback
            // follow 1.5 s later, 1.7 s in total.
            yield return Coro.Wait(0.2f);
            AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
            yield return Coro.Wait(1.5f);

            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            bool isFromConnectCourse = gameProxy.isFromConnectCourse;
            //从衔接课入口进来的不需要隐藏面板
            //刺绣、挖沙隐藏写字面板是在最后彩带爆炸结束再隐藏。
            if (!isFromConnectCourse && _wProxy.curType != WritingInteractionType.Embroider &&
                _wProxy.curType != WritingInteractionType.DigSand)
            {
                AppCore.Facade.SendNotification(WriteStepCmds.IS_SHOW_COMMON_WRITE_UI,false);
            }

            // Skipped when the widget has no finishCallback set.
            _interactionWidget.finishCallback?.Invoke();
        }

        //完成游戏
        protected virtual void Finish()
        {
            // Unlike ForceFinish, this also announces COMPLETE_INTERACTION after teardown.
            if (_isFinished)
                return;
            CommonFinish();
            AppCore.Facade.SendNotification(WriteStepCmds.COMPLETE_INTERACTION);
        }

        /// <summary>
        /// 强制完成（解决按钮相关的问题）
        /// </summary>
        protected virtual void ForceFinish()
        {
            if (_isFinished)
                return;
            CommonFinish();
        }

        private void CommonFinish()
        {
            // Set before the teardown so any later Finish or ForceFinish returns early until
            // ResetPageItems clears it.
            _isFinished = true;
            // Stops any running completion sequence, so its pending finishCallback and panel hide
            // never run.
            _refSObject.RemoveAllCor();
            _interactionWidget?.Skip();
            _interactionWidget?.FinishResetInteraction();
            _interactionTrans?.gameObject.SetActive(false);
            SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            SendNotification(GuideCmds.HIDE_GUIDE);
            // The UI manager is checked for null before asking whether the panel is showing.
            if (AppCore.UI != null && AppCore.UI.IsShowing(UIs.WndWriteStepPanel))
            {
                AppCore.UI.Hide(UIs.WndWriteStepPanel);
            }

            // The write-type button is hidden on every platform except TV.
            if (!ChineseCharacterUtility.IsTV())
            {
                SendNotification(WritingCharacterCmds.IS_SHOW_WRITE_TYPE_BUTTON,false);
            }

            Log.Info($"=====CommonFinish:=============", Color.magenta);
            // Sent by literal string rather than a command constant.
            SendNotification("characterlearningcmds_show_character_progress_bar");
        }
    }
}
