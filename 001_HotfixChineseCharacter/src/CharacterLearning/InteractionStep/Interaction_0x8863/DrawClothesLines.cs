/*
 * Lets the child trace a clothes line on the cloth by dragging a pen along a fixed path. Each drag
 * is projected onto the path's local direction and moves the pen forward, while a paint render
 * texture stamps the brush at the pen's screen position and masks the line's material. The call
 * order is Init, then InitStep, then StartStep. Drags, TV remote presses (which play the stroke
 * automatically), release near the end, and the hint coroutine all share the same progress,
 * finished flag and guide state. Completion restores the original mask, shrinks the pen and calls
 * the step's finish callback once.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Babybus.Evo.Paint;
using DG.Tweening;
using UnityEngine;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8863
{
    public class DrawClothesLines : BaseWidgetWithSObject
    {
        public Transform Pen { get; private set; }
        public Transform PenDragPoint { get; private set; }
        public Renderer ClothesLineRenderer { get; private set; }
        public Transform Cloth { get; private set; }
        ///画的误差范围
        public float dis = 0.8f;
        public bool isTv;
        /// <summary>
        /// Filled by Init from the children of the path node, in child order; InitStep needs at
        /// least two of them, since it reads the second point.
        /// </summary>
        public List<Transform> wayPoints;
        public Texture brushTex;
        /// <summary>
        /// Scale handed to the painter's brush in InitStep.
        /// </summary>
        public float brushSize = 0.2f;

        private Camera _cam;
        private bool _isFinished;
        private DragEvent3D _event;
        private PaintManager _painter;
        private Material _lineMaterial;
        private Texture _oriTex;
        private Vector3[] _wps;
        private Vector3 _currentLine;
        /// <summary>
        /// Position along the path, as time on a tween of duration 1, so 0 is the start and 1 is
        /// the end; drags, auto-draw and the guide all read it.
        /// </summary>
        private float _currentProgress;
        private int _pathIndex;
        private Tween _drawTween;
        private float _pathLength;
        private Ray _ray;
        private Plane _plane;
        private float _rayPlaneDistance;
        /// <summary>
        /// Keeps the pen under the finger at the same relative spot it was grabbed, so the pen does
        /// not jump to the pointer on the first drag.
        /// </summary>
        private Vector3 _dragPointAndPenPointOffset;
        private Vector3 _dragPos;

        private Vector3 _lastPos;
        private Vector3 _targetPos;
        private Vector3 _currentPos;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _hintCor;
        private Camera _mainCamera;
        private bool _isShowGuide;
        private Tween _guideTween;
        private Action _finish;
        protected DrawClothesLines(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            Pen = FindObject("MakeClothes/铅笔", outParent).transform;
            PenDragPoint = FindObject("MakeClothes/铅笔", outParent).transform;
            ClothesLineRenderer = FindObject("MakeClothes/衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作/clothesLine", outParent).GetComponent<Renderer>();
            Cloth = FindObject("MakeClothes/衣服布", outParent).transform;
        }
        public void Init()
        {
            Pen.gameObject.SetActive(false);
            Cloth.gameObject.SetActive(false);
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCamera = sceneCameraProxy.mainCameraWidget.Self_Camera;
            wayPoints = new List<Transform>();
            // The path points are children of a node under the parent of this widget, not under
            // the cloth found by FindOutside.
            Transform parent = transform.parent.Find("衣服布/汉字新字教学@衣和剪刀_汉字-衣_裁剪动作/clothesLine/路径点");
            //获取路径编辑器中的路径点
            int len = parent.childCount;
            for (int i = 0; i < len; i++)
            {
                wayPoints.Add(parent.GetChild(i));
            }
        }

        ///初始化绘制步骤数据，每次绘制步骤开局调用
        public void InitStep(Camera cam, Action finish)
        {
            // InitStep reloads the brush, rebuilds the painter and tween, and resets progress, so
            // calling it again starts the stroke over.
            brushTex = AppCore.Res.Load<Texture>("z_0x8863.seg/texture/brush.png").Result;
            _painter = PaintManager.Instance;
            _cam = cam;
            _finish = finish;
            _event = AddWidget<DragEvent3DWidget>(Pen).SetDrag(cam, OnDown, OnDrag, OnUp);
            _event.SetUpdatePositionState(false);
            if (_painter != null)
            {
                // Clears earlier paint state before Init creates a fresh 128-size render texture
                // for this step.
                _painter.Destroy();
            }
            _painter.Init("clothesLine", brushTex, Color.white, 128, _cam);
            _painter.SetBrushColor(Color.black);
            _painter.SetBrushScale(brushSize);
            _lineMaterial = ClothesLineRenderer.material;
            _oriTex = _lineMaterial.GetTexture("_MaskTex");
            // The painted render texture becomes the line's mask, so only the parts already traced
            // show; the original mask is kept to restore on completion.
            _lineMaterial.SetTexture("_MaskTex", _painter.GetRenderTexture());
            if (_drawTween != null)
            {
                _drawTween.Kill();
            }
            _wps = new Vector3[wayPoints.Count];
            for (int i = 0; i < wayPoints.Count; i++)
            {
                _wps[i] = wayPoints[i].position;
                // Waypoints are moved to the pen's height so the path lies on the same horizontal
                // plane that drags are projected onto.
                _wps[i].y = Pen.position.y;
            }
            // A closed path with linear ease and timeScale 0 never plays by itself; Goto on
            // progress places the pen, and PathLength after ForceInit gives the world length used
            // to scale drag distances.
            _drawTween = Pen.DOPath(_wps, 1).SetOptions(true).SetLink(gameObject);
            _drawTween.SetEase(Ease.Linear);
            _drawTween.timeScale = 0;
            _drawTween.ForceInit();
            _pathLength = _drawTween.PathLength();
            _currentProgress = 0;
            _pathIndex = 0;
            _currentLine = _wps[_pathIndex + 1] - _wps[_pathIndex];
            // Horizontal plane through the drag point; every pointer ray is cut against it to get
            // a world position.
            _plane = new Plane(Vector3.up, PenDragPoint.position);
            _event.enabled = false;
        }
        
        public void StartStep()
        {
            Pen.gameObject.SetActive(true);
            Cloth.gameObject.SetActive(true);
            // Both objects pop in from scale zero; input is enabled only when the cloth's pop
            // finishes, and only if the object is still active then.
            Pen.DOScale(0,0.3f).From().SetLink(gameObject);
            Cloth.DOScale(0, 0.3f).From().SetLink(gameObject).OnComplete(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    _event.enabled = true;
                    if (_hintCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_hintCor);
                    }
                    _hintCor = ChineseCharacterUtility.StartCor(RefSObject,Hint());
                    ShowGuide();
                    if (isTv)
                    {
                        RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                    }
                }
            });
        }
        private void OnPressTVButton(object buttonObject)
        {
            // Ignores presses unless the default remote layout is active and drag input is live,
            // so a press during auto-draw or after completion does nothing.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if (!_event.enabled)
            {
                return;
            }
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.Left ||
                button == RemoteControlButton.Up ||
                button == RemoteControlButton.Right ||
                button == RemoteControlButton.Down ||
                button == RemoteControlButton.OK)
            {
                _event.enabled = false;
                if (_hintCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_hintCor);
                }
                StopGuide();
                // Any direction key or OK gives up manual tracing: input, hints and guide are
                // stopped and the whole stroke plays automatically.
                ChineseCharacterUtility.StartCor(RefSObject,AutoDraw());
            }
        }
        private IEnumerator AutoDraw()
        {
            _currentProgress = 0;
            float deltaTime = 0;
            // Progress grows by each frame's delta time, so the full path takes about one second;
            // for example, at 60 fps it grows by about 0.0167 per frame.
            while (_currentProgress < 1)
            {
                deltaTime = Time.deltaTime;
                _currentProgress += deltaTime;
                _drawTween.Goto(_currentProgress);
                _painter.OldPainting(_cam.WorldToScreenPoint(Pen.position));
                yield return Coro.Wait(deltaTime);
            }
            _isFinished = true;
            // Same completion as in OnDrag: restore the original mask, stop the drawing sound and
            // finish after the pen shrinks.
            _lineMaterial.SetTexture("_MaskTex", _oriTex);
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            ((IAudioControl)Audio.Sound.GetInfo("z_0x8863.seg/audio/sound/sfxcgxzyi07201.ogg"))?.Stop();
            Pen.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    Finish();
                }
            });
        }
        private void OnDown(DragEvent3D ed)
        {
            _ray = _cam.ScreenPointToRay(ed.PointerEventData.position);
            // The return value is ignored; the distance is used as it comes back.
            _plane.Raycast(_ray, out _rayPlaneDistance);
            _dragPos = _ray.GetPoint(_rayPlaneDistance);
            _dragPointAndPenPointOffset = Pen.position - _dragPos;
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
            }
            StopGuide();
            Audio.Sound.Play("z_0x8863.seg/audio/sound/sfxcgxzyi07201.ogg", true);
        }
        private void OnDrag(DragEvent3D ed)
        {
            _ray = _cam.ScreenPointToRay(ed.PointerEventData.position);
            _plane.Raycast(_ray, out _rayPlaneDistance);
            _currentPos = _ray.GetPoint(_rayPlaneDistance) + _dragPointAndPenPointOffset;
            _lastPos = _drawTween.PathGetPoint(_currentProgress);
            // The local path direction is taken from the current point to a point 0.01 further in
            // progress.
            _targetPos = _drawTween.PathGetPoint(_currentProgress + 0.01f);

            Vector3 _dragLine = _currentPos - _lastPos;
            _currentLine = _targetPos - _lastPos;
            // Scalar projection of the drag onto the path direction, so sideways motion is
            // dropped; a drag of (0.3, 0, 0.4) on a path heading along x gives 0.3.
            float distance = Vector3.Dot(_dragLine, _currentLine) / _currentLine.magnitude;
            // Only forward moves shorter than dis count; moving backward or too far ahead of the
            // pen leaves progress unchanged.
            if (distance > 0 && distance < dis)
            {
                // Converts world distance to progress; with a path 10 long, 0.3 adds 0.03.
                distance /=_pathLength;
                _currentProgress += distance;
                _drawTween.Goto(_currentProgress);
                _painter.OldPainting(_cam.WorldToScreenPoint(Pen.position));
                // The finished flag keeps this block from running twice while the pen keeps moving
                // past the end.
                if (_currentProgress >= 1 && !_isFinished)
                {
                    _isFinished = true;
                   
                    _lineMaterial.SetTexture("_MaskTex", _oriTex);
                    _event.enabled = false;
                    //关闭提示语音动效
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    ((IAudioControl)Audio.Sound.GetInfo("z_0x8863.seg/audio/sound/sfxcgxzyi07201.ogg"))?.Stop();
                    Pen.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() =>
                    {
                        if (gameObject.activeInHierarchy)
                        {
                            Finish();
                        }
                    });
                }
            }
        }
        private void OnUp(DragEvent3D ed)
        {
            // Releasing at 90 percent or more of the path counts as done, so the last stretch need
            // not be traced exactly.
            if (_currentProgress >= 0.9 && !_isFinished)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
                _isFinished = true;
                
                _lineMaterial.SetTexture("_MaskTex", _oriTex);
                _event.enabled = false;
                //关闭提示语音动效
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                Pen.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() =>
                {
                    if (gameObject.activeInHierarchy)
                    {
                        Finish();
                    }

                });
            }
            else
            {
                if (_hintCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_hintCor);
                }

                _hintCor = ChineseCharacterUtility.StartCor(RefSObject,Hint());
                // After a release, the hint timer restarts; the guide shows at once only if the
                // child has barely begun, below 2 percent.
                if (_currentProgress < 0.02f)
                {
                    ShowGuide();
                }
            }
            ((IAudioControl)Audio.Sound.GetInfo("z_0x8863.seg/audio/sound/sfxcgxzyi07201.ogg"))?.Stop();
        }
        private IEnumerator Hint()
        {
            // Shows the guide every 5 seconds until the stroke is finished; it is removed on
            // touch, on TV auto-draw and on finish.
            while (!_isFinished)
            {
                yield return Coro.Wait(5);
                ShowGuide();
            }
        }

        private void ShowGuide()
        {
            if (_isFinished)
            {
                return;
            }

            Vector3 guidePos = _drawTween.PathGetPoint(_currentProgress + 0.007f);
            Vector3 guideDirPos = Pen.position + (guidePos - Pen.position).normalized * 0.5f;
            // Nudges the pen 4 times toward a point just ahead on the path; an even yoyo loop
            // count ends back at the start.
            _guideTween = Pen.DOMove(guidePos, 0.2f, false).SetLoops(4, LoopType.Yoyo).SetLink(gameObject);
            Audio.Voice.Play("z_0x8863.seg/audio/voice/vxzyi003.ogg");
            // The drag-guide notification is sent once, until StopGuide clears the flag; pen and
            // direction points are mapped from main-camera screen space to UI-camera world space
            // with z set to 0.
            if (!_isShowGuide)
            {
                Vector3 start = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(Pen.position));
                start.z = 0;
                Vector3 end = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(guideDirPos));
                end.z = 0;
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide",start,end,true);
                _isShowGuide = true;
            }
        }
        private void StopGuide()
        {
            _isShowGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            ((IAudioControl)Audio.Voice.GetInfo("z_0x8863.seg/audio/voice/vxzyi003.ogg"))?.Stop();
            if (_guideTween != null && _guideTween.active)
            {
                // Kill with complete true jumps the nudge to its end state, which puts the pen
                // back where it started rather than leaving it mid-nudge.
                _guideTween.Kill(true);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveCor(_hintCor);
            if (isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }
        /// <summary>
        /// Unregisters the remote handler, stops hints and guide, then reports completion to the
        /// owner.
        /// </summary>
        private void Finish()
        {
            if (isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
            }
            StopGuide();
            _finish?.Invoke();
        }
    }
}
