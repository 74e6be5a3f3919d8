/*
 * Turns pointer drags on a 3D paper mesh into brush marks on a 256-pixel square render texture,
 * which is bound to the material's _Mask slot, and judges whether the drag traced the current
 * stroke. Init binds the stroke checkpoints, the stroke data and the pen and free-writing widgets,
 * and registers the three drag handlers. Each drag raycasts against layer 5 and keeps only hits on
 * the collider whose name contains the character, 笔画 and the stroke index; the hit's texture
 * coordinate becomes texture pixels. Drag moves paint evenly spaced brush points and record world
 * path points. Drag end or an application pause runs PaperDragEnd, which checks the path length
 * and then the checkpoint order; a correct stroke is repainted and the widget is locked until the
 * next Init.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter
{
    public class WritingFPaperWidget : BaseWidget
    {
        public Renderer PaperRender { get; private set; }
        
        private WritingFPenWidget _penW;
        private WritingFreeWidget _writeFreeWidget;
        /// <summary>
        /// Spacing between generated points, in texture pixels for brush points and in world units
        /// for path points; with 2, a 10-unit move yields a point every 2 units.
        /// </summary>
        private float _drawPointSpan = 2f;
        /// <summary>
        /// Width and height of the paper render texture; texture coordinates in 0..1 are multiplied
        /// by the texture size, so u = 0.5 maps to pixel 128.
        /// </summary>
        private readonly int _paperTextureSize = 256;
        /// <summary>
        /// Set once the stroke is judged correct; while it is true every drag handler returns
        /// early, and only Init clears it.
        /// </summary>
        private bool _isUsed = false;
        private int _strokeIndex;
        private string _character;
        private Camera _eventCamera;
        private RenderTexture _paperTexture;
        private int _layerMask;
        /// <summary>
        /// Checkpoints the drawn path must pass in order; index 0 also decides where a drag may
        /// start.
        /// </summary>
        private Vector3[] _strokesPoints;
        private float _strokesLength;
        private Data.FreeWriteWordData.WordStrokeData _strokeData;
        
        private List<Vector3> _drawPathPoints;           //书写整条笔画经过的点
        private List<Vector2> _drawPoints;               //书写整条笔画中画笔待渲染的点
        /// <summary>
        /// Carried between MakeDrawPoints calls; it holds the last emitted brush point rather than
        /// the last pointer position, so a leftover distance shorter than one span is kept for the
        /// next move.
        /// </summary>
        private Vector2 _lastDrawPoint;
        /// <summary>
        /// Last world hit point, with z pinned to the first checkpoint's z so that path distances
        /// ignore depth.
        /// </summary>
        private Vector3 _lastHitPoint;
        /// <summary>
        /// World position handed to the end-drag callback; it is set from the last hit on drag end
        /// or pause.
        /// </summary>
        private Vector3 _upFlyPos;

        private bool _isCanDraw;                     //是否已经开始书写
        /// <summary>
        /// Result of the last judgement; it is reset when the object is enabled and whenever the
        /// stroke is judged.
        /// </summary>
        private bool _isRight;
        /// <summary>
        /// Reused buffer holding, for each checkpoint that was passed, the index of its nearest
        /// path point.
        /// </summary>
        private List<int> _nearStrokePosList = new List<int>();
        /// <summary>
        /// Shared non-allocating raycast buffer; RaycastNonAlloc returns at most 21 hits.
        /// </summary>
        private RaycastHit[] _result = new RaycastHit[21];
        private RaycastHit _hit;
        public bool Writing { get; private set; }
        
        private Action<bool> _completeCallback;               //书完一笔回调
        private Action _startDragCallBack;
        private Action<PointerEventData, bool> _dragCallBack;
        private Action<bool, Vector3> _endDragCallBack;

        /// <summary>
        /// Accepted range for the path length, computed in PaperDragEnd from the stroke length.
        /// </summary>
        private float _minLength;
        private float _maxLength;
        private float _dis;

        protected WritingFPaperWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PaperRender = transform.GetComponent<MeshRenderer>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            _layerMask |= (1 << 5);    // 3D检测射线碰撞的Layer层在评测特殊Layer层    
            _eventCamera = AppCore.UI.UICamera;
            
            // OnEnable clears the previous judgement; the pause handler ends a stroke that a pause
            // interrupts.
            gameObject.HandleOnEnableEvent(OnEnable);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void OnDispose()
        {
            // The texture is released before the base dispose runs and before the event handlers
            // are removed.
            ReleasePaperTexture();
            base.OnDispose();
            gameObject.UnHandleOnEnableEvent(OnEnable);
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        public void ReleasePaperTexture()
        {
            if (_paperTexture != null)
            {
                // The mask slot is cleared first so the material no longer references the texture
                // being destroyed.
                PaperRender.material.SetTexture("_Mask", null);
                _paperTexture.Release();
                UnityEngine.Object.Destroy(_paperTexture);
                _paperTexture = null;
            }
        }
        
        private void OnEnable()
        {
            _isRight = false;
        }

        public void SetParemera(Texture textrue, int index, string character)
        {
            // Sets the guide texture, and the character and stroke index used to build the
            // collider name that every raycast hit is matched against.
            PaperRender.material.SetTexture("_Cementroad", textrue);
            _strokeIndex = index;
            _character = character;
        }

        /// <summary>
        /// 要书写的笔画信息
        /// </summary>
        /// <param name="strokesPoint">判断点</param>
        /// <param name="strokesLength">要书写的笔画长度</param>
        /// <param name="strokeData">笔画数据</param>
        public void Init(Vector3[] strokesPoint, float strokesLength,Data.FreeWriteWordData.WordStrokeData strokeData, WritingFreeWidget writeFreeWidget, WritingFPenWidget penWidget)
        {
            _isUsed = false;
            _penW = penWidget;
            _writeFreeWidget = writeFreeWidget;
            _strokesPoints = strokesPoint;
            _strokesLength = strokesLength;
            _strokeData = strokeData;
            // The render texture is created once and reused by later strokes; each Init clears it
            // to transparent black.
            if (_paperTexture == null)
            {
                _paperTexture = ChineseCharacterUtility.CreateRenderTexture(_paperTextureSize, _paperTextureSize, "写字-F");
                PaperRender.material.SetTexture("_Mask", _paperTexture);
            }
            ChineseCharacterUtility.CleanTexture(_paperTexture, new Color(0, 0, 0, 0));
            gameObject.SetActive(true);
            // Drag events on this object are routed to the three handlers below, with rays cast
            // from the UI camera.
            gameObject.OnDrag3D(_eventCamera, OnBeginDrag, OnDrag, OnEndDrag).SetUpdatePositionState(false);
            // Fresh lists for each stroke; PaperDragEnd later replaces them with de-duplicated
            // copies.
            _drawPathPoints = new List<Vector3>();
            _drawPoints = new List<Vector2>();
        }
        
        
        /// <summary>
        /// 开始拖动背景时，判断笔画是否通过命中点
        /// </summary>
        public void OnBeginDrag(DragEvent3D eventData)
        {
             if (_writeFreeWidget == null || _writeFreeWidget.IsWritingComplete || _isUsed)
            {
                return;
            }
            // Casts up to 2000 units along the pointer ray and tests hits on layer 5 only.
            var count = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay(eventData.PointerEventData.position), _result, 2000, _layerMask);
            if (count > 0)
            { 
                // The loop does not break, so if several matching colliders are hit, the last one
                // decides the start point.
                for (int i = 0; i < count; i++)
                {
                    _hit = _result[i];
                    if(_hit.collider.name.Contains($"{_character}笔画{_strokeIndex}"))
                    {
                        Writing = true;
                        _lastDrawPoint = new Vector2(_hit.textureCoord.x * _paperTexture.width, _hit.textureCoord.y * _paperTexture.height);
                        Vector3 p = _hit.point;
                        // Depth is flattened to the first checkpoint's depth so only the in-plane
                        // offset counts; for example, a hit 5 units from checkpoint 0 with
                        // pointOffsetDistance[0] = 8 allows drawing.
                        p.z = _strokesPoints[0].z;
                        _lastHitPoint = p;
                        _dis = Vector3.Distance(p, _strokesPoints[0]);
                        // A drag begun away from the first checkpoint still sets Writing but
                        // leaves drawing disabled, so OnDrag paints nothing and OnEndDrag skips
                        // the judgement.
                        _isCanDraw = _dis < _strokeData.pointOffsetDistance[0];
                        if(_isCanDraw)
                        {
                            _startDragCallBack?.Invoke();
                        }
                    } 
                }
            }
        }
        
        /// <summary>
        /// 拖动笔
        /// </summary>
        public void OnDrag(DragEvent3D eventData)
        {
            if (_writeFreeWidget.IsWritingComplete || _isUsed)
            {
                return;
            }
            if (_isCanDraw && Writing)
            {
                if (eventData == null || _eventCamera == null)
                {
                    return;
                }
                var count = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay(eventData.PointerEventData.position), _result, 2000, _layerMask);
                if (count > 0)
                { 
                    for (int i = 0; i < count; i++)
                    {
                        _hit = _result[i];
                        if(_hit.collider.name.Contains($"{_character}笔画{_strokeIndex}"))
                        {
                            var point = new Vector2(_hit.textureCoord.x * _paperTexture.width, _hit.textureCoord.y * _paperTexture.height);
                            // needAddLastPoint is false, so the remainder shorter than one span
                            // stays in _lastDrawPoint and the spacing stays even across moves.
                            var drawPointsHList = MakeDrawPoints(ref _lastDrawPoint, point, false);
                            Draw(drawPointsHList);
                            _drawPoints.AddRange(drawPointsHList);
                            Vector3 p = _hit.point;
                            p.z = _lastHitPoint.z;
                            // Path points use the same span in world units; each segment repeats
                            // the previous end point, and ListDistinct later removes the repeat.
                            var hitPoints = MakeHitPoints(_lastHitPoint, p);
                            _drawPathPoints.AddRange(hitPoints);
                            _lastHitPoint = p;
                            // Passing true tells the pen that the pointer is on the stroke area,
                            // so the pen follows it.
                            _dragCallBack?.Invoke(eventData.PointerEventData, true);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 结束拖动笔
        /// </summary>
        public void OnEndDrag(DragEvent3D eventData)
        {
            if (_writeFreeWidget.IsWritingComplete || _isUsed || !Writing)
            {
                return;
            }
            // Writing is cleared even when the drag never started at the first checkpoint.
            Writing = false;
            _upFlyPos = _lastHitPoint;
            if (_isCanDraw)
            {
                PaperDragEnd();
            }
        }

        public void Draw(List<Vector2> points, bool isRectify = false, bool isReplenish = false)
        {
            if (points.Count > 0)
            {
                // Pixel positions are truncated to integers before drawing.
                var vectorList = new List<int[]>();
                for (int i = 0; i < points.Count; i++)
                {
                    vectorList.Add(new int[] { (int)points[i].x, (int)points[i].y });
                }

                // The pen's material texture is swapped before drawing, so the same material
                // paints with either the pen texture or the eraser texture.
                _penW.SetPenTexture(isRectify);
                DrawBrush(vectorList, _paperTexture, _penW.penMaterial, _penW.brushScale, isRectify, isReplenish);
            }
        }

        public void DrawBrush(List<int[]> points, RenderTexture target, Material painterMaterial, float scale, bool isRectify, bool isReplenish = false)
        {
            // Draws into the paper texture in 0..1 orthographic space, one textured quad per
            // point.
            Graphics.SetRenderTarget(target);                   //将纹理设置为渲染目标
            GL.PushMatrix();                                    //矩阵压栈
            GL.LoadOrtho();                                     //正交投影
            painterMaterial.SetPass(0);                         //使用材质
            // Half-size multiplier: 0.5 normally and 0.6 for rectify passes; isReplenish sets it
            // back to 0.5 and takes precedence.
            float brushScale = 0.5f;
            if(isRectify)
            {
                brushScale = 0.6f;
            }

            if (isReplenish)
            {
                brushScale = 0.5f;
            }
            for (int i = 0; i < points.Count; i++)
            {
                // Half-width = brush texture width × scale × brushScale; with a 64-pixel texture,
                // scale 0.3 and 0.5, this is 9.6, so a point at x = 100 spans 90.4 to 109.6 before
                // division by the target width.
                var leftBottom = points[i][0] - painterMaterial.mainTexture.width * scale * brushScale;     //笔刷左下方位置
                var rightTop = points[i][0] + painterMaterial.mainTexture.width * scale * brushScale;       //笔刷右上方位置
                var rightBottom = points[i][1] + painterMaterial.mainTexture.height * scale * brushScale;   //笔刷右下方位置
                var leftTop = points[i][1] - painterMaterial.mainTexture.height * scale * brushScale;       //笔刷左下方位置
                GL.Begin(GL.QUADS);      //开始绘制正方形
                GL.TexCoord2(0, 0);
                GL.Vertex3(leftBottom / target.width, leftTop / target.height, 0);
                GL.TexCoord2(0, 1);
                GL.Vertex3(leftBottom / target.width, rightBottom / target.height, 0);
                GL.TexCoord2(1, 1);
                GL.Vertex3(rightTop / target.width, rightBottom / target.height, 0);
                GL.TexCoord2(1, 0);
                GL.Vertex3(rightTop / target.width, leftTop / target.height, 0);
                GL.End();
            }
            GL.PopMatrix(); //弹出矩阵
        }

        /// <summary>
        /// 让划出来的点连起来（通过startPoint和endPoint演算出中间的点）
        /// </summary> 
        public List<Vector2> MakeDrawPoints(ref Vector2 startPoint, Vector2 endPoint, bool needAddLastPoint)
        {
            // Emits points every _drawPointSpan from startPoint toward endPoint, including
            // startPoint; for example, span 2 from (0,0) to (5,0) gives max = 2 and points at x =
            // 0, 2 and 4.
            List<Vector2> dps = new List<Vector2>();
            float dis = Vector2.Distance(startPoint, endPoint); 
            Vector2 dir = (endPoint - startPoint).normalized;
            int max = (int)(dis / _drawPointSpan);
            for (int i = 0; i <= max; i++)
            {
                dps.Add(startPoint + dir * i * _drawPointSpan);
            }

            // startPoint advances to the last emitted point, (4,0) above, so the next call covers
            // the 1-unit remainder; when start equals end, one point is emitted and startPoint
            // stays put.
            startPoint = startPoint + dir * max * _drawPointSpan;
            // With needAddLastPoint set, the exact end point is appended and becomes the new
            // start.
            if (needAddLastPoint)
            {
                dps.Add(endPoint);
                startPoint = endPoint;
            }
            return dps;
        }

        public List<Vector3> MakeHitPoints(Vector3 startPoint, Vector3 endPoint)
        {
            // Both ends are always included, with interior points every span; from x = 0 to x = 5
            // with span 2, max is 2 and the result is 0, 2, 5. A distance under two spans returns
            // only the two ends.
            var dir = (endPoint - startPoint).normalized;
            var distance = Vector3.Distance(startPoint, endPoint);
            var max = (int) (distance / _drawPointSpan);
            List<Vector3> dps = new List<Vector3>();
            dps.Add(startPoint);
            for (int i = 1; i < max; i++)
            {
                var stp = startPoint + dir * i * _drawPointSpan;
                dps.Add(stp);
            }
            dps.Add(endPoint);
            return dps;
        }

        #region 距离判断

        /// <summary>
        /// 结束拖动纸张
        /// </summary> 
        private void PaperDragEnd()
        {
            _isCanDraw = false;
            // Duplicates come from segment ends that consecutive drag moves share; removing them
            // keeps the ordered path and brush points unique.
            _drawPathPoints = ListDistinct(_drawPathPoints);
            _drawPoints = ListDistinct(_drawPoints);
            float dis = 0;
            // Path length is the sum of the distances between consecutive unique world points.
            for (int i = 1; i < _drawPathPoints.Count; i++)
            {
                dis = dis + Vector3.Distance(_drawPathPoints[i], _drawPathPoints[i - 1]);
            }

            if (_strokesLength <= 35)//小于35的笔画，给大一点的长度误差
            {
                // For a 30-unit stroke the accepted range is 18 to 120; longer strokes use the
                // stroke's own minRate and maxRate.
                _minLength = _strokesLength * 0.6f;
                _maxLength = _strokesLength * 4;

            }
            else
            {
                _minLength = _strokesLength * _strokeData.minRate;
                _maxLength = _strokesLength * _strokeData.maxRate;
            }
            if (dis > _maxLength || dis < _minLength)
            {
                _isRight = false;
                XPI.Log.Info("长度不匹配");
            }
            else
            {
                _isRight = IsWriteTrue(_drawPathPoints, _drawPoints);
            }
            // Only a correct stroke locks the widget; a wrong one leaves it open for another
            // attempt.
            if(_isRight)
            {
                _isUsed = true;
                _completeCallback?.Invoke(true);
            }
            else
            {
                _completeCallback?.Invoke(false);
            }
            // The end-drag callback runs after the completion callback and receives the result and
            // the last hit position.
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

        #endregion

        #region 判断笔画是否通过

        ///<summary> 
        /// 判断笔画是否通过
        /// (通过所有笔画点并且顺序正确为正确的笔画)
        /// 如果没有通过所有点则反失败
        /// 笔画的点与画出来path最接近点的位置编号允许有相同值，但后一个笔画点不可小于前一个笔画最接近点的编号
        /// </summary> 
        /// <param name="points">路径（画出来path）</param> 
        /// <param name="drawPoints">画纸上的点九宫格判断用</param> 
        public bool IsWriteTrue(List<Vector3> points, List<Vector2> drawPoints)
        {
            var minPosIndex = -1;                         //最准确点的位置编号，最后一个可通过笔画点位置编号
            float minDis = float.PositiveInfinity;              //最近的能通过笔画点的间距值
            _nearStrokePosList.Clear();                                 //通过的所有笔画点最接近画出路径点位置的编号

            float offset = float.PositiveInfinity;                    //偏移量
            int length = _strokesPoints.Length;                 //目标点数量
            // With isIgnoreLastPoint set and at least 3 checkpoints, the last checkpoint may be
            // missed; for example, 4 checkpoints give rightLength = 3.
            int rightLength = length;
            if(length >= 3 && _strokeData.isIgnoreLastPoint)
            {
                rightLength = length - 1;
            }
            for (int i = 0; i < length; i++)                    //遍历笔画点进行判断
            {
                minPosIndex = -1;
                minDis = Mathf.Infinity;
                // For checkpoint i, picks the nearest path point that lies strictly within
                // pointOffsetDistance[i]; on a tie the earlier index is kept.
                for (int j = 0; j < points.Count; j++)
                {
                    offset = Vector3.Distance(_strokesPoints[i], points[j]);
                    if (offset < _strokeData.pointOffsetDistance[i] && offset < minDis)
                    {
                        minDis = offset;
                        minPosIndex = j;
                    }
                }

                if (minPosIndex > -1)
                {
                    _nearStrokePosList.Add(minPosIndex);
                }
                else
                {
                    // A missed checkpoint fails the stroke unless it is the last checkpoint and
                    // that one may be skipped.
                    if(i < rightLength)
                    {
                        XPI.Log.Info($"！！笔画出错！！{i}（没有通过所有笔画点）", Color.red);
                        return false;
                    }
                }
            }
            var count = _nearStrokePosList.Count;
            // When the last checkpoint may be skipped, it is left out of the order check, and the
            // correction starts from the last checked checkpoint.
            if(rightLength < length)
            {
                count = rightLength;
                minPosIndex = _nearStrokePosList[count - 1];
            }
            if (count <= 1)          //通过了所有点，没必要判断顺序
            {
                return true;
            }
            // Indices may repeat but must never decrease: [3, 10, 10, 25] passes, while [3, 12, 8]
            // fails at 8.
            for (int i = 1; i < count; i++)
            {
                if (_nearStrokePosList[i] < _nearStrokePosList[i - 1])  //顺序出错，判断失败
                {
                    XPI.Log.Info("！！笔画出错！！（通过所有笔画点，但顺序出错）", Color.red);
                    return false;
                }
            }
            if (minPosIndex == -1)
            {
                XPI.Log.Info("=====最靠近最后一个可通过笔画点位置编号不可为：-1====", Color.red);
                return false;
            }
            // minPosIndex is the path index matched to the last checked checkpoint; rectification
            // is measured from it.
            RectifyWriteStroke(points, minPosIndex);
            return true;
        }

        /// <summary>
        /// 校正书写正确的笔画
        /// </summary> 
        private void RectifyWriteStroke(List<Vector3> points, int minPosIndex)
        {

            // Path points more than 10 past that match are redrawn in rectify mode and the earlier
            // ones in replenish mode; with 40 points and minPosIndex 25, points 35–39 are
            // rectified and points 0–34 are replenished.
            int strokeRectifyOffset = 10;                  //校正偏移量
            // When 10 or fewer points follow the match, neither pass runs.
            if (minPosIndex + strokeRectifyOffset >= points.Count)
            {
                return;
            }
            List<Vector3> pointsDraw = points.GetRange(minPosIndex + strokeRectifyOffset, points.Count - minPosIndex - strokeRectifyOffset);   //获取校正点
            // World points are mapped back to texture pixels by raycasting; a point whose ray
            // misses the stroke collider is dropped.
            List<Vector2> drawPosList = GetDrawPos(pointsDraw);
            if (drawPosList.Count > 1)
            {
                Vector2 drawLastDrawPoint = drawPosList[0];
                // Each consecutive pair is re-interpolated at the draw span, and drawLastDrawPoint
                // carries the remainder from one pair to the next.
                for (int i = 0; i < drawPosList.Count - 1; i++)
                {
                    // Rectify pass: the eraser texture is tinted black and drawn at brush scale
                    // 0.6.
                    Draw(MakeDrawPoints(ref drawLastDrawPoint, drawPosList[i + 1], false), true);
                }
            }

            pointsDraw.Clear();
            pointsDraw = points.GetRange(0, minPosIndex + strokeRectifyOffset);   //获取补画点
            drawPosList.Clear();
            drawPosList = GetDrawPos(pointsDraw);
            if (drawPosList.Count > 1)
            {
                Vector2 drawLastDrawPoint = drawPosList[0];
                for (int i = 0; i < drawPosList.Count - 1; i++)
                {
                    // Replenish pass: the pen texture is drawn at brush scale 0.5.
                    Draw(MakeDrawPoints(ref drawLastDrawPoint, drawPosList[i + 1], false),false, true);
                }
            }
        }

        /// <summary>
        /// 获取要校正的点
        /// </summary> 
        /// <param name="pointsDraw">需要校正或补画的世界坐标点</param> 
        /// <returns>返回校正或补画点到UI坐标的值</returns>
        private List<Vector2> GetDrawPos(List<Vector3> pointsDraw)
        {
            List<Vector2> drawList = new List<Vector2>();
            int count;
            for (int i = 0; i < pointsDraw.Count; i++)
            {
                // Projects each world point to the screen and casts the same ray a drag would, so
                // the texture coordinate comes from the stroke collider's UV.
                Vector3 screenPos = _eventCamera.WorldToScreenPoint(pointsDraw[i]);
                count = Physics.RaycastNonAlloc(_eventCamera.ScreenPointToRay(screenPos), _result, 2000, _layerMask);
                if (count > 0)
                {
                    for (int j = 0; j < count; j++)
                    {
                        if (j == 0)
                        {
                            _upFlyPos = _hit.point ; 
                        }
                        _hit = _result[j]; 
                        // Every matching hit along the ray is added, so one world point can yield
                        // several texture points.
                        if(_hit.collider.name.Contains($"{_character}笔画{_strokeIndex}"))
                        {
                            var point = new Vector2(_hit.textureCoord.x * _paperTexture.width, _hit.textureCoord.y * _paperTexture.height);
                            drawList.Add(point);
                        } 
                    }
                }
            }
            return drawList;
        }
        #endregion

        #region 公共工具
        private void OnApplicationPause(object status)
        {
            // The boxed status is unboxed to bool; only a pause during a stroke ends it, with the
            // same steps as OnEndDrag.
            var pause = (bool)status;
            if (Writing && pause)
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
        /// Keeps the first occurrence of each value in its original order; Contains uses Equals,
        /// which compares Vector2 and Vector3 exactly, and the cost grows with the square of the
        /// list length.
        /// </summary>
        private List<T> ListDistinct<T>(List<T> list)
        {
            List<T> distinctList = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                if (!distinctList.Contains(list[i]))
                {
                    distinctList.Add(list[i]);
                }
            }
            return distinctList;
        }
        #endregion
    }
}
