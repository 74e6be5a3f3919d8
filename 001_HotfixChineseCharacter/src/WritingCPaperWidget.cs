/*
 * Lets the player trace one stroke of a Chinese character on a 3D mesh, painting brush stamps into
 * a render texture used as the mesh material's "_Mask" and then grading the stroke. Init supplies
 * the stroke's key points, length and tolerances, creates or clears the texture and registers the
 * begin, drag and end handlers; SetParameter supplies the character and stroke index that a hit
 * collider's name must contain. While dragging, each raycast hit is kept twice: as texture pixels
 * for painting and as world points for grading. On release or app pause, PaperDragEnd checks the
 * world-space path's length, that it passes each key point, and that it passes them in order; it
 * then reports through the callbacks and, on success, redraws the stroke and locks it.
 * AutoFreeWrite instead moves a finger guide along the key points and paints under it.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 使用书页（增加考虑）
    /// </summary>
    public class WritingCPaperWidget : BaseWidget
    {
        /// <summary>
        /// MeshRenderer found in InitFinder; its material instance holds the "_Mask" render texture
        /// and the "_Cementroad" style texture.
        /// </summary>
        public Renderer PaperRender { get; private set; }

        private WritingCPenWidget _penW;
        private WritingCombineWidget _writeCombineWidget;
        /// <summary>
        /// Set once the stroke is written correctly or auto-written; every drag handler then
        /// returns early until Init clears it.
        /// </summary>
        private bool _isUsed;

        /// <summary>  //第几笔
        /// 第几笔
        /// </summary>
        private int _strokeIndex;

        /// <summary>  //你书写的字
        /// 书写的字
        /// </summary>
        private string _character;

        private Camera _eventCamera;
        private RenderTexture _paperTexture;

        /// <summary>
        /// Starts at zero; Initialize ORs in a single bit, so raycasts only see colliders on that
        /// layer.
        /// </summary>
        private int _layerMask;
        
        /// <summary>
        /// World-space key points of the stroke, with their z used as the drawing plane; index 0 is
        /// where a drag has to start, and pointOffsetDistance is indexed in parallel.
        /// </summary>
        private Vector3[] _strokesPoints;
        private float _strokesLength;

        /// <summary>   //就是config表中的数据
        /// strokeData
        /// </summary>
        private FreeWriteWordData.WordStrokeData _strokeData;

        /// <summary>   ///当前汉字的运笔轨迹
        /// 当前汉字的运笔轨迹
        /// </summary>
        private List<Vector3> _drawPathPoints; //这个存的是射线传过来的点

        /// <summary>   //在贴图上计算出来的点
        /// 根据射线传过来的RenderTexture上的坐标，然后矫正计算出来的坐标
        /// </summary>
        private List<Vector2> _drawPoints;

        /// <summary>
        /// Texture-space point where the last stamp run stopped; MakeDrawPoints moves it by ref, so
        /// the leftover distance under one span carries into the next drag sample.
        /// </summary>
        private Vector2 _lastDrawPoint;
        private Vector3 _lastHitPoint;
        private Vector3 _upFlyPos;
        /// <summary>
        /// True only when the drag began within pointOffsetDistance[0] of the first key point;
        /// painting and grading both depend on it.
        /// </summary>
        private bool _isCanDraw;
        public bool Writing { get; private set; }
        private bool _isRight;

        /// <summary> //射线相关
        /// 射线检测
        /// </summary>
        private RaycastHit _hit;

        /// <summary>
        /// Spacing of interpolated points, used both in texture pixels (MakeDrawPoints) and in
        /// world units (MakeHitPoints).
        /// </summary>
        private float _drawPointSpan = 2f;

        /// <summary>
        /// 发送完成消息的回调
        /// 会传入是否完成的消息
        /// </summary>
        private Action<bool> _completeCallback;

        private Action _startDragCallBack;
        private Action<PointerEventData, bool> _dragCallBack;
        private Action<bool, Vector3> _endDragCallBack;

        /// <summary> //贴图大小
        /// 贴图大小（走完笔画的长度）
        /// </summary>
        private readonly int _paperTextureSize = 256;

        private float _minLength; //最小长度
        private float _maxLength; //最大长度

        private List<int> _nearStrokePosList = new List<int>();

        private float _dis; //当前和上一个点的距离

        /// <summary>
        /// Shared buffer for every raycast here; with 21 slots, any hits past that count are not
        /// reported.
        /// </summary>
        private RaycastHit[] _result = new RaycastHit[21]; //射线列表

        protected override void InitFinder()
        {
            base.InitFinder();
            PaperRender = transform.GetComponent<MeshRenderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Uses |= so a mask value already set is kept.
            _layerMask |= 32;
            _eventCamera = AppCore.UI.UICamera;
            // OnEnable resets the correctness flag each time the object is enabled again.
            gameObject.HandleOnEnableEvent(OnEnable);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected WritingCPaperWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// 释放贴图资源
        /// </summary>
        protected override void OnDispose()
        {
            // Texture and material go first, while PaperRender is still reachable, then the base
            // dispose, then the event handlers are removed.
            ReleasePaperTexture();
            base.OnDispose();
            gameObject.UnHandleOnEnableEvent(OnEnable);
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        public void ReleasePaperTexture()
        {
            // Does nothing when no texture was created, so calling it twice, or before Init, is
            // harmless.
            if (_paperTexture != null)
            {
                // Unbinds the mask before the texture is released and destroyed; the renderer's
                // material instance is destroyed as well.
                PaperRender.material.SetTexture("_Mask", null);
                _paperTexture.Release();
                GameObject.Destroy(_paperTexture);
                GameObject.Destroy(PaperRender.material);
                _paperTexture = null;
            }
        }

        private void OnEnable()
        {
            _isRight = false;
        }


        /// <summary>
        /// 不同的写字模式-运笔效果
        /// </summary>
        /// <param name="texture"></param>
        public void ChangePaperColor(Texture texture)
        {
            PaperRender.material.SetTexture("_Cementroad", texture);
        }

        /// <summary>
        /// 设置必需参数
        ///  texture 不同的写字模式-运笔效果,
        ///  index 第几笔
        ///  character  写的字
        /// </summary>
        public void SetParameter(Texture texture, int index, string character)
        {
            ChangePaperColor(texture);
            _strokeIndex = index;
            _character = character;
        }


        /// <summary>
        /// 初始化纪录画板数据
        /// strokesPoint 一笔画的点
        /// strokesLength 一笔画的长度
        /// strokeData 单笔画数据
        /// writeWidget 写字控件
        /// penWidget 画笔控件
        /// </summary>
        public void Init(Vector3[] strokesPoint, float strokesLength, FreeWriteWordData.WordStrokeData strokeData,
            WritingCombineWidget writeWidget, WritingCPenWidget penWidget)
        {
            _isUsed = false;
            _penW = penWidget;
            _writeCombineWidget = writeWidget;
            _strokesPoints = strokesPoint;
            _strokesLength = strokesLength;
            _strokeData = strokeData;
            // The render texture is made once and reused by later Init calls; the clear below runs
            // on every Init so an earlier attempt is wiped.
            if (_paperTexture == null)
            {
                _paperTexture = ChineseCharacterUtility.CreateRenderTexture(_paperTextureSize, _paperTextureSize, "写字-C");
                PaperRender.material.SetTexture("_Mask", _paperTexture);
            }
            ChineseCharacterUtility.CleanTexture(_paperTexture, new Color(0, 0, 0, 0));
            // Hooks the drag callbacks on this object; the position update is turned off so the
            // paper stays where it is while being dragged.
            gameObject.OnDrag3D(_eventCamera, OnBeginDrag, OnDrag, OnEndDrag).SetUpdatePositionState(false);
            _drawPathPoints = new List<Vector3>();
            _drawPoints = new List<Vector2>();
        }

        /// <summary> //开始拖拽函数
        /// 开始拖动事件，检测是否在图片上，并开始
        /// </summary>
        public void OnBeginDrag(DragEvent3D eventData)
        {
            // _writeCombineWidget is null until Init has run, so a drag before Init is ignored
            // here.
            if (_writeCombineWidget == null || _writeCombineWidget.IsWritingComplete || _isUsed)
            {
                return;
            }
            int res = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay((Vector3)eventData.PointerEventData.position),
                _result, 2000, _layerMask);
            if (res > 0)
            {
                for (int i = 0; i < res; i++)
                {
                    _hit = _result[i];
                    // Accepts only colliders whose name contains the character followed by "笔画"
                    // and the stroke index, so other strokes' meshes in the same ray are skipped.
                    if (_hit.collider.name.Contains(string.Format("{0}笔画{1}", _character, _strokeIndex)))
                    {
                        Writing = true;
                        _lastDrawPoint = new Vector2(_hit.textureCoord.x * _paperTexture.width, _hit.textureCoord.y * _paperTexture.height);
                        var hitPointTemp = _hit.point;
                        // Puts the hit on the plane of the first key point, so the start-distance
                        // check measures only in-plane offset.
                        hitPointTemp.z = _strokesPoints[0].z;
                        _lastHitPoint = hitPointTemp;
                        _dis = Vector3.Distance(hitPointTemp, _strokesPoints[0]);
                        // Decided once per drag: a start outside the first key point's tolerance
                        // means nothing is painted or graded until a new drag begins.
                        _isCanDraw = _dis < _strokeData.pointOffsetDistance[0];
                        if (_isCanDraw)
                        {
                            _startDragCallBack?.Invoke();
                        }
                    }
                }
            }
        }

        /// <summary>   //拖拽函数
        /// 进行拖拽
        /// </summary>
        public void OnDrag(DragEvent3D eventData)
        {
            if (_writeCombineWidget.IsWritingComplete || _isUsed)
            {
                return;
            }

            // Writing is set only by a matching hit in OnBeginDrag, and _isCanDraw only by the
            // start check there.
            if (_isCanDraw && Writing)
            {


                if (eventData == null || _eventCamera == null)
                    return;
                int res = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay((Vector3)eventData.PointerEventData.position), _result, 2000, _layerMask);
                if (res > 0)
                {
                    for (int i = 0; i < res; i++)
                    {
                        _hit = _result[i];
                        if (_hit.collider.name.Contains(string.Format("{0}笔画{1}", _character, _strokeIndex)))
                        {
                            Vector2 cur = new Vector2(_hit.textureCoord.x * _paperTexture.width,
                                _hit.textureCoord.y * _paperTexture.height);
                            // needAddLastPoint is false, so the last stamp may stop up to one span
                            // short of cur; that remainder is carried by _lastDrawPoint into the
                            // next sample.
                            List<Vector2> drawPointsRecord = MakeDrawPoints(ref _lastDrawPoint, cur, false);
                            Draw(drawPointsRecord);
                            _drawPoints.AddRange(drawPointsRecord);
                            var hitPointTemp = _hit.point;
                            // Keeps every path point on the plane chosen at drag start, so length
                            // and distance checks stay in that plane.
                            hitPointTemp.z = _lastHitPoint.z;
                            // MakeHitPoints puts both ends in the list, so each sample's start
                            // repeats the previous end; PaperDragEnd removes these duplicates
                            // before measuring.
                            _drawPathPoints.AddRange(MakeHitPoints(_lastHitPoint,hitPointTemp));
                            _lastHitPoint = hitPointTemp;
                            _dragCallBack?.Invoke(eventData.PointerEventData, true);
                        }
                    }
                }
            }
        }

        /// <summary> //结束拖拽的函数
        /// 结束拖拽的函数
        /// </summary>
        public void OnEndDrag(DragEvent3D eventData)
        {
            // The !Writing guard stops a second end from grading again, for example after a pause
            // already ended the stroke.
            if (_writeCombineWidget.IsWritingComplete || _isUsed || !Writing)
            {
                return;
            }

            Writing = false;
            // Position handed to the end callback, as the point where the finger lifted.
            _upFlyPos = _lastHitPoint;

            // A drag that started too far from the first key point ends without grading or
            // callbacks.
            if (_isCanDraw)
            {
                PaperDragEnd();
            }
        }



        /// <summary>   //画笔相关
        /// 进行绘画并绘画到贴图上
        /// </summary>
        public void Draw(List<Vector2> points, bool isRectify = false, bool isReplenish = false)
        {
            if (points.Count > 0)
            {
                var list = new List<int[]>();
                for (int i = 0; i < points.Count; i++)
                {
                    // Casting to int truncates, so (12.9, 4.2) stamps at pixel (12, 4).
                    list.Add(new[] { (int)points[i].x, (int)points[i].y });
                }
                // Lets the pen choose the brush texture for normal or rectified strokes before
                // painting.
                _penW.SetFPenTexture(isRectify);
                DrawBrush(list, _paperTexture, _penW.fPenMaterial, _penW.brushScale, isRectify, isReplenish);
            }
        }

        /// <summary>  //画笔函数
        /// 绘制一个像素点
        /// target 目标贴图
        /// painterMaterial 画笔材质
        /// scale 画笔大小
        /// </summary>
        public void DrawBrush(List<int[]> points, RenderTexture target, Material painterMaterial, float scale, bool isRectify, bool isReplenish = false)
        {
            Graphics.SetRenderTarget(target); //render texture作为目标
            GL.PushMatrix();
            // LoadOrtho maps the viewport to 0..1, which is why every pixel coordinate below is
            // divided by the target's width or height.
            GL.LoadOrtho();
            painterMaterial.SetPass(0);
            // The quad's half-extent is brush size times scale times adjust; at 0.5 the quad is
            // exactly brush size times scale across. Rectify makes it 20% bigger at 0.6; replenish
            // sets it back to 0.5 and wins if both flags are set.
            float adjust = 0.5f; //调整视觉上halo比实际中心像素点向左下角偏移的大小
            if (isRectify)
            {
                adjust = 0.6f;
            }

            if (isReplenish)
            {
                adjust = 0.5f;
            }
            for (int i = 0; i < points.Count; i++)
            {
                // Example: a 32-pixel brush, scale 0.5 and adjust 0.5 give a half-extent of 8, so
                // a point at x = 100 covers 92 to 108, drawn from 92/256 to 108/256 on a 256
                // texture.
                float maskWidthLeft = points[i][0] - painterMaterial.mainTexture.width * scale * adjust;
                float maskWidthRight = points[i][0] + painterMaterial.mainTexture.width * scale * adjust;
                float maskHeightTop = points[i][1] + painterMaterial.mainTexture.height * scale * adjust;
                float maskHeightDown = points[i][1] - painterMaterial.mainTexture.height * scale * adjust;
                // Each point becomes one textured quad, with UV (0,0) at bottom-left and (1,1) at
                // top-right.
                GL.Begin(GL.QUADS);
                GL.TexCoord2(0, 0);
                GL.Vertex3(maskWidthLeft / target.width, maskHeightDown / target.height, 0);
                GL.TexCoord2(0, 1);
                GL.Vertex3(maskWidthLeft / target.width, maskHeightTop / target.height, 0);
                GL.TexCoord2(1, 1);
                GL.Vertex3(maskWidthRight / target.width, maskHeightTop / target.height, 0);
                GL.TexCoord2(1, 0);
                GL.Vertex3(maskWidthRight / target.width, maskHeightDown / target.height, 0);
                GL.End();
            }

            GL.PopMatrix();
        }


        /// <summary>
        /// Returns points spaced _drawPointSpan apart from startPoint towards endPoint, both ends
        /// included when the gap is an exact multiple. Example with span 2: from (0,0) to (7,0),
        /// distance 7 gives count 3 and points at x 0, 2, 4, 6; startPoint becomes (6,0). With
        /// equal ends the direction is zero and only startPoint is returned.
        /// </summary>
        public List<Vector2> MakeDrawPoints(ref Vector2 startPoint, Vector2 endPoint, bool needAddLastPoint)
        {
            List<Vector2> res = new List<Vector2>();
            float distance = Vector2.Distance(startPoint, endPoint);
            Vector2 dir = (endPoint - startPoint).normalized;
            int count = (int)(distance / _drawPointSpan); //总共几个间隔
            for (int i = 0; i <= count; i++)
            {
                res.Add(startPoint + dir * (i * _drawPointSpan));
            }

            // Moves the ref start to the last emitted point, not to endPoint, so uneven leftovers
            // add up over calls instead of being lost.
            startPoint = startPoint + dir * (count * _drawPointSpan);
            // When true, endPoint is added and becomes the new start, closing the gap fully.
            if (needAddLastPoint) //是否补上头和尾的点
            {
                res.Add(endPoint);
                startPoint = endPoint;
            }

            return res;
        }



        /// <summary>
        /// Interpolates world-space hit points between two drag samples so the length and order
        /// checks see a dense path. Start and end are always included; inner points step by
        /// _drawPointSpan along dir, so a gap of 7 gives count 3 and inner points at 2 and 4.
        /// </summary>
        public List<Vector3> MakeHitPoints(Vector3 startPoint, Vector3 endPoint)
        {
            Vector3 dir = (endPoint - startPoint).normalized;
            var botDis = Vector3.Distance(startPoint,endPoint);
            int count = (int)(botDis / _drawPointSpan) ; //总共几个间隔
            List<Vector3> resList = new List<Vector3>();
            resList.Add(startPoint);
            for (int i = 1; i < count; i++)
            {
                Vector3 res = startPoint + dir * (i * _drawPointSpan);
                resList.Add(res);
            }
            resList.Add(endPoint);
            return resList;
        }


        /// <summary>
        /// 松开手指时的校验
        /// 校验长度
        /// 校验点是否都经过了
        /// 校验是否顺序正确
        /// </summary>
        private void PaperDragEnd()
        {
            // Clearing this first means a second end for the same drag cannot grade again.
            _isCanDraw = false;
            // Linear Contains per item keeps the first copy of each point in order, so the time
            // order that IsWriteTrue checks is kept.
            _drawPathPoints = ListDistinct(_drawPathPoints);
            _drawPoints = ListDistinct(_drawPoints);
            
            // Path length in world units, as the sum of distances between consecutive
            // de-duplicated points.
            float lenght = 0; //长度计算
            for (int i = 1; i < _drawPathPoints.Count; i++)
            {
                lenght += Vector3.Distance(_drawPathPoints[i], _drawPathPoints[i - 1]);
            }

            // Short strokes use fixed bounds instead of the table's rates: a stroke length of 30
            // accepts a drawn length from 18 to 120.
            if (_strokesLength <= 35)
            {
                _minLength = _strokesLength * 0.6f;
                _maxLength = _strokesLength * 4;
            }
            else
            {
                _minLength = _strokesLength * _strokeData.minRate;
                _maxLength = _strokesLength * _strokeData.maxRate;
            }

            if (lenght > _maxLength || lenght < _minLength)
            {
                _isRight = false;
                Log.Info("长度不匹配");
            }
            else
            {
                _isRight = IsWriteTrue(_drawPathPoints, _drawPoints);
            }

            if (_isRight) //笔画写对
            {
                // A correct stroke is locked so later drags on it are ignored; a wrong one stays
                // open for another try.
                _isUsed = true; //禁用该笔画
                _completeCallback?.Invoke(true);
            }
            else
            {
                _completeCallback?.Invoke(false);
            }
            // Always called after grading, with the result and the lift position, following the
            // complete callback.
            _endDragCallBack?.Invoke(_isRight, _upFlyPos);
        }


        public void SetCompleteAStrokeCallback(Action<bool> callback)
        {
            _completeCallback = callback;
        }

        public void SetDragCallBack(Action startDrag, Action<PointerEventData, bool> drag, Action<bool, Vector3> endDrag)
        {
            _startDragCallBack = startDrag;
            _dragCallBack = drag;
            _endDragCallBack = endDrag;
        }


        /// <summary>
        /// 判断写字是否对了
        /// </summary>
        public bool IsWriteTrue(List<Vector3> points, List<Vector2> drawPoints)
        {
            var hitPos = -1;
            var minDis = float.PositiveInfinity;
            _nearStrokePosList.Clear();
            var record = float.PositiveInfinity;

            var strokesCount = _strokesPoints.Length;
            var checkPointNum = strokesCount;
            // The last key point may only be skipped when there are at least three key points and
            // the stroke data allows it.
            if (strokesCount >= 3 && _strokeData.isIgnoreLastPoint)
            {
                checkPointNum = strokesCount - 1;
            }

            for (int i = 0; i < strokesCount; i++)
            {
                hitPos = -1;
                minDis = float.PositiveInfinity;
                for (int j = 0; j < points.Count; j++)
                {
                    // Tolerance is per key point, so pointOffsetDistance needs at least as many
                    // entries as _strokesPoints.
                    record = Vector3.Distance(_strokesPoints[i], points[j]);
                    if (record < _strokeData.pointOffsetDistance[i] && record < minDis)
                    {
                        minDis = record;
                        hitPos = j; //保存编号
                    }
                }

                if (hitPos > -1)
                {
                    _nearStrokePosList.Add(hitPos);
                }
                else
                {
                    // A miss on any key point before checkPointNum ends grading; a miss on the
                    // skippable last point is only left out of the list.
                    if (i < checkPointNum)
                    {
                        Log.Info(string.Format("！！笔画出错！！{0}（没有通过所有笔画点）", i), Color.red);
                        return false;
                    }
                }
            }

            // Without skipping, hitPos still holds the match for the final key point from the last
            // loop pass; with skipping, it is taken from the last checked entry.
            var checkedCount = _nearStrokePosList.Count;
            if (checkPointNum < strokesCount)
            {
                checkedCount = checkPointNum;
                hitPos = _nearStrokePosList[checkedCount - 1];
            }

            // Zero or one matched key point leaves no order to check; this returns without the
            // rectifying redraw.
            if (checkedCount <= 1)
            {
                return true;
            }

            for (int j = 1; j < checkedCount; j++)
            {
                if (_nearStrokePosList[j] < _nearStrokePosList[j - 1])
                {
                    Log.Info("！！笔画出错！！（通过所有笔画点，但顺序出错）", Color.red);
                    return false;
                }
            }

            if (hitPos == -1)
            {
                Log.Info("=====最靠近最后一个可通过笔画点位置编号不可为：-1====", Color.red);
                return false;
            }

            RectifyWriteStroke(points, hitPos);
            return true;
        }

        /// <summary>  //一个矫正函数
        /// 矫正轨迹，去掉[最小距离点索引-5,最后点]两个点并矫正
        /// 去掉[第一个点,最小距离点索引-5]两个点并矫正
        /// </summary>
        /// <param name="points"></param>
        /// <param name="minPosIndex"></param>
        private void RectifyWriteStroke(List<Vector3> points, int minPosIndex)
        {
            // Ten path points past the last matched index split the path: the part after the split
            // is redrawn as the rectified stroke, and the part up to it is redrawn in replenish
            // mode. Example: 30 points with minPosIndex 12 gives indices 22 to 29 and 0 to 21.
            int keptPointCount = 10;
            // When the split would reach the end of the path, nothing is redrawn and the painted
            // stroke is kept as is.
            if (minPosIndex + keptPointCount >= points.Count)
            {
                return;
            }

            var pointsDraw = points.GetRange(minPosIndex + keptPointCount, points.Count - minPosIndex - keptPointCount);
            var drawPosList = GetDrawPos(pointsDraw); //重新计算贴图上的点
            if (drawPosList.Count > 1)
            {
                var lastPoint = drawPosList[0];
                // Joins each consecutive pair of texture points with stamps spaced one span apart;
                // lastPoint carries the remainder between segments.
                for (int i = 0; i < drawPosList.Count - 1; i++)
                {
                    Draw(MakeDrawPoints(ref lastPoint, drawPosList[i + 1], false), true);
                }
            }

            pointsDraw.Clear();
            pointsDraw = points.GetRange(0, minPosIndex + keptPointCount);
            drawPosList.Clear();
            //重新计算贴图上的点
            drawPosList = GetDrawPos(pointsDraw);
            if (drawPosList.Count > 1)
            {
                var lastPoint = drawPosList[0];
                for (int i = 0; i < drawPosList.Count - 1; i++)
                {
                    Draw(MakeDrawPoints(ref lastPoint, drawPosList[i + 1], false), false, true);
                }
            }
        }

        /// <summary>
        /// Projects each world path point to the screen and raycasts again to get its texture
        /// coordinate on this stroke's mesh; points that miss the mesh are left out, so the result
        /// can be shorter than the input.
        /// </summary>
        private List<Vector2> GetDrawPos(List<Vector3> pointsDraw)
        {
            List<Vector2> drawPosList = new List<Vector2>();
            for (int i = 0; i < pointsDraw.Count; i++)
            {
                var screenPoint = _eventCamera.WorldToScreenPoint(pointsDraw[i]);

                int res = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay(screenPoint), _result, 2000, _layerMask);
                if (res > 0)
                {
                    for (int j = 0; j < res; j++)
                    {
                        if (j == 0)
                        {
                            _upFlyPos = _hit.point;
                        }

                        _hit = _result[j];
                        if (_hit.collider.name.Contains(string.Format("{0}笔画{1}", _character, _strokeIndex)))
                        {
                            Vector2 cur = new Vector2(_hit.textureCoord.x * _paperTexture.width,
                                _hit.textureCoord.y * _paperTexture.height);
                            drawPosList.Add(cur);
                        }
                    }
                }
            }

            return drawPosList;
        }

        void OnApplicationPause(object status)
        {
            bool isPause = (bool)status;
            // An app pause mid-drag counts as releasing the finger, so the stroke is graded rather
            // than left half-finished.
            if ((Writing) && isPause)
            {
                Writing = false;
                _upFlyPos = _lastHitPoint;
                if (_isCanDraw)
                {
                    PaperDragEnd();
                }
            }
        }

        /// <summary>
        /// Order-preserving de-duplication using the type's Equals; Contains makes it quadratic in
        /// the list length.
        /// </summary>
        private List<T> ListDistinct<T>(List<T> list)
        {
            var newList = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                if (newList.Contains(list[i]))
                {
                    continue;
                }

                newList.Add(list[i]);
            }

            return newList;
        }

        /// <summary>
        /// Demonstrates the stroke: it locks the stroke, clears the paper, and moves the finger
        /// guide along the key points at a fixed speed, painting under it on every tween update.
        /// Duration is length over speed, so 300 units at 150 per second takes 2 seconds. No
        /// grading or completion callback runs; only the given tween callback does.
        /// </summary>
        public void AutoFreeWrite(float speed = 150f, TweenCallback callback = null)
        {
            _isUsed = true;
            ChineseCharacterUtility.CleanTexture(_paperTexture, new Color(0, 0, 0, 0));
            var time = _strokesLength / speed;
            var guide = _writeCombineWidget.FreeFingerGuide;
            guide.gameObject.SetActive(true);
            guide.position = _strokesPoints[0];
            var screenPoint = _eventCamera.WorldToScreenPoint(guide.position);
            // First call only seeds _lastDrawPoint from the start position, so painting begins
            // with the next update.
            HitDragStrokePoints(screenPoint, true);
            // Kills any tween still running on the guide before starting the new path.
            guide.DOKill();
            _writeCombineWidget.FreeFingerGuideEffect.SetActive(false);
            // CatmullRom makes a smooth curve through the key points; SetLink ties the tween's
            // life to the guide object.
            guide.DOPath(_strokesPoints, time, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.Linear).SetLink(guide.gameObject).OnUpdate(()=>{
                    screenPoint = _eventCamera.WorldToScreenPoint(guide.position);
                    HitDragStrokePoints(screenPoint);
                }).OnComplete(callback);
        }

        /// <summary>
        /// Same hit matching as the drag handlers; when isFirstPos is false it paints from the last
        /// stamp up to the hit, in steps of one span, and moves _lastDrawPoint forward.
        /// </summary>
        private void HitDragStrokePoints(Vector3 screenPos, bool isFirstPos = false)
        {
            int res = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay(screenPos), _result, 2000, _layerMask);
            if (res > 0)
            {
                for (int i = 0; i < res; i++)
                {
                    _hit = _result[i];
                    if (_hit.collider.name.Contains(string.Format("{0}笔画{1}", _character, _strokeIndex)))
                    {
                        Vector2 cur = new Vector2(_hit.textureCoord.x * _paperTexture.width, _hit.textureCoord.y * _paperTexture.height);
                        if (isFirstPos)
                        {
                            _lastDrawPoint = cur;
                        }
                        else
                        {
                            List<Vector2> drawPointsRecord = MakeDrawPoints(ref _lastDrawPoint, cur, false);
                            Draw(drawPointsRecord);
                        }
                    }
                }
            }
        }
    }
}
