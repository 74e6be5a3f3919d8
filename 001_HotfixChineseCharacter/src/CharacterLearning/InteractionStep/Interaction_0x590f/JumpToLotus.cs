/*
 * Runs a frog-jumping game across lotus leaves. Each tap, or B or Enter on a TV remote, makes the
 * frog jump to the next oscillating leaf, and early landings scroll MoveParant right while the
 * water texture slides and leaves further ahead are revealed. Init and ShowFrog must run before
 * StartInteraction, since taps read frog and lotusLeafs. The DownEvent component's enabled flag is
 * the input lock shared by the tap, landing, scroll and remote handlers. After targetJumpCount
 * landings the finish lotus appears, the frog jumps onto it and the finish callback fires, while
 * LotusLeaf drives each leaf's scaling, oscillation and bobbing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x590f
{
    public class JumpToLotus : BaseWidgetWithSObject
    {
        #region Property

        /// <summary>
        /// Parent of the leaf widgets; leaf 0 is placed on this point and each later child sits
        /// movePerDistance further left.
        /// </summary>
        public Transform LotusStartPoint { get; private set; }
        public Renderer WaterPlaneRenderer { get; private set; }

        /// <summary>
        /// Scroll root: start and middle items are reparented here in Init, and it moves right by
        /// movePerDistance per scroll and by finalMoveDis at the end.
        /// </summary>
        public Transform MoveParant { get; private set; }
        public Transform BoyFinishPoint { get; private set; }
        public Animator LotusAnim { get; private set; }

        public GameObject FianlEffect { get; private set; }
        public Transform FinalPoint { get; private set; }
        public Transform FrogObj { get; private set; }
        /// <summary>
        /// Built in InitFinder from the first three children of FinalPoint, so FinalPoint needs at
        /// least three children.
        /// </summary>
        public PassThroughItemControl_Widget[] ItemInFinish { get; private set; }


        #endregion

        #region Param

        public FrogXiaControl frog;
        public LotusLeaf[] lotusLeafs;
        public PassThroughItemControl_Widget[] itemInStart;
        public PassThroughItemControl_Widget[] itemInMiddle;

        /// <summary>
        /// With 6, landings 1 to 4 each trigger a scroll, landing 5 only advances the leaf index,
        /// and landing 6 starts the finish; leaf indices reach targetJumpCount - 1, so lotusLeafs
        /// needs at least targetJumpCount entries.
        /// </summary>
        public int targetJumpCount = 6; // 应跳转的次数
        /// <summary>
        /// Used as both the leaf spacing and the scroll step, so each scroll brings the next leaf
        /// to where the previous one stood; with 2, leaf 3 starts 6 units left of leaf 0.
        /// </summary>
        public float movePerDistance = 2;
        public float moveDuration = 0.8f;
        /// <summary>
        /// Per-landing step of the texture offset; MoveToNext tweens to -waterPlaneMoveDis *
        /// jumpCount as a target value, so with 0.25 the x offset goes -0.25, -0.5, -0.75 and so
        /// on.
        /// </summary>
        public float waterPlaneMoveDis = 0.25f;
        public float finalMoveDis = 2f;
        public float finalMoveDuration = 0.6f;
        public bool isNeedGuide = true;

        /// <summary>
        /// Set when the finish starts; before that OnMiddleItemRestart does nothing, after it every
        /// middle item that reports a restart is stopped and hidden.
        /// </summary>
        private bool _isFinishShowed;
        /// <summary>
        /// Number of landings; once each landing's follow-up has advanced the index it equals
        /// _currentJumpToLotusLeafIndex again, which WaitToShowGuide relies on to point at the next
        /// leaf.
        /// </summary>
        private int _currentJumpCount = 0;
        private Material _waterPlaneMat;
        /// <summary>
        /// Index of the leaf the frog jumps to next; advanced in MoveToNext or in the
        /// targetJumpCount - 1 branch of OnJumpOnLotusLeaf.
        /// </summary>
        private int _currentJumpToLotusLeafIndex = 0;
        private Action _finish;
        /// <summary>
        /// Handle of the pending idle-guide coroutine, restarted on every tap so the hint reappears
        /// only after 5 s without input.
        /// </summary>
        private ILRSCoroutine.CoroutineID _waitToGuide;
        /// <summary>
        /// Its enabled flag is the input lock: cleared when a jump starts and set again once the
        /// landing's follow-up finishes; the remote handler checks it too.
        /// </summary>
        private DownEvent _downEvent;
        private string _charater;

        // TV 遥控器支持
        private bool _isTV;
        private bool _isBindTVButton;
        private bool _isShowingCursor;
        #endregion

        protected JumpToLotus(Transform transform) : base(transform)
        {
        }

        #region Func

        public void ShowFrog()
        {
            frog = AddWidget<FrogXiaControl>(FrogObj);
            frog.InitCharacter(_charater);
            frog.Show();
        }


        /// <summary>
        /// pageItems needs at least three transforms: the first three become start items and the
        /// rest middle items, otherwise the middle array gets a negative size and allocation
        /// throws. All items share the same X ranges and are moved under MoveParant so they scroll
        /// with it.
        /// </summary>
        public void Init(List<Transform> pageItems, string charater,
            Action finish)
        {
            _finish = finish;
            _charater = charater;
            _waterPlaneMat = WaterPlaneRenderer.material;
            itemInStart = new PassThroughItemControl_Widget[3];
            itemInMiddle = new PassThroughItemControl_Widget[pageItems.Count - 3];

            Vector2 startX = new Vector2(-3.95f, 3.91f);
            Vector2 showAndHideX = new Vector2(-3.3f, 3.13f);
            for (int i = 0; i < pageItems.Count; i++)
            {
                if (i < 3)
                {
                    itemInStart[i] = AddWidget<PassThroughItemControl_Widget>(pageItems[i]);
                    itemInStart[i].startEndX = startX;
                    itemInStart[i].startShowAndHideX = showAndHideX;
                    itemInStart[i].Init();
                    itemInStart[i].moveTrans.SetParent(MoveParant);
                    itemInStart[i].SetCallbacks(OnStartItemRestart,
                        null);
                }
                else
                {
                    itemInMiddle[i - 3] = AddWidget<PassThroughItemControl_Widget>(pageItems[i]);
                    itemInMiddle[i - 3].startEndX = startX;
                    itemInMiddle[i - 3].startShowAndHideX = showAndHideX;
                    itemInMiddle[i - 3].Init();
                    itemInMiddle[i - 3].moveTrans.SetParent(MoveParant);
                    itemInMiddle[i - 3].SetCallbacks(OnMiddleItemRestart,
                        null);
                }
            }

            // Leaves are laid out right to left in world space; with movePerDistance 2, leaf 0 is
            // at x0, leaf 1 at x0 - 2 and leaf 2 at x0 - 4.
            lotusLeafs = new LotusLeaf[LotusStartPoint.childCount];
            for (int i = 0; i < LotusStartPoint.childCount; i++)
            {
                lotusLeafs[i] = AddWidget<LotusLeaf>(LotusStartPoint.GetChild(i));
                if (i != 0)
                {
                    lotusLeafs[i].LotusLeafTrans.position = lotusLeafs[i - 1].LotusLeafTrans.position +
                                                            Vector3.right * -movePerDistance;
                }
                else
                {
                    lotusLeafs[0].LotusLeafTrans.position = LotusStartPoint.position;
                }
            }

            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Restart callback for the three start items: an item that reports a restart stops
        /// updating and is hidden, so start items never come back.
        /// </summary>
        void OnStartItemRestart(PassThroughItemControl_Widget item)
        {
            item.isUpdate = false;
            item.gameObject.SetActive(false);
        }

        void OnStartItemHide(PassThroughItemControl_Widget item)
        {
            item.transform.DOScale(0, 0.2f).SetLink(gameObject);
        }

        /// <summary>
        /// Middle items keep cycling during play; only after ShowFinalLotus sets _isFinishShowed is
        /// a restarting item stopped and hidden.
        /// </summary>
        void OnMiddleItemRestart(PassThroughItemControl_Widget item)
        {
            if (_isFinishShowed)
            {
                item.isUpdate = false;
                item.gameObject.SetActive(false);
            }
        }
        
        public void StartInteraction() 
        {
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }

        /// <summary>
        /// Only the first three leaves are prepared here; later ones are revealed two ahead of the
        /// target in MoveToNext.
        /// </summary>
        public void ShowLotusLeaves()
        {
            for (int i = 0; i < 3; i++)
            {
                lotusLeafs[i].InitMove();
                lotusLeafs[i].Show();
            }
        }

        /// <summary>
        /// After a 0.3 s delay, starts the first three leaves oscillating, registers the tap
        /// handler, shows the click guide on leaf 0 when isNeedGuide is set, and hooks the remote.
        /// </summary>
        IEnumerator GetReady()
        {
            yield return Coro.Wait(0.3f);
            for (int i = 0; i < 3; i++)
            {
                lotusLeafs[i].StartMove();
            }

            gameObject.OnDown((data) => OnDownEvent(data));
            _downEvent = gameObject.GetComponent<DownEvent>();

            if (isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", lotusLeafs[0].LotusLeafTrans.position);
            }

            AddRemoteControlButtonListen();
        }

        /// <summary>
        /// Re-shows the click guide after 5 s without a tap, on the leaf at _currentJumpCount,
        /// which is the next target between jumps.
        /// </summary>
        IEnumerator WaitToShowGuide()
        {
            yield return Coro.Wait(5);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                lotusLeafs[_currentJumpCount].LotusLeafTrans.position);
        }

        /// <summary>
        /// The parameter is never read, so the remote handler can pass null. Every tap hides the
        /// guide and restarts the idle timer, even when no jump follows.
        /// </summary>
        void OnDownEvent(DownEvent downEvent) 
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (isNeedGuide)
            {
                isNeedGuide = false;
            }

            if (_waitToGuide != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuide);
            }
            _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject, WaitToShowGuide());

            if (!frog.isJumping)
            {
                // A jump starts only if frog.CheckJumpable accepts the position the target leaf's
                // standing point is predicted to reach after frog.jumpDuration; if it is rejected,
                // input stays enabled so the player can tap again.
                if (frog.CheckJumpable(lotusLeafs[_currentJumpToLotusLeafIndex].GetBoyPointPos(frog.jumpDuration)))
                {
                    frog.PlayJump(lotusLeafs[_currentJumpToLotusLeafIndex], OnJumpOnLotusLeaf);
                    _downEvent.enabled = false;

                    if (_currentJumpToLotusLeafIndex > 0)
                    {
                        // The leaf the frog just left starts its sideways bob; StartFlow ignores
                        // repeat calls.
                        lotusLeafs[_currentJumpToLotusLeafIndex - 1].StartFlow();
                    }
                }
            }
        }

        /// <summary>
        /// Landing callback. The equality checks come first, so landing targetJumpCount - 2 still
        /// scrolls and landing targetJumpCount ends the game, while earlier landings scroll too;
        /// the remaining case, targetJumpCount - 1, stops the current leaf and advances the index
        /// with no scroll, re-enabling input at once.
        /// </summary>
        void OnJumpOnLotusLeaf()
        {
            lotusLeafs[_currentJumpToLotusLeafIndex].StartFlow();
            _currentJumpCount++;
            if (_currentJumpCount == targetJumpCount - 2)
            {
                ChineseCharacterUtility.StartCor(RefSObject, MoveToNext());
            }
            else if (_currentJumpCount == targetJumpCount)
            {
                ChineseCharacterUtility.StartCor(RefSObject, ShowFinalLotus());
                // The final leaf stops oscillating, and the guide timer and remote hook are
                // removed; input stays locked from here on.
                lotusLeafs[_currentJumpToLotusLeafIndex].StopMove();
                lotusLeafs[_currentJumpToLotusLeafIndex].StartFlow();

                if (_waitToGuide != null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToGuide);
                }

                RemoveRemoteControlButtonListen();
            }
            else if (_currentJumpCount < (targetJumpCount - 2))
            {
                ChineseCharacterUtility.StartCor(RefSObject, MoveToNext());
            }
            else
            {
                lotusLeafs[_currentJumpToLotusLeafIndex].StopMove();
                _currentJumpToLotusLeafIndex++;
                _downEvent.enabled = true;
            }
        }

        /// <summary>
        /// Scroll after a landing: waits 0.3 s, hides the leaf behind the frog or lets the start
        /// items move, scrolls MoveParant and the water for moveDuration, advances the target
        /// index, then re-enables input once the scroll ends.
        /// </summary>
        IEnumerator MoveToNext()
        {
            yield return Coro.Wait(0.3f);
            // On landing 1 the frog is on leaf 0 with nothing behind it, so the start items move
            // instead; from landing 2 onward the leaf at index - 1 shrinks away during the scroll.
            if (_currentJumpCount > 1)
            {
                lotusLeafs[_currentJumpToLotusLeafIndex - 1].Hide(moveDuration);
            }
            else
            {
                for (int i = 0; i < itemInStart.Length; i++)
                {
                    itemInStart[i].isUpdate = true;
                }
            }

            for (int i = 0; i < itemInMiddle.Length; i++)
            {
                itemInMiddle[i].isUpdate = true;
            }

            MoveParant.DOBlendableMoveBy(Vector3.right * movePerDistance, moveDuration)
                .SetEase(Ease.Linear)
                .SetLink(MoveParant.gameObject);
            _waterPlaneMat.DOOffset(new Vector2(-waterPlaneMoveDis * _currentJumpCount, 0), moveDuration)
                .SetEase(Ease.Linear)
                .SetLink(gameObject);


            lotusLeafs[_currentJumpToLotusLeafIndex].StopMove();
            _currentJumpToLotusLeafIndex++;
            // Keeps leaves revealed up to two past the target: with targetJumpCount 6, index 1, 2
            // and 3 reveal leaves 3, 4 and 5, and from index 4 on nothing more is shown.
            if (_currentJumpToLotusLeafIndex + 2 < targetJumpCount)
            {
                lotusLeafs[_currentJumpToLotusLeafIndex + 2].InitMove();
                lotusLeafs[_currentJumpToLotusLeafIndex + 2].Show(moveDuration);
            }

            yield return Coro.Wait(moveDuration);

            for (int i = 0; i < itemInMiddle.Length; i++)
            {
                itemInMiddle[i].isUpdate = false;
            }

            // Start items are switched off only when the first scroll has finished.
            if (_currentJumpCount == 1)
            {
                for (int i = 0; i < itemInStart.Length; i++)
                {
                    itemInStart[i].gameObject.SetActive(false);
                }
            }

            if (_currentJumpToLotusLeafIndex + 2 < targetJumpCount)
            {
                // The newly revealed leaf starts oscillating only after the scroll ends.
                lotusLeafs[_currentJumpToLotusLeafIndex + 2].StartMove();
            }

            _downEvent.enabled = true;
        }

        /// <summary>
        /// Finish: flags it so middle items stop on their next restart, scrolls by finalMoveDis,
        /// then pops FinalPoint in from zero height over 0.3 s, jumps the frog to BoyFinishPoint
        /// and starts GetFinish on landing.
        /// </summary>
        IEnumerator ShowFinalLotus()
        {
            _isFinishShowed = true;
            for (int i = 0; i < itemInMiddle.Length; i++)
            {
                itemInMiddle[i].isUpdate = true;
            }

            MoveParant.DOBlendableMoveBy(Vector3.right * finalMoveDis, finalMoveDuration)
                .SetEase(Ease.Linear)
                .SetLink(MoveParant.gameObject);
            yield return Coro.Wait(finalMoveDuration);

            for (int i = 0; i < itemInMiddle.Length; i++)
            {
                itemInMiddle[i].isUpdate = false;
            }

            FinalPoint.gameObject.SetActive(true);
            FinalPoint.localScale = new Vector3(1, 0, 1);
            FinalPoint.DOScale(Vector3.one, 0.3f).SetLink(FinalPoint.gameObject);
            yield return Coro.Wait(0.3f);
            frog.PlayJump(BoyFinishPoint, () => { ChineseCharacterUtility.StartCor(RefSObject, GetFinish()); });
        }

        /// <summary>
        /// Closing sequence after the frog lands on the finish point; _finish runs last, after the
        /// effects are hidden, and only if Init was given a callback.
        /// </summary>
        IEnumerator GetFinish()
        {
            frog.Frog.DOLocalRotate(Vector3.zero, 0.3f).SetLink(frog.gameObject);
            LotusAnim.enabled = true;

            Audio.Sound.Play("z_0x590f.seg/audio/sound/sfxcgxzxia12203.ogg", false);
            App.Main.EffectManager.ShowHolders("蝴蝶飞舞", FianlEffect);
            App.Main.EffectManager.ShowHolders("终点开花特效", FianlEffect);
            yield return Coro.Wait(0.5f);
            frog.PlayHappy();
            yield return Coro.Wait(2.2f);
            frog.HideHappyEffect();
            // Waits for the Length of the object returned by the voice Play call before the finish
            // notification.
            yield return Coro.Wait(Audio.Voice.Play("z_0x590f.seg/audio/voice/vxzxia002.ogg", false).Length);

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1f);
            frog.Hide();
            yield return Coro.Wait(0.3f);


            App.Main.EffectManager.HideHolders("蝴蝶飞舞", FianlEffect);
            App.Main.EffectManager.HideHolders("终点开花特效", FianlEffect);
            _finish?.Invoke();
        }

        #region TV 

        void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        /// <summary>
        /// Ignored unless the default remote manifest is active; B and Enter act as a tap only
        /// while the input lock is open, so a jump in progress cannot be retriggered.
        /// </summary>
        void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.B || button == RemoteControlButton.Enter)
            {
                if (_downEvent != null && _downEvent.enabled)
                {
                    OnDownEvent(null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Unhooks the remote listener on disposal, covering the case where the game is left before
        /// the final landing removes it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveRemoteControlButtonListen();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LotusStartPoint = BaseView.FindObject("移动物体/荷叶们", transform).transform;
            MoveParant = BaseView.FindObject("移动物体", transform).transform;
            BoyFinishPoint = BaseView.FindObject("终点/新汉字-新字教学-第33课场景-汉字夏终点/新汉字-新字教学-第33课场景-汉字夏终点/新汉字-新字教学-第33课场景-汉字夏荷叶2/青蛙站点", transform).transform;
            LotusAnim = BaseView.FindObject("终点/新汉字-新字教学-第33课场景-汉字夏终点/新汉字-新字教学-第33课场景-汉字夏终点/汉字新字教学@荷花_汉字-夏_NOani_0", transform).GetComponent<Animator>();
            FianlEffect = BaseView.FindObject("终点/新汉字-新字教学-第33课场景-汉字夏终点", transform);
            FinalPoint = BaseView.FindObject("终点", transform).transform;
            FrogObj = BaseView.FindObject("青蛙", transform).transform;
            ItemInFinish = new PassThroughItemControl_Widget[]
            {
                AddWidget<PassThroughItemControl_Widget>(FinalPoint.GetChild(0)),
                AddWidget<PassThroughItemControl_Widget>(FinalPoint.GetChild(1)),
                AddWidget<PassThroughItemControl_Widget>(FinalPoint.GetChild(2))
            };
            // The water plane lies outside this widget, so it is looked up under the parent
            // transform.
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            WaterPlaneRenderer = BaseView.FindObject("水面/第10课场景-汉字西-水面", outParent).GetComponent<Renderer>();
        }

        #endregion
    }

    /// <summary>
    /// Leaf widget: starts hidden at scale zero, can oscillate along z with a paused looping tween,
    /// bobs sideways once landed on, and predicts where its standing point will be for the frog's
    /// jump check.
    /// </summary>
    public class LotusLeaf : BaseWidgetWithSObject
    {
        public Transform LotusLeafTrans { get; private set; }
        public Transform BoyPoint { get; private set; }
        public GameObject Effect { get; private set; }
        public Animator Anim { get; private set; }

        /// <summary>
        /// +1 or -1; the move tween flips it at each turn, so it follows the current z direction
        /// used by GetBoyPointPos.
        /// </summary>
        public int moveDir = 1;
        /// <summary>
        /// Half the z travel range; zero means the leaf never oscillates and InitMove only starts
        /// the bob.
        /// </summary>
        public float moveDistance = 0;
        public float moveSpeed = 1f;
        public bool isMoving;

        private float _fixedSpeed;
        /// <summary>
        /// Position recorded in Initialize; MoveToCenter tweens back to its z.
        /// </summary>
        private Vector3 _middlePos;
        private Tween _moveTween;

        private bool _isFlow;

        protected LotusLeaf(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _middlePos = LotusLeafTrans.position;
            Hide(0);
        }

        /// <summary>
        /// A duration of 0 sets the scale to zero at once; any other value tweens to zero linearly.
        /// </summary>
        public void Hide(float d)
        {
            if (d == 0)
            {
                LotusLeafTrans.localScale = Vector3.zero;
                return;
            }

            LotusLeafTrans.DOScale(0, d).SetEase(Ease.Linear).SetLink(LotusLeafTrans.gameObject);
        }

        public void Show(float d = 0.3f)
        {
            LotusLeafTrans.DOScale(1, d).SetEase(Ease.Linear).SetLink(LotusLeafTrans.gameObject);
        }

        /// <summary>
        /// Builds the paused oscillation: with moveDistance 1 and moveSpeed 1 the leaf moves +1
        /// along z over 1 s, -2 over 2 s, then +1 over 1 s, a 4 s loop that ends where it began.
        /// Any earlier tween is killed first, and auto-kill is off so StartMove can restart it.
        /// </summary>
        public void InitMove()
        {
            if (moveDistance == 0)
            {
                StartFlow();
                return;
            }

            // moveDistance is multiplied in place, so it takes the sign of the direction at the
            // time of the call.
            moveDistance *= moveDir;
            float moveTime = moveDistance / moveSpeed;
            _moveTween?.Kill();
            _moveTween = DOTween.Sequence().SetLink(gameObject).Append(LotusLeafTrans
                    .DOBlendableMoveBy(Vector3.forward * moveDistance, moveTime).SetEase(Ease.Linear)
                    .SetLink(gameObject).OnComplete(() => moveDir *= -1))
                .Append(LotusLeafTrans.DOBlendableMoveBy(Vector3.forward * -2 * moveDistance, 2 * moveTime)
                    .SetEase(Ease.Linear).SetLink(gameObject)
                    .OnComplete(() => moveDir *= -1)).Append(LotusLeafTrans
                    .DOBlendableMoveBy(Vector3.forward * moveDistance, moveTime).SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .SetLoops(-1)
                .SetAutoKill(false).Pause();
            // Rewinds to the start without playing; StartMove plays it later.
            _moveTween.Goto(0);
        }

        public void StartMove()
        {
            // Jumps to the start and plays; with no tween, as when moveDistance is 0, this and
            // StopMove do nothing.
            _moveTween?.Goto(0, true);
        }

        public void StopMove()
        {
            _moveTween?.Pause();
        }

        /// <summary>
        /// The _isFlow guard stops a second looping tween from stacking on the child; the child
        /// drifts 0.08 left and back in a yoyo, each leg lasting a random 1.5 to 2 s.
        /// </summary>
        public void StartFlow()
        {
            if (!_isFlow)
            {
                _isFlow = true;
                LotusLeafTrans.GetChild(0).DOBlendableMoveBy(Vector3.right * -1 * 0.08f, UnityEngine.Random.Range(1.5f, 2f))
                    .SetLink(LotusLeafTrans.gameObject)
                    .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Kills every tween on the child and leaves it where it stopped.
        /// </summary>
        public void StopFlow()
        {
            _isFlow = false;
            LotusLeafTrans.GetChild(0).DOKill();
        }

        /// <summary>
        /// Without an Animator, plays a 0.28 s dip: down 0.03, up 0.05, down 0.02, a net zero, with
        /// z rotations of 3, -6 and 3 degrees inserted at 0, 0.08 and 0.23 s to line up with the
        /// moves. With an Animator it fires the Play trigger instead, and the splash effect is
        /// shown in both cases.
        /// </summary>
        public void UpAndDown()
        {
            if (null == Anim)
            {
                DOTween.Sequence().SetLink(gameObject).Append(LotusLeafTrans
                        .DOBlendableMoveBy(Vector3.up * -0.03f, 0.08f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(LotusLeafTrans
                        .DOBlendableMoveBy(Vector3.up * 0.05f, 0.15f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(LotusLeafTrans
                        .DOBlendableMoveBy(Vector3.up * -0.02f, 0.05f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Insert(0,
                        LotusLeafTrans.DOBlendableLocalRotateBy(Vector3.forward * 3f, 0.08f).SetEase(Ease.Linear)
                            .SetLink(gameObject))
                    .Insert(0.08f,
                        LotusLeafTrans.DOBlendableLocalRotateBy(Vector3.forward * -6f, 0.15f).SetEase(Ease.Linear)
                            .SetLink(gameObject))
                    .Insert(0.23f,
                        LotusLeafTrans.DOBlendableLocalRotateBy(Vector3.forward * 3f, 0.05f).SetEase(Ease.Linear)
                            .SetLink(gameObject));
            }
            else
            {
                Anim.SetTrigger("Play");
            }
            Effect.SetActive(true);
        }

        public void MoveToCenter()
        {
            LotusLeafTrans.DOMoveZ(_middlePos.z, 0.3f).SetEase(Ease.Linear).SetLink(LotusLeafTrans.gameObject);
        }

        /// <summary>
        /// Extends the current direction for nextT seconds at moveSpeed, assuming the leaf does not
        /// turn in that time; with moveDir -1, nextT 0.5 and moveSpeed 1 the result is 0.5 back
        /// along z.
        /// </summary>
        public Vector3 GetBoyPointPos(float nextT)
        {
            return BoyPoint.position +
                   Vector3.forward * (moveDir * nextT * moveSpeed);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The widget's own transform is the leaf that scales and moves.
            LotusLeafTrans = transform;
            BoyPoint = BaseView.FindObject("汉字新字教学@荷叶_汉字-夏_NOani_0/男孩点", transform).transform;
            Effect = BaseView.FindObject("荷叶水花", transform);
            Anim = BaseView.FindObject("汉字新字教学@荷叶_汉字-夏_NOani_0", transform).GetComponent<Animator>();
            
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
