/*
 * Drives the pen that a learner drags along one stroke of a character. It works in two modes,
 * picked from the stored WriteStyle: a guided pen that only moves along a given path, and a free
 * pen that simply follows the pointer. SetPenParameter and InitPenImage must run before Init,
 * because Init and the image setup read the materials and textures they store. Init stores the
 * path and builds a paused DOTween path that turns a progress fraction into a pen position. The
 * pointer handlers then project the drag onto the current path segment and report each pen
 * position through the drag callback. On release the stroke is either finished automatically,
 * reported as complete, or reported as unfinished or failed, while an idle timer shakes the pen as
 * a hint.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XPI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Initialize reads GeneralPenImage, so the children looked up in InitFinder must already be
    /// set when it runs.
    /// </summary>
    public class WritingCPenWidget : BaseWidget
    {
        private Material _penMaterial;
        public GameObject GeneralPen {get; private set;}
        public bool isAutoTipPen = true;
        public Image GeneralPenImage { get; private set; }

        //是否完成
        private bool _isComplete;
        //是否可拖拽
        private bool _isCanDrag;
        //是否在拖拽
        private bool _isDraging;
        //是否按下
        private bool _isDowning;
        //是否写错
        private bool _isWriteFail;
        //是否自动写
        private bool _isAutoWriting;

        /// <summary>
        /// Scales a pointer delta in screen pixels to a 1024-pixel-high reference. On a
        /// 2048-pixel-high screen the factor is 0.5, so a 1200 px frame delta counts as 600, which
        /// is above _dragMaxSpeed.
        /// </summary>
        private float _dragScale = 1024f / Screen.height;
        //快速划落小于弹窗速度
        private float _dragMaxSpeed = 550f;
        //两帧之间最大距离的平方
        private float _maxsprMaxDistence = 640000f;

        //颜色画刷的大小
        public float brushScale = 0.3f;

        private Vector3 _currentPosition = Vector3.zero;
        /// <summary>
        /// Receives a world position and a set of euler angles. HidePen passes the guide arrow's
        /// position, and OnEndDragPen passes the caller's position.
        /// </summary>
        private Action<Vector3, Vector3> _hidePenCallback;
        private Action _dragStartCallback;
        private Action<Vector3,Material> _onDragCallback;
        private Action<bool,bool> _dragEndCallback;
        private Action<bool> _endDragAndNotFinishCallback;
        private Action _endDragAndCompleteCallback;
        private Action _penAutoWroteCallback;
        private Action _showGuide;
        //路径信息
        private Vector3[] _dragPathPoints;
        /// <summary>
        /// This tween stays frozen, with timeScale set to 0, and is only driven through Goto, so it
        /// acts as a lookup from progress to a position on the path.
        /// </summary>
        private Tweener _penTweener;
        //路径长度
        private float _pathLength;
        //每个点的游戏
        private float[] _pathProgress;
        //当前点的索引
        private int _pathIndex;

        /// <summary>
        /// The projection axis for DragPen. It always spans from _dragPathPoints[_pathIndex] to the
        /// next point.
        /// </summary>
        private Vector3 _currentLine; //当前的方向向量
        /// <summary>
        /// The point that drag offsets are measured from. It starts at the press point and moves to
        /// each path point as segments are passed.
        /// </summary>
        private Vector3 _dragStartPosition; //当前拖拽的开始点
        /// <summary>
        /// The fraction of the path written so far, in the range 0 to 1. Because the path tween
        /// lasts 1 second, this value is also its time.
        /// </summary>
        public float currentProgress; //动画进度
        private Vector2 _pointDownPosition;
        public GameObject FreePen { get;private set; }
        public GameObject FreePenGo { get;private set; }

        public Image FreePenSpriteImage { get; private set; }
        private Camera _eventCamera;
        private int _tipDragCount;
        private WritingStrokeWidget _writingStrokeWidget;
        /// <summary>
        /// Makes sure the not-finished callback fires at most once per press. OnPointerDown clears
        /// it, and both OnPointerUp and PenOnEndDrag check and set it.
        /// </summary>
        private bool _isEndDragAndNotFinishCallbackInvoke;
        private ITimeHandler _iTimeHandler; //提示拖拽计时器
        private UGUIEventHandleData[] _dragHandleData;
        private Tween _autoWriteTween;
        /// <summary>
        /// Captured in Initialize so that the press zoom and CancelTipDrag can restore the pen
        /// image to its authored scale.
        /// </summary>
        private Vector3 _gPenImageOriScale;
        public Material fPenMaterial;
        private Texture2D _eraserTex;
        private Texture _drawTex;
        private bool _isShowFPenSprite;
        private WritingCombineWidget _writingCombineWidget;
        private StorageBabyInfoProxy _storageBabyInfoProxy;

        protected override void Initialize()
        {
            base.Initialize();
            _storageBabyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            gameObject.HandleOnDisableEvent(OnDisable);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);

            _dragHandleData = new UGUIEventHandleData[]
            {
                new UGUIEventHandleData(UGUIEventName.PointerDown, OnPointerDown),
                new UGUIEventHandleData(UGUIEventName.PointerUp, OnPointerUp),
                new UGUIEventHandleData(UGUIEventName.BeginDrag, PenOnBeginDrag),
                new UGUIEventHandleData(UGUIEventName.Drag, PenOnDrag),
                new UGUIEventHandleData(UGUIEventName.EndDrag, PenOnEndDrag),
            };
            // The same handler array is kept so OnDispose can unregister exactly these handlers.
            gameObject.HandleUGUIEvents(_dragHandleData);
            _gPenImageOriScale = GeneralPenImage.transform.localScale;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnDisableEvent(OnDisable);
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            gameObject.UnHandleUGUIEvents(_dragHandleData);
            CancelTipDrag();
        }

        /// <summary>
        /// Clears press and drag state and kills the auto-write tween without completing it, so its
        /// OnComplete (HidePen and the caller's callback) does not run.
        /// </summary>
        public void OnDisable()
        {
            _isDraging = false;
            _isDowning = false;
            _autoWriteTween?.Kill();
            _autoWriteTween = null;
            CancelTipDrag();
            FPenGoTfKill(false);
            IsShowGeneralPen(false);
        }

        private void OnApplicationPause(object obj)
        {
            // A true argument means the app is pausing. A synthetic pointer event ends the current
            // press and, if a drag is active, the drag, so the stroke is resolved rather than left
            // half held.
            if ((bool)obj && _isDowning)
            {
                var pointer = new PointerEventData(EventSystem.current);
                OnPointerUp(pointer);
                if (_isDraging)
                {
                    PenOnEndDrag(pointer);
                }
            }
        }
        //设置笔画材质/通笔笔画大小
        public void SetPenParameter(Material gPenMat, Material fPenMat, Texture2D fEraserTex, WritingCombineWidget widget)
        {
            _penMaterial = gPenMat;
            fPenMaterial = fPenMat;
            // Keeps the free pen's original texture so SetFPenTexture(false) can switch back after
            // the eraser texture was used.
            _drawTex = fPenMaterial.mainTexture;
            _eraserTex = fEraserTex;
            _writingCombineWidget = widget;
        }

        public void InitPenImage(Sprite gPenSprite, Color penColor, Sprite fPenSprite)
        {
            // Starts the pen at zero scale. ShowPen grows it back to 1.
            GeneralPen.transform.localScale = Vector3.zero;
            GeneralPenImage.sprite = gPenSprite;
            GeneralPenImage.SetNativeSize();
            _penMaterial.color = penColor; //设置颜色
            // Whether the free pen has its own sprite. PenSpriteTip and FPenGoTfKill do nothing
            // when it does not.
            _isShowFPenSprite = fPenSprite != null;
            if (_isShowFPenSprite)
            {
                FreePenSpriteImage.sprite = fPenSprite;
                FreePenSpriteImage.SetNativeSize();
            }
            FreePenGo.SetActive(false);
            ChangeWritePen();
        }

        private void ChangeWritePen()
        {
            // Free style shows only the free pen, and any other style shows only the guided pen.
            // This same choice is repeated in ShowPen and HidePen.
            if (_storageBabyInfoProxy.WriteStyle == (int)WritingType.Free)
            {
                IsShowGeneralPen(false);
                FreePen.SetActive(true);
            }
            else
            {
                IsShowGeneralPen(true);
                FreePen.SetActive(false);
            }
        }
        //初始化运动轨迹
        public void Init(Vector3[] pathPoints, float pathLength, float[] pathProgress,WritingStrokeWidget strokeWidget,Action showGuide = null)
        {
            // pathPoints needs at least two entries, since the first segment is read below.
            // pathProgress holds the start fraction of each point along the path. For a path of
            // 400 split into segments of 100, 300, the values would be 0, 0.25.
            _dragPathPoints = pathPoints;
            _pathLength = pathLength;
            _pathProgress = pathProgress;
            _writingStrokeWidget = strokeWidget;

            _pathIndex = 0;
            currentProgress = 0;
            _tipDragCount = 0;
            _isDraging = false;
            _isComplete = false;
            _isWriteFail = false;
            _isAutoWriting = false;
            // The first segment direction is set here. DragPen moves it forward as later points
            // are reached.
            _currentLine = _dragPathPoints[_pathIndex + 1] - _dragPathPoints[_pathIndex];
            _showGuide = showGuide;
            GeneralPen.transform.position = pathPoints[0];
            Log.Info(string.Format("==笔Init:=={0}=={1}=={2}====={3}====={4}=====", _pathLength, _pathProgress.Length,_dragPathPoints.Length,_pathIndex, _pathProgress[_pathProgress.Length-1]), Color.green);
            _penTweener?.Kill();
            // A duration of 1 makes tween time equal to path fraction, so Goto(0.4) puts the pen
            // 40% of the way along the CatmullRom curve.
            _penTweener = GeneralPen.transform.DOPath(pathPoints, 1, PathType.CatmullRom)
                .SetEase(Ease.Linear)
                .SetLookAt(0.01f)
                .SetLink(GeneralPen);
            // Freezing and force-initialising the tween builds its path at once, so Goto and
            // PathGetPoint work before it has ever played.
            _penTweener.timeScale = 0;
            _penTweener.ForceInit();
            FreePen.transform.position = pathPoints[0];
            //遮罩的初始化
            if (!_eraserTex)
            {
                // When no eraser texture was supplied, an all-white texture the size of the draw
                // texture is built once. Later Init calls reuse it.
                _eraserTex = new Texture2D(_drawTex.width, _drawTex.height);

                for (int i = 0; i < _drawTex.width; i++)
                {
                    for (int j = 0; j < _drawTex.height; j++)
                    {
                        _eraserTex.SetPixel(i, j, Color.white);
                    }
                }
                _eraserTex.Apply();
            }

            ShowPen();
        }
        //通用笔出现
        public void ShowPen()
        {
            // In free mode the pen is not scaled in and no hint timer starts. Only the free pen is
            // shown and its hint tween is stopped.
            if (_storageBabyInfoProxy.WriteStyle == (int)WritingType.Free)
            {
                IsShowGeneralPen(false);
                FreePen.SetActive(true);
                FPenGoTfKill();
                return;
            }

            FreePen.SetActive(false);
            // Dragging stays blocked for the 0.3 s the pen takes to grow in. The OnComplete
            // callback re-enables it.
            _isCanDrag = false;
            GeneralPen.SetActive(true);
            GeneralPen.transform.localScale = Vector3.zero;
            GeneralPen.transform.DOScale(1, 0.3f)
                .OnComplete(() => { _isCanDrag = true; })
                .SetLink(GeneralPen);
            UpdatePenRotation();
            if(isAutoTipPen)
            {
                if(_tipHandler != null) ChineseCharacterUtility.CancelInvoke(_tipHandler);
                _tipHandler = ChineseCharacterUtility.Invoke(TipDrag,5);
            }
        }

        private void IsShowGeneralPen(bool isShow)
        {
            GeneralPen.transform.DOKill();
            GeneralPen.SetActive(isShow);
        }
        //隐藏通用笔 隐藏笔的时候要去掉
        public void HidePen(Action callback)
        {
            // In free mode HidePen only hides the free pen and returns before the callback is
            // reached.
            if (_storageBabyInfoProxy.WriteStyle == (int)WritingType.Free)
            {
                FreePen.SetActive(false);
                return;
            }
            _isCanDrag = false;
            // The completion state is captured now. A complete stroke runs the callback right
            // away, before the shrink; an incomplete one runs it only once the 0.3 s shrink has
            // finished.
            var isComplete = _isComplete;
            if (isComplete)
            {
                _hidePenCallback?.Invoke(_writingCombineWidget.cGuideWidget.Arrow.transform.position,GeneralPen.transform.eulerAngles);
                callback?.Invoke();
            }
            Audio.Sound.Play("_segment#writing/audio/sfxhzjq05090_1.ogg"); 
            // Stops any scale-in or earlier shrink on the pen so it cannot fight the new shrink to
            // 0.
            GeneralPen.transform.DOKill();
            GeneralPen.transform.DOScale(0, 0.3f)
                .OnComplete(() =>
                {
                    IsShowGeneralPen(false);
                    Log.Info(string.Format("=================隐藏跟写笔，开始判断是否成功 {0}========{1}=======",isComplete,_isComplete), Color.green);
                    if (!isComplete) callback?.Invoke();
                })
                .SetLink(GeneralPen);
            CancelTipDrag();
        }
        //设置拖拽回调
        public void SetDragCallback(Action dragStartCallback, Action<Vector3,Material> dragCallback, Action<bool,bool> dragEndCallback)
        {
           _dragStartCallback = dragStartCallback;
           _onDragCallback = dragCallback;
           _dragEndCallback = dragEndCallback;
        }
        //结束拖拽，并且没完成
        public void SetEndDragNotFinishCallback(Action<bool> callback)
        {
            _endDragAndNotFinishCallback = callback;
        }

        public void SetEndDragCompleteCallback(Action callback)
        {
            _endDragAndCompleteCallback = callback;
        }

        public void SetPenAutoWroteCallback(Action callback)
        {
            _penAutoWroteCallback = callback;
        }
        //按下
        public void OnPointerDown(PointerEventData eventData)
        {
            

            // The camera from the first press is cached and kept for later use.
            if (_eventCamera == null)
            {
                _eventCamera = eventData.pressEventCamera;
            }
            //改为先取消提示然后按下
            CancelTipDrag();
            //增加一个按下的放大光效果
            GeneralPenImage.rectTransform.DOScale(1.3f*_gPenImageOriScale, 0.3f).SetLink(GeneralPenImage.gameObject);
            // The press point is recorded only while nothing has been written yet. PenOnBeginDrag
            // uses it as the anchor of a fresh stroke.
            if (currentProgress <= 0) _pointDownPosition = eventData.position;
            // A press during the scale-in or during auto-writing is not counted as a down, so
            // PenOnBeginDrag will ignore the drag that follows.
            if (_isCanDrag && !_isAutoWriting)
            {
                _dragStartCallback?.Invoke();
                _isDowning = true;              
            }
            _isEndDragAndNotFinishCallbackInvoke = false;
        }
        //抬起
        public void OnPointerUp(PointerEventData eventData)
        {
           
            GeneralPenImage.rectTransform.DOScale(_gPenImageOriScale, 0.3f).SetLink(GeneralPenImage.gameObject);
            _isDowning = false;
            // This can report the stroke as unfinished on release. The shared flag stops
            // PenOnEndDrag from reporting the same press a second time.
            if (_isCanDrag && !_isAutoWriting && !_isEndDragAndNotFinishCallbackInvoke)
            {
                _endDragAndNotFinishCallback?.Invoke(_isWriteFail);
                _isEndDragAndNotFinishCallbackInvoke = true;
            }
        }

        public void PenOnBeginDrag(PointerEventData eventData)
        {
            if (_isDowning && _isCanDrag && !_isAutoWriting)
            {
              _isDraging = true;
              // On a fresh stroke the drag anchor is the original press point, not where the drag
              // begins. A resumed stroke keeps the anchor of the segment it has reached.
              if (currentProgress <= 0)
                  RectTransformUtility.ScreenPointToWorldPointInRectangle(GeneralPen.GetComponent<RectTransform>(), _pointDownPosition, eventData.pressEventCamera, out _dragStartPosition);
              // Marks the stroke widget's next point as a first point. PenDraw then reports the
              // pen's current position before the drag moves it.
              _writingStrokeWidget.SetIsFirstPoint(true);
              PenDraw();

              // Handles the begin event as a drag too, so the pen responds on the very first
              // movement.
              PenOnDrag(eventData);
            }
        }
        

        //拖拽，不结束touch
        public void PenOnDrag(PointerEventData eventData)
        {
            if (null == GeneralPen || eventData == null) return;
            if (_isCanDrag && _isDraging && !_isAutoWriting)
            {
                Vector3 dragPointPosition;
                // Converts the pointer into a world point on the pen's rect plane. The z value is
                // then zeroed to match the path points.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(GeneralPen.GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out dragPointPosition);
                dragPointPosition.z = 0;

                //快速划落小于弹窗速度
                if (eventData.delta.magnitude * _dragScale > _dragMaxSpeed)
                {
                    _isWriteFail = true;
                    _penTweener?.Kill();
                    _pathIndex = 0;
                    currentProgress = 0;
                    Log.Info("=拖拽速度太快", Color.red);

                }
                //当两帧之间的位置太大时 即重新拖拽重新写
                if (Vector3.SqrMagnitude(dragPointPosition - GeneralPen.transform.position) > _maxsprMaxDistence)
                {
                    _isWriteFail = true;
                    _penTweener?.Kill();
                    _pathIndex = 0;
                    currentProgress = 0;
                    Log.Info("=帧之间相隔的位置太大，拖拽失败", Color.red);
                }

                // Once the stroke has failed, the pen just follows the finger. Progress is not
                // advanced and nothing is drawn.
                if (_isWriteFail)
                {
                    GeneralPen.transform.position = dragPointPosition;
                    return;
                }

                DragPen(eventData, dragPointPosition);
                UpdatePenRotation();
            }
        }

        //结束拖拽时 直接消失/先写字 后消失->写的不错的时
        public void PenOnEndDrag(PointerEventData eventData)
        {
            if (!_isAutoWriting && _isDraging && _dragEndCallback != null)
            {
                Log.Info(string.Format("=笔画：=={0}==PenOnEndDrag:===={1}==={2}==",_writingStrokeWidget.transform.name,currentProgress,(1 - currentProgress) * _pathLength), Color.green);
                //笔  超过0.7 123  231
                if (!_isWriteFail && (currentProgress > 0.7f || (1 - currentProgress) * _pathLength < 150))
                {
                    _isComplete = true;
                    _isCanDrag = false;
                    //增加了剩余笔画大于0.1的判断
                    if (currentProgress < 0.9f)
                    {
                        AutoWrite(150, false, () =>
                        {
                            _dragEndCallback(_isComplete, false);
                        });
                        _isDraging = false;
                        return;
                    }
                }

                // This branch covers a complete stroke at 0.9 or more, or one that DragPen already
                // finished. The pen shrinks before the end callback runs, while the complete
                // callback fires at once.
                if (_isComplete)
                {
                   HidePen(() => { _dragEndCallback(_isComplete, _isWriteFail);});
                   _endDragAndCompleteCallback?.Invoke();
                }
                else
                {
                    // A failed stroke hides the pen and reports failure. A stroke that is neither
                    // failed nor complete keeps the pen where it is, so the next drag resumes from
                    // currentProgress.
                    if(_isWriteFail) HidePen(() => { _dragEndCallback(_isComplete, _isWriteFail);});
                    if (!_isEndDragAndNotFinishCallbackInvoke)
                    {
                        _endDragAndNotFinishCallback?.Invoke(_isWriteFail);
                        _isEndDragAndNotFinishCallbackInvoke = true;
                    }
                    
                }
            }

            _isDraging = false;
        }

        private void DragPen(PointerEventData eventData, Vector3 dragPointPosition)
        {
            var moveVector = dragPointPosition - _dragStartPosition;//拖拽位置向量
            // Projects the drag offset onto the current segment, then divides by the path length
            // to get a fraction. With a segment starting at 0.2, a projection of 60 and a length
            // of 300, the progress becomes 0.2 + 0.2 = 0.4.
            var innerProduct = (Vector3.Dot(moveVector, _currentLine)) / _currentLine.magnitude;//内积/当前线段的长度=拖拽位置在当前线段的投影
            innerProduct /= _pathLength;//投影/
            if (_pathIndex < _pathProgress.Length) //有拖拽点
            {
                // A candidate below the current progress is ignored, so dragging backwards never
                // rewinds the pen inside this method.
                if (currentProgress > _pathProgress[_pathIndex] + innerProduct)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            currentProgress = _pathProgress[_pathIndex] + innerProduct;

            if (_pathIndex + 1 < _pathProgress.Length)
            {
                // Moves to the next segment for every path point the progress has passed. It
                // re-anchors on that point so later projections are measured from it.
                while (currentProgress >= _pathProgress[_pathIndex + 1])
                {
                    _pathIndex++;
                    if (_pathIndex < _dragPathPoints.Length - 1)
                    {
                        _currentLine = _dragPathPoints[_pathIndex + 1] - _dragPathPoints[_pathIndex];
                        _dragStartPosition = _dragPathPoints[_pathIndex];
                    }
                    else
                    {
                        // Reaching the last path point completes the stroke, with progress clamped
                        // to 1.
                        _isCanDrag = false;
                        _isComplete = true;
                        if (currentProgress > 1)
                        {
                            currentProgress = 1;
                            break;
                        }
                        break;
                    }
                }
            }
            else
            {
                // When already on the last progress entry, the stroke completes and the drag is
                // ended from inside this call.
                _isCanDrag = false;
                _isComplete = true;
                PenOnEndDrag(eventData);
            }

            // Moves the pen to the new fraction on the frozen path tween. PenDraw then reports
            // that position.
            _penTweener.Goto(currentProgress, false);
            PenDraw();
        }

        public void MoveOnWrite()
        {
            if (_penTweener == null)
            {
                Log.Error("没有tween");
                return;
            }
            // Puts the pen back at the stored progress and shows it again, so a stroke that is
            // resumed continues from where it stopped.
            _penTweener.Goto(currentProgress,false);
            UpdatePenRotation();
            ShowPen();
        }
        
        //更新通用笔的选择
        private void UpdatePenRotation()
        {
            Vector3 nowLine,angle;
            //最后一个点的时候处理
            if (currentProgress >= 0.98f)
            {
                var pathLength = _dragPathPoints.Length;
                nowLine = _dragPathPoints[pathLength - 1] - _dragPathPoints[pathLength - 2];
            }
            else
            {
                // A point slightly ahead on the curve minus the pen's own position gives the
                // current heading.
                nowLine = _penTweener.PathGetPoint(currentProgress + 0.01f); //获取了  当前进度后的一个存在点
                nowLine -= GeneralPen.transform.position;
            }
            //求线段与X轴的角度
            angle = new Vector3(0,0,Vector3.Angle(nowLine,Vector3.right));
            if (nowLine.y < 0)
            {
                angle.z = 360 - angle.z;
            }
            GeneralPen.transform.localEulerAngles = angle;
        }
        //自动书写剩下的
        public void AutoWrite(float speed = 150f, bool isRestart = false, Action callback = null)
        {
            // Ignored while auto-writing is already running. Otherwise drag input is blocked until
            // the tween ends.
            if(_isAutoWriting) return;   
            _penAutoWroteCallback?.Invoke();
            CancelTipDrag();
            _isAutoWriting = true;
            // The duration is the remaining length divided by speed. Progress 0.4 on a 300-long
            // path at speed 150 takes 1.2 s. A restart writes the whole 300, which takes 2 s.
            var time = (1 - currentProgress) * _pathLength / speed; //写的时间 剩余的写完的时间
            var startValue = currentProgress; //开始值
            if (isRestart)
            {
                startValue = 0;
                time = _pathLength / speed;
            }
            _writingStrokeWidget.SetIsFirstPoint(true);
            _isCanDrag = false;
            _autoWriteTween?.Kill();
            
            // Tweens progress linearly from the start value to 1. Each update moves the pen, turns
            // it, and reports the point for drawing.
            _autoWriteTween = DOTween.To(() => startValue, value =>
            {
                currentProgress = value;
                _penTweener.Goto(currentProgress, false);
                UpdatePenRotation();
                PenDraw();
            }, 1f, time).SetEase(Ease.Linear).OnComplete(delegate()
            {
                // At the end the pen is hidden, and the caller's callback runs through HidePen's
                // timing.
                _isAutoWriting = false;
                HidePen(() => { callback?.Invoke(); });
            }).SetLink(gameObject);
        }
        //材质贴图绘制(使用2D摄像机绘制)
        private void PenDraw()
        {
            // Sends the pen's world position and the coloured pen material to whoever draws the
            // stroke.
            _onDragCallback?.Invoke( GeneralPen.transform.position, _penMaterial );
        }
        //提示计时器
        private ITimeHandler _tipHandler;
        //提示相关
        public void TipDrag()
        {

            // Stops both timers but keeps the hint count, so every second hint can also show the
            // guide.
            CancelTipDrag(false);
            // When the widget is inactive, no further hint is scheduled.
            if (gameObject && !gameObject.activeSelf) return;
          _tipDragCount++;
          // Every second hint also calls the guide callback and restarts the count.
          if (_tipDragCount >= 2)
          {
            if (_showGuide != null)
            {
              _showGuide.Invoke();
            }
            _tipDragCount = 0;
            TipPen();
            if(_iTimeHandler!=null)ChineseCharacterUtility.CancelInvoke(_iTimeHandler);
            // Reschedules itself with a delay of 5, so hints repeat until CancelTipDrag stops both
            // timers.
            _iTimeHandler = ChineseCharacterUtility.Invoke(TipDrag,5);
            return;
          }
          TipPen();
            if(_iTimeHandler!=null)ChineseCharacterUtility.CancelInvoke(_iTimeHandler);
            _iTimeHandler = ChineseCharacterUtility.Invoke(TipDrag,5);
        }
        //摇晃笔 增加音效
        public void TipPen()
        {
            // Plays the hint sound, then slides the pen image 10 to the right and back. Four yoyo
            // loops of 0.2 s end at the starting position.
            Audio.Sound.Play("_segment#writing/audio/sfxhzjq05090.ogg");
            //音效
            GeneralPenImage.rectTransform.DOAnchorPos(new Vector2(10, 0), 0.2f).SetLoops(4,LoopType.Yoyo).SetLink(GeneralPenImage.gameObject);
        }

        public void CancelTipDrag(bool isResetCount = true)
        {
            if(_tipHandler!=null)ChineseCharacterUtility.CancelInvoke(_tipHandler);
            if (_iTimeHandler != null) ChineseCharacterUtility.CancelInvoke(_iTimeHandler);
            // Cancelling also undoes any interrupted press zoom or shake by restoring the original
            // scale and position, and stops the hint sound.
            if (GeneralPenImage)
            {
                GeneralPenImage.rectTransform.DOKill();
                    GeneralPenImage.rectTransform.localScale = _gPenImageOriScale;//停止取消，回归缩放
                    GeneralPenImage.rectTransform.anchoredPosition = Vector2.zero;
            var playInfo = Audio.Sound.GetInfo("_segment#writing/audio/sfxhzjq05090.ogg");
            if (playInfo != null && playInfo.IsPlaying)//停止摇晃
                playInfo.Stop();

            }

            // Hint callers pass false so the count survives. Every other cancel starts the count
            // over.
            if (isResetCount) _tipDragCount = 0;
        }
        
        public void SetFPenTexture(bool isRectify)
        {
            // Rectify mode draws with the eraser texture in black. Otherwise the original texture
            // is used with a white tint.
            if (isRectify)
            {
                fPenMaterial.mainTexture = _eraserTex;
                fPenMaterial.color = Color.black;
                
            }
            else
            {
                fPenMaterial.mainTexture = _drawTex;
                fPenMaterial.color = Color.white;
              
            }
        }

       
  
        //自由笔沿笔画路径的提示动画
        public void PenSpriteTip(float d,float delay = 0f)
        {   //如果自由笔没有通道不跑背景色变化
            if (!_isShowFPenSprite)
                return;
            Transform transform = FreePenGo.transform;
            // Sends the free pen sprite along the straight-line stroke path over d seconds after
            // the delay. It starts from the first point and stops any earlier hint first.
            transform.position = _dragPathPoints[0];
            transform.DOKill();
            transform.DOPath(_dragPathPoints, d, PathType.Linear, PathMode.Full3D)
                .SetEase(Ease.Linear)
                .SetLink(FreePenGo)
                .SetDelay(delay);
        }
        //关掉Tween
        public void FPenGoTfKill(bool enable = true)
        {//如果自由笔没有通道不跑背景色变化
            if (!_isShowFPenSprite)
                return;
            
            FreePenGo.transform.DOKill();
            // The free pen sprite is only toggled when its state would actually change.
            if (enable != FreePenGo.activeSelf)
                FreePenGo.SetActive(enable);
            
        }
        //拖拽中020 自由笔开始，不展示
        public void OnBeginDragPen()
        {
            // Starting a free-pen drag stops the hints and the sprite animation, and keeps the
            // sprite shown.
            CancelTipDrag();
            FPenGoTfKill();
        }
        //自由笔拖动，笔尖在纸张范围内，根据指定格式
        public void OnDragPen(PointerEventData eventData,bool isInPaper)
        {
            if (eventData==null) return;
            if (isInPaper)
            {
                // The free pen follows the pointer only while it is over the paper. Its sprite is
                // reset to the pen's origin so any hint offset collapses onto the pen.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(FreePen.GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out _currentPosition);
                _currentPosition.z = 0;
                FreePen.transform.position = _currentPosition;
                FreePenGo.transform.localPosition = Vector3.zero;//重写字至连续两笔的起点
            }
        }
        //设置自由笔隐藏的回调
        public void SetHidePenCallBack(Action<Vector3,Vector3> callBack)
        {
            _hidePenCallback = callBack;
        }
        //松手自由笔
        public void OnEndDragPen(bool isRight,Vector3 pos)
        {
            // The free pen's current rotation is passed along with the given position, and only
            // when the stroke is right.
            Vector3 target = FreePen.transform.eulerAngles;//获取笔尖当前位置的旋转值

            if (isRight)
            {
                _hidePenCallback?.Invoke(pos,target);
            }
        }

        protected WritingCPenWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Child paths are fixed. GeneralPenImage and FreePenGo are children named 笔, and the
            // free pen sprite sits below FreePenGo.
            GeneralPen = BaseView.FindObject("GeneralPen", transform);
            GeneralPenImage = BaseView.FindObject("GeneralPen/笔", transform).GetComponent<Image>();
            FreePen = BaseView.FindObject("FreePen", transform);
            FreePenGo = BaseView.FindObject("FreePen/笔", transform);
            FreePenSpriteImage = BaseView.FindObject("FreePen/笔/Image", transform).GetComponent<Image>();
        }
    }
}
