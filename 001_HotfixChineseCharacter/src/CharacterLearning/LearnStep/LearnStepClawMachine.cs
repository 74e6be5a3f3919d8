/*
 * Drives a claw-machine minigame in a Unity scene. The player drags a joystick to slide the claw
 * along the camera's right axis, then presses a button to drop it, which either pops a balloon or
 * grabs a plush toy whose word card is joined to the learned character's card. InitClawMachine
 * wires the drag callbacks, a per-frame Update and the button, and StartGame plays the intro
 * before unlocking input. The input handlers and the async steps share the flags _isCanOperate,
 * _isWorking, _isClick, _isDrag and _isCanClickBtn so that only one action runs at a time. After a
 * grab, ClawMachineAutoPlaceToy carries the toy to the drop point, and after two placements
 * HandleGameCompletion hands the placed and spawned toys to the control object.
 */
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using Babybus.Evo.Gestures;
using System.Linq;
using TMPro;
using App.Main.Effects;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    /// InitClawMachine uses the nodes found in Initialize and the Jostick set in InitFinder, so
    /// both must have run before it is called.
    /// </summary>
    public class LearnStepClawMachine : BaseWidget
    {
        #region 组件与变量

        /// <summary>
        /// 根节点下的组件
        /// </summary>
        private Transform _checkButton, _joystick, _claw;
        //操纵杆旋转原始角度
        private Vector3 _oriRockerRotate = Vector3.zero;
        //抓手移动速度
        public float _disSpeed = 0.05f;
        //摇杆左右移动的界限值
        private float _lrMinDis = -3.4f; 
        /// <summary>
        /// These limits for ClawMove are measured along the camera's right axis from the camera
        /// position, not in local space, so a clamped claw stays between -3.4 and 3.45 units.
        /// </summary>
        private float _lrMaxDis = 3.45f;
        /// <summary>
        /// Fetched in InitClawMachine; its camera is both the drag camera and the frame in which
        /// claw positions and snap points are measured.
        /// </summary>
        private LearnStepProxy _proxy;
        /// <summary>拖拽事件对象</summary>
        private DragEvent3D _dragEvent;

        /// <summary>
        /// Sum of the pointer deltas since the current press; it is reset in OnRDown and drives
        /// both the joystick tilt and the claw speed every frame.
        /// </summary>
        private Vector2 _deltaAll = Vector2.zero;
        /// <summary>
        /// Tilt vector after RockerRotate has capped its length at 40.
        /// </summary>
        private Vector2 _rotation;
        //激活状态
        private bool _isCanOperate = false;
        //是否可以点击确认按钮
        private bool _isCanClickBtn = true;
        //是否点击屏幕
        private bool _isClick = false;
        /// <summary>
        /// Set by the first drag event of a press and cleared on release; Update moves the claw
        /// only while it is true, and ClickSureBtn refuses clicks while it is true.
        /// </summary>
        private bool _isDrag = false;
        //是否在占用状态
        private bool _isWorking = false;
        //滑杆 X 轴自动吸附坐标点
        private float[] _snapPositionsX;
        //拖拽时间
        private float _dragStartTime;
        //抓手组件
        private Animator _clawAnim;
        //是否是引导状态
        private string _hasFirstGuide = "characterlearning_clawmachine_first_guide";
        /// <summary>
        /// True from the moment the button is pressed down until its release tween finishes.
        /// </summary>
        public bool isClickState;
        //确认按钮原本Y
        private float _oriSureBtnY;
        /// <summary>
        /// Child of the button node that is moved and tinted to show the press.
        /// </summary>
        private Transform _sureButton;
        //道具
        private List<Transform> _propList;
        //毛绒玩具list
        private List<LearnStepClawMachineToy> _toyList;
        //抓手碰撞器节点
        private Transform _clawCatch;
        //打印Place动画时间
        private int _placeTime = 0;
        //放置点
        private Transform _placePar;

        //展示卡片上的字卡面板
        private Transform _clawCard;
        //展示卡片数组
        private Transform[] _cardTfs;

        //两侧卡片上的文本
        private TextMeshPro[] _textMeshPros;
        //字卡Tf
        private Transform _currentCardTf;
        //当前抓手上的毛绒玩具
        private LearnStepClawMachineToy _currentToy;

        /// <summary>
        /// Tints written to the _TintColor of the joystick's side lights; the second one marks the
        /// side being dragged toward.
        /// </summary>
        private Color _lightDefault = new Color(128f / 255f, 128f / 255f, 128f / 255f, 128f / 255f);
        private Color _lightHight = new Color(104f / 255f, 201f / 255f, 219f / 255f, 128f / 255f);

        /// <summary>
        /// Voice clip that PlayTipVoice repeats and CancelGestureTip stops; it is set by the
        /// trigger handlers and by HandleContinueGame.
        /// </summary>
        private string _tipAudioName = string.Empty;
        /// <summary>
        /// Character being learned; it is shown on the first card and sent with the display panel
        /// notification.
        /// </summary>
        private string _word;
        //展示卡片原始位置
        private Vector3 _cardOriPos;
        //当前碰撞到的碰撞器
        private Transform _collisionNode;
        //判定是否可以匹配
        private bool _isCanMatch = false;
        //抓手外层脚本
        private LearnStepClawMachineControl _machineControl;
        //完成游戏后的玩具list
        private List<Transform> _finishToy;
        /// <summary>
        /// Real toys dropped at the place node. They pair with _finishToy, which holds the copies
        /// spawned by LoadToy, and both lists go to FinishGame.
        /// </summary>
        private List<Transform> _useToy;
        /// <summary>
        /// Loaded from save. While false, the claw start position is fixed, ClickSureBtn ignores
        /// balloons and hints start after .2 seconds; HandleContinueGame sets it once the saved
        /// flag is true.
        /// </summary>
        private bool _isFirstGuide = false;

        /// <summary>
        /// Shared effect player used for the card-join and prize effects.
        /// </summary>
        private EffectPlayer _effectPlayer;
        #endregion

        private MeshRenderer _sureButtonR;
        /// <summary>
        /// Created lazily in SureBtnUpDownMethod and reused for every press.
        /// </summary>
        private MaterialPropertyBlock _buttonMat;

        private GameObject _lightLeft, _lightRight;
        private MeshRenderer _leftLightMs, _rightLightMs;
        /// <summary>
        /// Read from the renderers in Initialize and reused, so each tint change rewrites one block
        /// per light.
        /// </summary>
        private MaterialPropertyBlock _leftMat, _rightMat;

        /// <summary>
        /// Track which side light is lit, so ChangeHightLight writes the blocks only when the drag
        /// direction changes.
        /// </summary>
        private bool _isHightRight;
        private bool _isHightLeft;
        //滑动的音效
        private IAudioPlaybackInfo _curAudInfo;
        //是否正在展示字卡面板
        private bool _isCardShowing;

        /// <summary>
        /// Owner passed to the tip timers in StartGestureTip.
        /// </summary>
        public ISObject RefSObject { get; private set; }

        public LearnStepClawMachine(Transform transform) : base(transform)
        {
        }

        protected LearnStepClawMachine(Transform transform, object parent) : base(transform, parent)
        {
        }

        /// <summary>
        /// Looks up the fixed child nodes by path, so the prefab hierarchy must match these names;
        /// _cardTfs holds the first two children of the card panel, each with a TextMeshPro on its
        /// first child.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _checkButton = transform.Find("按钮");
            _sureButton = _checkButton.GetChild(0).GetChild(0);
            _sureButtonR = _sureButton.GetComponent<MeshRenderer>();

            _joystick = transform.Find("摇杆");
            _lightLeft = _joystick.Find("汉字主版本_抓娃娃机_左").gameObject;
            _lightRight = _joystick.Find("汉字主版本_抓娃娃机_右").gameObject;

            _leftLightMs = _lightLeft.GetComponent<MeshRenderer>();
            _rightLightMs = _lightRight.GetComponent<MeshRenderer>();

            _leftLightMs.GetPropertyBlock(_leftMat = new MaterialPropertyBlock());
            _rightLightMs.GetPropertyBlock(_rightMat = new MaterialPropertyBlock());

            _claw = transform.Find("机械抓手/汉字@抓手_抓娃娃机_NOani_0");
            _clawCatch = _claw.Find("hanzi_zhuazi_001/hanzi_zhuazi_002/hanzi_zhuazi_003/hanzi_zhuazi_004");
            _clawCard = _clawCatch.Find("字卡面板");
            _placePar = transform.Find("掉落点投影");
            _clawAnim = _claw.GetComponent<Animator>();

            _cardTfs = new[] { _clawCard.GetChild(0), _clawCard.GetChild(1) };
            _textMeshPros = new[]
            {
                _cardTfs[0].GetChild(0).GetComponent<TextMeshPro>(),
                _cardTfs[1].GetChild(0).GetComponent<TextMeshPro>()
            };

            // Save key shared with CatchToyOrBalloon, which writes it true on the first press.
            _isFirstGuide = AppCore.DataSave.BoolValue[_hasFirstGuide];
        }

        /// <summary>
        /// Places the claw at one of four local x stops before play.
        /// </summary>
        public void SetClawRandomPos()
        {
            var pos = _claw.localPosition;
            var allPos = new List<float>() { -.25f, .046f, .34f, .64f };
            // Before the guide is done the claw always starts at -.25. Otherwise Random.Range with
            // int bounds excludes the upper bound, so index 0, 1 or 2 is drawn; for example, index
            // 1 gives .046.
            var position = !_isFirstGuide ? allPos[0] : allPos[UnityEngine.Random.Range(0, allPos.Count - 1)];
            _claw.localPosition = new Vector3(position, pos.y, pos.z);
        }

        /// <summary>
        /// Sets up one round. It copies the given lists so that removals here leave the caller's
        /// lists unchanged, shows the character card, hooks the drag, update and button callbacks,
        /// then starts the intro without awaiting it.
        /// </summary>
        public void InitClawMachine(List<Transform> prop, string word, List<LearnStepClawMachineToy> toys, LearnStepClawMachineControl spt, EffectPlayer effectPlayer)
        {
            _toyList = new List<LearnStepClawMachineToy>();
            _useToy = new List<Transform>();
            _finishToy = new List<Transform>();
            _propList = new List<Transform>();

            _toyList.AddRange(toys);
            _propList.AddRange(prop);
            _machineControl = spt;
            _textMeshPros[0].text = word;

            _word = word;
            //初始化显示的卡片
            _currentCardTf = _cardTfs[0];
            // HideFullCard resets both cards to this position.
            _cardOriPos = _currentCardTf.localPosition;
            _currentCardTf.gameObject.SetActive(true);

            // ResetRockerRotate restores this rotation after every release.
            _oriRockerRotate = Jostick.localEulerAngles;
            _effectPlayer = effectPlayer;

            //操作摇杆滑杆的自动吸附坐标
            _snapPositionsX = new[] { -3.1f, -1.25f, 0.23f, 1.7f, 3.2f };

            // Release target height for SureBtnUpDownMethod.
            _oriSureBtnY = _sureButton.localPosition.y;
            _proxy = AppCore.Facade.GetProxy<LearnStepProxy>(nameof(LearnStepProxy));
            // Press, drag and release go through OnRDown, OnRDrag and OnRUp, hit-tested with the
            // proxy camera.
            _dragEvent = gameObject.OnDrag3D(_proxy.camera, OnRDown, OnRDrag, OnRUp);
            _dragEvent.SetUpdatePositionState(false);

            // Update runs every frame on the claw object, but it moves the claw only during a
            // drag.
            _claw.gameObject.HandleUpdateEvent(Update);
            _checkButton.OnDown(ClickSureBtn);

            // Created before StartGame because the first tip timers need it.
            RefSObject = new SObjectInternal();
            StartGame().Forget();
        }

        /// <summary>
        /// Intro sequence; input stays locked until the intro clip plus half a second has elapsed.
        /// </summary>
        private async UniTaskVoid StartGame()
        {
            PlayClawAnim("抓手_抓娃娃机_开场");
            Audio.Voice.Play("learnstepclawmachine.seg/audio/voice/vxzty2101.ogg", false);
            // SuppressCancellationThrow turns a cancelled wait into a normal return, so the
            // disposal check below decides whether to go on.
            await UniTask.DelaySeconds(ChineseCharacterUtility.GetAnimatorLength(_clawAnim, "抓手_抓娃娃机_开场") + .5f, cancellationToken: Token).SuppressCancellationThrow();

            if (IsDisposed || null == transform)
                return;

            ShowCard();
            // The enter handler is registered for the stay event, so it runs every physics step
            // while the claw overlaps something and keeps re-selecting the target.
            _clawCatch.gameObject.HandleOnTriggerStayEvent(OnTriggerEnter);
            _clawCatch.gameObject.HandleOnTriggerExitEvent(OnTriggerExit);

            SetCanInteracte(true);

            // Swings the joystick to 25 degrees, to -25 degrees and back within 0.2 seconds, and
            // does this twice.
            DOTween.Sequence()
                .Append(Jostick.DOLocalRotate(new Vector3(0, 0, 25), .05f).SetEase(Ease.OutQuad))
                .Append(Jostick.DOLocalRotate(new Vector3(0, 0, -25), .1f).SetEase(Ease.OutQuad))
                .Append(Jostick.DOLocalRotate(Vector3.zero, .05f).SetEase(Ease.OutQuad))
                .SetLoops(2).SetLink(Jostick.gameObject);
            // Tips start half a second after input unlocks; the link drops the call if the object
            // is destroyed first.
            DOVirtual.DelayedCall(.5f, () => StartGestureTip()).SetLink(gameObject);
        }

        public void ShowCard()
        {
            // Scales the current card from its present scale to full size; HideFullCard and
            // HideCard leave it at zero.
            _currentCardTf.DOScale(Vector3.one, .25f).SetLink(_currentCardTf.gameObject);
        }

        public void HideCard()
        {
            _currentCardTf.localScale = Vector3.zero;
        }

        /// <summary>
        /// Returns both cards to the first card's original position and shrinks them at once, ready
        /// for the next grab.
        /// </summary>
        private void HideFullCard()
        {
            foreach (var tf in _cardTfs)
            {
                tf.localPosition = _cardOriPos;
                tf.DOScale(Vector3.zero, 0).SetLink(tf.gameObject);
            }
        }

        /// <summary>
        /// 是否可以点击
        /// </summary>
        /// <param name="isCanOperate"></param>
        public void SetCanInteracte(bool isCanOperate)
        {
            _isCanOperate = isCanOperate;
            if (!isCanOperate)
            {
                // Turning input off also removes any pending hint.
                CancelGestureTip();
            }
        }

        /// <summary>
        /// The click is ignored while input is locked, while a catch is running, during a drag, or
        /// until the previous catch unlocks the button.
        /// </summary>
        private void ClickSureBtn()
        {
            //第一次引导，判断
            if (!_isFirstGuide && _collisionNode != null && _collisionNode.name.Contains("Balloon"))
            {
                return;
            }
            if (!_isCanOperate || _isWorking || _isDrag || !_isCanClickBtn)
                return;
            CancelGestureTip();
            CatchToyOrBalloon().Forget();
        }

        /// <summary>
        /// 抓手碰撞到道具
        /// </summary>
        private void OnTriggerEnter(object obj)
        {
            // Only the colliders of props passed to InitClawMachine become targets; anything else
            // is ignored.
            var collider = (Collider)obj;
            var item = GetItem(collider.gameObject);
            // Only a listed prop becomes the target, so a collider that is not a prop (such as a
            // popped balloon) overlapping at the same time does not clear it; leaving clears it.
            if (item != null)
            {
                _collisionNode = item;
                if (item.name.Contains("Balloon"))
                {
                    // Over a balloon the hint is the drag gesture with one voice; over a toy it
                    // switches to the click gesture with another voice.
                    _isGuideType = true;
                    SetTipAudio("learnstepclawmachine.seg/audio/voice/vxzty2104.ogg");
                    return;
                }

                _isGuideType = false;
                SetTipAudio("learnstepclawmachine.seg/audio/voice/vxzty2105.ogg");
            }
        }

        /// <summary>
        /// 抓手离开道具
        /// </summary>
        private void OnTriggerExit(object obj)
        {
            // Any exit clears the target and returns the hints to the drag gesture, even if
            // another prop still overlaps; the stay event re-selects that prop on the next step.
            if (_collisionNode != null)
            {
                _collisionNode = null;
                _isGuideType = true;
                SetTipAudio("learnstepclawmachine.seg/audio/voice/vxzty2104.ogg");
            }
        }

        /// <summary>
        /// Linear search by game object over the remaining props; caught props have been removed,
        /// so they give null.
        /// </summary>
        private Transform GetItem(GameObject obj)
        {
            for (int i = 0; i < _propList.Count; i++)
            {
                var item = _propList[i];
                if (item.gameObject == obj)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Runs one drop. The button animates down for 0.3 seconds and back, then the target held
        /// at that moment picks the branch: a toy is grabbed and its card joined, a balloon is
        /// popped and input unlocks after the clip, and no target goes to CatchWithNothing.
        /// </summary>
        private async UniTaskVoid CatchToyOrBalloon()
        {
            _isCanClickBtn = false;
            _isWorking = true;
            // The first press saves the guide flag; the field itself changes later in
            // HandleContinueGame, so the guide voice there plays once.
            if (!_isFirstGuide) AppCore.DataSave.BoolValue[_hasFirstGuide] = true;
            SureBtnUpDownMethod(true);
            //按钮的显示时间
            await UniTask.DelaySeconds(.3f, cancellationToken: Token);
            CancelGestureTip();
            SureBtnUpDownMethod(false);

            if (null != _collisionNode)
            {
                var tf = _collisionNode;
                // Cleared here and removed from the prop list, so the triggers cannot select this
                // prop again.
                _collisionNode = null;
                _propList.Remove(tf);
                //遍历，获取当前批次的玩具
                for (int i = 0; i < _toyList.Count; i++)
                {
                    // _currentToy stays unchanged when no toy owns this transform, as with a
                    // balloon; only the toy branch reads it.
                    if (_toyList[i].transform == tf) _currentToy = _toyList[i];
                }

                string anim;
                GameObject
                    clawRopeShadow; //下方地面上的一个魔术方块显示的地面上的阴影，当玩具飞到空中时隐藏，当玩具落下时，再次显示
                var catchToy = true;
                //判断是毛绒玩具接触 还是 气球玩具接触
                if (tf.name.Contains("Balloon"))
                {
                    catchToy = false;
                }

                anim = catchToy ? "抓手_抓娃娃机_抓住娃娃" : "抓手_抓娃娃机_抓破气球";
                // Each prop's parent must hold a child with this shadow name, or this line throws.
                clawRopeShadow = tf.parent.Find("投影").gameObject;

                if (catchToy)
                {
                    // The toy moves under the claw at its origin, so it follows the claw's
                    // animation and the later carry.
                    tf.parent = _claw;
                    tf.localPosition = Vector3.zero;
                    _currentToy.PlayPlaceAnim("抓手_抓娃娃机_抓住娃娃_dj");
                }

                var clipLength = ChineseCharacterUtility.GetAnimatorLength(_clawAnim, anim);
                PlayClawAnim(anim);
                Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue045.ogg", false);
                //绳子变短动画
                await UniTask.DelaySeconds(.65f, cancellationToken: Token);
                clawRopeShadow.SetActive(false);
                Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue046.ogg", false);

                if (catchToy)
                {
                    // Marks the toy as caught so DragGuide skips it; _isWorking stays true through
                    // the card display and the placement until HandleContinueGame.
                    _currentToy.isCatch = true;
                    _currentToy.SetColliderUnEnable();
                    CardAutomaticAdsorption();
                }
                else //气球
                {
                    Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue047.ogg", false);
                    var effectPlayer = tf.Find("EffectPlayer").GetComponent<EffectPlayer>();
                    effectPlayer?.Play("气球炸开彩带特效");
                    tf.GetChild(0).gameObject.SetActive(false);
                    // Waits out the rest of the clip; for example, a 2.0 second clip leaves 1.35
                    // seconds after the 0.65 already waited.
                    await UniTask.DelaySeconds(clipLength - .65f, cancellationToken: Token);
                    _isWorking = false;
                    _isCanClickBtn = true;
                    //气球炸开
                    StartGestureTip();

                    Audio.Voice.Play("learnstepclawmachine.seg/audio/voice/vxzty2102.ogg", false);
                }

                tf = null;
                clawRopeShadow = null;
            }
            else
            {
                CatchWithNothing().Forget();
            }
        }

        /// <summary>
        /// Empty drop: reuses the balloon-pop clip, plays the lift sound at 0.65 seconds through a
        /// tween, and unlocks after the full clip length.
        /// </summary>
        private async UniTaskVoid CatchWithNothing()
        {
            PlayClawAnim("抓手_抓娃娃机_抓破气球");
            Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue045.ogg", false);
            DOVirtual.DelayedCall(.65f, () => { Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue046.ogg", false); }).SetLink(gameObject);
            await UniTask.DelaySeconds(ChineseCharacterUtility.GetAnimatorLength(_clawAnim, "抓手_抓娃娃机_抓破气球"), cancellationToken: Token);
            Audio.Voice.Play("learnstepclawmachine.seg/audio/voice/vxzty2102.ogg", false);

            _isWorking = false;
            _isCanClickBtn = true;
            StartGestureTip();
        }

        /// <summary>
        /// 卡片节点 自动吸附位置
        /// </summary>
        public void CardAutomaticAdsorption()
        {
            // Lines up the character card and the toy's card side by side below the claw. Word
            // index 0 puts the character card at x -.08 and the toy card at .08; any other index
            // swaps them.
            _currentToy.HideHandNode();
            //两张卡片起始位置
            Vector3 defaultCardPos = _currentCardTf.transform.localPosition;
            defaultCardPos.y = -.16f;
            defaultCardPos.x = _currentToy.GetWordIndex() == 0 ? -.08f : .08f;
            defaultCardPos.z = .05f;
            _cardTfs[0].DOLocalMove(defaultCardPos, .15f, false).SetLink(_cardTfs[0].gameObject);

            Vector3 defaultNextCardPos = _cardTfs[1].transform.localPosition;
            defaultNextCardPos.y = -.16f;
            defaultNextCardPos.x = _currentToy.GetWordIndex() == 0 ? .08f : -.08f;
            defaultNextCardPos.z = .05f;
            _cardTfs[1].localPosition = defaultNextCardPos;

            // The toy's own card moves under the card panel and is tweened to the second slot;
            // once it lands, the panel's second card, now holding the toy's word, takes its place.
            _textMeshPros[1].text = _currentToy.GetWord();
            _currentToy.Card.parent.parent = _clawCard;
            DOTween.Sequence()
                .Append(_cardTfs[0].DOLocalMove(defaultCardPos, .15f, false).SetLink(_cardTfs[0].gameObject))
                .Join(_currentToy.Card.parent.DOLocalMove(defaultNextCardPos, .15f, false)
                    .SetLink(_currentToy.Card.gameObject))
                .AppendCallback(() =>
                {
                    _cardTfs[1].localScale = Vector3.one;
                    _cardTfs[1].gameObject.SetActive(true);
                    _currentToy.HideCard();
                    _effectPlayer.Play("字卡拼合特效");
                    Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue048.ogg", false);
                })
                .AppendInterval(1f).AppendCallback(() =>
                {
                    // _isCardShowing blocks hint gestures and voices while the display panel is
                    // up; ClawMachineAutoPlaceToy clears it.
                    _isCardShowing = true;
                    AppCore.Facade.SendNotification("learnstepdisplaycmds_show_display_panel", _word,_currentToy.GetTerm(),_currentToy.GetSentence());
                    HideFullCard();
                }).SetLink(gameObject);
        }

        /// <summary>
        /// 抓手自动放置毛绒玩具
        /// </summary>
        public async UniTaskVoid ClawMachineAutoPlaceToy()
        {
            // Resumes after the display panel: hides it, carries the claw to the drop point,
            // releases the toy, spawns its copy, then either continues or finishes.
            _isCardShowing = false;
            AppCore.Facade.SendNotification("learnstepdisplaycmds_hide_display_panel");

            var targetIndex = FindClosestSnapPosition();
            // Speed grows with the snap index. For example, claw local x 1.7 and index 3 give (1.7
            // + .58) / (3 * .3 + .4) = 2.28 / 1.3, about 1.75 seconds to reach x -.58.
            var moveTime = CalculateMoveTime(targetIndex);

            PlayGrabAnimations();

            //Slider滑动的音效
            _curAudInfo = Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue043.ogg",
                new PlayOptions()
                {
                    Loop = true,
                    MaxNumAllowed = 1,
                    FadeOptions = new FadeOptions(0, 0.2f, 1)
                });

            // Linear move to the drop point; the looping slide sound started above stops when the
            // tween completes.
            _claw.DOLocalMoveX(-.58f, moveTime).SetEase(Ease.Linear)
                .OnComplete(() => StopMoveAudio())
                .SetLink(_claw.gameObject);
            await UniTask.DelaySeconds(moveTime, cancellationToken: Token);

            PlayClawAnim("抓手_抓娃娃机_松开娃娃1");
            Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue049.ogg", false);

            // The toy leaves the claw for the place node, and its collider is turned off so it
            // cannot be grabbed again.
            _currentToy.transform.SetParent(_placePar);
            _currentToy.transform.GetComponent<CapsuleCollider>().enabled = false;
            _useToy.Add(_currentToy.transform);

            // _placeTime counts placed toys and picks both the place-node child and the place
            // clip, so the place node needs a child for each placement.
            var placeItem = _placePar.GetChild(_placeTime).gameObject;

            //打印Place几个动画
            var placeDesti = $"松开娃娃{_placeTime + 1}";
            // The wait uses the toy's other release clip: the first placement waits on the clip
            // numbered 2, and any later placement waits on the clip numbered 1.
            var balModel = placeDesti == "松开娃娃1" ? "抓手_抓娃娃机_松开娃娃2_dj" : "抓手_抓娃娃机_松开娃娃1_dj";

            var placeTime = _currentToy.GetAnimatorLength(balModel);
            _currentToy.PlayPlaceAnim(placeDesti);
            Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue050.ogg", false);
            await UniTask.DelaySeconds(placeTime, cancellationToken: Token);
            placeItem.SetActive(true);
            _effectPlayer.Play("出奖口中奖效果");
            Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue051.ogg", false);
            // Spawns the toy copy without awaiting it, using the placement index before it is
            // incremented.
            LoadToy(_currentToy.transform, _placeTime).Forget();
            _placeTime += 1;

            //判断是否放置位完成
            var isFinish = CheckFinish();
            
            // Short pause after the prize effect before moving to the next state.
            await UniTask.DelaySeconds(.25f, cancellationToken: Token);
            if (!isFinish)
            {
                HandleContinueGame().Forget();
            }
            else
            {
                HandleGameCompletion().Forget();
            }
        }

        /// <summary>
        /// Unlocks input for the next grab; on the guide round it first waits for the guide voice
        /// to finish.
        /// </summary>
        private async UniTaskVoid HandleContinueGame()
        {
            _isGuideType = true;
            SetTipAudio("learnstepclawmachine.seg/audio/voice/vxzty2104.ogg");
            //第一次引导的时候，引导语音上面方块吐玩具结果
            if (!_isFirstGuide && AppCore.DataSave.BoolValue[_hasFirstGuide])
            {
                //标识是第一次引导
                _isFirstGuide = true;
                // True only on the round that saved the guide flag, since the field was false and
                // the save now holds true; setting the field here limits the voice to a single
                // play.
                await UniTask.DelaySeconds(Audio.Voice.Play("learnstepclawmachine.seg/audio/voice/vxzty2106.ogg", false).Length, cancellationToken: Token);
            }
            _isCanClickBtn = true;
            _isWorking = false;
            //展示字卡
            ShowCard();
            StartGestureTip();
        }

        /// <summary>
        /// Raises the claw out of view, shrinks it to zero on arrival, then hands both toy lists to
        /// the control object.
        /// </summary>
        private async UniTaskVoid HandleGameCompletion()
        {
            _claw.transform.DOLocalMoveY(1.8f, .35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _claw.transform.localScale = Vector3.zero;
            }).SetLink(_claw.gameObject);

            await UniTask.DelaySeconds(.4f, cancellationToken: Token);
            CancelGestureTip();
            _machineControl.FinishGame(_useToy, _finishToy).Forget();
        }

        /// <summary>
        /// 找到最近的摇杆滑杆触发点
        /// </summary>
        private int FindClosestSnapPosition()
        {
            // Picks the snap index closest to the claw's local x, scanning from index 1; for
            // example, local x .2 is .03 from .23 and gives 2.
            var targetIndex = 0;
            var minDistance = float.MaxValue;
            for (var i = 1; i < _snapPositionsX.Length; i++)
            {
                var distance = Mathf.Abs(_claw.localPosition.x - _snapPositionsX[i]);
                if (!(distance < minDistance)) continue;
                minDistance = distance;
                targetIndex = i;
            }

            return targetIndex;
        }

        /// <summary>
        /// 计算摇杆向目标点移动的时间
        /// </summary>
        /// <returns>目标点时间</returns>
        private float CalculateMoveTime(int targetIndex)
        {
            // Distance to the drop x -.58 divided by a speed of .4 plus .3 per snap index.
            return (_claw.localPosition.x + .58f) / ((targetIndex * .3f) + .4f);
        }

        /// <summary>
        /// 设置抓手的抓取动画
        /// </summary>
        private void PlayGrabAnimations()
        {
            // Claw and toy play matching shake clips, so the held toy swings with the claw.
            PlayClawAnim("抓手_抓娃娃机_抓住娃娃摇晃");
            _currentToy.PlayPlaceAnim("抓手_抓娃娃机_抓住娃娃摇晃_dj");
        }


        /// <summary>
        /// 生成毛绒玩具
        /// </summary>
        private async UniTask LoadToy(Transform target, int placeTime)
        {
            // Two poses indexed by the placement count, so only placements 0 and 1 have a pose,
            // matching the limit in CheckFinish.
            var defaultPos = new List<Vector3>()
            {
                new Vector3(-.45f, .86f, .2f),
                new Vector3(-.913f, .841f, .359f)
            };
            var defaultRota = new List<Vector3>()
            {
                new Vector3(-.64f, .89f, -7.79f),
                new Vector3(-.53f, -1.67f, 20.92f)
            };

            var id = string.Empty;
            // Names that match no case fall through to the bear prefab.
            switch (target.name)
            {
                case "Dinosaur":
                    id = "learnstepclawmachine.seg/prefab/toy/dinosaur.prefab";
                    break;
                case "Fox":
                    id = "learnstepclawmachine.seg/prefab/toy/fox.prefab";
                    break;
                case "Rabbit":
                    id = "learnstepclawmachine.seg/prefab/toy/rabbit.prefab";
                    break;
                case "Bear":
                default:
                    id = "learnstepclawmachine.seg/prefab/toy/bear.prefab";
                    break;
            }

            var res = await AppCore.Res.LoadAsync<GameObject>(id, Token);
            // Nothing is added to _finishToy if the round was disposed or the load failed.
            if (IsDisposed || res == null || null == res.Result)
                return;

            // Instantiated under the toy's current parent, the place node, then hidden; it is only
            // collected in _finishToy for FinishGame.
            var toy = UnityEngine.Object.Instantiate(res.Result, target.parent).transform;
            toy.GetChild(0).GetChild(2).gameObject.SetActive(false);
            toy.localPosition = defaultPos[placeTime];
            toy.localEulerAngles = defaultRota[placeTime];
            toy.gameObject.SetActive(false);
            _finishToy.Add(toy);
        }

        /// <summary>
        /// Animates the button press or release over 0.2 seconds: the shader float _Transitions
        /// goes to 1 or 0, and the button moves to y -.03 or back to its original y.
        /// </summary>
        public void SureBtnUpDownMethod(bool isDown)
        {
            _checkButton.DOKill();
            isClickState = isDown;
            if (_buttonMat == null)
            {
                _buttonMat = new MaterialPropertyBlock();
            }

            _sureButtonR.GetPropertyBlock(_buttonMat);

            var value = isDown ? 1f : 0f;
            var target = isDown ? -.03f : _oriSureBtnY;

            if (isDown)
            {
                Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue044.ogg", false);
            }

            // The tween starts from the value read from the block, so a release that interrupts a
            // press continues from the current level; each step writes the block back to the
            // renderer.
            DOTween.To(() => { return _buttonMat.GetFloat("_Transitions"); }, x =>
                {
                    _buttonMat.SetFloat("_Transitions", x);
                    _sureButtonR.SetPropertyBlock(_buttonMat);
                }, value, .2f)
                .SetLink(_sureButton.gameObject);

            _sureButton.DOLocalMoveY(target, .2f).OnComplete(() =>
            {
                // isClickState is cleared only when the release finishes.
                if (!isDown) isClickState = false;
            }).SetLink(_sureButton.gameObject);
        }

        private void PlayClawAnim(string clawAnim)
        {
            // A 0.1 second cross-fade lets clips replace each other without snapping.
            _clawAnim.CrossFadeInFixedTime(clawAnim, .1f);
        }

        //检查是否完成
        private bool CheckFinish()
        {
            // Two placements end the round.
            return _placeTime >= 2;
        }

        /// <summary>
        /// 抓手按下事件
        /// </summary>
        private void OnRDown(DragEvent3D eventData)
        {
            // Starts a press. It is ignored when input is locked, when busy, or while an earlier
            // press is still open; it records the start time for OnRUp and starts a looping slide
            // sound.
            if (!_isCanOperate || _isWorking || _isClick)
                return;
            _deltaAll = Vector2.zero;
            _isClick = true;
            _dragStartTime = Time.time;
            PlayClawAnim("抓手_抓娃娃机_摇晃");
            CancelGestureTip();
            Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue042.ogg", false);
            //摇杆的抖动音效
            _curAudInfo = Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue043.ogg",
                new PlayOptions()
                {
                    Loop = true,
                    MaxNumAllowed = 1,
                    FadeOptions = new FadeOptions(0, 0.2f, 1)
                });
        }

        public Transform Jostick { get; private set; }

        /// <summary>
        /// Sets Jostick, which InitClawMachine and the rocker methods use.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Jostick = FindObject("摇杆/汉字主版本_抓娃娃机_摇杆2/汉字主版本_抓娃娃机_摇杆1", transform).transform;
        }

        /// <summary>
        /// 抓手拖动事件
        /// </summary>
        private void OnRDrag(DragEvent3D eventData)
        {
            // Only a press accepted by OnRDown becomes a drag.
            if (!_isCanOperate || _isWorking || !_isClick)
                return;
            _isDrag = true;
            // Deltas accumulate for the whole press, so holding still keeps the claw moving at a
            // speed set by the total offset.
            _deltaAll += eventData.PointerEventData.delta;
            //移动界限值 - + 40
            //左右抖动
            RockerRotate(_deltaAll);
            ChangeHightLight(true, _deltaAll);
        }

        /// <summary>
        /// 抓手抬起事件
        /// </summary>
        private void OnRUp(DragEvent3D eventData)
        {
            // On release, a hold longer than 0.8 seconds snaps to the nearest stop, a quick flick
            // snaps to the next stop in its direction, and a tap with no movement returns to idle.
            if (!_isCanOperate || _isWorking)
            {
                // A press that began before the claw started working still ends here, so the
                // next press is taken and its looping slide sound stops.
                if (_isClick) StopMoveAudio();
                _isClick = false;
                return;
            }
            _isClick = false;
            _isDrag = false;
            ChangeHightLight(false, new Vector2(0, 0));
            // 计算竖着时长
            if ((Time.time - _dragStartTime) > .8f)
            {
                MoveToNearPoint();
            }
            else if (_deltaAll.x != 0)
            {
                // The sign of the total horizontal delta picks the direction; a zero x takes the
                // idle branch instead.
                var move = _deltaAll.x > 0;
                MoveToDirectionalPoint(move);
            }
            else
            {
                PlayClawAnim("Idle");
            }

            // Every accepted release restores the joystick, restarts the hints and stops the
            // looping sound.
            ResetRockerRotate();
            StartGestureTip();

            StopMoveAudio();
        }

        /// <summary>
        /// Stops the looping sound from OnRDown or from the auto-place move if it is still playing.
        /// </summary>
        private void StopMoveAudio()
        {
            if (null != _curAudInfo && _curAudInfo.IsPlaying)
            {
                //滑动的音效
                _curAudInfo.Stop(false, true);
            }
        }

        /// <summary>
        /// Tilts the joystick by the x of the drag offset after capping its length at 40; for
        /// example, (60, 80) has length 100 and becomes (24, 32), a 24 degree tilt. Only the z
        /// rotation changes.
        /// </summary>
        private Vector2 RockerRotate(Vector2 deltaAll)
        {
            _rotation = deltaAll;
            var dis = Vector2.Distance(_rotation, Vector2.zero);
            if (dis > 40)
            {
                _rotation.x = 40 / dis * _rotation.x;
                _rotation.y = 40 / dis * _rotation.y;
            }

            // Kills the previous frame's tilt tween so tweens do not pile up.
            Jostick.DOKill(false);
            Jostick.DOLocalRotate(new Vector3(0, 0, _rotation.x), Time.deltaTime).SetLink(Jostick.gameObject);
            return _rotation;
        }

        /// <summary>
        /// A release resets both lights; during a drag, the light on the side of the offset turns
        /// on.
        /// </summary>
        private void ChangeHightLight(bool isLight, Vector2 deltaAll)
        {
            if (!isLight)
            {
                UpdateMaterial(_leftMat, _leftLightMs, _lightDefault);
                UpdateMaterial(_rightMat, _rightLightMs, _lightDefault);
                _isHightLeft = _isHightRight = false;
                return;
            }

            // Blocks are written only when the side changes; a drag that keeps going left writes
            // once, and a zero x changes nothing.
            var left = deltaAll.x < 0 && !_isHightLeft;
            var right = deltaAll.x > 0 && !_isHightRight;

            if (left || right)
            {
                _isHightLeft = left;
                _isHightRight = right;

                UpdateMaterial(_leftMat, _leftLightMs, left ? _lightHight : _lightDefault);
                UpdateMaterial(_rightMat, _rightLightMs, right ? _lightHight : _lightDefault);
            }
        }

        /// <summary>
        /// Sets the tint in the block and applies the block to the renderer.
        /// </summary>
        private void UpdateMaterial(MaterialPropertyBlock mat, MeshRenderer mpb, Color color)
        {
            mat.SetColor("_TintColor", color);
            mpb.SetPropertyBlock(mat);
        }

        /// <summary>
        /// 拖动移动到最近的位置
        /// </summary>
        private void MoveToNearPoint()
        {
            // Claw offset along the camera's right axis from the camera, the same space as
            // _snapPositionsX and the ClawMove limits.
            var dis = Vector3.Dot(_claw.position - _proxy.camera.transform.position, _proxy.camera.transform.right);
            var targetIndex = 0;
            // For example, dis -2.0 is 1.1 from -3.1 and .75 from -1.25, so the claw snaps to
            // -1.25.
            var minDistance = Mathf.Abs(dis - _snapPositionsX[0]);
            for (var i = 1; i < _snapPositionsX.Length; i++)
            {
                var distance = Mathf.Abs(dis - _snapPositionsX[i]);
                if (!(distance < minDistance)) continue;
                minDistance = distance;
                targetIndex = i;
            }

            var targetDelta = _snapPositionsX[targetIndex];
            // Only x comes from the snap point; y and z keep the claw's current world values.
            var targetPosition = _proxy.camera.transform.position + _proxy.camera.transform.right * targetDelta;
            targetPosition.y = _claw.position.y;
            targetPosition.z = _claw.position.z;

            // Kills earlier moves so two snaps never fight.
            _claw.DOKill(false);
            _claw.DOMove(targetPosition, (.3f)).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                PlayClawAnim("Idle");
            }).SetLink(_claw.gameObject);
        }

        /// <summary>
        /// 拖动移动指定方向的最近点
        /// </summary>
        private void MoveToDirectionalPoint(bool moveRight)
        {
            var dis = Vector3.Dot(_claw.position - _proxy.camera.transform.position, _proxy.camera.transform.right);
            // -1 means no stop lies strictly on the requested side.
            var targetIndex = -1;
            var minDistance = float.MaxValue;
            for (var i = 0; i < _snapPositionsX.Length; i++)
            {
                var positionX = _snapPositionsX[i];
                var distance = Mathf.Abs(dis - positionX);
                // For example, dis .5 moving right considers 1.7 and 3.2 and picks 1.7.
                if ((moveRight && positionX > dis || !moveRight && positionX < dis) && distance < minDistance)
                {
                    minDistance = distance;
                    targetIndex = i;
                }
            }

            if (targetIndex == -1)
            {
                // With no stop beyond it, the claw goes to the end stop on that side; for example,
                // dis 3.3 moving right goes to 3.2.
                targetIndex = moveRight ? _snapPositionsX.Length - 1 : 0;
            }

            var targetDelta = _snapPositionsX[targetIndex];
            var targetPosition = _proxy.camera.transform.position + _proxy.camera.transform.right * targetDelta;
            targetPosition.y = _claw.position.y;
            targetPosition.z = _claw.position.z;

            _claw.DOKill(false);
            _claw.DOMove(targetPosition, (.3f)).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                PlayClawAnim("Idle");
            }).SetLink(_claw.gameObject);
        }

        /// <summary>
        /// 重置摇杆旋转
        /// </summary>
        public void ResetRockerRotate()
        {
            // Kills any tilt tween first so it cannot overwrite the restored angle.
            Jostick.DOKill(false);
            Jostick.localEulerAngles = _oriRockerRotate;
        }

        private void Update()
        {
            // Moves the claw only while a drag is active and input is free.
            if (!_isCanOperate || _isWorking || !_isDrag) return;
            //抓手移动
            ClawMove(_deltaAll);
        }

        private void ClawMove(Vector2 deltaAll)
        {
            // Per-frame step along the camera's right axis; for example, an offset of 200 at 1/60
            // second and speed .05 moves about .17 units.
            var deltaValue = deltaAll.x * Time.deltaTime * _disSpeed;
            var pos = _claw.position + (_proxy.camera.transform.right * deltaValue);
            // The position is clamped to the limits measured from the camera, then rebuilt with
            // the claw's own y and z.
            var dis = Mathf.Clamp(
                Vector3.Dot(pos - _proxy.camera.transform.position, _proxy.camera.transform.right), _lrMinDis, _lrMaxDis);
            pos = _proxy.camera.transform.position + _proxy.camera.transform.right * dis;
            pos.y = _claw.position.y;
            pos.z = _claw.position.z;
            _claw.position = pos;
        }


        #region 操作Tips

        /// <summary>
        /// Repeating voice timers; StartGestureTip cancels the old ones before replacing them.
        /// </summary>
        private List<ITimeHandler> _audioTipITHandler = new List<ITimeHandler>();

        /// <summary>
        /// The startTime argument is replaced here: 5 seconds after the guide is done and .2
        /// seconds before it; interval keeps its argument, 7 by default.
        /// </summary>
        public void StartGestureTip(float startTime = 5f, float interval = 7f)
        {
            //第一次特殊引导 提示时间有配置
            startTime = _isFirstGuide ? 5 : .2f;
            CancelGestureTip();
            // Schedules a one-shot gesture at startTime and a voice every interval seconds from
            // then on.
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, GestureMethod, startTime);
            _audioTipITHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipVoice, startTime, interval, 0f);
        }

        public void CancelGestureTip()
        {
            // The null-conditional skips the hide notification when there is no facade.
            AppCore.Facade?.SendNotification("guidecmds_hide_guide");
            ChineseCharacterUtility.CancelInvoke(_tipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_audioTipITHandler);
            // Stops the current tip voice if one is registered under that name.
            Audio.Voice.GetInfo(_tipAudioName)?.Stop(false, true);
        }

        /// <summary>
        /// 提示引导方法
        /// </summary>
        private void GestureMethod()
        {
            // No hints are shown while the display panel is up.
            if (_isCardShowing)
                return;

            if (_isGuideType)
                DragGuide();
            else
                ClickGuide();
        }

        private void SetTipAudio(string audioName)
        {
            _tipAudioName = audioName;
        }

        /// <summary>
        /// True shows the drag gesture toward a toy; false shows the click gesture on the button.
        /// </summary>
        private bool _isGuideType = false; //true 拖动验证
        private ITimeHandler _tipInvoke;

        private void DragGuide()
        {
            // The gesture starts half a unit above the joystick, converted from the game camera's
            // screen space into the UI camera's world space.
            var startPos = AppCore.UI.UICamera.ScreenToWorldPoint(_proxy.camera.WorldToScreenPoint(_joystick.position + Vector3.up * 0.5f));
            var distance = 100f;
            LearnStepClawMachineToy learn = null;
            for (int i = 0; i < _toyList.Count; i++)
            {
                // Picks the nearest toy not yet caught within 100 units of the claw; if none is
                // that close, no gesture is shown.
                if (!_toyList[i].isCatch  && Vector3.Distance(_claw.position, _toyList[i].transform.position) < distance)
                {
                    distance = Vector3.Distance(_claw.position, _toyList[i].transform.position);
                    learn = _toyList[i];
                }
            }
            if (learn != null)
            {
                // The gesture points 150 units left or right, toward the toy's side of the claw.
                var offset = learn.transform.position.x < _claw.position.x ? -150 : 150;
                var endPos = startPos + new Vector3(offset, 0, 0);
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true, 1f);
            }
        }

        /// <summary>
        /// 点击的手势
        /// </summary>
        private void ClickGuide()
        {
            // Same conversion as DragGuide, aimed above the confirm button.
            var pos = AppCore.UI.UICamera.ScreenToWorldPoint(_proxy.camera.WorldToScreenPoint(_sureButton.position + Vector3.up * 0.5f));
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", pos, true);
        }

        private void PlayTipVoice()
        {
            if (_isCardShowing)
                return;

            // Skips a play while the same tip voice is still playing, so repeats never stack.
            var info = Audio.Voice.GetInfo(_tipAudioName);
            if (info != null && info.IsPlaying)
                return;

            Audio.Voice.Play(_tipAudioName, false);
        }

        #endregion

        protected override void OnDispose()
        {
            // Unhooks the update and trigger handlers registered in InitClawMachine and StartGame,
            // and stops any hints.
            base.OnDispose();
            if (null != _claw.gameObject)
            {
                _claw.gameObject.UnHandleUpdateEvent(Update);
            }

            if (null != _clawCatch.gameObject)
            {
                _clawCatch.gameObject.UnHandleOnTriggerStayEvent(OnTriggerEnter);
                _clawCatch.gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
            }

            CancelGestureTip();
        }
    }
}
