/*
 * Runs the rescue review mini-game scene, in which a scrolling background carries prop items past
 * the Duo_bao widget, and each correctly answered question brings in the next prop until the
 * rescue starts. Notices drive the flow: show_quest stops scrolling and shows the question,
 * question_answer and AR scan results feed CheckAnswer, and spwan_prop either places the next prop
 * or starts RescueDiDa once the proxy reports the set finished. AddWidget prepares the widgets and
 * the zoomed-in camera, and MainUILoaded opens the question panel and calls Start. StartCor then
 * builds the scroller and enables input, and FinishCor plays the ending once, guarded by
 * _isInFinish, before the settlement.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;
using ILRuntime.Redstone;
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.R.Main.OldWordReview;
using Babybus.Evo.InformationSave;
using Babybus.Evo.Gestures;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class OldWordReviewRescueSceneMediator : OldWordReviewBaseMediator
    {
        public const string NAME = "OldWordReviewRescueSceneMediator";

        private readonly OldWordReviewRescueSceneView _view;
        private readonly SScene _sscene;

        /// <summary>
        /// Created only in InitBackgroundAutoMove during StartCor; SpawnProp, StopMove,
        /// DoPropSprint and DoDragSprint all use it, so they depend on that step having run.
        /// </summary>
        private BackgroundAutoMoveControlWidget _backgroundAutoMoveCtrl;
        /// <summary>
        /// One prop widget per question, indexed by the proxy's CompleteCount; GetProps fills it
        /// from the children of Dao_ju.
        /// </summary>
        private BackgroundAutoMoveItemWidget[] _propItems;
        private Re_DuoBaoWidget _duoBaoWidget;
        private Re_DiDaWidget _diDaWidget;
        /// <summary>
        /// Prop currently scrolling, kept so StopMove can detach it from the scroller when a
        /// question appears.
        /// </summary>
        private BackgroundAutoMoveItemWidget _propItem;
        /// <summary>
        /// Looping poll started by RescueDiDa; it kills itself once the DiDa transform reaches the
        /// stop line.
        /// </summary>
        private Tween _finishBgCheckTween;

        /// <summary>
        /// Pointer position at drag start, compared in OnDragOver so that only rightward drags
        /// sprint.
        /// </summary>
        private Vector3 _dragPos;
        private bool _isCanDrag;
        /// <summary>
        /// Set once by DoFinish so the ending coroutine cannot start twice.
        /// </summary>
        private bool _isInFinish;

        /// <summary>
        /// Base and boosted scroll speeds passed to the controller, set in AddWidget to 2.5 and 4.
        /// </summary>
        private float _normalSpeed;
        private float _highSpeed;

        /// <summary>
        /// Camera size saved before AddWidget zooms to 1.7, then restored by the zoom-out tween in
        /// StartCor.
        /// </summary>
        private float _orthographicSize;

        public OldWordReviewRescueSceneMediator(object viewComponent, SScene scene) : base(NAME, viewComponent)
        {
            _view = viewComponent as OldWordReviewRescueSceneView;
            _sscene = scene;
        }

        public override List<string> ListenNotices()
        {
            var list = base.ListenNotices();

            list.Add("oldWordreviewcmds_show_quest");
            list.Add("oldWordreviewcmds_question_answer");
            list.Add("oldWordreviewrescuecmds_move_sprint");
            list.Add("oldWordreviewrescuecmds_spwan_prop");
            list.Add("oldWordreviewrescuecmds_drag_switch");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);

            switch (name)
            {
                case "oldWordreviewcmds_show_quest":
                    {
                        // Lowers the music, passing 0.6 and 0.5, while a question is shown; the
                        // answer case passes 1 instead.
                        AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 0.6f, 0.5f);
                        // Stops scrolling, disables dragging and detaches the current prop, so the
                        // scene holds still during the question.
                        StopMove();
                        if (_isAR)
                        {
                            // In AR mode the question is placed at the UI position of the world
                            // point in args[0], with y fixed at 120, and scanning is reopened.
                            var pos = WordToUIPosition((Vector3)args[0]);
                            pos.y = 120f;
                            SendNotification("arquestionadditioncmds_show_question",
                                _oldWordReviewProxy.GetCurrentQuestionType(-1),
                                _oldWordReviewProxy.GetCurrentWordData(),
                                pos);
                            OpenARScanResult();
                        }
                        break;
                    }
                case "oldWordreviewrescuecmds_drag_switch":
                    // Lets other code pause or resume the drag-to-sprint input.
                    _isCanDrag = (bool)args[0];
                    break;
                case "oldWordreviewcmds_question_answer":
                    AppCore.Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.5f);
                    // args[0] is the answer result; CheckAnswer ignores a wrong one.
                    CheckAnswer((bool)args[0]);
                    break;
                case "oldWordreviewrescuecmds_run_finish":
                    DoFinish(0);
                    break;
                case "oldWordreviewrescuecmds_move_sprint":
                    // The arguments are duration, keep time, slow time and peak speed, in that
                    // order.
                    DoPropSprint((float)args[0], (float)args[1], (float)args[2], (float)args[3]);
                    break;
                case "oldWordreviewrescuecmds_spwan_prop":
                    // Once the proxy reports the set finished, the spawn request starts the rescue
                    // instead of placing another prop.
                    if (_oldWordReviewProxy.CheckFinish())
                        RescueDiDa();
                    else
                        SpawnProp();
                    break;

            }
        }

        protected override async UniTask AddWidget()
        {
            _oldWordReviewProxy.SetGameType(OldWordGameType.救小滴答);

            SendNotification("audioplaymanagercmds_play_bgm", "oldwordreviewrescue.seg/audio/bgmcgfx01001.ogg", BgmAudioType.None);
            Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01001.ogg", true);
            _normalSpeed = 2.5f;
            _highSpeed = 4f;

            GetProps();

            _duoBaoWidget = AddWidget<Re_DuoBaoWidget>(_view.Duo_bao.transform);
            _diDaWidget = AddWidget<Re_DiDaWidget>(_view.Tai_yi.transform);
            _diDaWidget.Init(_cameraTf);

            // Starts the camera at the stored "开场" pose, zoomed in to size 1.7; StartCor later
            // moves it to "开始" and restores the saved size.
            TransformInfoExtension.SetTransformInfo(_cameraTf, "开场");

            _orthographicSize = _mainCamera.orthographicSize;
            _mainCamera.orthographicSize = 1.7f;


        }

        protected override List<string> GetAllAudioAddress()
        {
            var audios = base.GetAllAudioAddress();

            audios.Add("oldwordreviewrescue.seg/audio/bgmcgfx01001.ogg");
            audios.AddRange(R.Main.OldWordReview.oldwordreviewrescue_seg.audio.voice.all);
            audios.AddRange(R.Main.OldWordReview.oldwordreviewrescue_seg.audio.sound.all);

            return audios;
        }

        protected override async UniTask MainUILoaded()
        {
            SendNotification("oldWordreviewcmds_init_progress");

            if (_isAR)
            {
                // The mediator may be destroyed while the AR panel loads, so it returns before
                // starting the scene coroutine.
                await AppCore.UI.ShowAsync(UIs.WndQuestionPanelAR).SuppressCancellationThrow();

                if (Destroyed)
                {
                    return;
                }
            }
            else
            {
                // Non-AR mode requests the question panel with argument 0 and does not wait for
                // it.
                SendNotification("oldWordreviewcmds_load_question_panel", 0);
            }

            Start();
        }

        private void Start()
        {
            // Runs StartCor on the current scene's coroutine runner, tied to _refSObject; if there
            // is no current scene, nothing starts.
            SGlobal.CurrentScene?.Coroutine.Add(_refSObject, StartCor());
        }

        private IEnumerator StartCor()
        {
            _diDaWidget.NervousEffectSwitch(true);

            Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01054.ogg", false);
            // Waits the full length of the opening voice clip before the camera moves.
            yield return Coro.Wait(Audio.Voice.Play("oldwordreviewrescue.seg/audio/voice/vfx11001.ogg", false).Length);

            var info = _cameraTf.GetTransformInformation("开始");

            // Pans the camera to the "开始" x and zooms back to the saved size over 1 s; both tweens
            // are linked to the camera object.
            _cameraTf.DOMoveX(info.position.x, 1f).SetLink(_cameraTf.gameObject);
            _mainCamera.DOOrthoSize(_orthographicSize, 1f).SetLink(_cameraTf.gameObject);
            AppCore.Facade.SendNotification("oldWordreviewcmds_mask_in_out");
            yield return Coro.Wait(0.46f);

            // After 0.46 s, tweens on the camera transform are killed and the position is snapped
            // to the target, so scrolling starts from an exact pose rather than mid-pan.
            _cameraTf.DOKill();
            _cameraTf.position = info.position;

            // The scroller is built only here, so SpawnProp and the drag handlers below must come
            // after this call.
            InitBackgroundAutoMove();

            _duoBaoWidget.DoRun();
            _diDaWidget.NervousEffectSwitch(false);

            yield return Coro.Wait(0.79f);

            Audio.Voice.Play("oldwordreviewrescue.seg/audio/voice/vfx11002.ogg", false);
            // Dragging is enabled only after the second voice line starts, and the first prop
            // spawns right after.
            _isCanDrag = true;

            SpawnProp();

            if (ChineseCharacterUtility.IsTV())
            {
                // Maps the release of a TV remote button to a drag; OnPrepareDispose removes the
                // handler again.
                RemoteControlManager.Caster.Add("HandleRelease", OnReleaseTVButton);
            }
            if (!_isAR)
            {
                // Drag gestures on DragObj are wired only outside AR mode, with begin and end
                // callbacks.
                _view.DragObj.OnDrag3D(_mainCamera, OnDragBegin, null, OnDragOver).SetUpdatePositionState(false);
            }
        }

        private void OnDragBegin(DragEvent3D eventData)
        {
            _dragPos = Input.mousePosition;
        }

        private void OnDragOver(DragEvent3D eventData)
        {
            if (_isCanDrag)
            {
                // Sprints only when the pointer ends at or right of where the drag began: a drag
                // from x 300 to 420 sprints, one to 250 does not. On TV the direction check is
                // bypassed.
                if (_dragPos.x <= Input.mousePosition.x || ChineseCharacterUtility.IsTV())
                {
                    DoDragSprint();
                }
            }
        }

        private void GetProps()
        {
            var parent = _view.Dao_ju.transform;
            var parentCount = parent.childCount;
            // Sized by question count, giving one slot per question.
            _propItems = new BackgroundAutoMoveItemWidget[_oldWordReviewProxy.QuestionCount];

            var items = new BackgroundAutoMoveItemWidget[parentCount];

            for (int i = 0; i < parentCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                item.Init(-22, 61.2f);

                items[i] = item;
            }

            items.OutOfOrder();
            // Fills one slot per question from the child list after OutOfOrder is applied,
            // wrapping when questions outnumber children. With 3 children and 5 questions, slots 3
            // and 4 take children 0 and 1, so one widget serves two questions.
            for (int i = 0; i < _propItems.Length; i++)
            {
                if (i < parentCount)
                    _propItems[i] = items[i];
                else
                    _propItems[i] = items[i - parentCount];
            }
        }

        private void SpawnProp()
        {
            // Picks the prop by completed count, so each correct answer moves on to the next slot.
            var item = _propItems[_oldWordReviewProxy.CompleteCount];

            var itemTf = item.transform;
            var pos = item.OriPos;
            // The prop enters at x = 3 with its original y and z, is reparented into the scrolling
            // scene and is registered with the scroller so it scrolls in.
            pos.x = 3;
            itemTf.position = pos;
            itemTf.SetParent(_view.Yi_dong_chang_jing.transform);
            item.gameObject.SetActive(true);
            _backgroundAutoMoveCtrl.AddItem(item);
            item.Init(-22, 61.2f);

            _propItem = item;
        }

        private void InitBackgroundAutoMove()
        {
            var parent = _view.Yi_dong_chang_jing.transform;

            _backgroundAutoMoveCtrl = AddWidget<BackgroundAutoMoveControlWidget>(parent);

            var parentCount = parent.childCount;

            var items = new List<BackgroundAutoMoveItemWidget>();

            // A padding count of 2 is passed to SetBgItems along with the background children.
            int paddCount = 2;

            for (int i = 0; i < parentCount; i++)
            {
                var item = AddWidget<BackgroundAutoMoveItemWidget>(parent.GetChild(i));
                item.Init(-22, 61.2f);
                items.Add(item);
                item.gameObject.SetActive(true);
            }

            _backgroundAutoMoveCtrl.SetSpeed(_normalSpeed, _highSpeed);
            _backgroundAutoMoveCtrl.SetBgItems(items, paddCount, true);

            items[0].transform.GetChild(0).gameObject.SetActive(false);

            // The Duo_bao widget's own auto-move item, built under the same parent, is registered
            // with the scroller last.
            _backgroundAutoMoveCtrl.AddItem(_duoBaoWidget.AddAutoMove(parent));
        }

        private void DoPropSprint(float duration, float keepTime, float slowTime, float speed)
        {
            // Overrides the boosted speed with the notice's value; DoDragSprint resets it to
            // _highSpeed on the next drag.
            _backgroundAutoMoveCtrl.SetSpeed(_normalSpeed, speed);
            _backgroundAutoMoveCtrl.OnSpeed(null, duration, keepTime, slowTime);
        }

        private void DoDragSprint()
        {
            // The scroller sprints only when DoHighSpeedRun on Duo_bao returns false, with
            // duration 0.7, keep time 0.3 and slow time 1 in DoPropSprint's argument order.
            if (!_duoBaoWidget.DoHighSpeedRun())
            {
                _backgroundAutoMoveCtrl.SetSpeed(_normalSpeed, _highSpeed);
                _backgroundAutoMoveCtrl.OnSpeed(null, 0.7f, 0.3f, 1f);
            }
        }

        private void StopMove()
        {
            _isCanDrag = false;
            _backgroundAutoMoveCtrl.OnStop(null, 0);
            _backgroundAutoMoveCtrl.RemoveItem(_propItem);
        }

        protected override void ArScanResult(string word)
        {
            // On a correct scan, after 1 s the answer is counted, the result is hidden and
            // progress rises; the sequence is linked to the view so it ends with it.
            if (_oldWordReviewProxy.GetCurrentWord().Equals(word))
            {
                SendNotification("arquestionadditioncmds_hide_question");
                SendNotification("arquestionadditioncmds_show_question_result", word, true);
                DOTween.Sequence()
                .AppendInterval(1f)
                .AppendCallback(() =>
                {
                    CheckAnswer(true);
                    SendNotification("arquestionadditioncmds_hide_question_result");
                    AppCore.Facade.SendNotification("oldWordreviewcmds_progress_up", Vector3.zero);
                }).SetLink(_view.gameObject);
            }
            else
            {
                //扫描不正确
                SendNotification("arquestionadditioncmds_show_question_result", word, false);
                // A wrong scan records an error for the current word and reopens scanning after 1
                // s without advancing.
                _oldWordReviewProxy.CurrentWordAnswerError();
                DOTween.Sequence()
                .AppendInterval(1f)
                .AppendCallback(() =>
                {
                    //恢复可扫状态
                    OpenARScanResult();
                }).SetLink(_view.gameObject);
            }
        }

        private void CheckAnswer(bool isRight)
        {
            if (!isRight) return;

            _duoBaoWidget.DoSuccessAnimation();
            _oldWordReviewProxy.AddCompleteCount();

            // When this answer completes the set, AR scanning is hidden; the rescue itself starts
            // on the next spwan_prop notice.
            if (_oldWordReviewProxy.CheckFinish())
            {
                SendNotification("arquestionadditioncmds_hide_scan");
            }
        }

        private void RescueDiDa()
        {
            // The rescue runs at the boosted speed plus 1, which is 5 with the values from
            // AddWidget.
            _backgroundAutoMoveCtrl.SetSpeed(_normalSpeed, _highSpeed + 1);

            Transform dida_tf = _diDaWidget.transform;

            // DiDa's own transform becomes a scrolling item, so it moves in like a prop.
            var item = AddWidget<BackgroundAutoMoveItemWidget>(dida_tf);
            item.Init(-22, 61.2f);
            _backgroundAutoMoveCtrl.AddItem(item);

            _duoBaoWidget.RunToDiDa();

            // An endless loop polls every 0.01 s; when DiDa's x reaches -1.76 or less, the
            // scroller stops, the ending starts with a 0.3 s delay and the loop kills itself.
            _finishBgCheckTween = DOTween.Sequence()
                .AppendInterval(0.01f)
                .AppendCallback(() =>
                {
                    if (dida_tf.position.x <= -1.76f)
                    {
                        _backgroundAutoMoveCtrl.OnStop(null, 0);
                        DoFinish(0.3f);
                        _finishBgCheckTween.Kill();
                    }
                })
                .SetLoops(-1).SetLink(dida_tf.gameObject);
        }

        private void DoFinish(float delay)
        {
            // Dragging is turned off even when the ending is already running; the flag then lets
            // only the first call start FinishCor.
            _isCanDrag = false;

            if (_isInFinish) return;
            _isInFinish = true;
            SGlobal.CurrentScene?.Coroutine.Add(_refSObject, FinishCor(delay));
        }

        private IEnumerator FinishCor(float delay)
        {
            // The camera moves to x = -3 and zooms to 1.7 over 0.3 s while the coroutine waits the
            // delay: 0 from run_finish, 0.3 from RescueDiDa.
            _mainCamera.transform.DOMoveX(-3, 0.3f).SetLink(_mainCamera.gameObject);
            _mainCamera.DOOrthoSize(1.7f, 0.3f).SetLink(_mainCamera.gameObject);
            yield return Coro.Wait(delay);

            // Mutes the music for the rescue animation; it is set back to 1 before the closing
            // voice.
            SendNotification("audioplaymanagercmds_set_bgm_volume", 0f, 0.5f);

            _duoBaoWidget.DoRescue();
            _diDaWidget.PlayRescueSound();
            _diDaWidget.DoRescueEffect();
            yield return Coro.Wait(1f);

            Audio.Sound.Play("oldwordreviewrescue.seg/audio/sound/sfxcgfx01046.ogg", false);

            _diDaWidget.DoHappy();
            _duoBaoWidget.DoHappy();

            SendNotification("oldWordreviewcmds_finish_effect");

            SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0f);
            Audio.Voice.Play("oldwordreviewrescue.seg/audio/voice/vfx11003.ogg", false);
            // The settlement appears 3.75 s after the delay: 1 s of rescue animation plus 2.75 s
            // of celebration.
            yield return Coro.Wait(2.75f);

            ShowSettlement();
        }

        private void OnReleaseTVButton(object buttonObject)
        {
            // Only the Right button counts; on TV, OnDragOver passes the IsTV branch whatever the
            // pointer position.
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Right)
            {
                OnDragOver(null);
            }
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();

            // Mirrors the TV registration in StartCor so the handler does not outlive the
            // mediator.
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.Caster.Remove("HandleRelease", OnReleaseTVButton);
            }
        }
    }
}
