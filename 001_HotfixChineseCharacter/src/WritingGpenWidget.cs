/*
 * Drives a pen that the user drags along one stroke's precomputed path. Init stores the path
 * points, the total length and a progress value for each point, and builds a DOTween CatmullRom
 * path tween. That tween is paused and only ever moved with Goto(progress), so progress 0..1 maps
 * to a position on the stroke. Pointer events registered in Initialize push progress forward by
 * projecting the finger onto the current segment; a drag that is too fast or jumps too far marks
 * the stroke failed. Each position change goes out through PenDraw, and drag end reports the
 * stroke as complete, failed or unfinished through the stored callbacks. While the pen is idle it
 * repeats a wiggle hint every 5 seconds, and in TV mode releasing the pointer writes the stroke
 * automatically.
 */
using App.Main;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class WritingGpenWidget : BaseWidget
    {
        /// <summary>
        /// This material goes to the drag callback together with every pen position; InitPenImage
        /// sets its colour.
        /// </summary>
        public Material penMaterial;
        //是否自动提醒
        public bool isAutoTipPen=true;
        private Image _penImage;//笔尖图片
        private bool _isComplete;
        private bool _isCanDrag;
        private bool _isDraging;
        private bool _isDowning;
        private bool _isWriteFail;
        public bool isAutoWriting=false;//开始自动书写（不论资源是否有自动书写）
        private System.Action _hidePenCallback;//藏笔的回调
        private System.Action _dragStartCallback;//拖拽开始的回调
        private System.Action<Vector3, Material> _onDragCallback;//拖拽的回调
        private System.Action<bool, bool> _dragEndCallback; //拖拽结束的回调
        /// <summary>
        /// Called with the current fail flag when a press ends without completing the stroke.
        /// </summary>
        private System.Action<bool> _endDragAndNotFinishCallback;//手指抬起来了，但是没有写完的回调
        private System.Action _endDragAndCompleteCallback;//写完的回调
        private System.Action _penAutoWroteCallback;//自动书写的回调
        private System.Action _showGuide;
        
        private Vector3[] _dragPathPoints; //拖拽的路径点
        private TweenerCore<Vector3, Path, PathOptions> _penTweener;
        /// <summary>
        /// Total path length in world units; it turns projected drag distances into progress
        /// fractions and sets auto-write durations.
        /// </summary>
        private float _pathLength;
        /// <summary>
        /// Progress value of each path point, indexed like _dragPathPoints; DragPen compares
        /// currentProgress against it to decide when to move to the next segment.
        /// </summary>
        private float[] _pathProgress;
        private int _pathIndex;
        /// <summary>
        /// Vector from the current segment's start point to its end point; drag positions are
        /// projected onto it.
        /// </summary>
        private Vector3 _currentLine;
        private Vector3 _dragStartPosition;
        public float currentProgress;
        private Vector2 _pointDownPosition;
        /// <summary>
        /// Normalizes pointer deltas to a 1024-pixel-high screen. Example: at a height of 2048 the
        /// factor is 0.5, so a 1000-pixel delta counts as 500, which is under the 550 limit.
        /// </summary>
        private float _dragScale=1024f/Screen.height;
        private float _dragMaxSpeed=550f;
        /// <summary>
        /// Compared with a squared distance, so 640000 means a finger more than 800 units from the
        /// pen.
        /// </summary>
        private float _maxsprMaxDistence=640000; //帧之间相隔的位置超过这么大判定拖拽为瞬移
        private Camera _eventCamera;
        private int _tipDragCount;
        private WritingStrokeWidget _writingStrokeWidget;
        /// <summary>
        /// Keeps the not-finished callback to one call per press, because pointer up and end drag
        /// can both report it.
        /// </summary>
        private bool _isEndDragAndNotFinishCallbackInvoke;
        private ITimeHandler _iTimeHandler;
        private UGUIEventHandleData[] _dragHandleData;
        private Tween _autoWriteTween;
        private Vector3 _penImageOriScale;
        private bool _isTV = false;
        
        protected WritingGpenWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // Disable and pause hooks let the widget drop a press that would otherwise stay held.
            gameObject.HandleOnDisableEvent(OnDisable);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            _dragHandleData = new UGUIEventHandleData[]
            {
                new UGUIEventHandleData(UGUIEventName.OnPointerDown, OnPointerDown),
                new UGUIEventHandleData(UGUIEventName.OnPointerUp, OnPointerUp),
                new UGUIEventHandleData(UGUIEventName.OnBeginDrag, PenOnBeginDrag),
                new UGUIEventHandleData(UGUIEventName.OnDrag, PenOnDrag),
                new UGUIEventHandleData(UGUIEventName.OnEndDrag, PenOnEndDrag),
            };
            gameObject.HandleUGUIEvents(_dragHandleData);
            _penImage = transform.GetChild(0).GetComponent<Image>();
            _penImageOriScale = _penImage.transform.localScale;
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Handlers are unregistered only while the GameObject still exists.
            if (null != gameObject)
            {
                gameObject.UnHandleOnDisableEvent(OnDisable);
                gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
                gameObject.UnHandleUGUIEvents(_dragHandleData);
            }

            UnbindTVButton();
            CancelTipDrag();
        }

        public void OnDisable()
        {
            // Clearing the press flags and killing the auto-write tween also stops that tween's
            // completion callback from running after the widget is disabled.
            _isDraging = false;
            _isDowning = false;
            _autoWriteTween?.Kill();
            _autoWriteTween = null;
            CancelTipDrag();
            UnbindTVButton();
        }

        private void OnApplicationPause(object obj)
        {
            // A true argument is treated as the pause case; the release events are then
            // synthesized so a press interrupted by the pause still ends, and end drag runs only
            // if a drag had begun.
            if ((bool)obj&&_isDowning)
            {
                PointerEventData tmpData = new PointerEventData(EventSystem.current);
                OnPointerUp(tmpData);
                if(_isDraging) PenOnEndDrag(tmpData);
            }
        }

        public void InitPenImage(Sprite penSprite, Color penColor)
        {
            // Scale zero keeps the pen invisible until ShowPen animates it in.
            transform.localScale = Vector3.zero;
            _penImage.sprite = penSprite;
            _penImage.SetNativeSize();
            penMaterial.color = penColor;
        }
        public void SetDragStartCallback(System.Action callback)
        {
            _dragStartCallback = callback;
        }

        public void SetDragCallback(System.Action<Vector3, Material> callback)
        {
            _onDragCallback = callback;
        }

        public void SetDragEndCallback(System.Action<bool, bool> callback)
        {
            _dragEndCallback = callback;
        }

        public void SetEndDragNotFinishCallback(System.Action<bool> callback)
        {
            _endDragAndNotFinishCallback = callback;
        }

        public void SetEndDragCompleteCallback(System.Action callback)
        {
            _endDragAndCompleteCallback = callback;
        }

        public void SetPenAutoWroteCallback(System.Action callback)
        {
            _penAutoWroteCallback = callback;
        }
        
        public void SetHidePenCallback(System.Action callback)
        {
            _hidePenCallback = callback;
        }

        public void ShowPen()
        {
            // Dragging stays disabled until the 0.3-second scale-in finishes.
            _isCanDrag = false;
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.3f).OnComplete(() =>
            {
                _isCanDrag = true;
            }).SetLink(gameObject);
            
            UpdatePenRotation();

            // Schedules the first hint 5 seconds after the pen appears; TipDrag then reschedules
            // itself.
            if (isAutoTipPen)
            {
                ChineseCharacterUtility.Invoke(() =>
                {
                    TipDrag();
                }, 5f);
            }

            if (_isTV)
            {
                BindTVButton();
            }
        }
        
        /// <summary>
        /// The pen shrinks over 0.3 seconds after a 0.3-second delay, then deactivates and runs
        /// callback. The hide callback fires when shrinking starts, and only if the stroke was
        /// completed.
        /// </summary>
        public void HidePen(System.Action callback)
        {
            _isCanDrag = false;
            transform.DOKill();
            transform.DOScale(0, 0.3f).OnComplete((() =>
                    {
                        gameObject.SetActive(false);
                        callback?.Invoke();
                    })).SetDelay(0.3f).OnStart((() =>
                {
                    if(_isComplete) _hidePenCallback?.Invoke();
                })).SetLink(gameObject);
            
            CancelTipDrag();
        }

        /// <summary>
        /// Writes the whole stroke from progress 0 at speed units per second. Example: a 600-unit
        /// path at 300 gives a 2-second tween, and completion reports (true, false) to the drag-end
        /// callback after the pen hides.
        /// </summary>
        public void AutoWriteStroke(float speed = 300f)
        {
            UnbindTVButton();
            _isCanDrag = false;
            gameObject.SetActive(true);
            transform.DOScale(1, 0.3f).SetLink(gameObject);
            UpdatePenRotation();
            float time = _pathLength / speed;
            DOTween.To(() => 0,
                (float value) =>
                {
                    currentProgress = value;
                    _penTweener.Goto(currentProgress);
                    UpdatePenRotation();
                    PenDraw();
                },1f,time).SetEase(Ease.Linear).OnComplete((() =>
            {
                _isComplete = true;
                HidePen((() =>
                {
                    _dragEndCallback.Invoke(_isComplete,false);
                }));                
            })).SetLink(gameObject);
        }

        /// <summary>
        /// pathPoints needs at least two entries, because the first segment is read from indices 0
        /// and 1.
        /// </summary>
        public void Init(Vector3[] pathPoints, float pathLength, float[] pathProgress, WritingStrokeWidget strokeWidget,System.Action showGuide=null,bool isTV=false)
        {
            _isTV = isTV;
            _dragPathPoints = pathPoints;
            _pathLength = pathLength;
            _pathProgress = pathProgress;
            transform.position = pathPoints[0];
            _writingStrokeWidget = strokeWidget;
            if (_penTweener!=null)
            {
                _penTweener.Kill(false);
            }
            // The tween lasts 1 second with linear ease, so Goto(t) places the pen at fraction t
            // of the path. timeScale 0 keeps it from playing by itself, and ForceInit builds the
            // path before Goto or PathGetPoint is called.
            _penTweener = transform.DOPath(pathPoints, 1f, PathType.CatmullRom)
                .SetLookAt(0.01f).SetLink(gameObject);
            _penTweener.SetEase(Ease.Linear);
            _penTweener.timeScale = 0;
            _penTweener.ForceInit();
            _pathIndex = 0;
            currentProgress = 0;
            _tipDragCount = 0;
            _isDraging = false;
            _isComplete = false;
            _isWriteFail = false;
            isAutoWriting = false;
            // Resetting to the first segment lets a re-initialized stroke be traced from its start
            // point again.
            _currentLine = _dragPathPoints[_pathIndex + 1] - _dragPathPoints[_pathIndex];
            _showGuide = showGuide;
            ShowPen();
        }
        
        #region TouchInput
        public void OnPointerDown(PointerEventData eventData)
        {
            if (null == _eventCamera)
            {
                _eventCamera = eventData.pressEventCamera;
            }
            CancelTipDrag();
            _penImage.rectTransform.DOScale(1.3f * _penImageOriScale, 0.3f).SetLink(_penImage.gameObject);
            // The press position is kept only while no progress exists; PenOnBeginDrag uses it as
            // the projection origin of the first segment.
            if (currentProgress <= 0)
            {
                _pointDownPosition = eventData.position;
            }
            // The press counts only when dragging is enabled and no auto-write is running;
            // _isDowning gates PenOnBeginDrag.
            if (_isCanDrag && !isAutoWriting)
            {
                _dragStartCallback?.Invoke();
                _isDowning = true;
            }
            _isEndDragAndNotFinishCallbackInvoke = false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _penImage.rectTransform.DOScale(_penImageOriScale, 0.3f).SetLink(_penImage.gameObject);
            _isDowning = false;
            // In TV mode a release marks the not-finished report as done and writes the stroke
            // automatically instead of reporting.
            if (_isTV)
            {
                _isEndDragAndNotFinishCallbackInvoke = true;
                if (_isCanDrag && !isAutoWriting)
                {
                    AutoWriteStroke();
                }
                return;
            }
            
            // Whichever of pointer up and end drag reports first sets the flag, so the other does
            // not repeat the call.
            if (_isCanDrag && !isAutoWriting && !_isEndDragAndNotFinishCallbackInvoke)
            {
                _endDragAndNotFinishCallback?.Invoke(_isWriteFail);
                _isEndDragAndNotFinishCallbackInvoke = true;
            }
        }

        public void PenOnBeginDrag(PointerEventData eventData)
        {
            if (_isDowning&&_isCanDrag && !isAutoWriting)
            {
                _isDraging = true;
                // Only the first segment starts from the pointer-down point; later segments start
                // from path points that DragPen sets.
                if (_pathIndex == 0)
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.GetComponent<RectTransform>(),
                        _pointDownPosition, eventData.pressEventCamera, out _dragStartPosition);
                // Marks the next drawn point as a first point before this drag draws anything.
                _writingStrokeWidget.SetIsFirstPoint(true);
                PenDraw();
                PenOnDrag(eventData);
            }
        }

        public void PenOnDrag(PointerEventData eventData)
        {
            // 释放后再移动或者手点落点太慢都会进入这个函数 增加判定
            if (null == transform) return;
            if (null == eventData) return;
            if (_isCanDrag && _isDraging &&!isAutoWriting)
            {
                Vector3 dragPointPostion = Vector3.zero;
                RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.GetComponent<RectTransform>(),
                    eventData.position, eventData.pressEventCamera, out dragPointPostion);
                // The drag point is mapped onto the pen's RectTransform plane and flattened to z 0
                // so it compares directly with path points.
                dragPointPostion.z = 0;
                // A too-fast move fails the stroke: the path tween is killed without completing,
                // and index and progress return to 0.
                if (eventData.delta.magnitude*_dragScale > _dragMaxSpeed)
                {
                    _isWriteFail = true;
                    if (_penTweener!=null)
                    {
                        _penTweener.Kill(false);
                    }
                    _pathIndex = 0;
                    currentProgress = 0;
                    XPI.Log.Info("=拖拽速度太快",Color.red);
                }

                // A jump between the finger and the pen beyond the squared limit fails the stroke
                // in the same way.
                if (Vector3.SqrMagnitude(dragPointPostion - transform.position) > _maxsprMaxDistence)
                {
                    _isWriteFail = true;
                    if (_penTweener!=null)
                    {
                        _penTweener.Kill(false);
                    }
                    _pathIndex = 0;
                    currentProgress = 0;
                    XPI.Log.Info("=帧之间相隔的位置太大，拖拽失败",Color.red);
                }

                // After a failure the pen only follows the finger and adds no progress until Init
                // runs again.
                if (_isWriteFail)
                {
                    transform.position = dragPointPostion;
                    return;
                }
                
                DragPen(eventData,dragPointPostion);
                UpdatePenRotation();
            }
        }

        public void PenOnEndDrag(PointerEventData eventData)
        {
            // Skipped during auto-writing, when no drag began, or when no drag-end callback is
            // set.
            if (!isAutoWriting&&_isDraging&& _dragEndCallback!=null)
            {
                //写到70%以上或剩余很短时自动写完
                if (!_isWriteFail && (currentProgress>0.7f||(1 - currentProgress) * _pathLength < 100))
                {
                    // Auto-completion applies above 70% or when less than 100 units remain.
                    // Example: at progress 0.75 on a 500-unit path, the rest is written at 150
                    // units/s, taking 0.25×500/150 ≈ 0.83 seconds. Example: at 0.7 on a 300-unit
                    // path, 90 units remain, so it also completes.
                    _isComplete = true;
                    _isCanDrag = false;
                    // At 0.9 or more nothing is auto-written; flow falls through to the complete
                    // branch, which hides the pen at once.
                    if (currentProgress<0.9f)
                    {
                        AutoWrite(150,false, () =>
                        {
                            _dragEndCallback.Invoke(_isComplete,false);
                        });
                        _isDraging = false;
                        return;
                    }
                }
                
                // Completion may come from this method or from DragPen reaching the end of the
                // path.
                if (_isComplete)
                {
                    //写完
                    HidePen((() =>
                    {
                        _dragEndCallback.Invoke(_isComplete, _isWriteFail);
                    }));
                    _endDragAndCompleteCallback?.Invoke();
                }
                else
                {
                    // A failed drag also hides the pen, and the not-finished callback below still
                    // runs once.
                    if (_isWriteFail)//拖拽失败
                    {
                        HidePen((() =>
                        {
                            _dragEndCallback.Invoke(_isComplete, _isWriteFail);
                        }));
                    }
                    if (!_isEndDragAndNotFinishCallbackInvoke)
                    {                        
                        _endDragAndNotFinishCallback?.Invoke(_isWriteFail);
                        _isEndDragAndNotFinishCallbackInvoke = true;
                    }
                }
            }
            _isDraging = false;
        }

        /// <summary>
        /// Advances progress by the scalar projection of the finger onto the current segment.
        /// Example: start (0,0), segment (100,0) and finger (40,25) project to 40; on a 400-unit
        /// path that adds 0.1 to the segment's progress value. Progress never moves backward, and a
        /// drag that would lower it is ignored.
        /// </summary>
        private void DragPen(PointerEventData eventData,Vector3 dragPointPosition)
        {
            // 计算 dragPointPosition 相对于 _currentLine 的进度
            float progress = Vector3.Dot(dragPointPosition - _dragStartPosition, _currentLine) / _currentLine.magnitude;
            
            // 归一化到整个路径的进度
            progress /= _pathLength;
            // 判断当前段是否有效
            if (_pathIndex < _pathProgress.Length)
            {
                // 是否向前移动了
                if (currentProgress > _pathProgress[_pathIndex]+progress)
                {
                    //往回走，不写这一段
                    return;
                }
            }
            else
            {
                //已经下笔点很远，写不到笔画上了
                return;
            }

            // 更新当前进度
            currentProgress = _pathProgress[_pathIndex] + progress;
            
            // 更新下一段进度
            if (_pathIndex + 1 < _pathProgress.Length)
            {
                // A single large move can pass several path points; each pass moves the origin to
                // the next point and re-projects from there.
                while (currentProgress >= _pathProgress[_pathIndex + 1])
                {
                    _pathIndex++;

                    // 检查是否超出路径范围
                    if (_pathIndex < _dragPathPoints.Length - 1)
                    {
                        _currentLine = _dragPathPoints[_pathIndex + 1] - _dragPathPoints[_pathIndex];
                        _dragStartPosition = _dragPathPoints[_pathIndex];
                    }
                    else
                    {
                        // Running past the last segment completes the stroke and clamps progress
                        // to 1.
                        _isCanDrag = false;
                        _isComplete = true;
                        if(currentProgress>1) currentProgress=1;
                        break;
                    }
                }
            }
            else
            {
                // With the finger still down, end drag would not fire, so it is called directly
                // once the last path entry is reached.
                _isCanDrag = false;
                _isComplete = true;
                //走完路径点代表写完了 手指不离开无法触发结束拖拽 
                PenOnEndDrag(eventData);
            }
            
            // The pen moves along the curved path rather than to the finger itself.
            _penTweener.Goto(currentProgress);
            PenDraw();
        }

        /// <summary>
        /// Puts the pen back at the current progress and shows it again, so a stroke can continue
        /// where it stopped.
        /// </summary>
        public void MoveOnWrite()
        {
            if (_penTweener==null)
            {
                XPI.Log.Error("没有tween");
                return;
            }
            _penTweener.Goto(currentProgress);
            UpdatePenRotation();
            ShowPen();
        }
        
        private void UpdatePenRotation()
        {
            Vector3 currentDirection;
            // From 0.98 on, the last segment's direction is used, because sampling 0.01 ahead
            // would step off the end of the path.
            if(currentProgress>= 0.98f)
            {
                int lastIndex = _dragPathPoints.Length;
                currentDirection = _dragPathPoints[lastIndex - 1] - _dragPathPoints[lastIndex - 2];
            }
            else
            {
                currentDirection = _penTweener.PathGetPoint(currentProgress + 0.01f);

                currentDirection-=transform.position;
            }
            // Vector3.Angle is unsigned (0–180), so a downward direction is mirrored to 360 minus
            // the angle. Example: direction (0,−1) gives 90, which becomes 270.
            Vector3 currentEulerAngles = new Vector3(0, 0, Vector3.Angle(currentDirection, Vector3.right));
            if(currentDirection.y < 0)
            {
                currentEulerAngles.z = 360.0f - currentEulerAngles.z;
            }
            transform.localEulerAngles = currentEulerAngles;
        }
        
        /// <summary>
        /// 自动写完剩下部分
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="isRestart"></param>
        /// <param name="callback"></param>
        public void AutoWrite(float speed = 150f,bool isRestart=false,System.Action callback=null)
        {
            // Writes the rest of the stroke. Example: at progress 0.4 on a 300-unit path at 150,
            // the remaining 180 units take 1.2 seconds. isRestart restarts from 0 and takes the
            // full length.
            _penAutoWroteCallback?.Invoke();
            CancelTipDrag();
            isAutoWriting = true;
            float time = (1f - currentProgress) * _pathLength / speed;
            float startValue = currentProgress;
            if (isRestart)
            {
                startValue = 0f;
                time = _pathLength / speed;
            }
            _writingStrokeWidget.SetIsFirstPoint(true);
            _isCanDrag = false;
            // Only one auto-write tween runs at a time; a running one is killed before the new one
            // starts.
            _autoWriteTween?.Kill();
            _autoWriteTween = DOTween.To(() => startValue,
                (float value) =>
                {
                    currentProgress = value;
                    _penTweener.Goto(currentProgress);
                    UpdatePenRotation();
                    PenDraw();
                }, 1f, time).SetEase(Ease.Linear).OnComplete((() =>
            {
                isAutoWriting = false;
                HidePen((() =>
                {
                    callback?.Invoke();
                }));

            })).SetLink(gameObject);
        }
        
        #endregion
        
        private void PenDraw()
        {
            if (_onDragCallback != null)
            {
                _onDragCallback(this.transform.position, penMaterial);
            }
        }
        
        public void TipDrag()
        {
            // Cancels the pending hint but keeps the count, so consecutive hints can reach two. If
            // the pen is inactive, no hint is shown and nothing is rescheduled.
            CancelTipDrag(false);
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            // Every second consecutive hint also shows the guide and restarts the count.
            _tipDragCount++;
            if (_tipDragCount>=2)
            {
                if (_showGuide!=null)
                {
                    _showGuide();
                }
                _tipDragCount = 0;
                TipPen();
                if (_iTimeHandler!=null)
                {
                    ChineseCharacterUtility.CancelInvoke(_iTimeHandler);
                }
                _iTimeHandler= ChineseCharacterUtility.Invoke(TipDrag, 5f);
                return;
            }
            TipPen();
            if (_iTimeHandler!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_iTimeHandler);
            }
            _iTimeHandler= ChineseCharacterUtility.Invoke(TipDrag, 5f);
        }

        public void TipPen()
        {
            // Four yoyo loops move the image 10 units right and back twice, so it ends at its rest
            // position.
            _penImage.rectTransform.DOAnchorPos(new Vector2(10, 0), 0.2f).SetLoops(4,LoopType.Yoyo).SetLink(_penImage.gameObject);
        }
        
        /// <summary>
        /// Any pointer down calls this with the default, so user input restarts the hint count.
        /// </summary>
        public void CancelTipDrag(bool isResetCount=true)
        {
            ChineseCharacterUtility.CancelInvoke(_iTimeHandler);
            // Killing every tween on the image also stops the pointer-down enlarge; scale and
            // position are then set back to their resting values.
            _penImage.rectTransform.DOKill(false);
            _penImage.rectTransform.localScale = _penImageOriScale;
            _penImage.rectTransform.anchoredPosition=Vector2.zero;
            if (isResetCount)
            {
                _tipDragCount = 0;
            }
        }

        private void BindTVButton()
        {
            if(!_isTV) return;
            // Registers the pen as a remote-control button and makes it the default selection;
            // this happens only in TV mode.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", 
                new object[] { TVRemoteProxy.DefaultManifestName, gameObject });
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", new object[] {TVRemoteProxy.DefaultManifestName,gameObject});
        }
        
        public void UnbindTVButton()
        {
            if(!_isTV) return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", 
                new object[] { TVRemoteProxy.DefaultManifestName, gameObject });
        }
    }
}
