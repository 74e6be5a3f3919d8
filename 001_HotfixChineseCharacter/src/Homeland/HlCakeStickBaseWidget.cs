/*
 * Drives a rotatable stick prop that holds a row of cake item widgets and lets the player spin it
 * by dragging around its screen-space centre. ShowTool or ShowToolWithAnima builds the item
 * widgets from the prefab's first child, animates the prop in, and then calls StartControlState,
 * which registers InputCheckUpdate as a per-frame handler. While that handler runs, dragging
 * rotates the prop about z. A guide timer shows an arrow and a looping voice prompt after five
 * idle seconds. HideTool and SetFailState leave control; the fail path shakes the prop and then
 * drops it under gravity through a second per-frame handler, MoveDown. OnDispose unregisters both
 * handlers.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using SGlobal = ILRuntime.Redstone.SGlobal;
using SResources = UnityEngine.Resources;
using UnityEngine.UI;
using TMPro;
using SInput = UnityEngine.Input;
using UnityEngine.Networking;
using UnityEngine.Playables;
using UnityEngine.AI;
using ArabicSupport;
using System;
using DG.Tweening;
using Application = UnityEngine.Application;
using App.Main;
using System.Linq;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCakeStickBaseWidget : BaseWidget
    {
        public const string AB = "homelandcakesprite.seg/prefab/hlcakestickbase.prefab";

        private string _currentToolName = "";
        /// <summary>
        /// Null until GenerateCake first runs; each GenerateCake call replaces it with a new list.
        /// </summary>
        private List<HlCakeSceneItemWidget> _currentCakeLists;

        /// <summary>
        /// True only while InputCheckUpdate is registered, so repeated ExitControlState calls
        /// unregister just once.
        /// </summary>
        private bool _hasCheckUpdate = false;

        /// <summary>
        /// Seconds of accumulated idle time before the guide arrow and voice prompt start.
        /// </summary>
        private float _guideMaxWaitTime = 5;
        /// <summary>
        /// Chosen per tool name by SetGuideArrowPosY and passed to ShowGuideArrowEffect when the
        /// guide starts.
        /// </summary>
        private Vector2 _guideArrowPos;
        private GuideUiToolWidget _currentGuideWidget;
        private bool _isCountGuideTime = false;
        private bool _isInGuideState = false;
        /// <summary>
        /// Accumulates only while _isCountGuideTime is set and no guide is showing; StopCountTime
        /// resets it but StartCountTime does not.
        /// </summary>
        private float _guideTime = 0f;

        /// <summary>
        /// Handle of the LoopPlayTipVoice coroutine, kept so StopGuideState can remove it from the
        /// scene.
        /// </summary>
        private ILRSCoroutine.CoroutineID _loopTipVoice = null;

        /// <summary>
        /// Screen position of the prop's pivot with z cleared, taken once when control starts; drag
        /// angles are measured around it.
        /// </summary>
        private Vector3 _centerPointOfCircle;
        private Vector3 _currentDragPos;
        /// <summary>
        /// Accumulated rotation; only z changes, and the whole vector is written to
        /// localEulerAngles each drag frame.
        /// </summary>
        private Vector3 _currentAngle = new Vector3(0, 0, 0);
        private Vector3 _lastDragPos;
        private float _disAngle = 0;

        /// <summary>
        /// Latest entrance or shake sequence, killed on dispose.
        /// </summary>
        private Sequence _s;
        private Vector3 _direc = Vector3.forward;

        protected override void OnDispose()
        {
            if (_s != null)
            {
                _s.Kill();
            }

            // Passing true only unregisters the input handler; the timer, guide and sound flags
            // are left as they are.
            ExitControlState(true);
            ExitMoveDownState();
            base.OnDispose();
        }

        protected HlCakeStickBaseWidget(Transform transform) : base(transform)
        {
        }
        
        /// <summary>
        /// Finds the first item whose CakeItemAll transform has the given name; if none matches,
        /// nothing happens.
        /// </summary>
        public void StartSceneCakeEnterWanState(string name)
        {
            for (int i = 0; i < _currentCakeLists.Count; i++)
            {
                if (_currentCakeLists[i].CakeItemAll.transform.name == name)
                {
                    _currentCakeLists[i].SetEnterWanState();
                    break;
                }
            }
        }

        /// <summary>
        /// When isFirstInit is true, no items are built and control is not started, so any existing
        /// list is kept and the prop only plays the drop animation.
        /// </summary>
        public void ShowToolWithAnima(string toolName,HlToolDes cakeEnum, int cakeCount, bool isFirstInit)
        {
            _currentToolName = toolName;
            
            SetGuideArrowPosY();
            
            transform.localScale = Vector3.one;
            transform.localPosition = new Vector3(0, 2f, 0);

            if (isFirstInit == false)
            {
                GenerateCake(cakeCount);
                InitCake(cakeEnum);
            }

            _s = DOTween.Sequence();

            // Bounce keyframes on local y: after a 0.2 s delay the prop goes from 2 to -0.35, then
            // 0.15, -0.1, 0.1 and settles at 0, taking 0.65 s of motion in all.
            _s.Append(transform.DOLocalMoveY(-0.35f, 0.3f).SetDelay(0.2f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .Append(transform.DOLocalMoveY(0.15f, 0.15f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .Append(transform.DOLocalMoveY(-0.1f, 0.1f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .Append(transform.DOLocalMoveY(0.1f, 0.05f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject)).Append(transform.DOLocalMoveY(0, 0.05f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .OnComplete(() =>
                {
                    // Control starts only once the bounce finishes, so the prop cannot be dragged
                    // while it is still moving.
                    if (isFirstInit == false)
                    {
                        StartControlState();
                    }
                }).SetLink(gameObject);
        }

        public void ShowTool(string toolName,HlToolDes cakeEnum, int cakeCount)
        {
            _currentToolName = toolName;
            SetGuideArrowPosY();
            // Items are built at once, but their InitCake waits until the 0.3 s elastic scale-up
            // completes.
            GenerateCake(cakeCount);
            transform.DOScale(1f, 0.3f).SetEase(Ease.OutElastic).OnComplete(() =>
            {
                InitCake(cakeEnum);
                //启动点击状态可以拖拽
                StartControlState();
            }).SetLink(gameObject);
        }

        public void GenerateCake(int cakeCount)
        {
            // Clamps to the number of slots under the first child; for example, asking for 6 with
            // 4 slots logs a warning and builds 4. Slots are used in sibling order.
            if (cakeCount > transform.GetChild(0).childCount)
            {
                Log.Info(transform+"甜甜圈数量和预制体配置数量不匹配  检查检查！！！",Color.red);
                cakeCount = transform.GetChild(0).childCount;
            }
            _currentCakeLists = new List<HlCakeSceneItemWidget>();
            for (int i = 0; i < cakeCount; i++)
            {
                _currentCakeLists.Add(AddWidget<HlCakeSceneItemWidget>(transform.GetChild(0).GetChild(i)));
            }
        }

        public void InitCake(HlToolDes cakeEnum)
        {
            for (int i = 0; i < _currentCakeLists.Count; i++)
            {
                _currentCakeLists[i].InitCake(cakeEnum);
            }
        }

        private void SetGuideArrowPosY()
        {
            // Maps each known tool name to the arrow offset in guide-layer UI units; unknown names
            // fall to the default, which has the same offset as the last case.
            switch (_currentToolName)
            {
                case "棍子01":
                    _guideArrowPos = new Vector2(0, 135);
                    break;
                case "棍子02":
                    _guideArrowPos = new Vector2(0, 128);
                    break;
                case "棍子03":
                    _guideArrowPos = new Vector2(0, 149);
                    break;
                case "棍子04":
                    _guideArrowPos = new Vector2(16, 184);
                    break;
                case "棍子05":
                    _guideArrowPos = new Vector2(39, 127);
                    break;
                case "棍子06":
                    _guideArrowPos = new Vector2(58, 210);
                    break;
                case "棍子07":
                    _guideArrowPos = new Vector2(-46, 130);
                    break;
                case "棍子08":
                    _guideArrowPos = new Vector2(2, 248);
                    break;
                case "棍子09":
                    _guideArrowPos = new Vector2(30.5f, 193.8f);
                    break;
                case "棍子10":
                    _guideArrowPos = new Vector2(2, 149);
                    break;
                case "棍子11":
                    _guideArrowPos = new Vector2(2, 149);
                    break;
                case "棍子12":
                    _guideArrowPos = new Vector2(15.1f, 133.6f);
                    break;
                case "棍子13":
                    _guideArrowPos = new Vector2(-48, 215);
                    break;
                case "棍子14":
                    _guideArrowPos = new Vector2(0, 191.2f);
                    break;
                case "棍子15":
                    _guideArrowPos = new Vector2(-24, 247);
                    break;
                case "棍子16":
                    _guideArrowPos = new Vector2(-25, 119);
                    break;
                case "棍子17":
                    _guideArrowPos = new Vector2(0, 185);
                    break;
                case "棍子18":
                    //甜点车
                    _guideArrowPos = new Vector2(12.8f, 189.5f);
                    break;
                default:
                    //甜点车
                    _guideArrowPos = new Vector2(12.8f, 189.5f);
                    break;
            }
        }

        public void HideTool(Action hideEndCallback)
        {
            // Input stops before the shrink starts, so the prop cannot be spun while it scales to
            // 0.1; it is then deactivated and the callback runs.
            ExitControlState(false);
            transform.DOScale(0.1f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                gameObject.SetActive(false);
                hideEndCallback?.Invoke();
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 进入点击并转动的状态
        /// </summary>
        public void StartControlState()
        {
            // The centre is not recomputed later, so it is only correct while the prop stays where
            // it was when control began.
            _centerPointOfCircle =
                AppCore.Facade.GetProxy<HlCakeSpriteProxy>("HlCakeSpriteProxy").mainCamera.WorldToScreenPoint(transform.position);
            _centerPointOfCircle.z = 0;
            _hasCheckUpdate = true;
            gameObject.HandleUpdateEvent(InputCheckUpdate);
            // On the proxy's first entry the timer is preset to its maximum, so the guide appears
            // on the first counting frame; clearing the flag makes this happen only once.
            if (AppCore.Facade.GetProxy<HlCakeSpriteProxy>("HlCakeSpriteProxy").hasFirstEnter)
            {
                _guideTime = _guideMaxWaitTime;
                AppCore.Facade.GetProxy<HlCakeSpriteProxy>("HlCakeSpriteProxy").hasFirstEnter = false;
            }
            StartCountTime();
        }

        /// <summary>
        /// 退出状态
        /// </summary>
        /// <param name="isDispose">是否为销毁时调用</param>
        public void ExitControlState(bool isDispose = false)
        {
            if (_hasCheckUpdate == false)
            {
                return;
            }

            _hasCheckUpdate = false;

            if (gameObject != null)
            {
                gameObject.UnHandleUpdateEvent(InputCheckUpdate);
            }
            
            // The timer, guide and sound are stopped only on a normal exit; during dispose they
            // are left alone.
            if (isDispose == false)
            {
                StopCountTime();
                StopGuideState();
                StopRotateSound();
            }
        }

        private void InputCheckUpdate()
        {
            if (SInput.GetMouseButtonDown(0) ||
                (SInput.touchCount > 0 && SInput.GetTouch(0).phase == TouchPhase.Began))
            {
                _lastDragPos = SInput.mousePosition;
            }

            if (SInput.GetMouseButton(0) ||
                (SInput.touchCount > 0 && (SInput.GetTouch(0).phase == TouchPhase.Moved ||
                                           SInput.GetTouch(0).phase == TouchPhase.Stationary)))
            {
                // A held pointer that has not moved stops the sound and returns early, which also
                // skips the release check, the guide timer and FixUpdateSceneItems for that frame.
                if (_lastDragPos == SInput.mousePosition)
                {
                    StopRotateSound();
                    return;
                }

                PlayRotateSound();
                StopCountTime();
                StopGuideState();
                _currentDragPos = SInput.mousePosition;

                // Both angles come from GetAngle around the same centre, so their difference is
                // the swept angle in degrees since the last frame.
                _disAngle = GetAngle(_currentDragPos, _centerPointOfCircle) -
                            GetAngle(_lastDragPos, _centerPointOfCircle);

                // Larger steps are dropped, such as crossing the ±180 seam (179 to -179 gives
                // -358). The last position is still updated below, so the next frame continues
                // smoothly.
                if (Mathf.Abs(_disAngle) < 100)
                {
                    // Within 25 pixels of the centre a small finger move sweeps a large angle, so
                    // the step is clamped to ±2 degrees.
                    if (Vector3.Distance(_currentDragPos,_centerPointOfCircle)<25)
                    {
                        if (_disAngle > 2)
                        {
                            _disAngle = 2;
                        }
                        else if(_disAngle < -2)
                        {
                            _disAngle = -2;
                        }
                    }
                    // Rotation is geared down: a 10 degree sweep turns the prop 7 degrees.
                    _currentAngle.z += _disAngle * (1) * 0.7f;

                    transform.localEulerAngles = _currentAngle;
                }

                _lastDragPos = _currentDragPos;
            }

            // Releasing restarts the idle count from zero, because any movement has already reset
            // it through StopCountTime.
            if (SInput.GetMouseButtonUp(0) || (SInput.touchCount > 0 && SInput.GetTouch(0).phase == TouchPhase.Ended))
            {
                StartCountTime();
                StopRotateSound();
            }

            if (_isInGuideState == false && _isCountGuideTime)
            {
                _guideTime = _guideTime + Time.deltaTime;
                if (_guideTime >= _guideMaxWaitTime)
                {
                    StopCountTime();
                    StartGuideState();
                }
            }

            // Runs every frame while control is active, including frames with no input.
            FixUpdateSceneItems();
        }

        /// <summary>
        /// 甜点托盘切换的时候把当前显示的甜点一起Fix转动
        /// </summary>
        private void FixUpdateSceneItems()
        {
            if (_currentCakeLists == null)
            {
                return;
            }
            for (int i = 0; i < _currentCakeLists.Count; i++)
            {
                _currentCakeLists[i].FixUpdate();
            }
        }

        /// <summary>
        /// Returns the direction from p1 toward p2 in degrees, in (-180, 180]. For example, p1
        /// (0,0) and p2 (1,1) gives distance √2 and acos 0.707 = π/4, which is 45. The Vector3
        /// arguments lose z in the conversion.
        /// </summary>
        private float GetAngle(Vector2 p1, Vector2 p2)
        {
            float dX = p2.x - p1.x;
            float dY = p2.y - p1.y;

            float distance = Mathf.Sqrt(Mathf.Pow(dX, 2) + Mathf.Pow(dY, 2));

            // If p1 equals p2 the distance is 0, so the result is NaN; the caller's Abs(NaN) < 100
            // test then fails and the frame's rotation is skipped.
            float acr = Mathf.Acos(dX / distance);

            // Equivalent to acr * 180 / π.
            float angle = 180 / (Mathf.PI / acr);

            if (dY < 0)
            {
                angle = -angle;
            }
            else if (dY == 0 && dX < 0)
            {
                // Acos of -1 already yields 180 here; this branch only keeps a negative zero dY
                // from flipping the sign.
                angle = 180;
            }

            return angle;
        }

        public void StartCountTime()
        {
            // Does not reset _guideTime, which keeps the first-entry preset from
            // StartControlState.
            if (_isCountGuideTime)
            {
                return;
            }

            _isCountGuideTime = true;
        }

        public void StopCountTime()
        {
            if (!_isCountGuideTime)
            {
                return;
            }

            _guideTime = 0;
            _isCountGuideTime = false;
        }

        public void StartGuideState()
        {
            if (_isInGuideState)
            {
                return;
            }

            _isInGuideState = true;

            // The guide widget is created on the guide UI layer the first time it is needed and
            // reused afterwards.
            if (_currentGuideWidget == null)
            {
                Transform tf = UnityEngine.Object.Instantiate<GameObject>(
                    AppCore.Res
                        .Load<GameObject>(
                            "homelandcakesprite.seg/prefab/guideuitool.prefab", Res.ReleasePolicy.Retained).Result,
                    AppCore.UI.GetLayerTransform(ViewLayer.GuideLayer)).transform;

                _currentGuideWidget = AddWidget<GuideUiToolWidget>(tf);
            }
            _loopTipVoice = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopPlayTipVoice());
        }

        public void StopGuideState()
        {
            if (!_isInGuideState)
            {
                return;
            }

            _isInGuideState = false;
            // Assumes the widget exists, which holds because _isInGuideState can only become true
            // in StartGuideState, where the widget is created.
            _currentGuideWidget.HideGuideArrowEffect();

            if (_loopTipVoice != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopTipVoice);
                _loopTipVoice = null;
            }
        }

        IEnumerator LoopPlayTipVoice()
        {
            // The arrow is shown once; the loop then plays the voice, waits for its length plus 5
            // seconds, and repeats until the guide state ends.
            _currentGuideWidget.ShowGuideArrowEffect(_guideArrowPos);
            while (_isInGuideState)
            {
                yield return Coro.Wait(Audio.Voice.Play("homelandcakesprite.seg/audio/voice/vjld04016.ogg", false).Length);
                yield return Coro.Wait(5f);
            }
        }

        /// <summary>
        /// _isPlayRotateSound records that rotation sound is wanted; _isPlayRotateSoundOver records
        /// whether the last clip has finished its length.
        /// </summary>
        private bool _isPlayRotateSound = false;
        private bool _isPlayRotateSoundOver = true;

        private void PlayRotateSound()
        {
            if (_isPlayRotateSound)
            {
                return;
            }

            _isPlayRotateSound = true;
            // A new clip starts only after the previous one has run its full length;
            // StopRotateSound just clears the wish flag and never cuts a playing clip.
            if (_isPlayRotateSoundOver)
            {
                _isPlayRotateSoundOver = false;
                DOTween.Sequence().AppendInterval(Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04006.ogg", false).Length)
                    .AppendCallback(() =>
                    {
                        _isPlayRotateSoundOver = true;
                    })
                    .SetLink(gameObject);
            }
        }

        private void StopRotateSound()
        {
            if (!_isPlayRotateSound)
            {
                return;
            }

            _isPlayRotateSound = false;
        }

        /// <summary>
        /// The shake turns +10, -20, +20 and -10 degrees about z over 0.36 s, ending where it
        /// began, and then switches to the falling handler.
        /// </summary>
        public void SetFailState()
        {
            ExitControlState(false);
            _s = DOTween.Sequence();
            _s.Append(transform.DOBlendableLocalRotateBy(_direc * 10, 0.06f, RotateMode.Fast).SetEase(Ease.Linear)
                .SetLink(gameObject)).Append(transform
                .DOBlendableLocalRotateBy(_direc * -20, 0.12f, RotateMode.Fast).SetEase(Ease.Linear)
                .SetLink(gameObject)).Append(transform
                .DOBlendableLocalRotateBy(_direc * 20, 0.12f, RotateMode.Fast).SetEase(Ease.Linear)
                .SetLink(gameObject)).Append(transform
            .DOBlendableLocalRotateBy(_direc * -10, 0.06f, RotateMode.Fast).SetEase(Ease.Linear)
            .SetLink(gameObject)).OnComplete(() =>
                {
                    _rotateSpeed = 0.5f;
                    _isMoveDownState = true;
                    // The fall starts at 2.2 units per second downward, and gravity adds 9.8 per
                    // second after that.
                    _velocity = new Vector3(0, -2.2f, 0);
                    gameObject.HandleUpdateEvent(MoveDown);
                }).SetLink(gameObject);
        }
        
        #region 掉落
        Vector3 _gravity = new Vector3(0, -9.8f, 0);
        private bool _isMoveDownState = false;
        private Vector3 _velocity;
        private float _angle;
        private float _rotateSpeed;
        /// <summary>
        /// Explicit Euler step: after one second the velocity is about -12 on y, and _angle has
        /// dropped by 0.5, giving -90 degrees on world y and +90 on z.
        /// </summary>
        void MoveDown()
        {
            _velocity = _velocity + _gravity * Time.deltaTime;
            transform.position += _velocity * Time.deltaTime;
            _angle -= Time.deltaTime*_rotateSpeed;
            transform.eulerAngles = new Vector3(0,_angle*180, -_angle*180);
        }
        /// <summary>
        /// Safe to call when no fall is active; the flag stops MoveDown from being unregistered
        /// twice.
        /// </summary>
        public void ExitMoveDownState()
        {
            if (_isMoveDownState)
            {
                _isMoveDownState = false;
                if (gameObject != null)
                {
                    gameObject.UnHandleUpdateEvent(MoveDown);
                }
            }
        }
        #endregion
    }
}
