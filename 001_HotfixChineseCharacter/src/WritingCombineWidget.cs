/*
 * Runs stroke-by-stroke writing of one character in one of two modes, picked from the stored write
 * style: in general mode a pen widget traces the stroke path, and in free mode a per-stroke paper
 * widget takes free drawing. InitReadyForWriting builds the papers and sets up the guide and pen
 * widgets. InitNextStroke then converts the current stroke's points to world space and wires the
 * pen and paper callbacks. After that it either starts auto-writing or shows finger, voice and
 * red-blink hints. Results come back through CompleteAStroke, which advances _currentStroke, or
 * WriteFail, which raises a failure count that triggers auto-writing once it reaches three.
 * Pending timers and tweens are kept in fields so every reset can cancel them. A separate
 * coroutine renders the written word through two cameras into temporary render textures and saves
 * it.
 */
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Data;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Holds the widgets, pen sprites and colors, timer handles and tweens for one character.
    /// Stroke state such as _word, _wordStrokeData, _currentStroke and _currentMoveOnCount comes
    /// from WritingBaseWidget.
    /// </summary>
    public class WritingCombineWidget : WritingBaseWidget
    {
        /// <summary>
        /// cGuide 的路径引”+笔画
        /// </summary>
        public WritingCGuideWidget cGuideWidget;
        /// <summary>
        /// cPen 的路径引导笔╮
        /// </summary>
        public WritingCPenWidget cPenWidget;
        /// <summary>
        /// 通用笔画颜色
        /// </summary>
        private Sprite[] _gPenSprites;
        /// <summary>
        /// Indexed by _lastPenIndex together with _gPenSprites and _gGuideArrowSprite, so one index
        /// picks the sprite, color and arrow that belong together.
        /// </summary>
        private Color[] _gPenColors;
        /// <summary>
        /// 箭头引导图
        /// </summary>
        private Sprite[] _gGuideArrowSprite;
        /// <summary>
        /// 引导点颜色
        /// </summary>
        private Color _gGuidePointColor;
        /// <summary>
        /// 是否写完所有笔画
        /// </summary>
        public bool IsWritingComplete { get; private set; }
        /// <summary>
        /// 是否连续自动写,笔画与笔画之间间隔不做判断
        /// </summary>
        public bool IsAllAutoWrite { get; set; }
        /// <summary>
        /// Built lazily in GetPenIndex as the indices 0..n-1 of _gPenSprites. It is the pool a new
        /// pen index is drawn from.
        /// </summary>
        private List<int> _randomPenIndex;
        /// <summary>
        /// 是否跳过等待反馈的步骤
        /// </summary>
        private bool _isIgnoreWaitFeedback = false;
        /// <summary>
        /// 是否等待一笔完成
        /// </summary>
        private bool _isWaitFeedback = false;
        /// <summary>
        /// When true, every auto-written stroke also sends an auto-play feedback notification
        /// carrying the guide arrow position and the pen rotation.
        /// </summary>
        public bool isReceiveAutoWriteStroke;
        /// <summary>
        /// Wait after a successful stroke before the next one starts. Values of 0.01 or less start
        /// the next stroke at once.
        /// </summary>
        public float delayInitNextStrokeTime = 0f;
        private StorageBabyInfoProxy _storageBabyInfoProxy;
        /// <summary>
        /// Loaded asynchronously in SetOtherTaskResult. Its per-stroke entries are handed to each
        /// paper in SetInitPaperWidgetActions, so it must be loaded before InitNextStroke runs.
        /// </summary>
        private FreeWriteWordData _freeWriteWordData;
        /// <summary>
        /// 64x64 solid texture in the current pen color, made by SetPaperTexture. PreparePaper
        /// applies it to the papers, and ShowShineCharacter restores it after its flash.
        /// </summary>
        private Texture _curUsePaper;
        #region 自由写
        /// <summary>
        /// One paper per stroke; list index equals stroke index.
        /// </summary>
        private List<WritingCPaperWidget> _createdPapers;
        private Sprite _fPenSprite;
        private Color _fPenColor;
        /// <summary>
        /// Temporary render texture that RenderCam draws into while saving. It is released in
        /// RemoveAllSetting.
        /// </summary>
        private RenderTexture _rt;
        /// <summary>
        /// Temporary render texture that ResultCamera draws into; this is the texture that gets
        /// saved.
        /// </summary>
        private RenderTexture _resultRT;
        private SaveWriteWordTex _saveWriteWordTex;
        /// <summary>
        /// 被引导后延迟进行自动写
        /// </summary>
        private ITimeHandler _autoWriteWaitHandler;
        /// <summary>
        /// 一笔成功写完后延迟初始化下一笔Handler
        /// </summary>
        private ITimeHandler _writeCompleteHandler;
        /// <summary>
        /// Pending WriteFail, scheduled 0.3 s after a failed general-mode stroke. It is cancelled
        /// by RemoveWriteInvokeHandler.
        /// </summary>
        private ITimeHandler _writeFailHandler;
        /// <summary>
        /// Running save coroutine. It is removed before a new save starts, so only one runs at a
        /// time.
        /// </summary>
        private ILRSCoroutine.CoroutineID _saveTexCor;
        #endregion
        #region 引导
        /// <summary>
        /// 是否正在显示手指引导
        /// </summary>
        private bool _isShowingFinger = false;

        /// <summary>
        /// 画一笔的时间
        /// </summary>
        private float _guideDuration;

        /// <summary>
        /// Looping sequence that restarts _guiderPathTween each cycle.
        /// </summary>
        private Tween _guiderTween;
        /// <summary>
        /// Finger path tween. It is kept alive after completion (SetAutoKill(false)) so Goto can
        /// rewind and replay it.
        /// </summary>
        private Tween _guiderPathTween;
        #endregion
        /// <summary>
        /// Delayed ShowGuide, set 5 s ahead when guidance is not shown right away. HideGuide and
        /// each new schedule cancel it.
        /// </summary>
        private ITimeHandler _showGuideHandler;
        #region 跟读
        /// <summary>
        /// Stroke indices that blink between _oriColor and _redColor while their stroke is current.
        /// </summary>
        private int[] _shineStrokeIndexArray = null;
        private Color _oriColor;
        private Color _redColor;
        #endregion

        #region 语音提示
        /// <summary>
        /// 语音提示名称
        /// </summary>
        public string VoiceTipName { get; set; }
        private Tween _voiceTipTween;
        /// <summary>
        /// Timer for the first voice tip. _voiceTipTween then repeats the tip.
        /// </summary>
        private ITimeHandler _voiceTipHandler;
        /// <summary>
        /// Read once in Initialize. On TV, finger guides are skipped and the remote OK button
        /// auto-writes the stroke.
        /// </summary>
        private bool _isTV;
        public const string AB = "_segment#writing/prefab/writingcombine.prefab";

        /// <summary>
        /// Ensures the remote handler is added and removed only once.
        /// </summary>
        private bool _isBindTVButton;
        #endregion
        /// <summary>
        /// Registers the pause handler, gets the storage proxy, allocates the save render textures
        /// and hides the TV cursor.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // Unregistered again in RemoveAllSetting.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            _storageBabyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            LoadAndSetSaveTex();  
            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV) RemoteControlManager.IsShowCursor = false;
        }

        /// <summary>
        /// Needs InitWritingParameter and SetWriteUseParameter to have run first: it indexes the
        /// pen arrays with _lastPenIndex, reads _curUsePaper, and uses the cGuideWidget and
        /// cPenWidget those create.
        /// </summary>
        protected override void InitReadyForWriting()
        {
            base.InitReadyForWriting();
            PreparePaper(_curUsePaper);
            // A guide point color left at its default (not passed to SetWriteUseParameter) falls
            // back to the current pen color.
            if (_gGuidePointColor.Equals(default(Color)))
            {
                _gGuidePointColor = _gPenColors[_lastPenIndex];
            }
            cGuideWidget.InitGuide(_gGuidePointColor, _gGuideArrowSprite[_lastPenIndex]);
            cPenWidget.InitPenImage(_gPenSprites[_lastPenIndex], _gPenColors[_lastPenIndex], _fPenSprite);
            cPenWidget.SetPenAutoWroteCallback(PenAutoWrite);
            cPenWidget.SetEndDragCompleteCallback(OnEndDragComplete);
            cPenWidget.SetEndDragNotFinishCallback(GeneralOnEndDragNotFinish);
            // The pen shows its own tip only when guidance is not required.
            cPenWidget.isAutoTipPen = !_isNeedGuide;
            // When the pen hides after writing, its two arguments are forwarded in a notification
            // together with this widget.
            cPenWidget.SetHidePenCallBack((v1, v2) =>
            {
                cGuideWidget?.Hide();
                Log.Info("============写完隐藏笔====", Color.green);
                AppCore.Facade.SendNotification("writingcharactercmds_writing_hide_pen", v1, v2, this);
            });
            // Resets to stroke 0 with writing disabled, so InitNextStroke returns early until
            // isCanWriting is set elsewhere.
            HideTipFinger();
            HideGuide();
            _isWaitFeedback = false;
            isCanWriting = false;
            _isWriteAllStrokes = false;
            _currentStroke = 0;
        }

        /// <summary>
        /// Central reset for the current stroke. It runs at start, after a success, after a
        /// failure, on a write-type change and on resume. It returns early when all strokes are
        /// written, there are no strokes, the index is past the end, or writing is disabled.
        /// </summary>
        public override void InitNextStroke()
        {
            if (_isWriteAllStrokes || null == _word?.strokes || _currentStroke >= _word.strokes.Length ||
                !isCanWriting)
            {
                return;
            }
            // Points come from the stroke data and are local to _word's transform, which turns
            // them into world positions below.
            WordStroke.Stroke currentStroke = _wordStrokeData.strokes[_currentStroke];
            cGuideWidget?.Hide();
            // Clears the previous pen state, guides and pending timers so a late callback cannot
            // act on the new stroke.
            cPenWidget?.OnDisable();
            HideTipFinger();
            HideGuide();
            RemoveWriteInvokeHandler();
            Log.Info(string.Format("============重置笔画，第{0}笔====", _currentStroke), Color.green);
            _word.StartWrite(_currentStroke);
            //计算当前笔的真实路径点
            Vector3[] strokeConvertPath = new Vector3[currentStroke.points.Length];
            for (int i = 0; i < strokeConvertPath.Length; i++)
            {
                strokeConvertPath[i] = _word.transform.TransformPoint(currentStroke.points[i]);
            }
            // Returns the per-point progress along the path and writes the total length into
            // pathLength.
            float[] strokeProgress = GetStrokePrograss(strokeConvertPath, out float pathLength);
            cGuideWidget?.Init(strokeConvertPath, pathLength, strokeProgress);

            //初始化画笔参数
            SetInitPenWidgetActions(strokeConvertPath, pathLength, strokeProgress);
            // The paper with the same index as the stroke.
            WritingCPaperWidget currentPaperWidget = _createdPapers[_currentStroke];
            SetInitPaperWidgetActions(currentPaperWidget, strokeConvertPath, pathLength);
            //启用手指引导
            IsWritingComplete = false;
            // The stored style is an int cast to WritingType. It is read on every call, so a style
            // change takes effect on the next re-init.
            var type = (WritingType)_storageBabyInfoProxy.WriteStyle;
            // Free mode shows the current paper and hides the stroke objects still to write;
            // general mode does the opposite.
            SetShowStroke(currentPaperWidget, type == WritingType.Free);
            Log.Info($"===是否准备开始自动写字：{IsAllAutoWrite}===写字类型{type}=",Color.green);
            // IsAllAutoWrite skips all hints and writes the stroke automatically.
            if (IsAllAutoWrite) StartAutoWrite(type);
            else StartWriteTip(type, strokeConvertPath, pathLength);
        }
        /// <summary>
        /// Free mode loops the finger along the path, plays a voice tip after 5 s and starts the
        /// red blink. General mode, unless disabled, plays the guide animation and shows the finger
        /// guide now or after 5 s. On TV the OK button is bound in both modes.
        /// </summary>
        private void StartWriteTip(WritingType type, Vector3[] pathPoints, float pathLength)
        {
            if (type == WritingType.Free)
            {
                ShowTipFinger(pathPoints, pathLength);
                VoiceTip();
                LoopStrokeRedTween();
            }
            else
            {
                if (!_isDisable)
                {
                    cGuideWidget?.Play(null);
                    NextStroke();
                }
            }
            BindTVButton();
        }
        /// <summary>
        /// After 0.4 s, plays the stroke audio and auto-writes: free mode through the paper at
        /// speed 220, general mode through the pen at 400 without restart. The handle is stored so
        /// InitNextStroke can cancel it.
        /// </summary>
        private void StartAutoWrite(WritingType type)
        {
            if (type == WritingType.Free)
            {
                cPenWidget.FPenGoTfKill();
            }
            //短暂等待后进行自动写
            _autoWriteWaitHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Log.Info("===自动写字====", Color.green);
                PlayStrokeAudio();
                if (type == WritingType.Free)
                {
                    AutoFreeWrite();
                }
                else
                {
                    HideGuide();
                    AutoWriteStroke(400, false);
                }
            }, 0.4f);
        }

        /// <summary>
        /// Example: with _currentStroke 2 of 4, papers 0 and 1 lose their MeshCollider so touches
        /// cannot land on finished strokes. Paper 2 is active only in free mode, and stroke objects
        /// 2 and 3 are visible only in general mode.
        /// </summary>
        private void SetShowStroke(WritingCPaperWidget paperWidget, bool isFreeWrite)
        {
            //前几笔全部虚影，为了防止粘滞书写
            for (int i = 0; i < _currentStroke; i++)
            {
                _createdPapers[i].transform.GetComponent<MeshCollider>().enabled = false;
            }
            paperWidget?.gameObject.SetActive(isFreeWrite);
            for (int i = _currentStroke; i < _word.strokes.Length; i++)
            {
                _word.strokes[i].gameObject.SetActive(!isFreeWrite);
            }
        }
        /// <summary>
        /// 设置一般写中进入操作笔画后的回调
        /// </summary>
        /// <param name="pathPoints"></param>
        /// <param name="pathLength"></param>
        /// <param name="strokeProgress"></param>
        private void SetInitPenWidgetActions(Vector3[] pathPoints, float pathLength, float[] strokeProgress)
        {
            // The final callback moves the pen on only while the guide widget exists, strokes
            // remain and this object is active in the hierarchy.
            cPenWidget?.Init(pathPoints, pathLength, strokeProgress, _word.strokes[_currentStroke], () =>
            {
                if (null != cGuideWidget && _currentStroke < _word.strokes.Length && gameObject.activeInHierarchy)
                {
                    cPenWidget.MoveOnWrite();
                }
            });
            // Three callbacks: drag begin (record the start and hide the guide), drag move
            // (PenDragCallBack paints the stroke) and drag end with complete and writeFail flags.
            cPenWidget?.SetDragCallback(() =>
            {
                OnDragStart(_currentStroke);
                //后面的笔画不显示
                HideGuide();
            },PenDragCallBack,
            (complete,writeFail) => {
                // Drag-end results count only when IsTriggerWaitFeedback allows it. A complete
                // stroke advances. A failed one resets the same stroke (the index is unchanged)
                // and runs WriteFail 0.3 s later. Anything else moves the pen on.
                if (IsTriggerWaitFeedback())
                {
                    if (complete)
                    { 
                        CompleteAStroke();
                    }
                    else if (writeFail)
                    {
                        InitNextStroke();
                        _writeFailHandler = ChineseCharacterUtility.Invoke(WriteFail, 0.3f);
                    }
                    else
                    {
                        cPenWidget.MoveOnWrite();
                    }
                         
                }
                });
        }
        /// <summary>
        /// 二、三笔画写字版初始化
        /// </summary>
        private void SetInitPaperWidgetActions(WritingCPaperWidget paperWidget, Vector3[] pathPoints, float pathLength)
        {
            // The paper gets the world path, this stroke's free-write data, this widget and the
            // pen.
            paperWidget.Init(pathPoints, pathLength, _freeWriteWordData.wordStrokeDatas[_currentStroke], this, cPenWidget);
            // Paper drags go to the pen's begin, drag and end handlers, so free drawing also runs
            // through the pen widget.
            paperWidget.SetDragCallBack(() =>
            {
                cPenWidget.OnBeginDragPen();
                HideTipFinger();
                OnDragStart(_currentStroke);
            }, cPenWidget.OnDragPen, cPenWidget.OnEndDragPen);
            // IsWritingComplete is set on right and wrong results alike. While it is true,
            // ShowTipFinger does not reshow the finger; InitNextStroke clears it.
            paperWidget.SetCompleteAStrokeCallback((isRight) =>
            {
                IsWritingComplete = true;
                if (isRight)
                {
                    CompleteAStroke();
                }
                else
                {
                    WriteFail();
                }
            });
        }

        /// <summary>
        /// Re-runs InitNextStroke on the same stroke so the newly stored style applies. It does
        /// nothing if the guard in InitNextStroke fails.
        /// </summary>
        public void ChangeWriteType()
        {
            Log.Info($"===切换写字类型:{(WritingType)_storageBabyInfoProxy.WriteStyle}====第{_currentStroke}笔=={isCanWriting}");
            InitNextStroke();
        }
        /// <summary>
        /// 完成一笔后显示下一笔的处理
        /// </summary>
        public override void CompleteAStroke()
        {
            var writeType = (WritingType)_storageBabyInfoProxy.WriteStyle;
            bool isGPen = writeType == WritingType.General;
            Color color = isGPen ? _gPenColors[_lastPenIndex] : Color.white;
            _word.strokes[_currentStroke].FinishWrite(color, isGPen);
            if (!isGPen)
            {
                // In free mode the stroke object is hidden and its paper stops taking touches.
                _word.strokes[_currentStroke].gameObject.SetActive(false);
                _createdPapers[_currentStroke].transform.GetComponent<MeshCollider>().enabled = false;
            }
            // Keeps _currentStroke at most strokes.Length. Example: with 3 strokes, finishing
            // index 2 moves to 3, which leads to WriteWordFinish.
            if (_currentStroke < _word.strokes.Length)
            {
                _currentStroke++;
            }
            Log.Info(string.Format("===完成笔画:{0}====第{1}笔", writeType, _currentStroke), Color.green);
            UnbindTVButton();
            WriteSuccess();
            // The free branch returns before the guide hide and feedback-flag steps below.
            if (!isGPen)
            {
                if (_currentStroke < _word.strokes.Length) SetDelayInitNextStroke();
                else
                {
                    cPenWidget.FPenGoTfKill();
                    WriteWordFinish();
                }
                return;
            }
            if (_isShowingFinger) HideGuide();
            if (_currentStroke < _word.strokes.Length) SetDelayInitNextStroke();
            else WriteWordFinish();
            // IsTriggerWaitFeedback checks the ignore flag first, so setting the wait flag here
            // does not block later drag results.
            if (_isIgnoreWaitFeedback)
            {
                _isWaitFeedback = true;//不允许自动反馈阻塞
            }
        }
       
        /// <summary>
        /// Uses 0.01 as the threshold to avoid scheduling a near-zero delay.
        /// </summary>
        private void SetDelayInitNextStroke()
        {
            if (delayInitNextStrokeTime > 0.01f)
            {
                _writeCompleteHandler = ChineseCharacterUtility.Invoke(InitNextStroke, delayInitNextStrokeTime);
            }
            else
            {
                InitNextStroke();
            }
        }
        #region 默认的通用特殊情况处理
        /// <summary>
        /// Raises the shared failure count. On the third failure, free mode auto-writes through the
        /// paper and general mode auto-writes at 150 with restart. Before that, free mode resets
        /// the stroke and general mode shows the guide now or after 5 s.
        /// </summary>
        protected override void WriteFail()
        {
            _currentMoveOnCount++;
            if (_storageBabyInfoProxy.WriteStyle == (int)WritingType.Free)
            {
                if (_currentMoveOnCount >= 3) AutoFreeWrite();
                else InitNextStroke();
            }
            else
            {
                if (_currentMoveOnCount >= 3)
                {
                    AutoWriteStroke(150, true);
                }
                else
                {
                    if (_isNeedGuide) ShowGuide();
                    else
                    {
                        // Cancels any pending guide before scheduling one, so only one ShowGuide
                        // is ever queued.
                        if (null != _showGuideHandler) ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                        _showGuideHandler = ChineseCharacterUtility.Invoke(RefSObject, ShowGuide, 5f);
                    }
                }
            }
        }


        /// <summary>
        /// 通用自由写自动写字
        /// </summary>
        private void AutoFreeWrite()
        {
            cPenWidget.FPenGoTfKill();
            _createdPapers[_currentStroke].AutoFreeWrite(220f, () =>
            {
                if (!gameObject.activeInHierarchy) return;
                HideTipFinger();
                CompleteAStroke();
                //下面模块会参与整字写完成显示
                if (isReceiveAutoWriteStroke)
                {
                    AppCore.Facade.SendNotification("writingcharactercmds_auto_play_feed_back", cGuideWidget.Arrow.transform.position, cPenWidget.transform.eulerAngles, this);
                }
            });
        }
        /// <summary>
        /// 通用自动写
        /// </summary>
        private void AutoWriteStroke(float speed = 150, bool isRestart = true)
        {
            AutoWrite(speed, isRestart, () =>
            {
                if (!gameObject.activeInHierarchy) return;
                CompleteAStroke();
                if (isReceiveAutoWriteStroke)
                {
                    AppCore.Facade.SendNotification("writingcharactercmds_auto_play_feed_back", cGuideWidget.Arrow.transform.position, cPenWidget.transform.eulerAngles, this);
                }
            });
        }
        #endregion
        #region 自由写核心处理
        /// <summary>
        /// 笔的拖拽回调
        /// </summary>
        private void PenDragCallBack(Vector3 pos, Material penMat)
        {
            if (_currentStroke >= _word.strokes.Length || _currentStroke == -1) return;
            _word.strokes[_currentStroke].Draw(AppCore.UI.UICamera, pos, penMat, _penScale);
        }
        #endregion
        /// <summary>
        /// 是否需要等待反馈
        /// </summary>
        /// <returns>true跳过等待</returns>
        private bool IsTriggerWaitFeedback()
        {
            if (_isIgnoreWaitFeedback) return true;
            return !_isWaitFeedback;
        }
        /// <summary>
        /// 开启自动书写时设为true
        /// </summary>
        public void SetWaitForWaitFeedbackFalse()
        {
            _isWaitFeedback = false;
        }
        /// <summary>
        /// 自动写(通用笔)
        /// </summary>
        /// <param name="callback"></param>
        private void AutoWrite(float speed, bool isRestart, Action callback)
        {
            cGuideWidget.Hide();   
            cPenWidget.AutoWrite(speed, isRestart, callback);
        }
        /// <summary>
        /// Invoked when the pen starts its own writing; drops the finger guide if it is on.
        /// </summary>
        private void PenAutoWrite()
        {
            if (_isShowingFinger)
            {
                HideGuide();
            }
        }
        /// <summary>
        /// 完成一笔后回调
        /// </summary>
        private void OnEndDragComplete()
        {
            if (_isShowingFinger)
            {
                HideGuide();
            }
        }

        /// <summary>
        /// 引导时没有完成一笔后回调
        /// </summary>
        /// <param name="isFail"> 是否路径错误 </param>
        private void GeneralOnEndDragNotFinish(bool isFail)
        {
            if (!isFail)
            {
                _currentMoveOnCount++;
                if (_currentMoveOnCount >= 3)
                {
                    // On the third short drag the pen finishes the stroke at 150 without restart,
                    // then advances.
                    AutoWrite(150, false, () =>
                    {
                        if (!gameObject.activeSelf) return;
                        CompleteAStroke();
                        if (isReceiveAutoWriteStroke)
                        {
                            AppCore.Facade.SendNotification("writingcharactercmds_auto_play_feed_back", cGuideWidget.Arrow.transform.position, cPenWidget.transform.eulerAngles, this);
                        }
                    });
                }
                else
                {
                    if (_isNeedGuide) ShowGuide();
                    else
                    {
                        if (null != _showGuideHandler) ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                        _showGuideHandler = ChineseCharacterUtility.Invoke(RefSObject, ShowGuide, 5f);
                    }
                }
            }
            
        }


        /// <summary>
        /// Sends the word-finish notification with the guide arrow position and pen rotation, but
        /// only while this object is active in the hierarchy.
        /// </summary>
        public void CheckAutoWriteCanFinish()
        {
            if (gameObject.activeInHierarchy)
            {
                AppCore.Facade.SendNotification("writingcharactercmds_auto_write_word_finish", cGuideWidget.Arrow.transform.position, cPenWidget.transform.eulerAngles);
            }
        }


        /// <summary>
        /// Loops a finger along the current stroke, starting from how far the pen already got.
        /// Example: length 600 gives a 2 s path at 300 units/s. At progress 0.5 the loop jumps to 1
        /// s, waits 0.1 s, replays from 1 s, then waits 2*0.5+0.3 = 1.3 s and repeats.
        /// </summary>
        private void ShowGuide()
        {
            // Past the last stroke there is nothing to guide, so any pending retry is dropped.
            if (_currentStroke >= _word.strokes.Length)
            {
                if (null != _showGuideHandler) ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                return;
            }

            // Skipped on TV, while the finger is already showing, or when this object is inactive.
            if (_isTV || _isShowingFinger || !gameObject.activeSelf) return;
            GetCurrentWriteStrokeInfo(out Vector3[] points, out float pathLength);

            if (null != _guiderTween)
            {
                _guiderTween.Kill();
                _guiderTween = null;
            }
            if (null != _guiderPathTween)
            {
                _guiderPathTween.Kill();
                _guiderPathTween = null;
            }
            GeneralFingerGuide.DOKill();
            // Moves every point to the finger's own z so the path stays in its plane.
            for (int i = 0; i < points.Length; i++)
            {
                points[i].z = GeneralFingerGuide.position.z;
            }
            GeneralFingerGuide.position = points[0];
            _guideDuration = pathLength / 300f;
            // Linear Catmull-Rom path. It is not auto-killed, so Goto can replay it, and it is
            // linked to the finger object so it dies with it.
            _guiderPathTween = GeneralFingerGuide.DOPath(points, _guideDuration, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetAutoKill(false).SetLink(GeneralFingerGuide.gameObject);
            //当前笔完成的进度，下次笔画显示时从当前笔的完成进度开始运动
            float gfPrograss = cPenWidget.currentProgress;
            _guiderPathTween.Goto(gfPrograss * _guideDuration);
            GeneralFingerGuide.gameObject.SetActive(true);
            Sequence sequence = DOTween.Sequence().SetLink(GeneralFingerGuide.gameObject);
            _guiderTween = sequence.AppendInterval(0.1f).AppendCallback(() =>
            {
                // Goto with play set restarts the path from the pen's progress on every loop.
                _guiderPathTween.Goto(gfPrograss * _guideDuration, true);
            }).AppendInterval(_guideDuration * (1 - gfPrograss) + 0.3f).SetLoops(-1);
            _isShowingFinger = true;

            VoiceTip();
            LoopStrokeRedTween();
        }

        /// <summary>
        /// Cancels the delayed guide, kills both finger tweens, stops the blink and voice tip,
        /// hides the finger and clears _isShowingFinger, so ShowGuide can run again.
        /// </summary>
        private void HideGuide()
        {
            if (null != _showGuideHandler) ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
            if (null != _guiderTween)
            {
                _guiderTween.Kill();
                _guiderTween = null;
            }

            if (null != _guiderPathTween)
            {
                _guiderPathTween.Kill();
                _guiderPathTween = null;
            }
            StopStrokeRedTween();
            HideVoiceTip();
            GeneralFingerGuide?.DOKill();
            GeneralFingerGuide?.gameObject.SetActive(false);
            _isShowingFinger = false;
        }
        /// <summary>
        /// Drops the old path tween, then shows guidance at once or schedules it 5 s later
        /// depending on _isNeedGuide.
        /// </summary>
        private void NextStroke()
        {
            _guiderPathTween.Kill();
            _guiderPathTween = null;
            if (_isNeedGuide) ShowGuide();
            else
            {
                if (null != _showGuideHandler) ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                _showGuideHandler = ChineseCharacterUtility.Invoke(RefSObject, ShowGuide, 5f);
            }
        }
        
        /// <summary>
        /// Returns world points at z -2 and their summed segment lengths. Example: points (0,0),
        /// (30,40), (30,100) give 50 + 60 = 110.
        /// </summary>
        private void GetCurrentWriteStrokeInfo(out Vector3[] points, out float pathLength)
        {
            //计算当前笔的真实路径点
            WordStroke.Stroke currentStroke = _wordStrokeData.strokes[_currentStroke];
            Vector3[] strokeConvertPath = new Vector3[currentStroke.points.Length];
            pathLength = 0;
            for (int i = 0; i < strokeConvertPath.Length; i++)
            {
                strokeConvertPath[i] = _word.transform.TransformPoint(currentStroke.points[i]);
                //z坐标需要与手指对齐
                strokeConvertPath[i].z = -2;
                //计算笔画总长度
                if (i > 0)
                {
                    pathLength += Vector3.Distance(strokeConvertPath[i], strokeConvertPath[i - 1]);
                }
            }
            points = strokeConvertPath;
        }

        /// <summary>
        /// Rebuilds one paper per stroke from PaperPrefab under Character, copying the prefab's
        /// rotation and scale. Each paper is inactive, placed at local z = index + 1 (paper 0 at 1,
        /// paper 1 at 2) and given the color texture.
        /// </summary>
        private void PreparePaper(Texture texture)
        {
            //纸张变换
            if (null == _createdPapers)
            {
                _createdPapers = new List<WritingCPaperWidget>();
            }
            else
            {
                // After this the list is empty, so needCreateNum equals the stroke count.
                DestroyPapers();
            }
            int needCreateNum = _word.strokes.Length - _createdPapers.Count;
            if (needCreateNum > 0)
            {
                for (int i = 0; i < needCreateNum; i++)
                {
                    //创建画布预制体
                    var instantiate = UnityEngine.Object.Instantiate(PaperPrefab, Character.transform);
                    instantiate.name = $"{_character}笔画{i}"; 

                    instantiate.transform.localEulerAngles = PaperPrefab.transform.localEulerAngles;
                    instantiate.transform.localScale = PaperPrefab.transform.localScale;
                    instantiate.SetActive(false);
                    //创建画板Widget
                    var writingPaperWidget = AddWidget<WritingCPaperWidget>(instantiate.transform);
                    _createdPapers.Add(writingPaperWidget);
                 }
            }
            //为画板附加颜色纹理
            for (int i = 0; i < _createdPapers.Count; i++)
            {
                _createdPapers[i].gameObject.SetActive(false);
                _createdPapers[i].transform.localPosition = new Vector3(0, 0, i + 1);
                _createdPapers[i].SetParameter(texture, i,_character);
            }
        }
        /// <summary>
        /// 销毁画板
        /// </summary>
        private void DestroyPapers()
        {
            //销毁画板
            if (_createdPapers.Count > 0)
            {
                for (int i = _createdPapers.Count - 1; i >= 0; i--)
                {
                    _createdPapers[i].ReleasePaperTexture();
                    UnityEngine.Object.Destroy(_createdPapers[i].gameObject);
                }
            }
            _createdPapers.Clear();
        }
        
        /// <summary>
        /// 自由写笔画引导
        /// </summary>
        private void ShowTipFinger(Vector3[] pathPoints, float pathLength, float delay = 0)
        {
            if (_isDisable || _isTV) return;
            float playTime = pathLength / 200f;
            if (pathLength < 50) playTime = pathLength / 70f;
            cPenWidget?.PenSpriteTip(playTime, delay);
            FreeFingerGuideEffect.SetActive(true);
            FreeFingerGuide.position = pathPoints[0];
            FreeFingerGuide.DOKill();
            FreeFingerGuide.DOPath(pathPoints, playTime).SetEase(Ease.Linear).SetLink(FreeFingerGuide.gameObject).SetDelay(delay).
               OnStart(() =>
               {
                   if (_isDisable) return;
                   // The finger appears only while the index is valid, the paper is not being
                   // drawn on and the stroke is not yet complete.
                   if (_currentStroke < _createdPapers.Count && !_createdPapers[_currentStroke].Writing && !IsWritingComplete)
                       FreeFingerGuide.gameObject.SetActive(true);
               })
               .OnComplete(() =>
               {
                   FreeFingerGuide.gameObject.SetActive(false);
                   ShowTipFinger(pathPoints, pathLength, 0.3f);
               });
        }

        /// <summary>
        /// Stops the voice tip, the blink and the free finger tween, then hides the finger. This
        /// also ends the ShowTipFinger loop.
        /// </summary>
        private void HideTipFinger()
        {
            HideVoiceTip();
            StopStrokeRedTween();
            FreeFingerGuide?.DOKill();
            FreeFingerGuide?.gameObject.SetActive(false);
        }
        protected override void OnDispose()
        {
            RemoveAllSetting();
            base.OnDispose();
        }
        /// <summary>
        /// Disables writing, cancels timers and detaches camera targets before releasing the
        /// temporary textures. It also unregisters the pause handler.
        /// </summary>
        private void RemoveAllSetting()
        {
            OnDisableWriting();
            RemoveWriteInvokeHandler();
            //取消Target 确保卸载纹理时unity不会报错
            if (ResultCamera.targetTexture != null) ResultCamera.targetTexture = null;
            if (RenderCam.targetTexture != null) RenderCam.targetTexture = null;
            if (null != _rt)
            {
                RenderTexture.ReleaseTemporary(_rt);
                _rt = null;
            }

            if (null != _resultRT)
            {
                RenderTexture.ReleaseTemporary(_resultRT);
                _resultRT = null;
            }
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// Cancels only the three stroke timers; the guide and voice timers are handled by
        /// HideGuide and HideVoiceTip.
        /// </summary>
        private void RemoveWriteInvokeHandler()
        {
            if (null != _autoWriteWaitHandler) ChineseCharacterUtility.CancelInvoke(_autoWriteWaitHandler);
            if (null != _writeCompleteHandler) ChineseCharacterUtility.CancelInvoke(_writeCompleteHandler);
            if (null != _writeFailHandler) ChineseCharacterUtility.CancelInvoke(_writeFailHandler);
        }
        /// <summary>
        /// The argument is a boxed bool. On resume in free mode with strokes left, the current
        /// stroke is reset so a drag cut short by the pause is dropped.
        /// </summary>
        private void OnApplicationPause(object pauseStatus)//pauseStatus bool值
        {
            if (!(bool)pauseStatus) //恢复上课后 
            {
                if (_storageBabyInfoProxy.WriteStyle == (int)WritingType.Free && null != _word && _currentStroke < _word.strokes.Length)
                {
                    //重置写字判断状态，隐藏引导笔
                    InitNextStroke();
                }
            }
        }

        /// <summary>
        /// Uses colorIndex as the pen index, builds the paper texture from that color and creates
        /// the guide and pen widgets. It must run before InitReadyForWriting, which uses those
        /// widgets.
        /// </summary>
        public void InitWritingParameter(Sprite[] gPenSprites, Sprite[] arrowSprites, Color[] gPenColors, Material gPenMat,
            Material fPenMat, Texture2D fEraserTex, int colorIndex)
        {
            _gPenSprites = new Sprite[gPenSprites.Length];
            _gPenSprites = gPenSprites;
            _gPenColors = new Color[gPenColors.Length];
            _gPenColors = gPenColors;
            _gGuideArrowSprite = new Sprite[arrowSprites.Length];
            _gGuideArrowSprite = arrowSprites;
            _lastPenIndex = colorIndex;
            SetPaperTexture(gPenColors[_lastPenIndex]);
            cGuideWidget = AddWidget<WritingCGuideWidget>(GuideParent.transform);
            cPenWidget = AddWidget<WritingCPenWidget>(Pen.transform);
            cPenWidget.SetPenParameter(gPenMat, fPenMat, fEraserTex, this);
            Log.Info(String.Format("写字=====InitWritingParameter====={0}==", cGuideWidget == null));
        }
        /// <summary>
        /// 设定写字的绘图工具
        /// </summary>
        /// <param name="penColors">画笔颜色（自由写使用时随机）</param>
        /// <param name="penSprites">笔画颜色（自由写使用时随机）</param>
        /// <param name="arrowSprites">箭头引导颜色（自由写使用时随机）</param>
        /// <param name="fPenSprite">自由写画笔</param>
        /// <param name="gGuidePointColor">引导点颜色(为空使用笔画颜色)</param>
        public void SetWriteUseParameter(Color[] penColors, Sprite[] penSprites, Sprite[] arrowSprites, Sprite fPenSprite, Color gGuidePointColor = default)
        {
            Log.Info(String.Format("写字=====SetWriteUseParameter:={0}======={1}", fPenSprite == null, _fPenSprite == null));
            _gPenSprites = new Sprite[penSprites.Length];
            _gPenSprites = penSprites;
            _gPenColors = new Color[penColors.Length];
            _gPenColors = penColors;
            _gGuideArrowSprite = new Sprite[arrowSprites.Length];
            _gGuideArrowSprite = arrowSprites;
            _gGuidePointColor = gGuidePointColor;
            if (null != fPenSprite)
            {
                _fPenSprite = fPenSprite;
            }
            GetPenIndex();
            _fPenColor = _gPenColors[_lastPenIndex];
            SetPaperTexture(_fPenColor);
        }

        /// <summary>
        /// With several sprites, the first call picks any index; later calls pick a random index
        /// other than the last one. Example: 3 sprites with last index 1 picks from {0, 2}. A
        /// single sprite always gives 0.
        /// </summary>
        private void GetPenIndex()
        {
            if (_gPenSprites.Length > 1)
            {
                if (null == _randomPenIndex)
                {
                    _randomPenIndex = new List<int>();
                    for (int i = 0; i < _gPenSprites.Length; i++)
                    {
                        _randomPenIndex.Add(i);
                    }
                }
                if (_lastPenIndex < 0)
                {
                    _lastPenIndex = _randomPenIndex[UnityEngine.Random.Range(0, _randomPenIndex.Count)];
                    return;
                }
                _lastPenIndex = Range<int>(_randomPenIndex, _lastPenIndex);
            }
            else
            {
                _lastPenIndex = 0;
            }
        }

        private void SetPaperTexture(Color color)
        {
           _curUsePaper = CreatTexture2D(color);
        }

        /// <summary>
        /// Fills a 64x64 texture with one color; Apply uploads the pixels so the texture can be
        /// drawn.
        /// </summary>
        private Texture2D CreatTexture2D(Color color)
        {
            int penColorImageSize = 64;
            Texture2D texture2d = new Texture2D(penColorImageSize, penColorImageSize);
            for (int j = 0; j < penColorImageSize; j++)
            {
                for (int k = 0; k < penColorImageSize; k++)
                {
                    texture2d.SetPixel(j, k, color);
                }
            }
            texture2d.Apply();
            return texture2d;
        }
        /// <summary>
        /// 重置笔画颜色
        /// </summary>
        public void ResetStrokesColor(Color color)
        {
            _wordModel?.ResetStrokesColor(color);
            _word?.ResetStrokesColor(color);
        }

        public void SetPenScale(float penScale)
        {
            _penScale = penScale;
        }
        /// <summary>
        /// 展示点赞高光
        /// </summary>
        public void ShowShineCharacter(Color changeColor)
        {
            var texture = CreatTexture2D(changeColor);
            DOTween.Sequence().AppendCallback(() =>
            {
                _word?.ResetStrokesColor(changeColor);
                if (null != _createdPapers)
                {
                    foreach (var instance in _createdPapers)
                    {
                        instance.ChangePaperColor(texture);
                    }
                }
            }).AppendInterval(0.7f).AppendCallback(() =>
            {
                _word?.ResetStrokesColor(_gPenColors[_lastPenIndex]);
                if (null != _createdPapers)
                {
                    foreach (var instance in _createdPapers)
                    {
                        instance.ChangePaperColor(_curUsePaper);
                    }
                }
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Tears down writing state, hides every paper, marks all strokes finished in the given
        /// color and hides the guide model.
        /// </summary>
        public void SetSkipCompleteWrite(Color color)
        {
            RemoveAllSetting();
            for (int i = 0; i < _createdPapers.Count; i++)
            {
                _createdPapers[i].gameObject.SetActive(false);
            }
            _word.SetFinishAllStroke(color);
            _wordModel.gameObject.SetActive(false);
        }

        #region 跟读
        /// <summary>
        /// Turns on blinking for the listed stroke indices with the two colors used by
        /// LoopStrokeRedTween.
        /// </summary>
        public void SetNeedShineStroke(int[] indexArray, Color oriColor, Color redColor)
        {
            _isNeedShine = true;
            _shineStrokeIndexArray = indexArray;
            _oriColor = oriColor;
            _redColor = redColor;
        }
        /// <summary>
        /// If the current stroke is listed, loops it on both model and word: original color, 0.7 s,
        /// red, 0.7 s. The callbacks read _currentStroke when they fire, so an index change
        /// recolors the new stroke.
        /// </summary>
        public void LoopStrokeRedTween()
        {
            if (!_isNeedShine) return;
            if (!_shineStrokeIndexArray.Contains(_currentStroke)) return;
            _strokeSequence?.Kill();
            _strokeSequence = DOTween.Sequence();
            _strokeSequence.SetLink(gameObject);//绑定释放
            _strokeSequence.AppendCallback(() =>
            {
                _wordModel.ChangeStrokesColor(_currentStroke, _oriColor);
                _word.ChangeStrokesColor(_currentStroke, _oriColor);
            });
            _strokeSequence.AppendInterval(0.7f);
            _strokeSequence.AppendCallback(() =>
            {
                _wordModel.ChangeStrokesColor(_currentStroke, _redColor);
                _word.ChangeStrokesColor(_currentStroke, _redColor);
            });
            _strokeSequence.AppendInterval(0.7f);
            _strokeSequence.SetLoops(-1);
        }
        /// <summary>
        /// A listed stroke is left red when the loop stops.
        /// </summary>
        public void StopStrokeRedTween()
        {
            if (_isNeedShine && _shineStrokeIndexArray != null && _shineStrokeIndexArray.Contains(_currentStroke))
            {
                _wordModel?.ChangeStrokesColor(_currentStroke, _redColor);
                _word?.ChangeStrokesColor(_currentStroke, _redColor);
            }
            _strokeSequence?.Kill();
        }
        /// <summary>
        /// Only the model stroke goes back to the original color; the written word is unchanged.
        /// </summary>
        public void ResetStrokeColor(int index)
        {
            Log.Info($"=ResetStrokeColor==={_isNeedShine}=={index}");
            if (_isNeedShine && _shineStrokeIndexArray != null && _shineStrokeIndexArray.Contains(index))
            {
                _wordModel?.ChangeStrokesColor(index,_oriColor);
            }
        } 
        #endregion

        #region 语音提示
        /// <summary>
        /// Any previous tip is stopped, then the first one is scheduled after the given delay (5 s
        /// by default).
        /// </summary>
        private void VoiceTip(float time = 5)
        {
            HideVoiceTip();
            _voiceTipHandler = ChineseCharacterUtility.Invoke(RefSObject, IntervalVoiceTip, time);
        }
        /// <summary>
        /// Plays the tip once, then repeats it every clip length + 5 s. Example: a 2 s clip replays
        /// every 7 s.
        /// </summary>
        private void IntervalVoiceTip()
        {
            if (!string.IsNullOrEmpty(VoiceTipName))
            {
                float time = Audio.Voice.Play(VoiceTipName, false).Length;
                _voiceTipTween = DOTween.Sequence().SetLink(gameObject).AppendInterval(5 + time).AppendCallback(() => { Audio.Voice.Play(VoiceTipName, false); }).SetLoops(-1);
            }
        }
        /// <summary>
        /// With isStop false, timers are cleared but a clip already playing runs to its end.
        /// </summary>
        private void HideVoiceTip(bool isStop = false)
        {
            if (_voiceTipHandler != null)
            {
                ChineseCharacterUtility.CancelInvoke(_voiceTipHandler);
                _voiceTipHandler = null;
            }
            if (_voiceTipTween != null)
            {
                _voiceTipTween.Kill();
                _voiceTipTween = null;
            }
            StopVoiceTip(isStop);
        }
        private void StopVoiceTip(bool isStop)
        {
            if (isStop && !string.IsNullOrEmpty(VoiceTipName))
            {
                var info = Audio.Voice.GetInfo(VoiceTipName);
                if (info != null && info.IsPlaying) { info.Stop(); }
            }
        }
        
        /// <summary>
        /// 取消持续提示语音和引导
        /// </summary>
        public override void StopInteractionVoiceTip()
        {
            StopVoiceTip(true);
        }
        #endregion
        /// <summary>
        /// Unbinds the remote, disables the base writing, hides the guide and pen, and clears every
        /// hint.
        /// </summary>
        public override void OnDisableWriting()
        {
            UnbindTVButton();
            base.OnDisableWriting();
            cGuideWidget?.Hide();
            cPenWidget?.OnDisable();
            HideGuide();
            HideTipFinger();
            Log.Info("====关闭写字===", Color.green);
        }


        /// <summary>
        /// On TV only, hides the cursor and listens for remote presses until UnbindTVButton.
        /// </summary>
        private void BindTVButton()
        {
            if (_isTV)
            {
                RemoteControlManager.IsShowCursor = false;
                _isBindTVButton = true;
                RemoteControlManager.Caster.Add<object>("HandlePress", OnEnterTVButton);
            }
        }
        /// <summary>
        /// Acts only under the default remote manifest and on OK. It then auto-writes the current
        /// stroke at 400 if one remains.
        /// </summary>
        private void OnEnterTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;
            if ((RemoteControlButton)buttonObject == RemoteControlButton.OK)
            {
                if (_currentStroke >= _word.strokes.Length || _currentStroke == -1) return;
                HideGuide();
                UnbindTVButton();
                PlayStrokeAudio();
                AutoWriteStroke(400, false);
            }
        }
        private void UnbindTVButton()
        {
            if (_isTV)
            {
                if (_isBindTVButton)
                {
                    _isBindTVButton = false;
                    RemoteControlManager.Caster.Remove<object>("HandlePress", OnEnterTVButton);
                }
            }
        }

        protected override async UniTask LoadOtherData()
        {
            // Loads the data that the free-write papers need.
            await SetOtherTaskResult();
        }
        /// <summary>
        /// 资源加载完成后设置
        /// </summary>
        protected async UniTask SetOtherTaskResult()
        {
            if (_resourceUtility == null)
            {
                _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            }
            if (_gameProxy == null)
            {
                _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            }
            FreeWriteWordData freeWriteWordData;
            if (_gameProxy.isStrokeCourse)
            {
                (_, freeWriteWordData) = await _resourceUtility.LoadCcourseFreeWriteWordUseData(_character).SuppressCancellationThrow();
            }
            else
            {
                (_, freeWriteWordData) = await _resourceUtility.LoadFreeWriteWordUseData(_character).SuppressCancellationThrow();
            }
            if (IsDisposed) return;
            _freeWriteWordData = freeWriteWordData;
        }
        #region 保存
        /// <summary>
        /// Cameras stay off until a save. Both textures are _size square with a 24-bit depth buffer
        /// in ARGB32.
        /// </summary>
        private void LoadAndSetSaveTex()
        {
            RenderCam.enabled = false;
            ResultCamera.enabled = false;
            _rt = RenderTexture.GetTemporary(_size, _size, 24, RenderTextureFormat.ARGB32);
            _resultRT = RenderTexture.GetTemporary(_size, _size, 24, RenderTextureFormat.ARGB32);
            _rt.name = "writingCombine_rt";
            _resultRT.name = "writingCombine_resultRT";
            RenderCam.targetTexture = _rt;
            ResultCamera.targetTexture = _resultRT;
            if (null == _saveWriteWordTex)
            {
                _saveWriteWordTex = new SaveWriteWordTex();
            }
        }

        public void SaveWordTexMethod()
        {
            // Saving is skipped when coming from a connect course; otherwise any running save is
            // replaced.
            if (_gameProxy.isFromConnectCourse) return;
            if (null != _saveTexCor) ChineseCharacterUtility.RemoveCor(_saveTexCor);
            _saveTexCor = ChineseCharacterUtility.StartCor(RefSObject, SaveWordTex());
        }
        /// <summary>
        /// Moves the model and the unpainted strokes to layer 2 and adds that layer to the UI
        /// camera mask, then lets RenderCam draw. The quad shows RenderCam's output tinted with
        /// _fPenColor to ResultCamera, and that result is saved under the character and baby id.
        /// Finally layers 5 and the mask are restored. The short waits give each camera a frame to
        /// render.
        /// </summary>
        private IEnumerator SaveWordTex()
        {
            Log.Info(String.Format("===开始保存图片=={0}=={1}", _word == null, _wordModel == null), Color.green);
            if (null == _word || null == _wordModel) yield break;
            RenderCam.enabled = true;
            // Sets bit 2 of the mask (value 4) so the UI camera also draws layer 2 while saving.
            AppCore.UI.UICamera.cullingMask |= 1 << 2;
            ChineseCharacterUtility.ChangeLayer(_wordModel.transform, 2);
            for (int i = 0; i < _word.strokes.Length; i++)
            {
                if (!_word.strokes[i].GetIsPainted())
                {
                    ChineseCharacterUtility.ChangeLayer(_word.strokes[i].transform, 2);
                }
            }
            yield return ILRuntime.Redstone.Coro.Wait(0.01f);
            ResultCamera.enabled = true;
            SaveQuad.SetActive(true);
            //保存图片...
            SaveTextureMat.SetTexture("_MainTex", RenderCam.targetTexture);
            SaveTextureMat.SetColor("_Color", _fPenColor);
            yield return ILRuntime.Redstone.Coro.Wait(0.01f);
            _saveWriteWordTex.SaveWordTexture(_character, ResultCamera.targetTexture, _storageBabyInfoProxy.BabyId.ToString());
            yield return ILRuntime.Redstone.Coro.Wait(0.1f);
            // The word may be gone after the waits, in which case restoring is skipped.
            if (null == _word || null == _wordModel) yield break;
            ChineseCharacterUtility.ChangeLayer(_word.transform, 5);
            ChineseCharacterUtility.ChangeLayer(_wordModel.transform, 5);
            AppCore.UI.UICamera.cullingMask &= ~(1 << 2);
            RenderCam.enabled = false;
        }

        #endregion
        #region 随机处理
        /// <summary>
        /// 获取list中不包含Exclude的一个随机值
        /// </summary>
        /// <param name="list"></param>
        /// <param name="exclude"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T Range<T>(List<T> list, params T[] exclude)
        {
            var files = new List<T>(list);
            if (null != exclude)
            {
                for (var i = 0; i < exclude.Length; i++)
                {
                    if (files.Contains(exclude[i]))
                        files.Remove(exclude[i]);
                }
            }
            return files[UnityEngine.Random.Range(0, files.Count)];
        }
        #endregion
        #region AutoGenerate
        /// <summary>
        /// Scene references assigned in InitFinder.
        /// </summary>
        public GameObject PaperPrefab { get; private set; }
        public Camera RenderCam { get; private set; }
        public Camera ResultCamera { get; private set; }
        public GameObject SaveQuad { get; private set; }
        public Material SaveTextureMat { get; private set; }
        public Transform GeneralFingerGuide { get; private set; }
        public Transform FreeFingerGuide { get; private set; }
        public GameObject FreeFingerGuideEffect { get; private set; }
        /// <summary>
        /// Brush scale passed to each stroke's Draw; SetPenScale changes it.
        /// </summary>
        private float _penScale = 0.4f;
        /// <summary>
        /// -1 means no pen chosen yet; GetPenIndex then picks any index at random.
        /// </summary>
        private int _lastPenIndex = -1;
        /// <summary>
        /// Side length of both save render textures.
        /// </summary>
        private readonly int _size = 128;
        private int _curIndex = -1;
        #endregion

        protected WritingCombineWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Finds the child objects by fixed paths under this transform. Reading the quad renderer's
        /// material gives it its own material instance, so setting the save texture and color
        /// affects only this quad.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            PaperPrefab = FindObject("Character/画布", transform);
            RenderCam = FindObject("Character/RenderCam", transform).GetComponent<Camera>();
            ResultCamera = FindObject("Character/ResultCamera", transform).GetComponent<Camera>();
            SaveQuad = FindObject("Character/ResultCamera/Quad", transform);
            SaveTextureMat = SaveQuad.GetComponent<Renderer>().material;
            FreeFingerGuide = FindObject("FingerGuideParent/FreeFingerGuide", transform).transform;
            FreeFingerGuideEffect = FindObject("FingerGuideParent/FreeFingerGuide/引导手指/通用手指滑动", transform);
            GeneralFingerGuide = FindObject("FingerGuideParent/GeneralFingerGuide", transform).transform;
        }
    }
}
