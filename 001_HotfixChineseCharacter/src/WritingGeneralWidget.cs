/*
 * Runs the general stroke-by-stroke copy-writing screen: it owns a pen widget for the child's
 * input, a guide widget that plays an arrow along each stroke, and a pointing hand that
 * demonstrates the current stroke. InitPen and InitGuide must create both widgets before
 * InitReadyForWriting, which picks a pen style and wires the pen callbacks. InitNextStroke then
 * prepares each stroke; a finished drag completes it, while failed or unfinished drags are counted
 * and, once the count reaches three, the pen writes the rest automatically. The hand is shown at
 * once when guidance is needed, otherwise after five seconds, and hidden when a drag starts or a
 * stroke completes.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using static Hotfix.ChineseCharacter.Data.WordStroke;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Random = UnityEngine.Random;
using System.Collections;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 通用笔画跟写屏挂载
    /// </summary>
    public class WritingGeneralWidget : WritingBaseWidget
    {
        public Transform GestureGuide { get; private set; }

        /// <summary>
        /// Created by InitPen and InitGuide; InitReadyForWriting dereferences both without a null
        /// check.
        /// </summary>
        public WritingGpenWidget gPenW;
        public WritingGGuideWidget gGuideW;

        //笔的Sprite和颜色
        private Sprite[] _gPenSprites;
        /// <summary>
        /// Pen sprites, pen colors and guide arrow sprites are parallel arrays indexed by
        /// _lastPenIndex, which ranges over the pen sprite count, so the other two must be at least
        /// that long.
        /// </summary>
        private Color[] _gPenColors;

        //辅助笔Sprite和颜色
        private Sprite[] _gGuideArrowSprite;

        /// <summary>
        /// When set, drag ends are always handled and each completed stroke raises _isWaitFeedback;
        /// see IsTriggerWaitFeedback.
        /// </summary>
        private bool _isIgnoreWaitFeedback;
        //新算法
        private bool _isWaitFeedback;

        //笔长度索引
        private List<int> _randomPenIndex;
        /// <summary>
        /// Pen style chosen for the current round; -1 means none yet, and keeping it across rounds
        /// lets GetPenIndex pick a different one next time.
        /// </summary>
        private int _lastPenIndex = -1;
        /// <summary>
        /// Stroke whose guide arrow was last set up and played, so a retry of the same stroke after
        /// a failed attempt does not rebuild or replay it; reset to -1 in InitReadyForWriting so
        /// the first stroke always gets it.
        /// </summary>
        private int _lastStroke = -1;


        /// <summary>
        /// 自动演示结束检查的时间，保证读秒不跳过
        /// </summary>
        private float _startTime;
        /// <summary>
        /// Together with _startTime, the earliest moment an auto-written stroke may be completed;
        /// both auto-write paths set it to zero starting from the current time.
        /// </summary>
        private float _duration;
        /// <summary>
        /// Set once an auto-written stroke has been completed; WaitAutoWriteCheckNextAndFinish
        /// polls it each frame before reporting the word finished.
        /// </summary>
        private bool _isAutoWriteFinishCheck;
        /// <summary>
        /// When true, the end of an automatic stroke only sends a notification carrying the guide
        /// arrow position and pen rotation, leaving completion to its handler; otherwise
        /// CheckAutoWriteCanCheckNext completes the stroke here.
        /// </summary>
        public bool isReceiveAutoWriteStroke;
        /// <summary>
        /// Adds a 0.4 second delay before the next stroke is prepared.
        /// </summary>
        public bool isPauseOnFinishAStorke;
        
        private Action _initNextStrokeCallback;

        /// <summary>
        /// On TV the cursor is hidden and the hand guide is never shown.
        /// </summary>
        private bool _isTV;
        private bool _isShowingFinger;
        private float _guideDuration;
        private Tween _guiderTween;
        private Tween _guiderPathTween;
        /// <summary>
        /// Pending delayed ShowGuide call; cancelled before each reschedule so only the latest
        /// five-second timer runs.
        /// </summary>
        private ITimeHandler _showGuideHandler;
        
        public const string AB = "_segment#writing/prefab/writinggeneral.prefab";
        protected WritingGeneralWidget(Transform transform) : base(transform)
        {
           
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GestureGuide = BaseView.FindObject("引导手指",transform).transform;
        }

        public void InitPen(Sprite[] penSprites, Color[] penColors,Material mat)
        {
            gPenW = AddWidget<WritingGpenWidget>(Pen.transform);
            gPenW.penMaterial = mat;
            _gPenSprites = new Sprite[penSprites.Length];
            // Keeps the caller's array, not a copy, so later changes to it show up here.
            _gPenSprites = penSprites;
            _gPenColors = new Color[penColors.Length];
            _gPenColors = penColors;
        }

        public void InitGuide(Sprite[] arrowSprites)
        {
            gGuideW = AddWidget<WritingGGuideWidget>(GuideParent.transform);
            _gGuideArrowSprite = new Sprite[arrowSprites.Length];
            _gGuideArrowSprite = arrowSprites;
        }

        /// <summary>
        /// 设置跟写界面样式参数
        /// </summary>
        public void SetWriteUseParamer(Color[] penColors,Sprite[] penSprites, Sprite[] arrowSprites)
        {
            // Replaces only the style arrays; they take effect on the next InitReadyForWriting,
            // where the pen index and images are chosen.
            _gPenSprites = new Sprite[penSprites.Length];
            _gPenSprites = penSprites;
            _gPenColors = new Color[penColors.Length];
            _gPenColors = penColors;
            _gGuideArrowSprite = new Sprite[arrowSprites.Length];
            _gGuideArrowSprite = arrowSprites;
        }

        protected override void InitReadyForWriting()
        {
            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV)
            {
                RemoteControlManager.IsShowCursor=false;
            }
            base.InitReadyForWriting();
            Pen.SetActive(true);

            //自动补全完成回调
            gPenW.SetPenAutoWroteCallback(PenAutoWrite);

            gPenW.SetEndDragCompleteCallback(OnEndDragComplete);

            //抬笔移动时帮助
            gPenW.SetEndDragNotFinishCallback(GeneralOnEndDragNotFinish);

            // Clears any feedback wait left from a previous round so the first drag end is
            // handled.
            _isWaitFeedback = false;

            //收集笔索引
            GetPenIndex();

            gPenW.isAutoTipPen = !_isNeedGuide;
            gPenW.InitPenImage(_gPenSprites[_lastPenIndex], _gPenColors[_lastPenIndex]);
            // The guide arrow and its dots use the pen color at half opacity.
            var color = _gPenColors[_lastPenIndex];
            color.a = 0.5f;
            
            gGuideW.InitGuide(color, _gGuideArrowSprite[_lastPenIndex]);
            
            // Clears any hand guide or pending timer left from an earlier round.
            HideGuide();
            
            // When the pen hides, the guide arrow hides with it and the hide is broadcast with
            // this widget as the body.
            gPenW.SetHidePenCallback(() =>
            {
                gGuideW?.Hide();
                AppCore.Facade.SendNotification("writingcharactercmds_general_writing_hide_pen",this);
            });
            
            _lastStroke = -1;
        }

        //获取随机不重复笔，并保存笔的索引
        private void GetPenIndex()
        {
            // With a single style the index is fixed at 0; with several, the index list is rebuilt
            // whenever the style count changes.
            if (_gPenSprites.Length > 1)
            {
                if (_randomPenIndex == null || _randomPenIndex.Count != _gPenSprites.Length)
                {
                    _randomPenIndex = new List<int>();
                    for (var i = 0; i < _gPenSprites.Length; i++)
                    {
                        _randomPenIndex.Add(i);
                    }
                    
                }

                if (_lastPenIndex < 0)
                {
                    _lastPenIndex = _randomPenIndex[Random.Range(0, _randomPenIndex.Count)];
                }
                else
                {
                    // Later rounds exclude the previous style, so with styles 0 to 2 and last 1
                    // the choice is between 0 and 2.
                    _lastPenIndex = Range(_randomPenIndex, _lastPenIndex);
                }
                    
                
            }
            else
            {
                _lastPenIndex = 0;
            }
        }
        
        public void SetInitNextStrokeCallback(Action callback)
        {
            _initNextStrokeCallback = callback;
        }

        public override void InitNextStroke()
        {
            if (_word == null)
            {
                Log.Info("跟写的字_word为空", Color.red);
                return;
            }
            
            //笔顺播放箭头
            _word.StartWrite(_currentStroke);
            // The pen input path is rebuilt on every call, including a retry of the same stroke
            // after a failed attempt.
            InitStrokePen(_wordStrokeData.strokes[_currentStroke]);
            
            gPenW.SetDragStartCallback(() =>
            {
                OnDragStart(_currentStroke);
                HideGuide();
            });
            gPenW.SetDragCallback(PenDragCallBack);
            gPenW.SetDragEndCallback( (complete,writeFail) =>
            {
                // Drag ends are ignored while a feedback wait is pending.
                if (IsTriggerWaitFeedback())
                {
                    if (complete)
                    {
                        CompleteAStroke();
                    }
                    else
                    {
                        if (writeFail)
                        {
                            // A failed attempt re-prepares the same stroke at once, and the
                            // failure counting in WriteFail follows 0.3 seconds later.
                            InitNextStroke();

                            ChineseCharacterUtility.Invoke(WriteFail,0.3f);
                        }
                        else
                        {
                            // Neither complete nor failed: the pen carries on with MoveOnWrite.
                            gPenW.MoveOnWrite();
                        }
                    }
                }
            });
            // Arrow play and the guide timer start only on the first preparation of a stroke and
            // only while writing is enabled.
            if (_lastStroke != _currentStroke && !_isDisable)
            {
                _lastStroke = _currentStroke;
                gGuideW?.Play(null);
                NextStroke();
            }
            // Runs on every preparation, retries included.
            _initNextStrokeCallback?.Invoke();
        }
        private void PenDragCallBack(Vector3 pos,Material penMat)
        {
            _word.strokes[_currentStroke].Draw( AppCore.UI.UICamera, pos,penMat,0.4f);
        }

        //初始化笔画输入
        private void InitStrokePen(Stroke stroke)
        {
            var pos = new Vector3[stroke.points.Length];
            for (var i = 0; i < pos.Length; i++)
            {
                // Stroke points are stored local to the word and converted to world space for the
                // pen and arrow.
                pos[i] = _word.transform.TransformPoint(stroke.points[i]);
            }

            var pathLength = 0f;
            var strokePrograss = GetStrokePrograss(pos,out pathLength);

                gPenW.Init(pos, pathLength, strokePrograss, _word.strokes[_currentStroke],
                    () =>
                    {
                        // The pen's callback continues the stroke only when the guide exists, the
                        // stroke index is still in range and this object is active, so a late
                        // callback after the word ends or the screen closes does nothing.
                        if (gGuideW!=null && _currentStroke < _word.strokes.Length && gameObject.activeInHierarchy)
                        {
                            gPenW.MoveOnWrite();
                        }
                    }, false);

            if (_lastStroke != _currentStroke )
            {
                // The arrow path is rebuilt only for a new stroke, matching the replay check in
                // InitNextStroke.
                gGuideW?.Init(pos, pathLength, strokePrograss);
            }
        }

        private bool IsTriggerWaitFeedback()
        {
            // Returns true when feedback waits are ignored or none is pending.
            if (_isIgnoreWaitFeedback)
            {
                return true;
            }
            return !_isWaitFeedback;
        }

        public override void CompleteAStroke()
        {
            // Paints the finished stroke in the round's pen color before advancing the index.
            _word.strokes[_currentStroke].FinishWrite(_gPenColors[_lastPenIndex]);
            _currentStroke++;
            
            //正确回调
            WriteSuccess();

            if (_isShowingFinger)
            {
                HideGuide();
            }
            
            // With strokes left the next one is prepared, optionally after 0.4 seconds; otherwise
            // the word is finished.
            if (_currentStroke < _word.strokes.Length)
            {
                if (isPauseOnFinishAStorke)
                {
                    ChineseCharacterUtility.Invoke(InitNextStroke,0.4f);
                }
                else
                {
                    InitNextStroke();
                }
            }
            else
            {
                WriteWordFinish();
            }


            if (_isIgnoreWaitFeedback)
            {
                // Raised here and cleared by SetWaitForWaitFeedbackFalse or the next
                // InitReadyForWriting.
                _isWaitFeedback = true;
            }
        }

        public void SetWaitForWaitFeedbackFalse()
        {
            _isWaitFeedback = false;
        }
        //被动自动演示，结束后进行检查 经过event接收
        public void AutoWrite(Action callback, float speed = 150f)
        {
            // The guide arrow is hidden before the pen writes the stroke itself; unlike
            // AutoWriteMoveOn, this also plays the stroke audio and passes true to the pen.
            gGuideW.Hide();
            //播放笔顺音效
            PlayStrokeAudio();
            gPenW.AutoWrite(speed, true, callback);
        }
        //辅助演示结束后跟自己的移动到结束
        public void AutoWriteMoveOn(Action callback)
        {
            gGuideW.Hide();
            gPenW.AutoWrite(150, false, callback);
        }
        
        //请求停止引导
        private void PenAutoWrite()
        {
            if (_isShowingFinger)
            {
                HideGuide();
            }
        }

        private void OnEndDragComplete()
        {
            if (_isShowingFinger)
            {
                HideGuide();
            }
        }
        //正确排序帮助1实现
        private void GeneralOnEndDragNotFinish(bool isFail)
        {
            // Failed lifts return here without counting.
            if (isFail)
            {
                return;
            }
            
            // Shares _currentMoveOnCount with WriteFail, so unfinished lifts and failures add up:
            // one lift and two failures also trigger the automatic finish.
            _currentMoveOnCount++;
            if (_currentMoveOnCount >= 3)
            {
                // A zero window starting now lets the stroke be completed as soon as the pen's
                // automatic writing ends.
                _duration = 0;
                _startTime = Time.time;
                _isAutoWriteFinishCheck = false;
                AutoWriteMoveOn(() =>
                {
                     // Ignores the callback if the screen was closed during the automatic writing.
                     if (!gameObject.activeInHierarchy)
                     {
                         return;
                     }
                     //经过event接收
                     if (isReceiveAutoWriteStroke)
                     {
                         AppCore.Facade.SendNotification("writingcharactercmds_general_auto_play_feed_back",gGuideW.Arrow.transform.position,gPenW.transform.eulerAngles,this);
                     }
                     else
                     {
                         CheckAutoWriteCanCheckNext();
                     }
                });
            }
            else
            {
                // Below the threshold the hand appears now when guidance is needed, else after a
                // five-second delay that replaces any pending one.
                if (_isNeedGuide)
                {
                    ShowGuide();
                }
                else
                {
                    //取消之前的
                    if (_showGuideHandler!=null)
                    {
                        ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                    }
                    
                    _showGuideHandler = ChineseCharacterUtility.Invoke(RefSObject,ShowGuide, 5);
                }
            }
        }
        
        //竖线一类每个笔画完整，直接开始显示引导
        private void NextStroke()
        {
            // Stops the previous stroke's hand path before guidance for the new stroke is
            // arranged.
            _guiderPathTween?.Kill();
            _guiderPathTween = null;
            
            if (_isNeedGuide)
            {
                ShowGuide();
            }
            else
            {
                //取消之前的
                if (_showGuideHandler!=null)
                {
                    ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                }
                
                _showGuideHandler = ChineseCharacterUtility.Invoke(RefSObject,ShowGuide, 5);
            }

        }

        /// <summary>
        ///     先请求下一步
        ///     自动演示结束，检查完成在下一笔。以经过是否是最后一笔判断结束还是一直等待
        ///     接受event
        /// </summary>
        public void CheckAutoWriteCanCheckNext()
        {
            // Completes now if the window has passed, otherwise waits out the rest: started at 10
            // with a 2-second window and checked at 11, completion runs 1 second later.
            if (Time.time > _startTime + _duration)
            {
                //正确回调
                CompleteAStroke();
                _isAutoWriteFinishCheck = true;
            }
            else
            {
                ChineseCharacterUtility.Invoke(() =>
                {
                    //正确回调
                    CompleteAStroke();
                    _isAutoWriteFinishCheck = true;
                }, _startTime + _duration - Time.time);
            }
        }
        
        /// <summary>
        /// 自动演示
        /// </summary>
        public void CheckAutoWriteCanFinish()
        {
            // Same timing rule as CheckAutoWriteCanCheckNext, but then waits for the stroke
            // completion flag before reporting the word finished.
            if (Time.time > _startTime + _duration)
            {
                ChineseCharacterUtility.StartCor(RefSObject,WaitAutoWriteCheckNextAndFinish());
            }
            else
            {
                ChineseCharacterUtility.Invoke(() =>
                {
                    //正确回调
                    ChineseCharacterUtility.StartCor(RefSObject,WaitAutoWriteCheckNextAndFinish());
                }, _startTime + _duration - Time.time);
            }
        }

        private IEnumerator WaitAutoWriteCheckNextAndFinish()
        {
            while (!_isAutoWriteFinishCheck)
            {
                yield return null;
            }
            
            // No notification if the screen was closed while waiting.
            if (gameObject.activeInHierarchy)
            {
                AppCore.Facade.SendNotification("writingcharactercmds_general_auto_write_word_finish");
            }
        }

        //正确排序帮助2实现
        protected override void WriteFail()
        {
            _currentMoveOnCount++;
            // On reaching three combined failures or unfinished lifts the stroke goes to
            // AutoWrite, which also plays the stroke audio.
            if (_currentMoveOnCount >= 3)
            {
                _duration = 0;
                _startTime = Time.time;
                _isAutoWriteFinishCheck = false;
                AutoWrite(() =>
                {
                    if (!gameObject.activeInHierarchy)
                    {
                        return;
                    }
                    
                    //经过event接收
                    if (isReceiveAutoWriteStroke)
                    {
                        AppCore.Facade.SendNotification("writingcharactercmds_general_auto_play_feed_back",gGuideW.Arrow.transform.position,gPenW.transform.eulerAngles,this);
                    }
                    else
                    {
                        CheckAutoWriteCanCheckNext();
                    }
                    
                });
            }
            else
            {
                if (_isNeedGuide)
                {
                    ShowGuide();
                }
                else
                {
                    //取消之前的
                    if (_showGuideHandler!=null)
                    {
                        ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                    }
                    _showGuideHandler = ChineseCharacterUtility.Invoke( RefSObject,ShowGuide, 5);
                }
            }
        }


        public override void OnDisableWriting()
        {
            base.OnDisableWriting();
            // Both widgets exist only after InitPen and InitGuide, hence the null checks.
            if (gGuideW != null)
            {
                gGuideW.Hide();
            }

            HideGuide();
            
            if (gPenW != null)
            {
                gPenW.OnDisable();
            }
        }

        #region 引导

        /// <summary>
        /// 显示小手引导
        /// </summary>
        public void ShowGuide()
        {
            // Past the last stroke there is nothing to demonstrate, so any pending timer is
            // cancelled.
            if(_currentStroke >= _word.strokes.Length)
            {
                if (_showGuideHandler!=null)
                {
                    ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
                }
                return;
            }
            
            //若当前正在显示引导手指，不重复执行
            if (_isTV || _isShowingFinger || !gameObject.activeInHierarchy)
            {
                return;
            }

            GetCurrentWriteStrokeInfo(out var points, out var pathLength);

            if (_guiderTween != null)
            {
                _guiderTween.Kill();
                _guiderTween = null;
            }

            if (_guiderPathTween!=null)
            {
                _guiderPathTween.Kill();
                _guiderPathTween = null;
            }
            
            GestureGuide.DOKill();
            //调整和玩笔z轴相同
            for (var i = 0; i < points.Length; i++)
            {
                // Uses the hand's own depth for every point, replacing the -2 set by
                // GetCurrentWriteStrokeInfo.
                points[i].z = GestureGuide.position.z;
            }
            GestureGuide.position = points[0];
            // The hand moves at the guide widget's speed: a 600-long stroke at 300 takes 2
            // seconds.
            _guideDuration = pathLength / gGuideW.speed;
            // Not auto-killed, so the same path tween can be rewound with Goto on every loop.
            _guiderPathTween = GestureGuide.DOPath(points, _guideDuration, PathType.CatmullRom, PathMode.Full3D)
                .SetEase(Ease.Linear).SetAutoKill(false).SetLink(GestureGuide.gameObject);
            var prograss = gPenW.currentProgress;
            // Starts the hand at the pen's current progress, so it demonstrates only the part
            // still to write.
            _guiderPathTween.Goto(prograss * _guideDuration);
            GestureGuide.gameObject.SetActive(true);
            // Each loop waits 0.1 seconds, replays the path from the pen's progress, then waits
            // out the remaining run plus 0.3 seconds: progress 0.25 over 2 seconds starts at 0.5
            // seconds and loops every 1.9 seconds.
            _guiderTween = DOTween.Sequence().SetLink(GestureGuide.gameObject)
                .AppendInterval(0.1f)
                .AppendCallback(() =>
                {
                    _guiderPathTween.Goto(prograss * _guideDuration, true);
                }).AppendInterval(_guideDuration * (1 - prograss) + 0.3f).SetLoops(-1);


            _isShowingFinger = true;
        }

        /// <summary>
        /// 隐藏检查错误的引导手指
        /// </summary>
        public void HideGuide()
        {
            // Also cancels a scheduled ShowGuide, so an old timer cannot bring the hand back after
            // hiding.
            if (_showGuideHandler!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_showGuideHandler);
            }
            
            if (_guiderTween != null)
            {
                _guiderTween.Kill();
                _guiderTween = null;
            }

            if (_guiderPathTween!=null)
            {
                _guiderPathTween.Kill();
                _guiderPathTween = null;
            }

            GestureGuide.DOKill();
            GestureGuide.gameObject.SetActive(false);

            _isShowingFinger = false;
        }
        
        #endregion

        #region 一些辅助方法
        public void GetCurrentWriteStrokeInfo(out Vector3[] points, out float pathLength)
        {
            // Same conversion as InitStrokePen, but with depth fixed at -2 and the length summed
            // as straight segments: points (0,0), (3,4), (3,10) give 5 + 6 = 11.
            var stroke = _wordStrokeData.strokes[_currentStroke];
            var pos = new Vector3[stroke.points.Length];
            pathLength = 0;
            for (var i = 0; i < pos.Length; i++)
            {
                pos[i] = _word.transform.TransformPoint(stroke.points[i]);
                pos[i].z = -2;
                if (i > 0)
                {
                    pathLength += Vector3.Distance(pos[i], pos[i - 1]);
                }
            }

            points = pos;
        }
        //从列表中随机获取一个不重复的元素 T类型要重写Equals方法
        public T Range<T>(List<T> list, params T[] exclude)
        {
            // Works on a copy so the caller's list is untouched; Remove drops one occurrence of
            // each excluded value, and at least one element must remain, since an empty copy
            // cannot be indexed.
            var listCopy = new List<T>(list);
            if (exclude != null)
            {
                for (var i = 0; i < exclude.Length; i++)
                {
                    if (listCopy.Contains(exclude[i]))
                    {
                        listCopy.Remove(exclude[i]);
                    }
                }
            }

            return listCopy[Random.Range(0, listCopy.Count)];
        }

        #endregion
    }
}
