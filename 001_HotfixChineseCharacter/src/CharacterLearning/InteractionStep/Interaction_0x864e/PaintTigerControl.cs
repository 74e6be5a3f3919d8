/*
 * Runs the tiger painting interaction tiger by tiger, with _paintCount selecting the current entry
 * in _tigers and in cameraPoints. Init wires the pen to the current tiger and registers the
 * callbacks. StartInteraction moves the camera, links each pen render texture to the tiger, and
 * brings the pen in. Coverage is measured by reading back the render textures and counting dark
 * pixels, both on pen release and once a second while the pen is held. When a tiger is fully
 * painted, the pen is rebuilt for the next tiger after a feedback pause. After the last tiger, the
 * pen leaves, the camera returns to its original point and the finish callback runs. On TV,
 * painting happens only through AutoPaint, triggered by the remote OK button or a mouse click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.InformationSave;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScreenAdapter;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    public partial class PaintTigerControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// CountPercent reads a square of this many pixels per side from each render texture, so it
        /// should match the size of the pen's render textures.
        /// </summary>
        public int renderTexSize = 128;
        /// <summary>
        /// Overwritten from the current tiger in GetReadyToPaint, so the inspector value only holds
        /// until then.
        /// </summary>
        public float targetPercent = 0.03f;
        /// <summary>
        /// Compared against the red channel. Since the painters draw black on white, a pixel whose
        /// red is at or below this value counts as painted.
        /// </summary>
        [Range(0, 1)]
        public float targetAlpha = 0.94f;

        /// <summary>
        /// Replaced in Init with the children p1 and p2. Because it is indexed by _paintCount, only
        /// two tigers can have a camera point.
        /// </summary>
        public List<Transform> cameraPoints;
        /// <summary>
        /// 画笔控件
        /// </summary>
        public PaintPenControl pen;
        /// <summary>
        /// 画笔控件移动的坐标
        /// </summary>
        public List<Transform> penPoints;

        private Camera _cam;
        private List<TigerControl> _tigers;
        /// <summary>
        /// Index of the tiger being painted. It starts at 0 and only FinishPaintOne increments it.
        /// </summary>
        private int _paintCount;
        private Transform _oriCamPoint;
        private List<RenderTexture> _rtList = new List<RenderTexture>();
        private System.Action _finishCallback;
        private CoroutineID _currentCor;
        private float _time;

        private Color[] _colors;
        private int _length;
        private int _count;

        private bool _isPainting;
        private bool _isPaintSomething;
        
        private bool _isShowGuide;
        private CoroutineID _checkCor;
        
        private bool _isFinishOne;
        private Camera _mainCamera;
        private bool _isTV;

        /// <summary>
        /// SetTarggetPaintCount must run before InitPaint and SetPaintSuccessCallback, because both
        /// of those act only on the painters that exist at the time. The pen is configured and then
        /// hidden. In Init it ends up non-interactive, and GetReadyToPaint enables it later.
        /// </summary>
        public void Init(Camera cam, List<TigerControl> tigers, Transform oriCamPoint, System.Action finishCallback)
        {
            _isTV = ChineseCharacterUtility.IsTV();
            pen.SetWorkState(false);
            pen.ResetLocalPos();
            pen.Out(true);
            pen.ShowObj();
            _cam = cam;
            _tigers = tigers;
            _oriCamPoint = oriCamPoint;
            _finishCallback = finishCallback;
            pen.SetTarggetPaintCount(_tigers[_paintCount].PaintCount);
            pen.InitTool(_cam, _tigers[_paintCount].targetPaintName);
            // The main camera is fetched before the painters are initialised with it.
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            pen.InitPaint(_mainCamera);
            pen.SetDownUpCallback(OnDownPen, OnUpPen);
            pen.SetPaintSuccessCallback(OnPaintSuccess);
            pen.SetInteractable(false);
            pen.inOutDistance = 1000;
            pen.HideObj();
            pen.isAutoHint = true;
            cameraPoints = new List<Transform>();
            cameraPoints.Add(transform.Find("相机点/p1"));
            cameraPoints.Add(transform.Find("相机点/p2"));
        }

        public void StartInteraction()
        {
            // The coroutine id is kept so that StopCurrentCor can cancel it.
            _currentCor = ChineseCharacterUtility.StartCor(RefSObject, GetReadyToPaint());
        }

        /// <summary>
        /// Rebuilds _rtList from the pen's current painters and hands each texture to the matching
        /// tiger part. The pen only slides in for the first tiger. For later tigers, FinishPaintOne
        /// has already tweened it into place. The sound stopped here is the one that
        /// WaitPaintFeedback starts between tigers.
        /// </summary>
        public IEnumerator GetReadyToPaint()
        {
            _rtList.Clear();
            MoveCameraToPoints(_paintCount);
            targetPercent = _tigers[_paintCount].targetPercent;
            _tigers[_paintCount].PlayPaintIdle();
            _tigers[_paintCount].ShowPaintStrokes();
            
            for (int i = 0; i < _tigers[_paintCount].PaintCount; i++)
            {
                _rtList.Add(pen.GetTexture(i));
                _tigers[_paintCount].SetPaintTexure(i, _rtList[i]);
            }
            yield return Coro.Wait(0.3f);
            pen.SetPositionLimit(100, 280, 100, 30, ScreenAdapterType.BottomLeft);
            Audio.Sound.GetInfo("z_0x864e.seg/audio/sound/sfxcgxzhu11801.ogg")?.Stop(false, true);
            yield return Coro.Wait(0.6f);
            if (_paintCount == 0)
            {
                pen.In(false);
                yield return Coro.Wait(pen.inOutDuration);
            }
            // Whenever the pen's hint fires, the guide and the hint voice are repeated.
            pen.SetHintCallback(() => 
            { 
                ShowGuide();
                PlayHintVoice();
            });
            ShowGuide();
            PlayHintVoice();
            // On TV the pen is never made interactive. Input comes only through the remote
            // listener and Update.
            if (_isTV)
            {
                AddRemoteControlButtonListen();
            }
            else
            {
                pen.SetWorkState(true);
                pen.SetInteractable(true);
            }
            pen.StartHint();
            _isPainting = true;
        }

        /// <summary>
        /// Later tigers always use one voice. On the first tiger, the voice depends on how many
        /// parts are already painted. Two or more painted parts play nothing.
        /// </summary>
        private void PlayHintVoice()
        {
            if (_paintCount > 0)
            {
                Audio.Voice.Play("z_0x864e.seg/audio/voice/vxzhu009.ogg");
            }
            else if (_tigers[_paintCount].currentPaintCount == 0)
            {
                Audio.Voice.Play("z_0x864e.seg/audio/voice/vxzhu001.ogg");
            }
            else if (_tigers[_paintCount].currentPaintCount == 1)
            {
                Audio.Voice.Play("z_0x864e.seg/audio/voice/vxzhu008.ogg");
            }
        }

        private void ShowGuide()
        {
        }

        /// <summary>
        /// Clears the guide through a notification and resets the flag.
        /// </summary>
        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
        }

        /// <summary>
        /// Any running check is removed before a new one starts, so only one CheckPaint loop runs
        /// per press.
        /// </summary>
        private void OnDownPen()
        {
            if (_isPainting)
            {
                _tigers[_paintCount].SetIsPainting(true);
                if (!_isPaintSomething)
                {
                    _tigers[_paintCount].ShineStrokeConstantly();
                }
            }
            HideGuide();
            if (null != _checkCor)
            {
                ChineseCharacterUtility.RemoveCor(_checkCor);
            }
            _checkCor = ChineseCharacterUtility.StartCor(RefSObject, CheckPaint());
        }

        /// <summary>
        /// The first successful stroke stops the constant stroke shine. The flag is reset only in
        /// OnUpPen, and only for the first tiger.
        /// </summary>
        private void OnPaintSuccess()
        {
            if (!_isPaintSomething)
            {
                _isPaintSomething = true;
                _tigers[_paintCount].StopShineConstantly();
            }
        }

        /// <summary>
        /// Releasing the pen stops the painting shine and checks coverage. If coverage falls short
        /// on the first tiger, the guide and voice play again. The check loop always ends on
        /// release.
        /// </summary>
        private void OnUpPen()
        {
            if (_isPainting)
            {
                _tigers[_paintCount].SetIsPainting(false);
                _tigers[_paintCount].StopShineConstantly();
                if (CountPercent() >= targetPercent)
                {
                    _tigers[_paintCount].ShowPaintPart();
                    FinishPaintOne();
                }
                else if (_paintCount == 0)
                {
                    _isPaintSomething = false;
                    ShowGuide();
                    PlayHintVoice();
                }
            }
            if (null != _checkCor)
            {
                ChineseCharacterUtility.RemoveCor(_checkCor);
            }
        }

        public void MoveCameraToPoints(int index) 
        { 
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", cameraPoints[index]);
        }

        /// <summary>
        /// Polls once a second while the pen is held, so a tiger can finish without a release.
        /// FinishPaintOne removes _checkCor, which ends this loop.
        /// </summary>
        private IEnumerator CheckPaint()
        {
            while (true)
            {
                yield return Coro.Wait(1);
                if (CountPercent() >= targetPercent)
                {
                    _tigers[_paintCount].ShowPaintPart();
                    FinishPaintOne();
                }
            }
        }

        /// <summary>
        /// Each render texture is copied into a temporary Texture2D, which is destroyed right after
        /// its pixels are taken. RenderTexture.active is reset to null. The return value is 0 if
        /// any part is below 70% of targetPercent, and otherwise the sum of the part percentages.
        /// For example, with a target of 0.03 the cutoff is 0.021. Parts at 0.02 and 0.05 return 0,
        /// while parts at 0.025 and 0.025 return 0.05, which passes.
        /// </summary>
        private float CountPercent()
        {
            var percents = new List<float>();
            for (int i = 0; i < _rtList.Count; i++)
            {
                RenderTexture.active = _rtList[i];
                var texture = new Texture2D(renderTexSize, renderTexSize, TextureFormat.ARGB32, false);
                texture.ReadPixels(new Rect(0, 0, renderTexSize, renderTexSize), 0, 0);
                texture.Apply();
                RenderTexture.active = null;
                _count = 0;
                _colors = texture.GetPixels();
                Object.Destroy(texture);
                _length = _colors.Length;
                for (int j = 0; j < _length; j++)
                {
                    if (_colors[j].r <= targetAlpha)
                    {
                        _count++;
                    }
                }
                // With 128 per side, _length is 16384, so 820 painted pixels give about 0.05.
                float percent = (float)_count / _length;
                percents.Add(percent);
                // The mark records each part once. Only the first part to reach the target raises
                // currentPaintCount from 0 to 1, which triggers the next hint voice and a single
                // shine.
                if (percent >= targetPercent && _tigers[_paintCount].earPaintStateMarks[i] == 0)
                {
                    _tigers[_paintCount].earPaintStateMarks[i] = 1;
                    _tigers[_paintCount].currentPaintCount++;
                    if (_tigers[_paintCount].currentPaintCount == 1)
                    {
                        PlayHintVoice();
                        _tigers[_paintCount].ShineStrokeOnce();
                    }
                }
            }
            //老虎2需要所有部分都画
            float tp = 0;
            for (int i = 0; i < percents.Count; i++)
            {
                if (percents[i] < targetPercent * 0.7f)
                {
                    return 0;
                }
                tp += percents[i];
            }
            return tp;
        }

        /// <summary>
        /// If the tiger is not fully painted, only the check loop stops and _isPainting is cleared.
        /// Otherwise _paintCount advances and the success callback is detached from the pen. After
        /// that, either the final result plays, or the pen is moved, rebuilt for the next tiger and
        /// restarted after the feedback pause.
        /// </summary>
        private void FinishPaintOne()
        {
            if (null != _checkCor)
            {
                ChineseCharacterUtility.RemoveCor(_checkCor);
            }
            _isPainting = false;
            if (_tigers[_paintCount].isPaintAll)
            {
                _paintCount++;
                pen.SetPaintSuccessCallback(null);
                if (_paintCount >= _tigers.Count) 
                {
                    // The last tiger is done. The pen is disabled and sent out, and
                    // ShowPaintResult takes over as the current coroutine.
                    StopCurrentCor();
                    if (_isTV)
                    {
                        RemoveRemoteControlButtonListen();
                    }
                    else
                    {
                        pen.SetWorkState(false);
                        pen.SetInteractable(false);
                    }
                    pen.Out(false);
                    _currentCor = ChineseCharacterUtility.StartCor(RefSObject, ShowPaintResult());
                }
                else
                {
                    if (_isTV)
                    {
                        RemoveRemoteControlButtonListen();
                    }
                    else
                    {
                        pen.SetWorkState(false);
                        pen.SetInteractable(false);
                    }
                    pen.StopHint();
                    // The pen moves to the transform information stored under that name for the
                    // next tiger, with the move taking 0.3s and the scale 0.1s.
                    pen.transform.DOMove(pen.transform.GetTransformInformation("老虎2").position, 0.3f).SetLink(pen.gameObject);
                    pen.transform.DOScale(pen.transform.GetTransformInformation("老虎2").localScale, 0.1f).SetLink(pen.gameObject);
                    pen.SetTarggetPaintCount(_tigers[_paintCount].PaintCount);
                    pen.InitTool(_cam, _tigers[_paintCount].targetPaintName, true);
                    pen.InitPaint(_mainCamera);
                    _currentCor = ChineseCharacterUtility.StartCor(RefSObject, WaitPaintFeedback(() => 
                    {
                        _currentCor = ChineseCharacterUtility.StartCor(RefSObject, GetReadyToPaint());
                    }));
                }
            }
        }

        /// <summary>
        /// Uses _paintCount - 1 because FinishPaintOne has already advanced the index to the next
        /// tiger. Feedback starts after 0.8s and the callback runs 2.5s later.
        /// </summary>
        private IEnumerator WaitPaintFeedback(System.Action callback)
        {
            yield return Coro.Wait(0.8f);
            _tigers[_paintCount - 1].PlayFeedback();
            Audio.Sound.Play("z_0x864e.seg/audio/sound/sfxcgxzhu11801.ogg");
            yield return Coro.Wait(2.5f);
            callback?.Invoke();
        }

        /// <summary>
        /// The pen hides once its out tween has had time to finish. The second wait makes the
        /// feedback start 0.8s after the first wait began. The camera returns 2.5s later, and the
        /// finish callback fires 0.5s after that.
        /// </summary>
        private IEnumerator ShowPaintResult()
        {
            yield return Coro.Wait(pen.inOutDuration);
            pen.Hide();
            yield return Coro.Wait(0.8f - pen.inOutDuration);
            _tigers[_paintCount - 1].PlayFeedback();
            Audio.Sound.Play("z_0x864e.seg/audio/sound/sfxcgxzhu11802.ogg");
            yield return Coro.Wait(2.5f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", _oriCamPoint);
            yield return Coro.Wait(0.5f);
            FinishPaint();
            yield return Coro.Wait(0.5f);
            Audio.Sound.GetInfo("z_0x864e.seg/audio/sound/sfxcgxzhu11801.ogg")?.Stop(false, true);
        }

        private void FinishPaint()
        {
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Cancels only the coroutine stored in _currentCor.
        /// </summary>
        private void StopCurrentCor()
        {
            if (null != _currentCor)
            {
                ChineseCharacterUtility.RemoveCor(_currentCor);
            }
        }

        public void HidePen()
        {
            pen.HideObj();
        }

        /// <summary>
        /// The render textures came from the pen's painters and are destroyed here along with this
        /// widget.
        /// </summary>
        protected override void OnDispose()
        {
            RemoveRemoteControlButtonListen();
            base.OnDispose();

            for (int i = 0; i < _rtList.Count; i++)
            {
                if (null != _rtList[i])
                {
                    Object.Destroy(_rtList[i]);
                }
            }
        }

        /// <summary>
        /// Listening is removed first so that further presses cannot start a second automatic paint
        /// while one is running. PlayAutoPaint adds it back only after the first tiger's first
        /// part.
        /// </summary>
        private void AutoPaint()
        {
            HideGuide();
            RemoveRemoteControlButtonListen();

            _tigers[_paintCount].StopShineConstantly();
            ChineseCharacterUtility.StartCor(RefSObject, PlayAutoPaint());
        }

        /// <summary>
        /// Path child 2 holds the waypoints for later tigers. For the first tiger, child 0 or child
        /// 1 is the start point depending on how many parts are painted, and the pen then wiggles
        /// 100 units right over four 0.25s yoyo loops, about 1s in all. The part painted is chosen
        /// the same way. After 1s, the first part of the first tiger raises the count and resumes
        /// listening, while the other cases finish the tiger.
        /// </summary>
        private IEnumerator PlayAutoPaint()
        {
            var points = BaseView.FindObject("path", transform).transform;
            Vector3 firstPoint = Vector3.zero;
            Vector3[] wps = new Vector3[] { };
            if (_paintCount > 0)
            {
                var p = points.GetChild(2);
                firstPoint = p.position;
                wps = new Vector3[p.childCount];
                for (int i = 0; i < p.childCount; i++)
                {
                    wps[i] = p.GetChild(i).position;
                }
            }
            else if (_tigers[_paintCount].currentPaintCount == 0)
            {
                firstPoint = points.GetChild(0).position;
            }
            else if (_tigers[_paintCount].currentPaintCount == 1)
            {
                firstPoint = points.GetChild(1).position;
            }
            //move to first point
            pen.transform.DOMove(firstPoint, 0.3f).SetLink(pen.gameObject);
            yield return Coro.Wait(0.4f);
            //move
            if (wps.Length > 0)
            {
                pen.transform.DOPath(wps, 1, PathType.Linear, PathMode.Full3D).SetLink(pen.gameObject);
            }
            else
            {
                pen.transform.DOBlendableMoveBy(pen.transform.right * 100, 0.25f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear).SetLink(pen.gameObject);
            }
            //paint
            if (_paintCount == 0)
            {
                _tigers[_paintCount].AutoPaint(_tigers[_paintCount].currentPaintCount == 0 ? 1 : 0);
            }
            else
            {
                _tigers[_paintCount].AutoPaint(_tigers[_paintCount].currentPaintCount);
            }
            yield return Coro.Wait(1);

            if (_paintCount > 0)
            {
                _tigers[_paintCount].ShowPaintPart();
                FinishPaintOne();
            }
            else if (_tigers[_paintCount].currentPaintCount == 0)
            {
                _tigers[_paintCount].currentPaintCount++;
                _isPaintSomething = false;
                PlayHintVoice();
                AddRemoteControlButtonListen();
            }
            else if (_tigers[_paintCount].currentPaintCount == 1)
            {
                _tigers[_paintCount].ShowPaintPart();
                FinishPaintOne();
            }
        }

        /// <summary>
        /// Update is hooked as a frame handler only on TV, together with the remote button handler.
        /// </summary>
        private void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                gameObject.HandleUpdateEvent(Update);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                // The gameObject may already be gone when this is called from OnDispose.
                if (null != gameObject)
                {
                    gameObject.UnHandleUpdateEvent(Update);
                }
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses are ignored unless the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            var button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.OkFormat)
            {
                AutoPaint();
            }
        }

        private void Update()
        {
            // While the listener is active, any left mouse press starts an automatic paint.
            if (Input.GetMouseButtonDown(0))
            {
                AutoPaint();
            }
        }
    }
}
