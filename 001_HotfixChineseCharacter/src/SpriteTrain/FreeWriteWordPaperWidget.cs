/*
 * Lets a learner trace one stroke of a character on a textured paper mesh. Strokes are painted as
 * brush stamps into a render texture, and the traced path is graded against reference points. Init
 * supplies the reference points and length and registers the drag, pause and per-frame listeners.
 * OnBeginDrag accepts a start near the first reference point, OnDrag paints and records
 * world-space samples, and PaperDragEnd grades the path by total length and by passing every
 * reference point. A correct stroke is redrawn from the reference and reported as (true, 0); a
 * failed one raises the error count and goes to PlayErrorFeedback. Listeners are removed after
 * each grading, so Init must run again before the next attempt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Babybus.Evo.Caching;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using TMPro;
using XPI;
using XPI.Impl;
using Babybus.Evo.SubAppSys;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 书写米字格笔画组件
    /// </summary>
    public class FreeWriteWordPaperWidget : BaseWidget
    {
        /// <summary>
        /// Mesh that shows the render texture; RectifyStrokes uses its bounds to map world points
        /// to texture pixels.
        /// </summary>
        private MeshRenderer _paperRender;
        private Camera _eventCamera;
        /// <summary>
        /// Created on the first Init at 256x256 and reused for every later stroke.
        /// </summary>
        private RenderTexture _paperTexture;
        private readonly int _paperTextureSize = 256;

        /// <summary>
        /// Must be set before any drawing, because drawPointSpan, the brush material, the brush
        /// scale and the pen type are all read from it.
        /// </summary>
        private PenData _penData;
        /// <summary>
        /// Initialize sets only bit 5, so every raycast here hits colliders on layer 5 alone.
        /// </summary>
        private int _layerMask;
        /// <summary>
        /// Counts failed attempts across retries; it is reset only when Init is given
        /// isResetErrorCount, and its value picks the branch in PlayErrorFeedback.
        /// </summary>
        private int _errorCount;
        /// <summary>
        /// Reference stroke length; it sets the accepted traced-length range and the AutoWrite
        /// duration.
        /// </summary>
        private float _strokesLength;
        /// <summary>
        /// Real time of the last begin-drag that passed the one-second gate.
        /// </summary>
        private float _timer;
        private bool _isAutoWriting;
        private bool _isRight;
        /// <summary>
        /// True only while the current drag started close enough to the first reference point; it
        /// gates OnDrag painting and PaperDragEnd grading.
        /// </summary>
        private bool _canDraw;

        private Hotfix.ChineseCharacter.Data.FreeWriteWordData.WordStrokeData _strokeData;
        /// <summary>
        /// Texture-pixel point where the next painted segment starts; MakeDrawPoints advances it
        /// through its ref parameter.
        /// </summary>
        private Vector2 _lastDrawPoint;
        /// <summary>
        /// World-space point of the previous raycast hit, used as the start of the next sampled
        /// path segment.
        /// </summary>
        private Vector3 _lastHitPoint;
        /// <summary>
        /// World-space reference points, indexed in step with _strokeData.pointOffsetDistance.
        /// </summary>
        private Vector3[] _strokesPoints;
        /// <summary>
        /// World-space samples of the learner's stroke; each Init replaces the list.
        /// </summary>
        private List<Vector3> _drawPathPoints;
        private Action _drawStarCallback;
        private Action<bool, int> _completeCallback; // 完成回调（笔画绘制是否正确，错误次数）

        /// <summary>
        /// 是否正在写字
        /// </summary>
        public bool IsWriting { get; private set; }

        /// <summary>
        /// 是否在写字(外部添加修改)
        /// </summary>
        public bool IsSystemWriting { set; get; }

        /// <summary>
        /// 完成写字不能再写
        /// </summary>
        public bool IsWritingComplete { set; get; }

        /// <summary>
        /// 点到线段的最大距离的平方
        /// </summary>
        private readonly float _maxPointToLineDistanceSquare = 4556.25F;

        /// <summary>
        /// 距离起点偏移多少距离能起笔
        /// </summary>
        private readonly float _startDrawPointDistanceOffset = 80F;

        /// <summary>
        /// Read from the renderer in Initialize so that binding _MainTex in Init keeps the
        /// renderer's other block values.
        /// </summary>
        private MaterialPropertyBlock _materialPropertyBlock;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="transform"></param>
        protected FreeWriteWordPaperWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _eventCamera = AppCore.UI.uiCamera;
            _tempDragPoint = Vector2.zero;
            _paperRender = transform.GetComponent<MeshRenderer>();
            _materialPropertyBlock = new MaterialPropertyBlock();
            _paperRender.GetPropertyBlock(_materialPropertyBlock);
            // The mask starts at zero, so after this it holds layer 5 only.
            _layerMask |= 1 << 5;
        }

        protected override void OnDispose()
        {
            // RemoveListener works on gameObject, so it is skipped once the object is gone.
            if (this.gameObject == null)
                return;
            RemoveListener();
        }

        /// <summary>
        /// 设置笔数据
        /// </summary>
        /// <param name="data"></param>
        public void SetPenData(PenData data)
        {
            _penData = data;
        }

        /// <summary>
        /// 每次设置
        /// </summary>
        /// <param name="strokesPoint"></param>
        /// <param name="strokesLength"></param>
        /// <param name="isResetErrorCount"></param>
        public void Init(Vector3[] strokesPoint, float strokesLength, Hotfix.ChineseCharacter.Data.FreeWriteWordData.WordStrokeData strokeData,
            bool isResetErrorCount)
        {
            // IsPassAllPoints reads pointOffsetDistance[i] for each stroke point, so the stroke
            // data needs at least as many entries as strokesPoint.
            _strokesPoints = strokesPoint;
            _strokesLength = strokesLength;
            _strokeData = strokeData;
            // The texture is bound both through the property block and as the material's main
            // texture, and only once.
            if (_paperTexture == null)
            {
                _paperTexture = ChineseCharacterUtility.CreateRenderTexture(_paperTextureSize, _paperTextureSize, "复习-写字");
                _materialPropertyBlock.SetTexture("_MainTex", _paperTexture);
                _paperRender.SetPropertyBlock(_materialPropertyBlock);
                _paperRender.material.mainTexture = _paperTexture;
            }

            // Clearing to transparent white wipes the previous attempt's ink.
            ChineseCharacterUtility.CleanTexture(_paperTexture, new Color(1F, 1F, 1F, 0F));
            this.gameObject.SetActive(true);
            // When false, errors keep adding up across retries of the same stroke, which moves
            // PlayErrorFeedback into its later branches.
            if (isResetErrorCount)
                _errorCount = 0;
            _isRight = false;
            _drawPathPoints = new List<Vector3>();
            // Pairs with the RemoveListener call at the end of PaperDragEnd.
            AddListener();
        }

        /// <summary>
        /// 设置可以写图标回调
        /// </summary>
        /// <param name="callabck"></param>
        public void SetStartDrawCallback(Action callabck)
        {
            _drawStarCallback = callabck;
        }

        /// <summary>
        /// 写字参数
        /// </summary>
        /// <param name="callback"></param>
        public void SetCompleteCallback(Action<bool, int> callback)
        {
            _completeCallback = callback;
        }

        /// <summary>
        /// 写字决定是否在画
        /// </summary>
        /// <returns></returns>
        private bool IsCanWriting()
        {
            // Accepts a new stroke start at most once per real second; for example, a start at
            // 10.4 s after one accepted at 9.8 s is refused and the timer is left unchanged.
            if (Time.realtimeSinceStartup - _timer < 1)
                return false;
            _timer = Time.realtimeSinceStartup;
            return true;
        }

        /// <summary>
        /// 是否完全匹配
        /// </summary>
        /// <returns></returns>
        private bool IsPassAllPoints(List<Vector3> points)
        {
            // Each reference point i needs some traced point within pointOffsetDistance[i].
            // Squared distances are compared: an offset of 30 gives 900, so a sample 20 and 20
            // away (800) passes.
            if (points == null)
                return false;
            float tempDistance;
            for (int i = 0; i < _strokesPoints.Length; i++)
            {
                tempDistance = (_strokeData.pointOffsetDistance[i] * _strokeData.pointOffsetDistance[i]);
                // List.Find returns Vector3.zero when nothing matches, and that result is read as
                // a miss.
                if (points.Find((x) => (_strokesPoints[i] - x).sqrMagnitude < tempDistance) == Vector3.zero)
                {
                    // The error is counted here, so PaperDragEnd counts only length failures
                    // itself.
                    _errorCount++;
                    XPI.Log.Info("笔画不匹配");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 写最点列表
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        private float GetMaxLength(float length)
        {
            if (length < 50)
                return 2.0F * length;
            else if (length < 90)
                return 1.8F * length;
            else if (length < 200)
                return 1.65F * length;
            else if (length < 300)
                return 1.5F * length;
            else if (length < 500)
                return 1.35F * length;
            else
                return 1.2F * length;
        }

        /// <summary>
        /// 点最小距离列表
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        private float GetMinLength(float length)
        {
            if (length < 45)
                return 0.3f * length;
            else if (length < 90)
                return 0.4F * length;
            else if (length < 150)
                return 0.45F * length;
            else if (length < 200)
                return 0.5F * length;
            else if (length < 250)
                return 0.55F * length;
            else if (length < 300)
                return 0.6F * length;
            else if (length < 500)
                return 0.65F * length;
            else
                return 0.8F * length;
        }

        /// <summary>
        /// 二值化绘制路线
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        public void MakeHitPoints(Vector3 startPoint, Vector3 endPoint)
        {
            // Resamples a world-space segment at drawPointSpan spacing. For example, a distance of
            // 10 with span 3 gives count 3 and adds start, start+3, start+6 and end. Below one
            // span, only the two ends are added. Consecutive calls share an endpoint, which
            // DistinctDrawPathPoints removes later.
            startPoint.z = 0.01f;
            endPoint.z = 0.01f;
            _drawPathPoints.Add(startPoint);
            int count = (int)(Vector3.Distance(startPoint, endPoint) / _penData.drawPointSpan);
            if (count > 0)
            {
                Vector3 dt = endPoint - startPoint;
                dt.Normalize();
                Vector3 middlePoint;
                for (int i = 1; i < count; i++)
                {
                    middlePoint = startPoint + dt * i * _penData.drawPointSpan;
                    middlePoint.z = 0.01f;
                    _drawPathPoints.Add(middlePoint);
                }
            }
            _drawPathPoints.Add(endPoint);
        }

        /// <summary>
        /// 绘制轨迹插值
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="needAddLastPoint"></param>
        /// <returns></returns>
        public List<Vector2> MakeDrawPoints(ref Vector2 startPoint, Vector2 endPoint, bool needAddLastPoint)
        {
            // Produces evenly spaced stamp positions in texture pixels. For example, start (0,0),
            // end (10,0) and span 3 give stamps at 0, 3, 6 and 9, and startPoint moves to (9,0).
            // The leftover distance is carried into the next call, so spacing stays even across
            // drag events. Below one span, nothing is returned and startPoint stays put, unless
            // needAddLastPoint is set.
            List<Vector2> drawPoints = new List<Vector2>();
            float distance = Vector2.Distance(startPoint, endPoint);
            int count = (int)(distance / _penData.drawPointSpan);
            if (count > 0)
            {
                Vector2 pointDirection = endPoint - startPoint;
                pointDirection.Normalize();
                for (int j = 0; j <= count; j++)
                {
                    drawPoints.Add(startPoint + pointDirection * j * _penData.drawPointSpan);
                }
                startPoint = startPoint + pointDirection * count * _penData.drawPointSpan;
            }

            // RectifyStrokes passes true so every reference vertex is inked; dragging passes false
            // to keep the remainder.
            if (needAddLastPoint)
            {
                drawPoints.Add(endPoint);
                startPoint = endPoint;
            }
            return drawPoints;
        }

        /// <summary>
        /// 书写矫正
        /// </summary>
        private void RectifyStrokes()
        {
            // Replaces the learner's ink with the reference stroke. Each point is measured from
            // the lower-left corner of the renderer bounds and scaled to pixels: a point 0.5 units
            // from the left edge of a paper 2 units wide maps to 0.25 * 256 = 64. At least one
            // reference point is required.
            ChineseCharacterUtility.CleanTexture(_paperTexture, new Color(1F, 1F, 1F, 0F));
            Vector3 paperSize = _paperRender.bounds.size;
            Vector3 beginPos = this.transform.position - paperSize / 2;
            List<Vector2> strokesTemp = new List<Vector2>();
            Vector3 pointTemp;
            for (int i = 0; i < _strokesPoints.Length; i++)
            {
                pointTemp = _strokesPoints[i] - beginPos;
                strokesTemp.Add(new Vector2((float)pointTemp.x / paperSize.x * _paperTexture.width,
                    (float)pointTemp.y / paperSize.y * _paperTexture.height));
            }

            Vector2 currentDrawPoint = strokesTemp[0];
            for (int i = 0; i < strokesTemp.Count - 1; i++)
            {
                Draw(MakeDrawPoints(ref currentDrawPoint, strokesTemp[i + 1], true));
            }
        }

        /// <summary>
        /// 绘制笔画轨迹
        /// </summary>
        /// <param name="points"></param>
        public void Draw(List<Vector2> points)
        {
            // Empty lists, such as a drag shorter than one span, draw nothing.
            if (points.Count > 0)
            {
                DrawBrush(points, _paperTexture, _penData.penMaterial, _penData.brushScale);
            }
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="points"></param>
        /// <param name="target"></param>
        /// <param name="painterMaterial"></param>
        /// <param name="scale"></param>
        public void DrawBrush(List<Vector2> points, RenderTexture target, Material painterMaterial, float scale)
        {
            // Stamps one textured quad per point straight into the target with immediate-mode GL.
            // LoadOrtho maps 0..1 across the target, so pixel coordinates are divided by its size.
            // A 32 px brush at scale 0.5 gives a 16 px square, so a point at x 100.7 is truncated
            // to 100 and spans 92 to 108.
            Graphics.SetRenderTarget(target);
            GL.PushMatrix();
            GL.LoadOrtho();
            painterMaterial.SetPass(0);
            for (int i = 0; i < points.Count; i++)
            {
                float x = (int)points[i].x - (painterMaterial.mainTexture.width * scale) * 0.5f;
                float x2 = (int)points[i].x + (painterMaterial.mainTexture.width * scale) * 0.5f;
                float y2 = (int)points[i].y + (painterMaterial.mainTexture.height * scale) * 0.5f;
                float y = (int)points[i].y - (painterMaterial.mainTexture.height * scale) * 0.5f;
                GL.Begin(GL.QUADS);
                GL.TexCoord2(0f, 0f);
                GL.Vertex3(x / target.width, y / target.height, 0f);

                GL.TexCoord2(0f, 1f);
                GL.Vertex3(x / target.width, y2 / target.height, 0f);

                GL.TexCoord2(1f, 1f);
                GL.Vertex3(x2 / target.width, y2 / target.height, 0f);

                GL.TexCoord2(1f, 0f);
                GL.Vertex3(x2 / target.width, y / target.height, 0f);
                GL.End();
            }
            GL.PopMatrix();
        }

        //自动书写
        public void AutoWrite(float speed = 50, Action endCallback = null)
        {
            // Animates a temporary object along the reference points for length / speed seconds;
            // for example, a length of 400 at speed 80 takes 5 s. It paints and records path
            // samples like a drag but leaves the ink unrectified. _isAutoWriting blocks
            // OnBeginDrag until the animation completes.
            ChineseCharacterUtility.CleanTexture(_paperTexture, new Color(1F, 1F, 1F, 0F));
            _isAutoWriting = true;
            float time = _strokesLength / speed;
            GameObject go = new GameObject();
            go.transform.SetParent(transform);
            go.transform.position = _strokesPoints[0];
            go.transform.DOPath(_strokesPoints, time, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(go)
                .OnStart(() =>
                {
                    // Projecting to the screen and back gives a camera ray through the mover, so
                    // the raycast lands on the paper under it.
                    _ray = _eventCamera.ScreenPointToRay(_eventCamera.WorldToScreenPoint(go.transform.position));
                    if (Physics.Raycast(_ray, out _hit, 2000, _layerMask))
                    {
                        _lastDrawPoint = new Vector2(_hit.textureCoord.x * _paperTexture.width, _hit.textureCoord.y * _paperTexture.height);
                        _lastHitPoint = _hit.point;
                    }
                    _isUpdateDraw = true;
                }).OnUpdate(() =>
                {
                    // Shares the _isUpdateDraw toggle with OnDrag, so only every other tween
                    // update paints.
                    if (_isUpdateDraw)
                    {
                        _isUpdateDraw = false;
                        _ray = _eventCamera.ScreenPointToRay(_eventCamera.WorldToScreenPoint(go.transform.position));
                        if (Physics.Raycast(_ray, out _hit, 2000, _layerMask))
                        {
                            _tempDragPoint.x = _hit.textureCoord.x * _paperTexture.width;
                            _tempDragPoint.y = _hit.textureCoord.y * _paperTexture.height;
                            Draw(MakeDrawPoints(ref _lastDrawPoint, _tempDragPoint, false));
                            MakeHitPoints(_lastHitPoint, _hit.point);
                            _lastHitPoint = _hit.point;
                        }
                    }
                    else
                    {
                        _isUpdateDraw = true;
                    }
                })
                .OnComplete(() =>
                {
                    endCallback?.Invoke();
                    GameObject.Destroy(go);
                    _isAutoWriting = false;
                });
        }

        /// <summary>
        /// 错误方式
        /// </summary>
        /// <param name="index"></param>
        private void PlayErrorFeedback(int index)
        {
            // index is the current error count, which both failure paths raise before this call.
            // Counts 1 and 3 only report, 2 plays a voice first, and above 3 plays another voice,
            // auto-writes at speed 80 and reports only when the animation ends.
            if (index == 1)
            {
                // 调用完成回调，返回写的错误数
                _completeCallback?.Invoke(false, _errorCount);
                return;
            }

            if (index == 2)
            {
                Audio.Voice.PlayAsync("spritetraincommon.seg/audio/voice/vfx06007.ogg", Token);
                // 调用完成回调，返回写的错误数
                _completeCallback?.Invoke(false, _errorCount);
                return;
            }

            if (index == 3)
            {
                // 调用完成回调，返回写的错误数
                _completeCallback?.Invoke(false, _errorCount);
                return;
            }

            if (index > 3)
            {
                Audio.Voice.PlayAsync("spritetraincommon.seg/audio/voice/vfx06008.ogg", Token);
                AutoWrite(80, () =>
                {
                    // 调用完成回调，返回写的错误数
                    _completeCallback?.Invoke(false, _errorCount);
                });
            }
        }

        /// <summary>
        /// 增加UI事件
        /// </summary>
        private void AddListener()
        {
            // Handlers go on this object, and the per-frame loop goes on the current scene; its
            // handle is kept so RemoveListener can take it out.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.BeginDrag, OnBeginDrag));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.EndDrag, OnEndDrag));
            gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, OnDrag));
            _updateTimeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate);
        }

        /// <summary>
        /// 删除UI事件
        /// </summary>
        private void RemoveListener()
        {
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.BeginDrag, OnBeginDrag));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.EndDrag, OnEndDrag));
            gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, OnDrag));
            if (_updateTimeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_updateTimeHandler);
            }
        }

        /// <summary>
        /// 发生在写字的时候
        /// </summary>
        /// <param name="time"></param>
        private void OnUpdate(float time)
        {
            // Detects release of the mouse or first touch directly from input, as well as through
            // EndDrag. Whichever arrives first grades the stroke. PaperDragEnd clears IsWriting
            // and _canDraw, so a later call does not grade again.
            if (!IsWriting)
                return;
            //当写字的时，发生的这种情况
            if (Input.GetMouseButtonUp(0)
                || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                OnEndDrag(null);
            }
        }

        /// <summary>
        /// 开始点击书写
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            // The one-second gate runs first, so its timer moves even when a later check refuses
            // the drag.
            if (!IsCanWriting())
                return;

            if (IsWritingComplete)
                return;

            if (IsSystemWriting)
                return;

            if (_isAutoWriting || _eventCamera == null)
                return;
            // IsWriting is set even if the raycast misses or the start is too far away; OnEndDrag
            // then only clears it.
            IsWriting = true;
            _isUpdateDraw = true;
            _ray = _eventCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(_ray, out _hit, 2000f, _layerMask))
            {
                _lastDrawPoint = new Vector2(_hit.textureCoord.x * _paperTexture.width, _hit.textureCoord.y * _paperTexture.height);
                Vector3 startPoint = _hit.point;

                // The hit's z is replaced with the reference z, so the start distance is measured
                // in the reference plane.
                startPoint.z = _strokesPoints[0].z;
                _lastHitPoint = startPoint;
                float startPointDistance = Vector3.Distance(startPoint, _strokesPoints[0]);
                // A start is accepted within the point's own tolerance or within 80 units. For
                // example, with a tolerance of 40, a distance of 60 passes by the 80 rule and 90
                // fails.
                if (startPointDistance <= _strokeData.pointOffsetDistance[0] || startPointDistance < _startDrawPointDistanceOffset)
                    _canDraw = true;
                else
                {
                    _canDraw = false;
                    XPI.Log.Info("起笔距离太远");
                }

                if (_canDraw)
                {
                    AppCore.Facade.SendNotification("spritetraincommoncmds_set_system_is_writing",true);

                    // The 默认 and 花 pen types each have their own sound; any other type plays a
                    // third.
                    switch (_penData.penType)
                    {
                        case PenType.默认:
                            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01061.ogg", Token);
                            break;
                        case PenType.花:
                            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01062.ogg", Token);
                            break;
                        default:
                            Audio.Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb01063.ogg", Token);
                            break;
                    }
                }
            }
            // Invoked whenever the earlier checks pass, even if the raycast missed or the start
            // was refused.
            _drawStarCallback?.Invoke();
        }

        /// <summary>
        /// Scratch values shared by the drag handlers and AutoWrite.
        /// </summary>
        private Ray _ray;
        private RaycastHit _hit;
        private Vector2 _tempDragPoint;

        /// <summary>
        /// 每帧发生
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            if (IsWritingComplete)
                return;

            if (!_canDraw)
                return;
            if (_eventCamera == null)
                return;
            // Alternates on each call, so every other drag event raycasts. OnBeginDrag sets it
            // true, so the first drag event samples.
            if (_isUpdateDraw)
            {
                _isUpdateDraw = false;
                _ray = _eventCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(_ray, out _hit, 2000, _layerMask))
                {
                    _tempDragPoint.x = _hit.textureCoord.x * _paperTexture.width;
                    _tempDragPoint.y = _hit.textureCoord.y * _paperTexture.height;
                    Draw(MakeDrawPoints(ref _lastDrawPoint, _tempDragPoint, false));
                    MakeHitPoints(_lastHitPoint, _hit.point);
                    _lastHitPoint = _hit.point;
                }
            }
            else
            {
                _isUpdateDraw = true;
            }
        }

        /// <summary>
        /// 结束点击书写
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            //判断用户是否写完
            if (IsWritingComplete)
                return;

            // A drag that started too far away is not graded; only IsWriting is cleared.
            if (_canDraw)
                PaperDragEnd();
            else
                IsWriting = false;
        }

        /// <summary>
        /// 游戏进入后台
        /// </summary>
        public void OnApplicationPause(object obj)
        {
            // The payload is cast straight to bool; a pause while writing grades the stroke as it
            // stands.
            var pause = (bool)obj;
            if (IsWriting && pause)
                PaperDragEnd();
        }

        /// <summary>
        /// 书写结束
        /// </summary>
        private void PaperDragEnd()
        {
            // Clearing IsWriting stops the release polling, and clearing _canDraw before grading
            // makes repeat calls return here.
            IsWriting = false;
            if (!_canDraw)
                return;
            _canDraw = false;
            // Length is summed over consecutive samples after repeats are removed.
            DistinctDrawPathPoints();
            float checkLength = 0;
            for (int i = 1; i < _drawPathPoints.Count; i++)
            {
                checkLength += Vector3.Distance(_drawPathPoints[i], _drawPathPoints[i - 1]);
            }

            // Strokes of length 35 or less get a fixed 0.6x to 4x range; for example, 30 gives 18
            // to 120. Longer strokes use the stroke data rates: 200 with 0.5 and 1.5 gives 100 to
            // 300.
            if (_strokesLength <= 35)
            {
                _minLength = _strokesLength * 0.6f;
                _maxLength = _strokesLength * 4.0F;
            }
            else
            {
                _minLength = _strokesLength * _strokeData.minRate;
                _maxLength = _strokesLength * _strokeData.maxRate;
            }
            if (checkLength > _maxLength || checkLength < _minLength)
            {
                _errorCount++;
                _isRight = false;
                XPI.Log.Info("长度不匹配");
            }
            else
            {
                _isRight = IsPassAllPoints(_drawPathPoints);
            }
            if (_isRight)
            {
                // The learner's ink is wiped and the reference stroke is drawn in its place.
                RectifyStrokes();
                // 调用完成完成，返回起笔是否成功
                _completeCallback?.Invoke(true, 0);
            }
            else
            {
                // The count already includes this failure, since both failure paths raise it.
                PlayErrorFeedback(_errorCount);
            }
            // Runs on success and failure alike; the AutoWrite started for more than three errors
            // goes on through its tween, not these listeners.
            RemoveListener();
        }
        /// <summary>
        /// Set and read only inside PaperDragEnd.
        /// </summary>
        private float _minLength;
        private float _maxLength;

        /// <summary>
        /// 去除重复的列表
        /// </summary>
        private void DistinctDrawPathPoints()
        {
            // Keeps the first occurrence of each point in order, using Unity's approximate Vector3
            // equality; for example, [A, B, B, C, A] becomes [A, B, C]. Each point is checked
            // against all kept points.
            List<Vector3> tempPoints = new List<Vector3>();
            tempPoints.AddRange(_drawPathPoints);
            _drawPathPoints.Clear();
            bool isCanAdd = true;
            while (tempPoints.Count > 0)
            {
                isCanAdd = true;
                for (int i = 0; i < _drawPathPoints.Count; i++)
                {
                    if (_drawPathPoints[i] == tempPoints[0])
                    {
                        isCanAdd = false;
                        tempPoints.RemoveAt(0);
                        break;
                    }
                }
                if (isCanAdd)
                {
                    _drawPathPoints.Add(tempPoints[0]);
                    tempPoints.RemoveAt(0);
                }
            }
        }
        /// <summary>
        /// Toggled by every drag event or tween update so painting happens on alternate calls.
        /// </summary>
        private bool _isUpdateDraw;
        /// <summary>
        /// Handle from AddFrameLoop, kept so RemoveListener can remove the per-frame loop.
        /// </summary>
        private ITimeHandler _updateTimeHandler;
    }
}
