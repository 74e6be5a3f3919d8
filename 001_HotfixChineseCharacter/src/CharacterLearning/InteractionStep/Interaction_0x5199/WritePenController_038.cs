/*
 * Lets the child trace one stroke with a pen that is pinned to the stroke's path. Init converts
 * the stroke points to world space, sums the path length and places the pen on the first point.
 * After a 0.2 s scale-in it builds a paused path tween and registers the drag and pointer
 * handlers. Each drag move is projected onto the current segment to get a progress value from 0 to
 * 1. The tween is scrubbed to that value, and raycasts from the pen paint UVs into the WordMesh.
 * Dragging too fast or too far sets a failure, and the pen snaps back. Ending near the end of the
 * path completes the stroke, by auto-writing the rest if needed, and then fires the finish
 * callback once.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine.EventSystems;
using ILRuntime.Redstone.UGUIProxies;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class WritePenController_038 : BaseWidgetWithSObject
    {
        public GameObject characterEffect;
        public Camera uIcam;
        public Material mat;
        private Material _mat;
        private Tween _guideT;

        /// <summary>
        /// Its timeScale is 0, so it never plays by itself. With a duration of 1, Goto(progress)
        /// puts the pen at that fraction of the path.
        /// </summary>
        private TweenerCore<Vector3, Path, PathOptions> _penTweener;
        private Transform _thisTrans;
        private float _writeProgress;
        private WordMesh _stroke;
        /// <summary>
        /// Index of the segment being dragged, used for both _dragPathPoints and _pathProgress.
        /// </summary>
        private int _pathIndex;
        /// <summary>
        /// Fraction of the path written so far, from 0 to 1.
        /// </summary>
        private float _currentProgress;
        private bool _isComplete = false;
        private bool _isWriteFail = false;
        /// <summary>
        /// When set, the next painted UV starts a fresh point instead of being bridged from
        /// _lastHitUV.
        /// </summary>
        private bool _isFirstPoint = false;
        public BoxCollider Box { get; private set; }

        /// <summary>
        /// Vector of the current segment; drag motion is projected onto it.
        /// </summary>
        private Vector3 _currentLine;
        private Vector3[] _dragPathPoints;//draw pen posotions
        /// <summary>
        /// Finger position from which progress on the current segment is measured; DragPen resets
        /// it at each segment change.
        /// </summary>
        private Vector3 _dragStartPos;
        private Vector2 _lastHitUV;
        private float _pathLength;
        /// <summary>
        /// Taken from strokeProgress; DragPen treats entry i as the progress value at which segment
        /// i starts.
        /// </summary>
        private float[] _pathProgress;

        private System.Action _finishCallBack;




        private bool _isDragging = false;
        private bool _isAutoWriting = false;
        private bool _isCanDrag = false;
        /// <summary>
        /// True between a pointer down and the matching up; checked by OnApplicationPause.
        /// </summary>
        private bool _isDowning = false;

        /// <summary>
        /// Normalises pointer deltas to a 768-pixel-high screen. For example, on a 1536-pixel
        /// screen it is 0.5. It is computed once when the field is initialised.
        /// </summary>
        private float _dragScale = 768f / Screen.height;


        public ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData dragData;
        public ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData downData;
        public ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData endDragData;
        private ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData _onDragData;

        private AudioHintManagerWidget _audioHintManagerWidget;

        /// <summary>
        /// The collider stays off until Init's scale-in has finished; destroying the object clears
        /// the press and drag flags.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            Box.enabled = false;
            uIcam = AppCore.UI.UICamera;
            this.gameObject.HandleOnDestroyEvent(() =>
            {
                _isDragging = false;
                _isDowning = false;
            });
        }



        protected WritePenController_038(Transform transform)
            : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Box = this.gameObject.GetComponent<BoxCollider>();

        }



        public void Init(WordMesh stroke, System.Action finishCallBack)
        {
            mat = AppCore.Res.Load<Material>("z_0x5199.seg/material/写字笔刷.mat", XPI.Res.ReleasePolicy.Default).Result;
            // The colour is set on a copy, so the loaded material asset keeps its own colour.
            _mat = new Material(mat);

            _mat.SetColor("_Color", new Color(0.34117648f, 0.101960786f, 0.46666667f));
            // Removes any earlier path tween before a new one is built.
            _penTweener?.Kill();
            _stroke = stroke;
            _finishCallBack = finishCallBack;
            _pathLength = 0; //路线长度
            for (var i = 0; i < _stroke.pathPoints.Length; i++)
            {
                // The points are converted in place in the stroke's array, so _dragPathPoints and
                // the stroke share the world-space values.
                _stroke.pathPoints[i] = stroke.transform.TransformPoint(_stroke.pathPoints[i]);
                _stroke.pathPoints[i].z = -100;
                if (i > 0)
                {
                    // Sum of straight segment lengths. For example, (0,0), (3,4), (3,10) gives 5 +
                    // 6 = 11. It converts distances into progress.
                    _pathLength += Vector3.Distance(_stroke.pathPoints[i], stroke.pathPoints[i - 1]);
                }
            }
            _pathProgress = _stroke.strokeProgress;
            _dragPathPoints = _stroke.pathPoints;
            _thisTrans = transform;
            _thisTrans.position = _stroke.pathPoints[0];
            _thisTrans.gameObject.SetActive(true);
            // All drag setup waits for this 0.2 s scale to 200, so no input is handled before the
            // pen is full size.
            _thisTrans.DOScale(200, 0.2f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject).OnComplete(() =>
           {
               _penTweener = _thisTrans.DOPath(_stroke.pathPoints, 1, PathType.CatmullRom, PathMode.Full3D).SetLink(_thisTrans.gameObject);
               _penTweener.SetEase(Ease.Linear);
               _penTweener.timeScale = 0;
               // ForceInit builds the path now, so Goto works before the tween ever runs.
               _penTweener.ForceInit();
               _isCanDrag = true;
               _pathIndex = 0;
               _currentProgress = 0;
               _isComplete = false;
               _isWriteFail = false;
               // Needs at least two path points.
               _currentLine = _dragPathPoints[_pathIndex + 1] - _dragPathPoints[_pathIndex];
               TipDrag();
               Box.enabled = true;
               dragData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.BeginDrag, OnBeginDrag);
               downData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.PointerDown, OnPointerDown);
               endDragData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.EndDrag, OnEndDrag);
               _onDragData = new ILRuntime.Redstone.UGUIProxies.UGUIEventHandleData(ILRuntime.Redstone.UGUIProxies.UGUIEventName.Drag, OnDrag);
               gameObject.HandleUGUIEvent(_onDragData);
               gameObject.HandleUGUIEvent(endDragData);
               gameObject.HandleUGUIEvent(dragData);
               gameObject.HandleUGUIEvent(downData);
           });
            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
        }

        /// <summary>
        /// Progress is the finger's displacement projected onto the current segment, divided by the
        /// whole path length. Example: path length 400, a horizontal segment starting at 0.5, and a
        /// finger move of 100 along it plus 30 across it. Then dot = 0.25 and progress = 0.75; the
        /// sideways motion adds nothing.
        /// </summary>
        private void DragPen(PointerEventData eventData, Vector3 dragPointPosition)
        {
            //重写计算距离，防止在转弯处产生多余距离导致无法划线到最后一段
            float dot = Vector3.Dot(dragPointPosition - _dragStartPos, _currentLine) / _currentLine.magnitude;
            dot /= _pathLength;

            //这里做判断，防止往回划时多次移动笔头，导致还没回到之前的顶点又向前划了
            if (_pathIndex < _pathProgress.Length)
            {
                // A value below the current progress means a move backwards; it is ignored so the
                // pen never retreats.
                if (_currentProgress > _pathProgress[_pathIndex] + dot)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            _currentProgress = _pathProgress[_pathIndex] + dot;
            if (_pathIndex + 1 < _pathProgress.Length)
            {
                // One large move can cross several segment boundaries. Each step moves the
                // projection origin to the current finger position. Passing the last point
                // completes the stroke and ends the drag.
                while (_currentProgress >= _pathProgress[_pathIndex + 1])
                {
                    _pathIndex++;

                    if (_pathIndex < _dragPathPoints.Length - 1)
                    {
                        _currentLine = _dragPathPoints[_pathIndex + 1] - _dragPathPoints[_pathIndex];
                        _dragStartPos = dragPointPosition;
                    }
                    else
                    {
                        _isCanDrag = false;
                        _isComplete = true;
                        OnEndDrag(eventData);
                        break;
                    }
                }
            }
            else
            {
                _isCanDrag = false;
                _isComplete = true;
                OnEndDrag(eventData);
            }

            _penTweener.Goto(_currentProgress, false);
            Write();
        }

        private void Write()
        {

            // After a failure nothing is painted until HidePen clears the flag.
            if (_isWriteFail) { return; }


            RaycastHit[] hits;

            // The ray starts 100 units behind the pen along world Z and keeps every hit within
            // 1000 units, so layered meshes are all painted.
            Ray ray = new Ray(transform.position - new Vector3(0, 0, 100), _thisTrans.forward * 100);

            hits = Physics.RaycastAll(ray, 1000);

            for (int i = 0; i < hits.Length; i++)
            {
                //检测到碰撞物体的名字不是笔
                if (!(hits[i].collider.name.Contains("笔")))
                {
                    // Uses the second UV channel of the hit; Unity only fills texture coordinates
                    // for mesh colliders.
                    Vector2 hitUV = new Vector2(hits[i].textureCoord2.x, hits[i].textureCoord2.y);
                    List<Vector2> hitUVs = new List<Vector2>();

                    if (_isFirstPoint)
                    {
                        hitUVs.Add(hitUV);
                        _isFirstPoint = false;
                        _lastHitUV = hitUV;
                    }
                    else
                    {
                        hitUVs = ReplenishPoints(_lastHitUV, hitUV);
                    }

                    _lastHitUV = hitUV;
                    _stroke.Write(hitUVs, _mat);
                }
            }
        }

        /// <summary>
        /// Fills gaps in steps of 0.1 UV. Example: (0,0) to (0.35,0) gives 3 steps (0, 0.1, 0.2)
        /// and then 0.35. Gaps under 0.1 add only the end point.
        /// </summary>
        private List<Vector2> ReplenishPoints(Vector2 from, Vector2 to)
        {
            List<Vector2> hitUVs = new List<Vector2>();

            int dis;

            Vector2 dir = (to - from).normalized / 10.0f;

            dis = (int)((to - from).magnitude * 10);
            for (int step = 0; step < dis; step++)
            {
                Vector2 pos = from + dir * step;
                hitUVs.Add(pos);
            }

            hitUVs.Add(to);

            return hitUVs;
        }

        #region
        public void OnPointerDown(PointerEventData eventData)
        {
            CancelTipDrag();
            // Only on the first segment does a press reset the drag origin; later segments keep
            // the origin set by DragPen.
            if (_pathIndex <= 0)
            {
                _dragStartPos = uIcam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -240f));
            }
            _isDowning = true;
        }

        /// <summary>
        /// Restarts the hint unless the stroke is complete.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_isComplete)
            {
                TipDrag(false);
            }

            _isDowning = false;
        }

        #endregion



        private void HidePen()
        {

            // On failure the pen stays visible and snaps back to the last valid progress so the
            // child can retry from there.
            if (_isWriteFail)
            {
                _isWriteFail = false;
                _penTweener.Goto(_currentProgress, false);
                return;
            }

            _thisTrans.DOKill();
            _thisTrans.DOScale(0, 0.3f).SetLink(_thisTrans.gameObject).OnComplete(() =>
            {
                if (_isComplete)
                {
                    _guideT?.Kill();
                    _guideT = null;
                    CancelTipDrag();
                    characterEffect.SetActive(false);
                    // Turning the effect off and on again restarts it.
                    characterEffect.SetActive(true);
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    _finishCallBack?.Invoke();
                    // Cleared so the callback cannot run twice.
                    _finishCallBack = null;
                }
            });
        }

        #region 拖拽笔触


        public void OnBeginDrag(PointerEventData eventData)
        {

            _isDragging = true;
            _isFirstPoint = true;
            // Paints at the pen's current spot before the first drag update.
            Write();
            OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {

            if (_isDragging && !_isAutoWriting)
            {
                if (!_isWriteFail)
                {
                    // A stroke counts as complete past 0.7 progress or with under 100 units left.
                    // Below 0.9 the rest is auto-written. Example: length 1000, progress 0.75: 250
                    // units at speed 150 take about 1.67 s. At 0.95 the pen hides at once.
                    if (_currentProgress > 0.7f || (1 - _currentProgress) * _pathLength < 100)
                    {
                        _isComplete = true;
                        if (_currentProgress < 0.9f)
                        {
                            Box.enabled = false;//防止高速绘制最后一段路径时再此触发OnDrag
                            AutoWrite(150);
                            return;
                        }
                    }
                }



                if (_isComplete)
                {
                    Box.enabled = false;
                    HidePen();
                }
                else if (_isWriteFail)
                {
                    HidePen();
                }
            }

            // Cleared on every exit except the auto-write return, which the _isAutoWriting check
            // later handles.
            _isDragging = false;

        }

        public void OnDrag(PointerEventData eventData)
        {
            //防止重新开始绘制后检测之前拖拽的位置
            if (_isCanDrag && _isDragging && !_isAutoWriting)
            {
                // Reads the mouse position rather than the event position; the depth is then
                // forced to -240 to match OnPointerDown.
                Vector3 dragPosition = uIcam.ScreenToWorldPoint(Input.mousePosition);
                dragPosition = new Vector3(dragPosition.x, dragPosition.y, -240f);
                //拖拽的速度过快出界则判定本次书写笔顺不正确
                if (eventData.delta.magnitude * _dragScale > 400)
                {
                    _isWriteFail = true;
                }
                //拖拽出了书写范围时则判定本次书写笔顺不正确
                if (Vector3.Distance(dragPosition, _thisTrans.position) > 300)
                {
                    _isWriteFail = true;
                }

                if (_isWriteFail)
                {
                    // The pen follows the finger while failed; HidePen puts it back on the path.
                    _thisTrans.position = dragPosition;//笔跟随拖拽
                    return;
                }

                DragPen(eventData, dragPosition);

            }
        }
        #endregion

        #region 自动书写

        /// <summary>
        /// Duration is the remaining length divided by speed. For example, remaining 0.4 of 600
        /// units at speed 150 takes 1.6 s; a restart covers the whole length. While it runs, drag
        /// input is ignored, and every update scrubs the pen and paints.
        /// </summary>
        public void AutoWrite(float speed = 150, bool isRestart = false, System.Action callback = null)
        {

            _isComplete = true;
            _isAutoWriting = true;
            var moveTime = (1 - _currentProgress) * _pathLength / speed;

            var startValue = _currentProgress;
            if (isRestart)
            {
                startValue = 0;
                moveTime = _pathLength / speed;
            }
            // Without this, the first painted point would be bridged from a UV left over from the
            // last drag.
            _isFirstPoint = true;
            DOTween.To(() => startValue, x =>
          {
              _currentProgress = x;
              _penTweener.Goto(_currentProgress, false);
              Write();
          }, 1, moveTime).SetEase(Ease.Linear).OnComplete(() =>
          {
              _isAutoWriting = false;
              HidePen();
          }).SetLink(gameObject);

        }

        ///tip拖拽提示
        private void TipDrag(bool isImmediately = false)
        {
            // In the immediate case the voice plays at once and is also registered as the hint;
            // StartHint(null, 0) runs in both cases.
            if (isImmediately)
            {
                Audio.Voice.Play("z_0x5199.seg/audio/voice/vxzxie003.ogg", false);
                Finger();
                _audioHintManagerWidget.StartHint("z_0x5199.seg/audio/voice/vxzxie003.ogg", 0f);
                _audioHintManagerWidget.SetHintCallback(Finger, false);
            }

            _audioHintManagerWidget.StartHint(null, 0f);

        }

        private void Finger()
        {
        }



        private void CancelTipDrag()
        {
            // Called on every press and on completion, so the hint, guide tween and guide display
            // stop while the child writes.
            _guideT?.Pause();
            _audioHintManagerWidget.StopHint(false);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        #endregion

        private void OnApplicationPause(bool hasFocus)
        {
            // When called with false during a press, it synthesises pointer-up and, if dragging,
            // end-drag, so a dropped touch still closes the stroke.
            if (!hasFocus)
            {
                if (_isDowning)
                {
                    var eventData = new PointerEventData(EventSystem.current);
                    OnPointerUp(eventData);
                    if (_isDragging)
                    {
                        OnEndDrag(eventData);
                    }
                }
            }
        }


        protected override void OnDispose()
        {
            base.OnDispose();
            // Unregisters the four handlers that Init added after its scale-in.
            if (null == this.gameObject) { return; }
            this.gameObject.UnHandleUGUIEvent(dragData);
            this.gameObject.UnHandleUGUIEvent(downData);
            this.gameObject.UnHandleUGUIEvent(endDragData);
            this.gameObject.UnHandleUGUIEvent(_onDragData);
        }
    }
}
