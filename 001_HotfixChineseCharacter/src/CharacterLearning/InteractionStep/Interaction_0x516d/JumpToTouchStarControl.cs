/*
 * Runs a trampoline mini-game: a boy bounces on a trampoline, and each tap or TV remote press
 * makes him jump up to touch stars and balloons that slide past on a set of moving slots. The boy
 * field must already be assigned. The host calls InitCharacter and FindOutside, then ShowJumpBoy
 * (which builds the slots and plays the demo jumps), then Init and StartInteraction; Init and
 * GenerateOne index into movings, so ShowJumpBoy must run first. GenerateItem fills the slots in
 * turn with pooled items, OnBoyHit records what the boy touched, and GetJump resolves that hit
 * after each jump. Each star hit lowers targetCount and flies to the progress bar; at zero the
 * final stars drop in and the finish callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class JumpToTouchStarControl : BaseWidgetWithSObject
    {
        public Transform BoyUpPoint { get; private set; }
        public Transform CameraPoint { get; private set; }
        public Transform EndStarts { get; private set; }
        public GameObject Trampoline { get; private set; }

        public TrampolineControl trampoline;
        public JumpBoyControl boy;
        public ItemPoolWidget[] pools;
        public StuffMovingControl[] movings;
        public bool checkHit;
        /// <summary>
        /// Freezes the spawn timer in GenerateItem while true; it is set when the first-tap guide
        /// appears and cleared by the first touch.
        /// </summary>
        public bool isStopGenerate;
        /// <summary>
        /// The boy's resting world position, captured in PlayShowingJump; every fall returns here,
        /// and the tap guide is shown 0.4 above it.
        /// </summary>
        public Vector3 boyOriPos = new Vector3(0, 0, 0);
        /// <summary>
        /// Seconds of unpaused time between spawns in GenerateItem.
        /// </summary>
        public float interval = 1.2f;
        /// <summary>
        /// Stars still to hit; each star hit in GetJump decrements it, so with the default 6 the
        /// sixth star ends the game.
        /// </summary>
        public int targetCount = 6;
        /// <summary>
        /// While true, spawns are forced to stars, and the first spawn schedules a tap guide that
        /// pauses everything until the first touch.
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// Delay in seconds after the first spawn before the guide appears and the slots pause.
        /// </summary>
        public float showGuideTime = 1.55f;

        public GameObject[] characterEffects;
        private bool _isStartGuide = false;
        /// <summary>
        /// Transform reported by the boy's hit callback; it is cleared at each touch and read in
        /// GetJump 0.22 s after the jump starts.
        /// </summary>
        private Transform _hitItem;
        /// <summary>
        /// Next slot in movings to fill; wraps back to 0 after the last slot.
        /// </summary>
        private int _movingIndex;
        /// <summary>
        /// Counts repeats of _lastType so that no more than two items of one type come in a row.
        /// </summary>
        private int _sameTypeCount;
        private int _lastType = -1;
        /// <summary>
        /// Previous balloon colour index, so two balloons in a row never share a colour.
        /// </summary>
        private int _lastBalloonType = -1;
        private Action _finish;
        /// <summary>
        /// Pending 5-second hint that re-shows the tap guide; it is replaced on each touch and
        /// cancelled at the end.
        /// </summary>
        private ITimeHandler _waitToHintCor;
        /// <summary>
        /// Set by StartInteraction; GetJump only restores idle or runs the ending once it is true.
        /// </summary>
        private bool _isStart;
        /// <summary>
        /// Gate that blocks a new jump until the current GetJump has finished.
        /// </summary>
        private bool _isTouchable;
        private ILRSCoroutine.CoroutineID _generateCor;
        /// <summary>
        /// Items currently out in slots, used to map the hit transform back to its widget.
        /// </summary>
        private List<ItemInPoolBaseWidget> _poolItems;
        private string _character;
        private bool _isTv;

        protected JumpToTouchStarControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Finds the jump apex, the camera target and the final star group by child name under
            // this transform.
            BoyUpPoint = BaseView.FindObject("最高点", this.transform).transform;
            CameraPoint = BaseView.FindObject("互动镜头", this.transform).transform;
            EndStarts = BaseView.FindObject("星星垂下", this.transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            _poolItems = new List<ItemInPoolBaseWidget>();
            pools = new ItemPoolWidget[2];
            // Pool 0 supplies stars and pool 1 supplies balloons, taken from the first two
            // children in that order.
            pools[0] = AddWidget<ItemPoolWidget>(transform.GetChild(0));
            pools[1] = AddWidget<ItemPoolWidget>(transform.GetChild(1));
            _isTv = ChineseCharacterUtility.IsTV();
        }

        public void InitCharacter(string c)
        {
            _character = c;
        }

        public void FindOutside(Transform outParent)
        {
            Trampoline = BaseView.FindObject("PageItems/蹦床", outParent);
        }

        public void ShowJumpBoy(int guideJumpTime)
        {
            //蹦床
            trampoline = AddWidget<TrampolineControl>(Trampoline.transform);
            //移动点
            Transform moveP = BaseView.FindObject("移动点们", transform).transform;
            // One slot per child of the moving-points node; GenerateOne cycles through them.
            movings = new StuffMovingControl[moveP.childCount];
            for (int i = 0; i < movings.Length; i++)
            {
                movings[i] = AddWidget<StuffMovingControl>(moveP.GetChild(i));
            }
            // The demo jumps run as a coroutine on RefSObject, so this returns before they finish.
            ChineseCharacterUtility.StartCor(RefSObject, PlayShowingJump(guideJumpTime));
            // The screen check UI is shown without awaiting it.
            var task = AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck);
            task.AsVoid();
        }

        /// <summary>
        /// Moves the camera, shows the boy and plays guideJumpTime demo bounces, then prepares the
        /// final stars. Each bounce takes about 0.95 s (0.15 down, 0.1 + 0.35 up, 0.35 fall), so
        /// guideJumpTime 2 runs about 1.9 s after the first 0.8 s of waits.
        /// </summary>
        private IEnumerator PlayShowingJump(int guideJumpTime)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.3f);

            boy.Show();
            // Captured after Show, so later falls land back at this point.
            boyOriPos = boy.Boy.position;

            boy.PlayStop();
            yield return Coro.Wait(0.5f);
            boy.PlayIdle();
            trampoline.PlayIdle();


            yield return Coro.Wait(0.3f);
            int guideTimes = guideJumpTime;
            int count = 0;
            while (count < guideTimes)
            {
                count++;
                //ready
                boy.Boy.SetParent(trampoline.RootPoint);
                // During the dip the boy is a child of the trampoline root, so he sinks with it;
                // he is moved back under this transform before going up.
                boy.Boy.localPosition = new Vector3(0, 0.06f, 0);
                boy.PlayDown(Vector3.zero, 0.15f);

                trampoline.StopAnim();
                trampoline.Down(0.15f);

                yield return Coro.Wait(0.15f);
                //Up
                boy.Boy.SetParent(transform);
                boy.PlayUp(BoyUpPoint.position, 0.35f);
                trampoline.Up(0.1f);
                //audio
                PlayRandomUpAudio();
                yield return Coro.Wait(0.1f);
                //boyidle
                trampoline.PlayStop();
                yield return Coro.Wait(0.35f);
                //fall
                boy.PlayFall(boyOriPos, 0.25f);
                yield return Coro.Wait(0.35f);
                trampoline.PlayIdle();
            }

            SetFinalStars();
        }

        //初始化结束的最终星星
        private void SetFinalStars()
        {
            // EndStarts is switched on only while each star's character widget is added and set,
            // then hidden again until the last star is hit.
            EndStarts.gameObject.SetActive(true);
            for (int i = 0; i < EndStarts.childCount; i++)
            {
                // Each child's child(0).child(0) holds the character; the child(0) level is what
                // GetJump turns on after the final drop.
                CharacterSetWidget starChar = AddWidget<CharacterSetWidget>(EndStarts.GetChild(i).GetChild(0).GetChild(0));
                starChar.gameObject.SetActive(true);
                starChar.SetCharacter(_character, ColorType.粉色);
            }

            EndStarts.gameObject.SetActive(false);
        }

        private void PlayRandomUpAudio()
        {
            // The int Range excludes the upper bound, so 0, 1 and 2 each pick one of three jump
            // clips.
            var rnd = Random.Range(0, 3);
            switch (rnd)
            {
                case 0:
                    Sound.Play("z_0x516d.seg/audio/sound/sfxcgxzliu00901.ogg");
                    break;
                case 1:
                    Sound.Play("z_0x516d.seg/audio/sound/sfxcgxzliu00902.ogg");
                    break;
                default:
                    Sound.Play("z_0x516d.seg/audio/sound/sfxcgxzliu00903.ogg");
                    break;
            }
        }

        public void Init(Action finish)
        {
            for (int i = 0; i < movings.Length; i++)
            {
                // Slots report back through OnMovingHide when their exit ends, so uncollected
                // items return to their pool.
                movings[i].Init(OnMovingHide);
            }

            // Hit reports from the boy arrive in OnBoyHit and are resolved in GetJump.
            boy.SetHit(OnBoyHit);
            //初始化互动
            _finish = finish;
        }

        public void StartInteraction()
        {
            // The handle is kept so that Finish can stop spawning.
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, GenerateItem());
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            _isStart = true;
            //显示进度条
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            // Touch only becomes possible from here; before this, OnTouch returns at once.
            _isTouchable = true;
            AddRemoteControlButtonListen();
        }

        /// <summary>
        /// Spawns one item, then waits interval seconds. Time only advances while isStopGenerate is
        /// false, so the guide freeze also halts spawning; with interval 1.2 and no pause, a new
        /// item appears every 1.2 s.
        /// </summary>
        private IEnumerator GenerateItem()
        {
            float time = 0;
            while (true)
            {
                time = 0;
                GenerateOne();
                // The guide is scheduled only once, on the first spawn.
                if (isNeedGuide && !_isStartGuide)
                {
                    _isStartGuide = true;
                    WaitToFireAciton(showGuideTime, () =>
                    {
                        if (isNeedGuide)
                        {
                            if (!_isTv)
                            {
                                AppCore.Facade.SendNotification("guidecmds_show_click_guide", boyOriPos + Vector3.up * 0.4f);
                            }
                            // Pauses the slots below _movingIndex, the ones filled so far in this
                            // pass.
                            for (int i = 0; i < _movingIndex; i++)
                            {
                                movings[i].PauseMove();
                            }

                            isStopGenerate = true;
                        }
                    });
                }

                while (time < interval)
                {
                    yield return null;
                    if (!isStopGenerate)
                    {
                        time += Time.deltaTime;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a star (0) or a balloon (1), puts a pooled item in the next slot and starts its
        /// move. Traced repeat rule: 0 then 0 passes with _sameTypeCount at 1, and a third 0 is
        /// flipped to 1 with the count reset, so at most two of a type come in a row, even while
        /// the guide forces stars.
        /// </summary>
        private void GenerateOne()
        {
            int rnd = Random.Range(0, 2);
            if (isNeedGuide) //guide force 
            {
                rnd = 0;
            }

            if (_lastType == rnd)
            {
                if (_sameTypeCount >= 1)
                {
                    rnd = rnd == 0 ? 1 : 0;
                    _sameTypeCount = 0;
                }
                else
                {
                    _sameTypeCount++;
                }
            }
            else
            {
                _sameTypeCount = 0;
            }

            _lastType = rnd;
            //star
            if (rnd == 0)
            {
                ItemInPoolBaseWidget item = pools[0].GetItemByType<StarToTouchItem>();
                // The name is a random number from 0 to 99; nothing in this file reads it.
                item.gameObject.name = Random.Range(0, 100).ToString();
                // The slot holds the item until it is hidden or the star is collected.
                movings[_movingIndex].item = item;
                (item as StarToTouchItem).InitCharacterEffect(_character);
                (item as StarToTouchItem).SetParent(movings[_movingIndex].Trans);
                _poolItems.Add(item);
            }
            else
            {
                ItemInPoolBaseWidget item = pools[1].GetItemByType<BalloonToTouchItem>();
                movings[_movingIndex].item = item;

                (item as BalloonToTouchItem).SetParent(movings[_movingIndex].Trans);
                BalloonToTouchItem b = item as BalloonToTouchItem;
                int index = Random.Range(0, 3);
                if (_lastBalloonType == index)
                {
                    // A repeated colour steps down by one with wrap: 1 becomes 0, and 0 becomes 2.
                    index = index == 0 ? 2 : index - 1;
                }

                _lastBalloonType = index;
                b.SetBaloonColor(_lastBalloonType);
                _poolItems.Add(item);
            }

            // StartMove restarts the slot's sequence from its beginning.
            movings[_movingIndex].StartMove();

            _movingIndex++;
            if (_movingIndex >= movings.Length)
            {
                _movingIndex = 0;
            }
        }

        /// <summary>
        /// Called when a slot finishes its exit; collected stars were already detached from their
        /// slot in GetJump, so only uncollected stars and balloons are recycled here.
        /// </summary>
        private void OnMovingHide(StuffMovingControl moving)
        {
            if (moving.item != null)
            {
                moving.item.Recycle();
                _poolItems.Remove(moving.item);
                moving.item = null;
            }
        }

        /// <summary>
        /// Starts one jump per touch, and _isTouchable blocks repeats until GetJump ends. The first
        /// touch also ends the guide: it clears isNeedGuide, resumes the paused slots and lets
        /// spawning continue.
        /// </summary>
        public void OnTouch()
        {
            if (!_isTouchable)
            {
                return;
            }

            _isTouchable = false;

            HideCursor();

            // Cleared so that only a hit during this jump counts.
            _hitItem = null;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            if (isNeedGuide)
            {
                isNeedGuide = false;
                for (int i = 0; i < _movingIndex; i++)
                {
                    movings[i].UnpauseMove();
                }

                isStopGenerate = false;
            }

            ChineseCharacterUtility.StartCor(RefSObject, GetJump());

            if (_waitToHintCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitToHintCor);
            }

            // If no touch comes within 5 s, the tap guide shows again, except on TV.
            _waitToHintCor = ChineseCharacterUtility.Invoke(RefSObject, 5, () =>
            {
                if (!_isTv)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", boyOriPos + Vector3.up * 0.4f);
                }
            });
        }

        /// <summary>
        /// Dips, launches the boy to BoyUpPoint, then checks what he touched. The check comes 0.22
        /// s after the start, while the 0.25 s rise is still going, so only hits reported by then
        /// count.
        /// </summary>
        private IEnumerator GetJump()
        {
            //jumpToDown

            boy.Boy.SetParent(trampoline.RootPoint);
            boy.Boy.localPosition = new Vector3(0, 0.06f, 0);

            boy.PlayDown(Vector3.zero, 0.1f);
            trampoline.Down(0.1f);
            yield return Coro.Wait(0.02f);

            boy.Boy.SetParent(transform);
            boy.PlayUp(BoyUpPoint.position, 0.25f);
            trampoline.Up(0.1f);
            PlayRandomUpAudio();
            yield return Coro.Wait(0.2f);


            if (_hitItem)
            {
                ItemInPoolBaseWidget hitItem = null;
                // Finds the widget whose transform matches the reported hit; if none matches,
                // hitItem stays null and neither branch below runs.
                for (int i = 0; i < _poolItems.Count; i++)
                {
                    if (_poolItems[i].transform == _hitItem)
                    {
                        hitItem = _poolItems[i];
                        break;
                    }
                }

                // A star counts toward the target; a balloon only pops and counts for nothing.
                StarToTouchItem hitStar = hitItem as StarToTouchItem;
                if (hitStar == null)
                {
                    BalloonToTouchItem hitBanana = hitItem as BalloonToTouchItem;
                    if (hitBanana != null)
                    {
                        //play balloon pop
                        AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                        hitBanana.Pop();
                        Sound.Play("z_0x516d.seg/audio/sound/sfxcgxzliu00905.ogg");
                    }
                }
                else
                {
                    //play star pop
                    targetCount--;
                    AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                    hitStar.Shine();
                    ChineseCharacterUtility.StartCor(RefSObject, CollectStar(hitStar));
                    // Detaching the star from its slot keeps OnMovingHide from recycling it;
                    // CollectStar recycles it after its flight.
                    for (int i = 0; i < movings.Length; i++)
                    {
                        if (movings[i].item == hitStar)
                        {
                            movings[i].item = null;
                            break;
                        }
                    }

                    Sound.Play("z_0x516d.seg/audio/sound/sfxcgxzliu00904.ogg");
                }
            }


            yield return Coro.Wait(0.1f);
            boy.PlayFall(boyOriPos, 0.25f);

            // Before StartInteraction the jump ends without restoring idle or touch.
            if (_isStart)
            {
                yield return Coro.Wait(0.25f);
                if (targetCount <= 0)
                {
                    EndStarts.gameObject.SetActive(true);
                    // The group is lifted 3 units and tweened back down, so it drops into its
                    // original place; its stars are revealed when the drop ends.
                    EndStarts.Translate(Vector3.up * 3, Space.World);
                    EndStarts.DOBlendableMoveBy(Vector3.up * -3, 0.40f).SetEase(Ease.OutBack, 1.5F)
                        .SetDelay(0.3f).SetLink(EndStarts.gameObject).OnComplete(() =>
                        {
                            // The reveal is skipped if this widget was deactivated during the
                            // tween.
                            if (this.gameObject && this.gameObject.activeSelf)
                            {
                                for (int i = 0; i < EndStarts.childCount; i++)
                                {
                                    EndStarts.GetChild(i).GetChild(0).gameObject.SetActive(true);
                                }
                            }
                        });

                    boy.PlayStop();
                    boy.HappyEffect.SetActive(true);

                    trampoline.PlayStop();
                    //结束了
                    if (_waitToHintCor != null)
                    {
                        ChineseCharacterUtility.CancelInvoke(_waitToHintCor);
                    }

                    // _isTouchable stays false, so no more jumps start after the end.
                    Finish();
                    yield break;
                }
                else
                {
                    boy.PlayIdle();
                    trampoline.PlayIdle();
                    // Touch is re-enabled only after the fall has finished.
                    _isTouchable = true;
                    ShowCursor();
                }
            }
        }

        /// <summary>
        /// Flies a hit star to the progress bar icon and counts it. The icon's screen position gets
        /// a depth equal to the star's distance along the camera's forward axis, so
        /// ScreenToWorldPoint returns a point on the star's own depth plane; a star 8 units ahead
        /// gives z = 8.
        /// </summary>
        private IEnumerator CollectStar(StarToTouchItem star)
        {
            yield return Coro.Wait(0.25f);

            ProgressBarProxy proxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
            Vector3 endPos = proxy.GetBarIconScreenPos();

            Camera cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            Transform camTrans = cam.transform;
            Vector3 project = Vector3.Project((star.transform.position - camTrans.position), camTrans.forward);
            endPos = new Vector3(endPos.x, endPos.y, project.magnitude);
            Vector3 endWorldPos = cam.ScreenToWorldPoint(endPos);
            star.MoveTo(endWorldPos, Vector3.one * 0.5f, 0.5f);

            yield return Coro.Wait(0.50f);
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            Sound.Play("globalassets.seg/audio/sound/sfxcgxzty021.ogg");
            yield return Coro.Wait(1.50f);
            // Recycled 2.25 s after the hit in total.
            star.Recycle();
        }

        private void OnBoyHit(Transform item)
        {
            _hitItem = item;
        }

        /// <summary>
        /// Stops spawning, sends every slot out and calls the callback from Init, so Init must have
        /// run first.
        /// </summary>
        private void Finish()
        {
            ChineseCharacterUtility.RemoveCor(_generateCor);
            for (int i = 0; i < movings.Length; i++)
            {
                movings[i].Hide();
            }

            _finish.Invoke();
        }

        public void HideBoy()
        {
            boy.Hide();
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            // Reverses the final drop: raises the stars 3 units, then hides them if this widget is
            // still active.
            EndStarts.DOBlendableMoveBy(Vector3.up * 3, 0.40f).SetEase(Ease.InBack, 1.5F).SetLink(EndStarts.gameObject)
                .OnComplete(() =>
                {
                    if (this.gameObject && this.gameObject.activeSelf)
                    {
                        EndStarts.gameObject.SetActive(false);
                    }
                });
        }

        public void BoyPlayTalk()
        {
            boy.PlayTalk();
        }

        public void BoyPlayTalkIdle()
        {
            boy.PlayTalkIdle();
        }

        /// <summary>
        /// Runs ac once after d seconds as a coroutine on RefSObject.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Undoes the camera and remote listener setup from StartInteraction.
            AppCore.Facade.SendNotification("scenecameracmds_disable_up_ui_camera");
            RemoveRemoteControlButtonListen();
        }

        private void HideCursor()
        {
        }

        private void ShowCursor()
        {
        }

        #region TvButton

        private void AddRemoteControlButtonListen()
        {
            // Listeners are only added on TV, matching the check in
            // RemoveRemoteControlButtonListen.
            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses are ignored unless the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var button = (RemoteControlButton) buttonObject;
            // Green and Enter act like a tap.
            if (button == RemoteControlButton.GreenButton || button == RemoteControlButton.Enter)
            {
                OnTouch();
            }
        }

        #endregion
    }
}
