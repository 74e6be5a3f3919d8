/*
 * Runs one floating bubble in the house scene, from its rise, through a click, to a break or the
 * tool it hands over. Init resolves the child objects and leaves the bubble hidden. SetBubbleType
 * and SetBubbleOriPos configure it, and AutoMove launches it. Clicking a 无 bubble breaks it.
 * Clicking either gift type moves the camera and opens a question, and ContinueClickTool then runs
 * a coroutine that either delivers a cleaning tool or turns the bubble into a draggable stick.
 * Releasing the stick over a scene sprite sends a notification, and GetSprite then wraps that
 * sprite. Every ending path resets the widget and invokes the next-bubble callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBubbleWidget : HlHouseToolBaseWidget
    {
        public const string AB = "homelandspritehouse.seg/prefab/卫生间/bubble.prefab";

        /// <summary>
        /// 无 bubbles only break on click. The other two types show the gift box, lead to a
        /// question, and then to the tool coroutine matching the type.
        /// </summary>
        public enum BubbleType
        {
            无      = 0,
            厕所清洁剂 = 1,
            泡泡棒   = 2,
        }

        /// <summary>
        /// Set only through SetBubbleType. AutoMove, ClickUp, ResetBubble and ContinueClickTool all
        /// branch on it.
        /// </summary>
        public BubbleType BubbleEnum => _bubbleEnum;
        private BubbleType _bubbleEnum;

        /// <summary>
        /// True from the end of OnClickPaoPaoTool until ResetBubble. While true, clicks and drags
        /// are handled as bubble-stick input instead of as a click on a floating bubble.
        /// </summary>
        public bool IsPaoPao => _isPaoPao;
        
        private Animator _bubbleAnim;
        private Animator _bubbleStickAnim;
        private GameObject _giftBox;
        private GameObject _bubbleStick;
        private GameObject _cleanTool;
        private GameObject _bubbleBroken;
        private GameObject _bubblesEffect;
        private GameObject _bubbleDisappearEffect;
        private GameObject _normalShowEffect;
        private BoxCollider _checkBox;

        private Transform _getSpriteTrans;
        private Transform _bubbleBrokenParent;
        private Transform _bubbleDisappearEffectParent;
        private Transform _bubbleSprite;
        private Transform _oriSpriteParent;
        private Transform _checkPoint;
        
        /// <summary>
        /// Local spawn points for the two sides. AutoMove, SetBubbleOriPos and ResetBubble all
        /// return the bubble to one of these.
        /// </summary>
        private Vector3 _oriPosLeft = new Vector3(0.022f, 0.523f, 0f);
        private Vector3 _oriPosRight = new Vector3(-0.59f, 0.285f, -0.096f);
        private bool _isLeft;
        private bool _isPaoPao;
        /// <summary>
        /// True between GetSprite and ResetBubble. While true, the drag height is clamped and a
        /// plain tap breaks the bubble.
        /// </summary>
        private bool _isHasSprite;
        /// <summary>
        /// Records that SetDragState was applied on ClickDown, so RemoveDragState runs once, from
        /// ClickUp or ResetBubble.
        /// </summary>
        private bool _isSetDragState;
        /// <summary>
        /// Set when a stick release hits a sprite detector. GetSprite or GetNoneSprite clears it.
        /// </summary>
        public bool isChecking;
        public bool hasClick;
        /// <summary>
        /// Invoked on every ending path (break, no sprite found, clean tool delivered) so the owner
        /// can continue with the next bubble.
        /// </summary>
        private Action _nextBubbleCallBack;
        /// <summary>
        /// Five-second countdown started by GetSprite that breaks the bubble. It is paused while
        /// dragging, resumed on release, and killed by a tap.
        /// </summary>
        private Sequence _waitBubbleBreak;
        /// <summary>
        /// Drifts the bubble sideways during AutoMove. Its completion breaks the bubble, so every
        /// path that takes over the bubble kills it first.
        /// </summary>
        private Sequence _moveSeq;
        private Vector3 _machinePos;
        /// <summary>
        /// Handle of the looping drag sound. It is null whenever the sound is not playing.
        /// </summary>
        private IAudioPlaybackInfo _audioPlaybackInfo;
        /// <summary>
        /// Id of the tool coroutine started by ContinueClickTool. ResetBubble and OnDispose use it
        /// to remove that coroutine.
        /// </summary>
        private ILRSCoroutine.CoroutineID _geneToolCor;

        protected HlHouseBubbleWidget(Transform transform) : base(transform)
        {
            
        }

        /// <summary>
        /// Must run before any other member, because every child reference is resolved here. It
        /// leaves the object inactive until AutoMove.
        /// </summary>
        public void Init(Vector3 machinePos, Action nextBubble)
        {
            InitNormalData();
            _machinePos = machinePos;
            _bubbleAnim = BaseView.FindObject("汉字@泡泡_精灵之家_NOani_0", transform).GetComponent<Animator>();
            transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            transform.DOScale(0.1f, 0.3f).SetLink(gameObject);
            _giftBox = BaseView.FindObject("汉字@礼物盒_NOani_0", transform);
            _bubbleStick = BaseView.FindObject("汉字@泡泡棒_精灵之家_NOani_0", transform);
            _bubbleStickAnim = _bubbleStick.GetComponent<Animator>();
            _bubbleStickAnim.speed = 0;
            _cleanTool = BaseView.FindObject("汉字主版本-精灵之家-精灵岛与汉字的结合-清洁剂", transform);
            _mainCamera = HouseProxy.mainCamera;
            _dragTrans = transform;
            // The drag plane faces the z axis through the widget's position, so drags move the
            // bubble at that depth. ShowSpriteToBubble moves the plane to the sprite's depth, and
            // ResetBubble restores it.
            _dragPlane = new Plane(new Vector3(0, 0, 1), _dragTrans.position);
            _bubbleBroken = BaseView.FindObject("BubbleBroken", transform);
            // The effect's original parent is kept because ShowBrokenBubbleEffect moves the effect
            // out under transform.parent and first needs to put it back to reset its local pose.
            _bubbleBrokenParent = _bubbleBroken.transform.parent;
            _bubbleDisappearEffect = BaseView.FindObject("汉字@泡泡棒_精灵之家_NOani_0/BubbleStrikeDispearEffect", transform);
            // Kept for the same reason, so ShowBubbleStickDisappearEffect can reset this effect
            // before detaching it again.
            _bubbleDisappearEffectParent = _bubbleDisappearEffect.transform.parent;
            _bubblesEffect = BaseView.FindObject("汉字@泡泡棒_精灵之家_NOani_0/泡泡棒_1/泡泡棒_2/泡泡棒_3/泡泡棒_4/泡泡棒_5/泡泡棒_8/BubblesEffect", transform);
            _normalShowEffect = BaseView.FindObject("normalEffect", transform);
            App.Main.EffectManager.ShowHolders("normalEffect", _normalShowEffect);
            _checkBox = BaseView.FindObject("Box", transform).GetComponent<BoxCollider>();
            _checkPoint = BaseView.FindObject("汉字@泡泡棒_精灵之家_NOani_0/checkPoint", transform).transform;
            _nextBubbleCallBack = nextBubble;
            gameObject.SetActive(false);
        }

        public void SetBubbleCheckBox(bool isEnable)
        {
            _checkBox.enabled = isEnable;
        }

        /// <summary>
        /// Stores the type used later. Only the gift box visibility and, for 泡泡棒, the drag scale
        /// factor take effect immediately.
        /// </summary>
        public void SetBubbleType(BubbleType bubbleEnum)
        {
            _bubbleEnum = bubbleEnum;
            switch (_bubbleEnum)
            {
                case BubbleType.泡泡棒:
                    SetDragScaleFactor(1.5f);
                    break;
                case BubbleType.厕所清洁剂:
                    _giftBox.SetActive(true);
                    break;
                case BubbleType.无:
                    _giftBox.SetActive(false);
                    break;
            }
        }

        public void SetBubbleOriPos(bool isLeft)
        {
            _isLeft = isLeft;
            transform.localPosition = isLeft ? _oriPosLeft : _oriPosRight;
        }

        /// <summary>
        /// Restarts the float from the spawn point, killing earlier tweens first so they do not
        /// stack. Over 4 s the bubble rises to local y 1.7, grows to 0.25 for 无 or 0.33 otherwise,
        /// and moves to z 0.2 or -0.2.
        /// </summary>
        public void AutoMove()
        {
            transform.DOKill();
            _moveSeq?.Kill();
            gameObject.SetActive(true);
            _bubbleAnim.gameObject.SetActive(true);
            _checkBox.enabled = true;
            transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            transform.localPosition = _isLeft ? _oriPosLeft : _oriPosRight;
            float deZ = _bubbleEnum == BubbleType.无 ? 0.2f : -0.2f;
            float oldX = _isLeft ? _oriPosLeft.x : _oriPosRight.x;
            transform.DOLocalMoveY(1.7f, 4f).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DOScale(_bubbleEnum == BubbleType.无 ? 0.25f : 0.33f, 4f).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DOLocalMoveZ(deZ, 4f).SetEase(Ease.Linear).SetLink(gameObject);
            float deX, deX2;
            // The sideways legs take xDelay, then 0.5 s, then 3.5 - xDelay, which always adds up
            // to 4 s to match the other tweens. For example, with xDelay 1.8 the legs are 1.8 +
            // 0.5 + 1.7 = 4.0.
            float xDelay = UnityEngine.Random.Range(1f, 2.5f);
            _moveSeq = DOTween.Sequence();
            // Left bubbles drift up to ±0.3 per leg, so up to ±0.6 in total. Right bubbles drift
            // up to ±0.1 per leg.
            if (_isLeft)
            {
                deX = UnityEngine.Random.Range(-0.3f, 0.3f);
                deX2 = UnityEngine.Random.Range(-0.3f, 0.3f);
            }
            else
            {
                deX = UnityEngine.Random.Range(-0.1f, 0.1f);
                deX2 = UnityEngine.Random.Range(-0.1f, 0.1f);
            }
            _moveSeq.Append(transform.DOLocalMoveX(oldX + deX, xDelay).SetEase(Ease.Linear).SetLink(gameObject)).AppendInterval(0.5f)
                .Append(transform.DOLocalMoveX(oldX + deX + deX2, 3.5f - xDelay).SetEase(Ease.Linear).SetLink(gameObject)).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(()=>
                {
                    // A bubble nobody clicked breaks at the end of its float, with the effect at
                    // full scale.
                    BreakBubble(1f);
                });
        }

        /// <summary>
        /// In stick mode a press counts as a tap until BeginDrag clears _isClicking. The drag-state
        /// flag lets ClickUp undo SetDragState.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
            if (_isPaoPao)
            {
                _isClicking = true;
                _isSetDragState = true;
            }
        }

        /// <summary>
        /// With a sprite wrapped, the screen y is clamped to between 0 and 60% of the screen
        /// height. For example, on a 1080-pixel screen the limit is 648 before conversion to a
        /// world position.
        /// </summary>
        public override Vector3 GetPosition(Vector2 position)
        {
            if (_isHasSprite)
            {
                position.y = Mathf.Clamp(position.y, 0, Screen.height * 0.6f);
            }
            return base.GetPosition(position);
        }

        /// <summary>
        /// Starting a drag turns the press from a tap into a drag. It also stops the stick's
        /// bobbing tween and recentres the stick.
        /// </summary>
        protected override void BeginDrag(PointerEventData data)
        {
            base.BeginDrag(data);
            if (_isPaoPao)
            {
                _bubbleStick.transform.DOKill();
                _bubbleStick.transform.localPosition = Vector3.zero;
                _isClicking = false;
                SetDragState();
                _isCanDrag = true;
                _isDraging = true;
                ChineseCharacterUtility.ChangeLayer(_bubblesEffect.transform, 4);
                _bubblesEffect.SetActive(true);
            }
            if (_isHasSprite)
            {
                // The break countdown stops while a wrapped sprite is being carried.
                _waitBubbleBreak?.Pause();
            }
        }

        protected override void OnDragAction(Vector3 pos)
        {
            base.OnDragAction(pos);
            // The looping sound is started once per drag and stopped in ClickUp.
            if (_audioPlaybackInfo == null)
            {
                _audioPlaybackInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01145.ogg", new PlayOptions { Loop = true, PlayPolicy = PlayPolicy.不修改 });
            }
        }

        /// <summary>
        /// The sound and the drag state are cleared before base.ClickUp, so they are gone on every
        /// return path below.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            _audioPlaybackInfo?.Stop();
            _audioPlaybackInfo = null;
            if (_isSetDragState)
            {
                _isSetDragState = false;
                RemoveDragState(true);
            }
            base.ClickUp(data);
            _bubblesEffect.SetActive(false);
            if (_isPaoPao)
            {
                // A tap without a drag on a bubble holding a sprite breaks it at once, at scale 2.
                if (_isHasSprite && _isClicking)
                {
                    _waitBubbleBreak?.Kill(false);
                    BreakBubble(2f);
                    return;
                }
                else if (!_isHasSprite)
                {
                    // Rays are cast both from the pointer and from checkPoint's screen position,
                    // so a sprite under either one counts. The first hit whose name contains the
                    // detector marker wins.
                    var allHits = new List<RaycastHit>();
                    _ray = _mainCamera.ScreenPointToRay(data.position);
                    _hits = Physics.RaycastAll(_ray);
                    allHits.AddRange(_hits);
                    _ray = _mainCamera.ScreenPointToRay(_mainCamera.WorldToScreenPoint(_checkPoint.position));
                    _hits = Physics.RaycastAll(_ray);
                    allHits.AddRange(_hits);
                    for (int i = 0; i < allHits.Count; i++)
                    {
                        if (allHits[i].transform.name.Contains("场景精灵检测"))
                        {
                            _getSpriteTrans = allHits[i].transform;
                            isChecking = true;
                            Facade.SendNotification("hlhousespritecmds_check_enter_bubble_state"
                                                    , allHits[i].transform.name);
                            return;
                        }
                    }
                    // A drag that found no sprite ends the stick. A plain tap leaves the stick
                    // waiting.
                    if (!_isClicking)
                    {
                        GetNoneSprite();
                    }
                }
                else
                {
                    // After a wrapped sprite is dragged and released, the layers are set and the
                    // paused countdown resumes.
                    ChineseCharacterUtility.ChangeLayer(_bubbleAnim.transform, 4);
                    ChineseCharacterUtility.ChangeLayer(_bubbleSprite, 4);
                    if (_isSetDragState)
                    {
                        _isSetDragState = false;
                        RemoveDragState(true);
                    }
                    _waitBubbleBreak?.PlayForward();
                }
            }
            else
            {
                // While the click mask is open, the click is ignored and the bubble keeps
                // floating.
                if (HouseProxy.hasOpenClickMask)
                {
                    _isClicking = false;
                    _isDraging = false;
                    return;
                }
                // The collider is disabled and the float is stopped, so _moveSeq's completion
                // cannot break the bubble while it is handled.
                _checkBox.enabled = false;
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01138.ogg", new PlayOptions { PlayPolicy = PlayPolicy.不修改 });
                _bubbleAnim.gameObject.SetActive(false);
                transform.DOKill();
                _moveSeq?.Kill(false);
                switch (_bubbleEnum)
                {
                    // Both gift types close the other boxes, block input, and move the camera to
                    // the machine's x. ShowQuestion runs when the camera arrives.
                    case BubbleType.厕所清洁剂:
                        HouseProxy.paopaoWidget.CloseAllBox();
                        hasClick = true;
                        Facade.SendNotification("homelandcmds_show_click_mask");
                        HouseProxy.ForceEndAllInput();
                        HouseProxy.HouseCameraWidget.ForceClearTouch();
                        HouseProxy.HouseCameraWidget.AutoMoveToTaregt(_machinePos.x, ShowQuestion);
                        break;
                    case BubbleType.泡泡棒:
                        HouseProxy.paopaoWidget.CloseAllBox();
                        hasClick = true;
                        Facade.SendNotification("homelandcmds_show_click_mask");
                        HouseProxy.ForceEndAllInput();
                        HouseProxy.HouseCameraWidget.ForceClearTouch();
                        HouseProxy.HouseCameraWidget.AutoMoveToTaregt(_machinePos.x, ShowQuestion);
                        break;
                    case BubbleType.无:
                        // Scale 0 lets ShowBrokenBubbleEffect pick the effect size from the
                        // bubble's current scale.
                        BreakBubble(0f);
                        break;
                }
            }
            _isDraging = false;
            _isClicking = false;
        }

        /// <summary>
        /// Relies on _getSpriteTrans set in ClickUp. It reparents the sprite under the bubble and
        /// remembers the sprite's old parent for ResetBubble. It then starts a 5 s countdown that
        /// breaks the bubble at scale 2.
        /// </summary>
        public void GetSprite()
        {
            isChecking = false;
            SetIsNeedHangingSprite(false);
            _checkBox.enabled = false;
            Facade.SendNotification("hlhousespritecmds_put_bubble_to_sprite", _getSpriteTrans.name);
            _bubbleSprite = _getSpriteTrans;
            _oriSpriteParent = _bubbleSprite.parent;
            transform.position = _getSpriteTrans.position;
            _getSpriteTrans.DOKill();
            _getSpriteTrans.SetParent(transform);
            _getSpriteTrans.transform.localEulerAngles = Vector3.zero;
            _getSpriteTrans.localPosition = new Vector3(0f, 0.1f, 0f);
            ShowSpriteToBubble();
            _isHasSprite = true;
            _waitBubbleBreak = DOTween.Sequence();
            _waitBubbleBreak.AppendInterval(5f).AppendCallback(()=> { BreakBubble(2f); }).SetLink(gameObject);
        }

        /// <summary>
        /// Called when no sprite will be wrapped. It plays the stick's disappear effect, cancels
        /// any countdown, resets, and moves on to the next bubble.
        /// </summary>
        public void GetNoneSprite()
        {
            isChecking = false;
            ShowBubbleStickDisappearEffect();
            _waitBubbleBreak?.Kill();
            ResetBubble();
            _nextBubbleCallBack?.Invoke();
        }

        /// <summary>
        /// The effect is reset under its own parent, then detached to the bubble's parent so it
        /// stays visible after ResetBubble deactivates this object. Toggling it off and on
        /// re-enables it even if it was already active.
        /// </summary>
        private void ShowBubbleStickDisappearEffect()
        {
            _bubbleDisappearEffect.transform.SetParent(_bubbleDisappearEffectParent);
            _bubbleDisappearEffect.transform.localPosition = Vector3.zero;
            _bubbleDisappearEffect.transform.localScale = Vector3.one;
            _bubbleDisappearEffect.SetActive(false);
            _bubbleDisappearEffect.transform.SetParent(transform.parent);
            ChineseCharacterUtility.ChangeLayer(_bubbleDisappearEffect.transform, 4);
            _bubbleDisappearEffect.SetActive(true);
        }

        /// <summary>
        /// Only on the first bubble click does this play a voice and wait for its length. Otherwise
        /// the delay is 0. It then opens the bubble question and registers this widget as
        /// HouseProxy.questionBubble.
        /// </summary>
        private async void ShowQuestion()
        {
            float t = 0f;
            var proxy = Facade.GetProxy<HomelandProxy>("HomelandProxy");
            if (proxy.HasFirstClickBubble())
            {
                proxy.CompleteFirstClickBubble();
                var voice = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01212.ogg");
                if (voice != null)
                {
                    t = voice.Length;
                }
            }
            await UniTask.DelaySeconds(t).SuppressCancellationThrow();
            var prxoy = Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
            prxoy.isShowOther = true;
            Facade.SendNotification("homelandquestioncmds_click_pop_to_question", 0, QuestionMachineType.Bubble);
            HouseProxy.questionBubble = this;
            HouseProxy.paopaoWidget.OpenAllBox();
        }

        /// <summary>
        /// Starts the tool coroutine for the gift types and does nothing for 无. The returned id
        /// lets ResetBubble and OnDispose stop it.
        /// </summary>
        public void ContinueClickTool()
        {
            switch (_bubbleEnum)
            {
                case BubbleType.厕所清洁剂:
                    _geneToolCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, OnClickCleanTool());
                    break;
                case BubbleType.泡泡棒:
                    _geneToolCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, OnClickPaoPaoTool());
                    break;
            }
        }

        /// <summary>
        /// When scale is 0, the effect size comes from the widget's own scale: 0.7 below 0.5,
        /// otherwise 1. For example, a floating bubble capped at 0.33 gets 0.7. The pop sound plays
        /// only when the collider's bounds are inside the camera view.
        /// </summary>
        private void ShowBrokenBubbleEffect(float scale)
        {
            ChineseCharacterUtility.ChangeLayer(_bubbleBroken.transform, 4);
            _bubbleBroken.transform.SetParent(_bubbleBrokenParent);
            _bubbleBroken.transform.localPosition = new Vector3(0f, 0.5f, 0f);
            if (scale == 0)
            {
                scale = transform.localScale.x < 0.5f ? 0.7f : 1f;
            }
            _bubbleBroken.transform.localScale = new Vector3(scale, scale, scale);
            _bubbleBroken.SetActive(false);
            _bubbleBroken.transform.SetParent(transform.parent);
            _bubbleBroken.SetActive(true);
            if (CheckCurrentSpriteArea())
            {
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01138.ogg", new PlayOptions { PlayPolicy = PlayPolicy.不修改 });
            }
        }

        public bool CheckCurrentSpriteArea()
        {
            // Tests the collider's world bounds against the six frustum planes of the main camera.
            var planes = GeometryUtility.CalculateFrustumPlanes(HouseProxy.mainCamera);
            return GeometryUtility.TestPlanesAABB(planes, _checkBox.bounds);
        }

        /// <summary>
        /// The effect is shown before ResetBubble because ShowBrokenBubbleEffect reads
        /// transform.localScale, which ResetBubble then sets back to 0.1.
        /// </summary>
        private void BreakBubble(float scale)
        {
            ShowBrokenBubbleEffect(scale);
            ResetBubble();
            _nextBubbleCallBack?.Invoke();
        }

        /// <summary>
        /// Enlarges the bubble and stick, plays the wrapping animation, and moves the drag plane to
        /// the sprite's depth. The collider, disabled in GetSprite, comes back after 2 s, so the
        /// bubble cannot be tapped while the sprite is being wrapped.
        /// </summary>
        private void ShowSpriteToBubble()
        {
            _bubbleStick.transform.localScale = new Vector3(2f, 2f, 2f);
            _bubbleAnim.transform.localScale = new Vector3(2f, 2f, 2f);
            _bubbleAnim.gameObject.SetActive(true);
            _bubbleAnim.Play("泡泡棒_精灵之家_包住精灵_dj", 0, 0);
            _bubbleStickAnim.enabled = true;
            _bubbleStickAnim.speed = 1;
            _dragPlane = new Plane(new Vector3(0, 0, 1), _bubbleSprite.position);
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01142.ogg", new PlayOptions { PlayPolicy = PlayPolicy.不修改 });
            ChineseCharacterUtility.Invoke(() =>
            {
                _checkBox.enabled = true;
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01144.ogg", new PlayOptions { PlayPolicy = PlayPolicy.不修改 });
            }, 2f);
        }

        /// <summary>
        /// Returns the widget to its inactive spawn state. This means stopping the tool coroutine,
        /// restoring any wrapped sprite to its old parent with a notification, and leaving stick
        /// mode.
        /// </summary>
        private void ResetBubble()
        {
            if (_geneToolCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_geneToolCor);
                _geneToolCor = null;
            }
            ChineseCharacterUtility.ChangeLayer(_bubbleAnim.transform, 0);
            _isHasSprite = false;
            hasClick = false;
            _bubbleStickAnim.Play("", 0, 0);
            _bubbleStickAnim.speed = 0;
            _bubbleStickAnim.enabled = false;
            // Gift bubbles get their box back, ready for the next AutoMove.
            if (_bubbleEnum != BubbleType.无)
            {
                _giftBox.SetActive(true);
                _cleanTool.SetActive(false);
                _bubbleStick.SetActive(false);
            }
            _bubbleAnim.Play("泡泡_精灵之家_浮动待机", 0, 0);
            _bubbleStick.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            _bubbleAnim.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            // Only stick mode can have moved the drag plane to a sprite, so only then is it
            // restored.
            if (_isPaoPao)
            {
                _dragPlane = new Plane(new Vector3(0, 0, 1), _dragTrans.position);
            }
            _isPaoPao = false;
            if (_isSetDragState)
            {
                _isSetDragState = false;
                RemoveDragState(true);
            }
            if (null != _bubbleSprite)
            {
                _bubbleSprite.SetParent(_oriSpriteParent);
                Facade.SendNotification("hlhousespritecmds_sprite_out_bubble", _bubbleSprite.name);
                _bubbleSprite = null;
            }
            SetBubbleOriPos(_isLeft);
            transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            _bubbleStick.SetActive(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Swaps the box for the clean tool and presents it. The subtitle is shown for the voice's
        /// length, or 0 if no voice plays. After 1.5 s the bubble jumps to the toilet position
        /// while scaling toward 0.45.
        /// </summary>
        private IEnumerator OnClickCleanTool()
        {
            hasClick = false;
            transform.DOKill();
            _moveSeq?.Kill(false);
            _giftBox.SetActive(false);
            _cleanTool.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(transform, 4);
            transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            _normalShowEffect.SetActive(false);
            _normalShowEffect.SetActive(true);
            transform.DOLocalMove(new Vector3(0, 1.5f, 1.88f), 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(0.3f);
            var audio = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01213.ogg");
            float time = 0f;
            if (audio != null)
            {
                time = audio.Length;
            }
            Facade.SendNotification("homelandspritehousecmds_show_subtitle", _bubbleEnum.ToString(), transform.position + new Vector3(-0.2f, 0.6f, 0f), false, true, time);
            yield return Coro.Wait(1.5f);
            _normalShowEffect.SetActive(false);
            transform.DOScale(0.45f, 1f).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DOLocalJump(new Vector3(-1.893f, 0.794f, 0f), 0.8f, 1, 0.5f).SetEase(Ease.Linear).SetLink(gameObject)
            .OnComplete(()=>
            {
                _giftBox.SetActive(true);
                _cleanTool.SetActive(false);
                HouseProxy.toiletWidget.GetCleanTool();
                ChineseCharacterUtility.ChangeLayer(transform, 0);
                gameObject.SetActive(false);
                transform.DOKill();
                SetBubbleOriPos(_isLeft);
                transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                _nextBubbleCallBack?.Invoke();
            });
        }

        /// <summary>
        /// Turns the bubble into the stick. It is moved and enlarged over 0.3 s, then the show
        /// effect is repositioned and a voice with a subtitle plays.
        /// </summary>
        private IEnumerator OnClickPaoPaoTool()
        {
            _bubbleStickAnim.enabled = true;
            _bubbleDisappearEffect.SetActive(false);
            transform.DOKill();
            _moveSeq?.Kill(false);
            _bubbleStick.SetActive(true);
            _cleanTool.SetActive(false);
            _giftBox.SetActive(false);
            transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            transform.DOLocalMove(new Vector3(-0.94f, 1.18f, 1.88f), 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
            _bubbleStick.transform.DOScale(2f, 0.3f).SetEase(Ease.Linear).SetLink(_bubbleStick.gameObject);
            yield return Coro.Wait(0.3f);
            ChineseCharacterUtility.ChangeLayer(_normalShowEffect.transform, 0);
            _normalShowEffect.SetActive(false);
            _normalShowEffect.transform.localPosition = new Vector3(0.13f, 0.8f, -0.6f);
            _normalShowEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            _normalShowEffect.SetActive(true);
            var audio = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01214.ogg");
            float time = 0f;
            if (audio != null)
            {
                time = audio.Length;
            }
            Facade.SendNotification("homelandspritehousecmds_show_subtitle", _bubbleEnum.ToString(), transform.position + new Vector3(-0.3f, 0.6f, 0f), false, true, time);
            yield return Coro.Wait(0.5f);
            _normalShowEffect.SetActive(false);
            // Loops of -1 repeat the half-unit bob forever. BeginDrag kills the bob, and it is
            // linked to the stick's lifetime.
            _bubbleStick.transform.DOLocalMoveY(_bubbleStick.transform.localPosition.y + 0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetLink(_bubbleStick);
            _checkBox.enabled = true;
            // Stick mode starts only after the intro finishes, so earlier clicks are still handled
            // as bubble clicks.
            _isPaoPao = true;
            SetIsNeedHangingSprite(true);
        }

        /// <summary>
        /// Removes a still-running tool coroutine so it cannot act on the widget after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_geneToolCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_geneToolCor);
                _geneToolCor = null;
            }
        }
    }
}
