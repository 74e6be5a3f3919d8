/*
 * Lets the player trace a stroke by dragging a pen along a fixed polyline. InitPenPath precomputes
 * each point's share of the total path length. BeginDrag records the pointer in world space and
 * the current segment's direction, and each Drag projects the pointer offset onto that segment to
 * advance a progress value that never goes backwards. The pen is placed on a Catmull-Rom curve
 * through neighbouring points, and each move sends a DRAW_STROKE notification; reaching the last
 * point stops dragging and sends FINISH_STROKE. InitPen supplies the material and scale sent with
 * each draw.
 */
using App.Main;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class WritingPenWidget : BaseWidget
    {
        private readonly float _dragScale = 1080.0f / Screen.height;

        /// <summary>
        /// 需要描写的路径
        /// </summary>
        private Vector3[] _points;

        /// <summary>
        /// 用于CatmullRom样条插值法的参考点
        /// </summary>
        private readonly Vector3[] _calculatePoint = new Vector3[4];

        private UGUIEventHandleData[] _dragHandleData;

        /// <summary>
        /// 笔的材质
        /// </summary>
        private Material _penMaterial;

        /// <summary>
        /// 笔的缩放比例
        /// </summary>
        private float _penScale;

        /// <summary>
        /// 整个路径的长度
        /// </summary>
        private float _pathLength;

        /// <summary>
        /// 每个点上到达的长度
        /// </summary>
        private float[] _pointProgress;

        /// <summary>
        /// 当前处在哪段路径上
        /// </summary>
        private int _pathIndex;

        /// <summary>
        /// 当前路线
        /// </summary>
        private Vector3 _currentLine;

        /// <summary>
        /// 拖动笔尖的初始偏移
        /// </summary>
        private Vector3 _dragStartPosition;

        /// <summary>
        /// 当前进度
        /// </summary>
        private float _currentProgress;
        
        /// <summary>
        /// 是否能拖动笔尖
        /// </summary>
        private bool _isCanDrag;

        private bool _isDraging;

        protected WritingPenWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            // The handlers are kept in a field so OnDispose can unregister the same instances.
            _dragHandleData = new UGUIEventHandleData[]
            {
                new UGUIEventHandleData(UGUIEventName.BeginDrag, PenOnBeginDrag),
                new UGUIEventHandleData(UGUIEventName.Drag, PenOnDrag),
                new UGUIEventHandleData(UGUIEventName.EndDrag, PenOnEndDrag),
            };
            gameObject.HandleUGUIEvents(_dragHandleData);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleUGUIEvents(_dragHandleData);
        }

        public void InitPen(Material penMaterial, float scale)
        {
            _penMaterial = penMaterial;
            _penScale = scale;
        }

        /// <summary>
        /// Needs at least two points, since dragging reads the point after the current one.
        /// Example: points (0,0,0), (3,0,0) and (3,4,0) give a length of 7 and progress values 0,
        /// 3/7 and 1.
        /// </summary>
        public void InitPenPath(Vector3[] pathPoint)
        {
            _points = pathPoint;
            _pathLength = 0;
            _pointProgress = new float[_points.Length];
            _pointProgress[0] = 0;
            for (int j = 1; j < _points.Length; j++)
            {
                _pathLength += Vector3.Distance(_points[j], _points[j - 1]);
                _pointProgress[j] = _pathLength;
            }

            // Normalises the running lengths so progress runs from 0 at the first point to 1 at
            // the last.
            for (int j = 1; j < _points.Length; j++)
            {
                _pointProgress[j] /= _pathLength;
            }

            // Resets the pen to the start and re-enables dragging, so a path can be reloaded for a
            // new stroke.
            transform.position = _points[0];
            _pathIndex = 0;
            _currentProgress = 0;
            _isCanDrag = true;
        }

        private void PenOnBeginDrag(PointerEventData eventData)
        {
            if (_isCanDrag && !_isDraging)
            {
                _isDraging = true;
                _dragStartPosition = eventData.position;
                // The pointer is projected to the pen's depth in front of the camera and z is then
                // zeroed, so all drag maths works in the XY plane.
                _dragStartPosition.z = transform.position.z - eventData.pressEventCamera.transform.position.z;
                _dragStartPosition = eventData.pressEventCamera.ScreenToWorldPoint(_dragStartPosition);
                _dragStartPosition.z = 0;
                _currentLine = _points[_pathIndex + 1] - _points[_pathIndex];
            }
        }

        private void PenOnDrag(PointerEventData eventData)
        {
            if (_isCanDrag)
            {
                //计算拖动毛笔的位置
                if (_isDraging)
                {
                    var dragPointPosition = (Vector3)eventData.position;
                    dragPointPosition.z = transform.position.z - eventData.pressEventCamera.transform.position.z;
                    dragPointPosition = eventData.pressEventCamera.ScreenToWorldPoint(dragPointPosition);
                    dragPointPosition.z = 0;
                    DragPen(eventData, dragPointPosition);
                }
            }
        }
    
        private void PenOnEndDrag(PointerEventData eventData)
        {
            // Only ends the gesture; progress and path index are kept. A new drag measures from
            // its own start point against the segment's starting progress, so it must move past
            // the earlier progress before the pen moves again.
            _isDraging = false;
        }
    
        /// <summary>
        /// 滑笔位置
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="dragPointPosition">滑块位置</param>
        private void DragPen(PointerEventData eventData, Vector3 dragPointPosition)
        {
            //计算路径的进度
            float moveDis = Vector3.Dot(dragPointPosition - _dragStartPosition, _currentLine) / _currentLine.magnitude;
            // moveDis is the pointer's travel along the current segment, measured from where the
            // drag started on it, as a fraction of the whole path. Example on the path above:
            // moving (2,1) along segment (3,0) gives 6/3 = 2, then 2/7 ≈ 0.286 progress.
            moveDis /= _pathLength;
            if (_pathIndex < _pointProgress.Length)
            {
                // Progress only increases; a pointer moved back, or only sideways, leaves the pen
                // where it is.
                if (_currentProgress > _pointProgress[_pathIndex] + moveDis)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            _currentProgress = _pointProgress[_pathIndex] + moveDis;
            
            //处理多段路径的情况
            
            if (_pathIndex + 1 < _pointProgress.Length)
            {
                // A long move can cross several points in one event, so the loop advances until
                // progress is below the next point's share, and each new segment restarts the drag
                // origin at the current pointer. Example: moving 3.5 along the first segment gives
                // 0.5 ≥ 3/7, so the index becomes 1 with direction (0,4).
                while (_currentProgress >= _pointProgress[_pathIndex + 1])
                {
                    _pathIndex++;
                    if (_pathIndex < _points.Length - 1)
                    {
                        _currentLine = _points[_pathIndex + 1] - _points[_pathIndex];
                        _dragStartPosition = dragPointPosition;
                    }
                    else
                    {
                        // Reaching the last point ends the stroke: dragging stays locked until
                        // InitPenPath runs again, and FINISH_STROKE is sent without a final pen
                        // placement or draw.
                        _isCanDrag = false;
                        PenOnEndDrag(eventData);
                        AppCore.Facade.SendNotification(WritingWordCmds.FINISH_STROKE);
                        return;
                    }
                }
            }
            else
            {
                _isCanDrag = false;
                PenOnEndDrag(eventData);
                AppCore.Facade.SendNotification(WritingWordCmds.FINISH_STROKE);
                return;
            }
            SetPenToPosition(_currentProgress);
            PenDraw(eventData);
        }

        /// <summary>
        /// 光标位置
        /// </summary>
        /// <param name="progress"></param>
        private void SetPenToPosition(float progress)
        {
            // Catmull-Rom needs a point before and after the segment; at either end of the path,
            // the endpoint is repeated in place of the missing neighbour.
            if (_pathIndex == 0)
            {
                _calculatePoint[0] = _calculatePoint[1] = _points[_pathIndex];
            }
            else
            {
                _calculatePoint[0] = _points[_pathIndex - 1];
                _calculatePoint[1] = _points[_pathIndex];
            }

            float t = 0;
            if (_pathIndex == _points.Length - 2)
            {
                _calculatePoint[2] = _calculatePoint[3] = _points[_pathIndex + 1];
                // t is the position within the current segment. Continuing the example, progress
                // 0.5 on segment 1 (which runs from 3/7 to 1) gives t = (0.5 - 0.4286) / 0.5714 =
                // 0.125.
                t = (progress - _pointProgress[_pathIndex]) /
                    (_pointProgress[_pathIndex + 1] - _pointProgress[_pathIndex]);
            }
            else if (_pathIndex == _points.Length - 1)
            {
                _calculatePoint[2] = _calculatePoint[3] = _points[_pathIndex];
            }
            else
            {
                _calculatePoint[2] = _points[_pathIndex + 1];
                _calculatePoint[3] = _points[_pathIndex + 2];
                t = (progress - _pointProgress[_pathIndex]) /
                    (_pointProgress[_pathIndex + 1] - _pointProgress[_pathIndex]);
            }
            //使用CatmullRom样条插值法获得此时毛笔应该在的位置
            transform.position = ChineseCharacterUtility.CatmullRomPoint(_calculatePoint, t);
        }
        
        /// <summary>
        /// 滑块绘制笔尖到RenderTexture
        /// </summary>
        /// <param name="eventData"></param>
        private void PenDraw(PointerEventData eventData)
        {
            // The payload order (camera, pen position, material, scale) matches the parameters of
            // WritingStrokeWidget.Draw.
            AppCore.Facade.SendNotification(WritingWordCmds.DRAW_STROKE, new object[]
                { eventData.pressEventCamera, transform.position, _penMaterial, _penScale });
        }
    }
}
