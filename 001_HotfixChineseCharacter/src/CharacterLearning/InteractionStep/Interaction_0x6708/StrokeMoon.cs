/*
 * Runs a tracing step in which the player drags a pen along two strokes of the moon outline, and
 * each stroke is drawn in as a material value rises with progress. InitStroke builds a paused
 * one-second path tween from the current stroke's point children and sets up a plane for pointer
 * input. DrawStroke turns each drag into path progress, moving the pen with Goto and updating the
 * stroke material. A release at targetPercent or more completes the stroke through DrawOneStroke,
 * which moves on to the next stroke or to GetFinish; otherwise the hint loop restarts. Hints nudge
 * the pen, replay a voice and show a guide along the untraced points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class StrokeMoon : MoonInteractionBase
    {
        public GameObject GlowMoon { get; private set; }
        public Renderer OutLineObjRenderer { get; private set; } 
        public GameObject FinishEffect { get; private set; }

        /// <summary>
        /// Waypoints for stroke 0, taken in order from the first child under child 0 of 外框月;
        /// strokesPoints2 comes the same way from child 1.
        /// </summary>
        public List<Transform> strokesPoints1 = new List<Transform>();
        public List<Transform> strokesPoints2 = new List<Transform>();
        /// <summary>
        /// A stroke index selects its point list here, and the renderer and range at the same index
        /// below.
        /// </summary>
        public List<List<Transform>> strokesPointList = new List<List<Transform>>();
        
        public DrawMoonStrokePen penControl;
        public List<Renderer> moonStrokeRendererList = new List<Renderer>();
        /// <summary>
        /// One entry per stroke: x is the material _length at the start, y is its value on
        /// completion, and Init fills z with y minus x, the span that progress moves across.
        /// </summary>
        public List<Vector3> strokeMatRangeList = new List<Vector3>();
        /// <summary>
        /// The fraction of the path that must be traced for a release to complete the stroke.
        /// </summary>
        public float targetPercent = 0.8f;

        private Material _outLineObjMat;
        private List<Material> _moonStrokeMats = new List<Material>();
        
        private Camera _worldCam;
        private Plane _plane;

        private Tween _pathTween;

        private int _currentStrokeIndex;

        private float _startY;
        private Vector3 _lastPos;
        private Vector3 _curPos;
        private float _screenYDis;
        /// <summary>
        /// Progress along the current stroke, from 0 to 1. It only grows, because DrawStroke
        /// ignores moves that do not go forward.
        /// </summary>
        private float _percent;

        private Ray _ray;
        private float _rayPlaneDistance;

        private Vector3[] _guidePath;
        private bool _isShowingGuide;
        
        private ILRSCoroutine.CoroutineID _hintCor;
        private Camera _uiCam;
        /// <summary>
        /// World positions of the current stroke's points, also read by OnWaypointChange to find
        /// the segment ahead.
        /// </summary>
        private Vector3[] _curWayPoint;
        private Vector3 _dragDir;
        /// <summary>
        /// Direction of the segment the pen is on; drag moves are measured against it.
        /// </summary>
        private Vector3 _targetDir;
        /// <summary>
        /// World length of the current path, the divisor that turns a projected drag distance into
        /// progress.
        /// </summary>
        private float _pathLength;

        public override void Init(Action finishCallback)
        {
            base.Init(finishCallback);
            penControl = AddWidget<DrawMoonStrokePen>(BaseView.FindObject("笔", transform).transform);
            Transform outLineP = BaseView.FindObject("外框月", transform).transform;
            InitStrokePoints(outLineP);
            // Two stroke renderers are taken, matching the two point lists and the two ranges set
            // next.
            moonStrokeRendererList.Add(outLineP.GetChild(0).GetComponent<Renderer>());
            moonStrokeRendererList.Add(outLineP.GetChild(1).GetComponent<Renderer>());
            strokeMatRangeList = new List<Vector3>() { new Vector3(-3.5f, -1, 0), new Vector3(-3, -1, 0) };
            // The outline starts fully transparent and is faded in by GetReadyToStroke.
            _outLineObjMat = OutLineObjRenderer.material;
            Color c = _outLineObjMat.GetColor("_Color");
            c.a = 0;
            _outLineObjMat.SetColor("_Color",c);
            strokesPointList.Clear();
            strokesPointList.Add(strokesPoints1);
            strokesPointList.Add(strokesPoints2);
            _worldCam = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME).SceneCamera;
            penControl.SetCallbacks(OnDownPen, OnDragPen, OnUpPen);
            for (int i = 0; i < moonStrokeRendererList.Count; i++)
            {
                _moonStrokeMats.Add(moonStrokeRendererList[i].material);
                _moonStrokeMats[i].SetFloat("_length", strokeMatRangeList[i].x);
                // Computes z = y - x, giving -1 - (-3.5) = 2.5 for stroke 0 and -1 - (-3) = 2 for
                // stroke 1, after each material has been set to its starting x.
                strokeMatRangeList[i] = new Vector3(strokeMatRangeList[i].x, strokeMatRangeList[i].y, strokeMatRangeList[i].y - strokeMatRangeList[i].x);
            }
            // The pen stays hidden until InitStroke calls ShowPen.
            penControl.gameObject.SetActive(false);
            _isShowingGuide = false;
        }

        private void InitStrokePoints(Transform outP)
        {
            Transform points1 = outP.GetChild(0).GetChild(0);
            for (int i = 0; i < points1.childCount; i++)
            {
                strokesPoints1.Add(points1.GetChild(i));
            }
            Transform points2 = outP.GetChild(1).GetChild(0);
            for (int i = 0; i < points2.childCount; i++)
            {
                strokesPoints2.Add(points2.GetChild(i));
            }
        }

        public override void StartInteraction()
        {
            base.StartInteraction();
            ILRSCoroutine.CoroutineID id = ChineseCharacterUtility.StartCor(RefSObject, GetReadyToStroke());
            // The UI camera is assigned after the coroutine starts, which is still in time: the
            // coroutine waits 0.5 s before InitStroke, and only then can ShowGuide use the camera.
            _uiCam = AppCore.UI.uiCamera;
        }

        private IEnumerator GetReadyToStroke()
        {
            _outLineObjMat.DOFade(1, 0.5f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(0.5f);
            InitStroke();
        }

        private void InitStroke()
        {
            // Each stroke needs at least two points, because the first segment direction is read
            // from points 0 and 1.
            _curWayPoint = new Vector3[strokesPointList[_currentStrokeIndex].Count];
            int count = strokesPointList[_currentStrokeIndex].Count;
            for (int i = 0; i < count; i++)
            {
                _curWayPoint[i] = strokesPointList[_currentStrokeIndex][i].position;
            }
            // The previous stroke's path tween is killed and dropped before a new one is built.
            if (_pathTween != null)
            {
                _pathTween.Kill(true);
                _pathTween = null;
            }
            penControl.Pen.position = _curWayPoint[0];
            // Pointer rays are intersected with this plane, whose normal is the first point's
            // right axis and which passes through that point, so drag positions are measured on
            // the stroke's surface.
            _plane = new Plane(strokesPointList[_currentStrokeIndex][0].right, _curWayPoint[0]);
            // A duration of 1 with linear ease makes tween time equal progress, so Goto(_percent)
            // puts the pen at that fraction of the path. The tween is paused and kept alive, so
            // only Goto moves it.
            _pathTween = penControl.Pen.DOPath(_curWayPoint,1,PathType.CatmullRom)
                .SetLookAt(0.01f)
                .SetEase(Ease.Linear)
                .Pause()
                .SetAutoKill(false)
                .SetLink(penControl.Pen.gameObject)
                .OnWaypointChange(OnWaypointChange)
                ;
            _targetDir = _curWayPoint[1] - _curWayPoint[0];
            // ForceInit builds the path now, so PathLength returns a value before the tween ever
            // plays.
            _pathTween.ForceInit();
            _pathLength = _pathTween.PathLength();
            _screenYDis = _worldCam.WorldToScreenPoint(strokesPointList[_currentStrokeIndex][count - 1].position).y -
                          _worldCam.WorldToScreenPoint(strokesPointList[_currentStrokeIndex][0].position).y;
            _pathTween.Goto(0, false);
            _percent = 0;
            penControl.ShowPen();
            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00801.ogg");
            HintPenOnce();
            // The repeating hint begins only after the prompt voice, using the played clip's
            // length as its delay.
            StartHintPen(Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue013.ogg").Length);
            // Paired with DISABLE_PROP_CAMERA in OnDispose.
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
        }

        /// <summary>
        /// When the pen reaches waypoint index, the target direction becomes the next segment; at
        /// the last waypoint it keeps the final segment.
        /// </summary>
        private void OnWaypointChange(int index)
        {
            if (_pathTween != null && index + 1 < _curWayPoint.Length)
            {
                _targetDir = _curWayPoint[index + 1] - _curWayPoint[index];
            }
        }

        /// <summary>
        /// Builds a guide from the pen's current spot through the points still ahead, converted
        /// from the world camera's screen space into UI-camera world space. With 6 points and
        /// _percent 0.5, startIndex is (int)(5 * 0.5) + 1 = 3, so the path has 4 entries: the pen,
        /// then points 3, 4 and 5. The duration is 1.5 s on the first stroke and 2 s on others,
        /// scaled by the untraced share, which gives 0.75 s in that example.
        /// </summary>
        private void ShowGuide()
        {
            if (_isShowingGuide)
            {
                return;
            }
            int count = strokesPointList[_currentStrokeIndex].Count;
            int startIndex = (int) ((count - 1) * _percent) + 1;
            _guidePath = new Vector3[count - startIndex + 1];
            _guidePath[0] = _uiCam.ScreenToWorldPoint(_worldCam.WorldToScreenPoint(penControl.Pen.position));
            for (int i = startIndex; i < count; i++)
            {
                _guidePath[i - startIndex + 1] = _uiCam.ScreenToWorldPoint(_worldCam.WorldToScreenPoint(strokesPointList[_currentStrokeIndex][i].position));
            }
            AppCore.Facade.SendNotification(GuideCmds.SHOW_DRAG_GUIDE_PATH, new object[] {_guidePath,(_currentStrokeIndex == 0? 1.5f : 2f) * (1 - _percent)});
            _isShowingGuide = true;
        }

        /// <summary>
        /// Pressing stops the hint loop and hides the guide. It then projects the press onto the
        /// stroke plane and stores it as _lastPos, so the first drag delta starts from the press
        /// point and not from where an earlier gesture ended.
        /// </summary>
        private void OnDownPen(PointerEventData eventData)
        {
            StopHintPen();
            _isShowingGuide = false;
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            if (_percent <= 0)
            {
                _startY = eventData.position.y;
            }
            _ray = _worldCam.ScreenPointToRay(eventData.position);
            _plane.Raycast(_ray, out _rayPlaneDistance);
            _curPos = _ray.GetPoint(_rayPlaneDistance);
            _lastPos = _curPos;
        }

        /// <summary>
        /// Each drag event measures the move since the previous event, then makes the current point
        /// the new reference.
        /// </summary>
        private void OnDragPen(PointerEventData eventData)
        {
            _ray = _worldCam.ScreenPointToRay(eventData.position);
            _plane.Raycast(_ray, out _rayPlaneDistance);
            _curPos = _ray.GetPoint(_rayPlaneDistance);
            DrawStroke(eventData);
            _lastPos = _curPos;
        }

        /// <summary>
        /// The release point counts as a final move before the decision. Below targetPercent the
        /// hint loop restarts at once with no delay, and progress is kept for the next press.
        /// </summary>
        private void OnUpPen(PointerEventData eventData)
        {
            _ray = _worldCam.ScreenPointToRay(eventData.position);
            _plane.Raycast(_ray, out _rayPlaneDistance);
            _curPos = _ray.GetPoint(_rayPlaneDistance);
            DrawStroke(eventData);
            if (_percent >= targetPercent)
            {
                DrawOneStroke();
            }
            else
            {
                StartHintPen(0);
            }
            _lastPos = _curPos;
        }

        /// <summary>
        /// Only the part of the move along the current segment counts. Dot divided by the segment
        /// length gives that part in world units, and dividing by the path length turns it into
        /// progress. For segment (0, 2, 0), move (0, 0.5, 0.3) and path length 5: dot 1.0, divided
        /// by 2 gives 0.5, divided by 5 adds 0.1. Moves with no forward part are ignored, and
        /// progress is capped at 1.
        /// </summary>
        private void DrawStroke(PointerEventData eventData)
        {
            _dragDir = _curPos - _lastPos;
            float dot = Vector3.Dot(_dragDir, _targetDir);
            if (dot > 0)
            {
                float f = dot / _targetDir.magnitude;

                _percent += f/_pathLength;
                _percent = _percent > 1 ? 1 : _percent;
                _pathTween?.Goto(_percent, false);
                UpdateMat(_percent);
            }
        }

        /// <summary>
        /// Maps progress linearly from the stroke's x to x + z = y; stroke 0 at 0.8 gives -3.5 +
        /// 0.8 * 2.5 = -1.5.
        /// </summary>
        private void UpdateMat(float percent)
        {
            _moonStrokeMats[_currentStrokeIndex].SetFloat("_length",strokeMatRangeList[_currentStrokeIndex].x + percent * strokeMatRangeList[_currentStrokeIndex].z);
        }

        /// <summary>
        /// Stops the hint loop at once, then waits for the pen to hide. After that it sets the
        /// material to the stroke's end value y, advances the stroke, and either starts the next
        /// stroke or finishes once every renderer has been drawn.
        /// </summary>
        private void DrawOneStroke()
        {
            AppCore.Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
            penControl.HidePen(() =>
            {
                _moonStrokeMats[_currentStrokeIndex].SetFloat("_length", strokeMatRangeList[_currentStrokeIndex].y);
                _currentStrokeIndex++;
                _guidePath=null;
                if (_currentStrokeIndex >= moonStrokeRendererList.Count)
                {
                    ILRSCoroutine.CoroutineID id = ChineseCharacterUtility.StartCor(RefSObject, GetFinish());
                    return;
                }
                InitStroke();
            });
            ChineseCharacterUtility.RemoveCor(_hintCor);
        }

        /// <summary>
        /// Removing the previous coroutine first keeps at most one hint loop running.
        /// </summary>
        private void StartHintPen(float delay)
        {
            ChineseCharacterUtility.RemoveCor(_hintCor);
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, HintPen(delay));
        }

        private void StopHintPen()
        {
            ChineseCharacterUtility.RemoveCor(_hintCor);
        }

        /// <summary>
        /// After the delay it repeats until the coroutine is removed: wait 5 s, nudge the pen and
        /// show the guide, then wait as long as the voice it plays.
        /// </summary>
        private IEnumerator HintPen(float delay)
        {
            yield return Coro.Wait(delay);
            while (true)
            {
                yield return Coro.Wait(5f);
                HintPenOnce();
                yield return Coro.Wait(Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue013.ogg").Length);
            }
        }

        private void HintPenOnce()
        {
            // Moves the pen 0.15 along its forward axis over 0.2 s with four yoyo loops, so it
            // goes out and back twice in 0.8 s and ends where it began. The blendable move adds to
            // the pen's position rather than overriding the path placement.
            penControl.Pen.DOBlendableMoveBy(penControl.Pen.forward * 0.15f, 0.2f, false).SetLoops(4, LoopType.Yoyo).SetLink(penControl.Pen.gameObject);
            // The guide flag is cleared only on a press, so repeated hints after the first do not
            // redraw the guide.
            ShowGuide();
        }
        

        /// <summary>
        /// Replaces the outline and the stroke renderers with the glowing moon, fading its first
        /// child's material to full alpha over 0.5 s, and calls Finish after 1.6 s.
        /// </summary>
        private IEnumerator GetFinish()
        {
            OutLineObjRenderer.gameObject.SetActive(false);
            Renderer rn = GlowMoon.transform.GetChild(0).GetComponent<Renderer>();
            GlowMoon.SetActive(true);
            rn.material.DOFade(1, 0.5f).SetLink(GlowMoon);


            // Deactivating before activating restarts the effect even if it is already active.
            FinishEffect.SetActive(false);
            FinishEffect.SetActive(true);
            
            for (int i = 0; i < moonStrokeRendererList.Count; i++)
            {
                moonStrokeRendererList[i].gameObject.SetActive(false);
            }

            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00807.ogg");
            Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue008.ogg");
            yield return Coro.Wait(1.6f);
            Finish();
        }

        /// <summary>
        /// Turns off the prop camera that InitStroke switched on.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
        }

        protected StrokeMoon(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Both objects are found under 外框月 in this step's own hierarchy.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            GlowMoon = BaseView.FindObject("外框月/新汉字-新字教学-第2课道具-月字魔法阵月外框", transform);
            OutLineObjRenderer = BaseView.FindObject("外框月/新汉字-新字教学-第2课道具-月字魔法阵虚线月", transform).GetComponent<Renderer>();
        }

        /// <summary>
        /// The finish effect is looked up under outParent, outside this step's hierarchy.
        /// </summary>
        public override void FindOutside(Transform outParent)
        {
            FinishEffect = BaseView.FindObject("[月亮变身]/月牙法阵施法", outParent);
        }
    }
}
