/*
 * Drives the wolf-and-dog star-collecting interaction. Init builds the wolf, dog, star and
 * audio-hint controllers and then runs BeginShow. BeginShow plays the dog's opening line, moves
 * the camera to the play point, and pauses a guidance star so a drag hint can point at it. The dog
 * controller reports back through the callbacks handed to it in Init: pointer down and up,
 * guidance done, star eaten, and play finished. These drive the hints, start the real star
 * spawning and count the stars. When play ends, the camera returns, the dog shifts, and the wolf
 * appears for a closing line before _finishCallBack fires. SetCharacter must be called before
 * Init.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using Cinemachine;
using static ILRuntime.Redstone.Coro;
using UnityEngine.EventSystems;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    public class Interaction_0x661f_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// 狼与狗控制器
        /// </summary>
        private WolfCtrl _wolfController;
        /// <summary>
        /// Created in Init on DogTrans, the first child of the wolf's parent. It receives most of
        /// the callbacks below.
        /// </summary>
        private DogCtrl _dogController;
        private StarCtrl _starController;

        /// <summary>
        /// Set by OnPlayFinish. After that, pointer-up no longer restarts the audio hint.
        /// </summary>
        private bool _isFinish;
        /// <summary>
        /// True until the dog reports that guidance is done. It decides between the drag hint to
        /// the guidance star and the short hint from the middle.
        /// </summary>
        private bool _isNeedGuide = true;
        /// <summary>
        /// The x of the paused guidance star, recorded in BeginShow and used as the drag hint's end
        /// point.
        /// </summary>
        private float _guidanceStarX;

        public Transform CameraPoint { get; private set; }
        public Transform WolfTrans { get; private set; }
        public Transform DogTrans { get; private set; }
        public Transform StarTrans { get; private set; }
        public Transform TalkTrans { get; private set; }
        public Transform PlayTrans { get; private set; }

        private AudioHintManagerWidget _audioHintManagerWidget;
        private string _character;
        /// <summary>
        /// The hint clip. Init switches it to the TV clip on TV devices.
        /// </summary>
        private string _clipName = "z_0x661f.seg/audio/voice/vxzxing003.ogg";
        public const string AB = null;

        private bool _isTv;

        public void SetCharacter(string character)
        {
            _character = character;
        }

        public override void Init(System.Action finishCallBack)
        {
            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            // The clip has to be chosen before anything plays it, so this runs first in Init.
            if(_isTv)
            {                
               this._clipName = "z_0x661f.seg/audio/voice/vtvxing001.ogg";
            }
            base.Init(finishCallBack);
            _wolfController = AddWidget<WolfCtrl>(WolfTrans);
            _dogController = AddWidget<DogCtrl>(DogTrans);
            _starController = AddWidget<StarCtrl>(StarTrans);
            // The star controller must be initialised before GetCount, because the dog receives
            // the planned total (8 with the current star data) when it is set up.
            _starController.Init();
            _dogController.Init(_character, _starController.GetCount(), OnPlayFinish, OnGuidanceFinish, OnDownCallBack
                , OnUpCallBack, MoveGuidanceStar, AddStarCount);
            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
            // The opening sequence starts only after all controllers and the hint widget exist,
            // since it uses every one of them.
            RefSObject.StartCor(BeginShow());
        }
        private void AddStarCount()
        {
            // Each star the dog eats moves the star controller's stage counter on. The last stage
            // ends the play.
            _starController.AddStarAccount();
        }

        private void MoveGuidanceStar()
        {
            // Resumes the paused guidance star tween.
            _starController.ContinueGuidanceStar();
        }

        private void OnGuidanceFinish()
        {
            _isNeedGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            // Enables the dog's collider and starts random star and bomb spawning, now that the
            // guided first catch is over.
            _dogController.BoxCollider.enabled = true;
            _starController.InstanceStarToMove();
            _dogController.SetEventEnable();
        }
        private void OnDownCallBack()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            // A press hides the guide and stops the looping audio hint, so neither plays while the
            // player is dragging.
            _audioHintManagerWidget.StopHint(false);
        }
        private void OnUpCallBack()
        {
            // During guidance a release shows the drag hint again and replays the clip, with the
            // hint timed from the clip's length. After guidance only the hint loop restarts, and
            // nothing happens once play has finished.
            if (_isNeedGuide)
            {
                FingerGuidance();
                float clipLength = Audio.Voice.Play(_clipName, false).Length;
                _audioHintManagerWidget.StartHint(_clipName, clipLength);
            }
            else
            {
                if (_isFinish) return;
                _audioHintManagerWidget.StartHint(_clipName, 0);
            }
        }

        /// <summary>
        /// Builds the drag-hint path starting at the dog. On TV both ends are raised by 0.5 on y.
        /// For example, with the dog at (0,1,0) and the star at x 1.2, the TV hint runs from
        /// (0,1.5,0) to (1.2,1.5,0). After guidance the path is only 0.5 to the right, starting
        /// from the middle.
        /// </summary>
        private void FingerGuidance()
        {
            var startPos = _dogController.transform.position;
            if (_isTv)
            {
                startPos += new Vector3(0, 0.5f, 0);
                if (_isNeedGuide)
                {
                    Vector3 endPos = new Vector3(_guidanceStarX, _dogController.transform.position.y + 0.5f,
                                                 _dogController.transform.position.z);
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos);
                }
                else
                {
                    var middleEndPos = startPos + new Vector3(0.5f, 0, 0);
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", startPos, middleEndPos);
                }
            }
            else
            {

                if (_isNeedGuide)
                {
                    Vector3 endPos = new Vector3(_guidanceStarX, _dogController.transform.position.y,
                                                 _dogController.transform.position.z);
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos);
                }
                else
                {
                    var middleEndPos = startPos + new Vector3(0.5f, 0, 0);
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", startPos, middleEndPos);
                }
            }
        }

        private void OnPlayFinish()
        {
            // Marked first, so that a later pointer-up does not restart the hint.
            _isFinish = true;
            OnDownCallBack();
            // The camera goes back to its original point before the wolf part begins.
            RefSObject.StartCor(SetCameraPos(false,OnSupplicationFinish));
            
        }

        /// <summary>
        /// 狼祈愿结束
        /// </summary>
        private void OnSupplicationFinish()
        {

            // The progress bar shown by the star controller's guidance is closed here.
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
            _dogController.PlayIdle();
            _dogController.ShaftShifting(() =>
            {
                // The wolf object is only activated once the dog's shift has completed, and then
                // its closing talk starts.
                _wolfController.Init();
                RefSObject.StartCor(EndTalk());
            });
        }

        /// <summary>
        /// When inOut is true the camera moves to PlayTrans, otherwise it returns to its original
        /// point. Either way the method waits 0.5 s, which matches the move duration, and then
        /// invokes callBack, which both callers supply.
        /// </summary>
        private IEnumerator SetCameraPos(bool inOut, System.Action callBack)
        {
            if (inOut)
            {
                AppCore.Facade.SendNotification("scenecameracmds_move_to_point", PlayTrans, 0.5f);
            }
            else
            {
                AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            }
            yield return Wait(0.5f);
            callBack();
        }
        /// <summary>
        /// 开场对话，随后移动镜头并开始引导
        /// </summary>
        private IEnumerator BeginShow()
        {
            yield return Wait(0.7f);
            _dogController.PlayTalk();
            // The wait lasts as long as the opening voice clip, so idle starts when the line ends.
            yield return Wait(Audio.Voice.Play("z_0x661f.seg/audio/voice/vxzxing001.ogg", false).Length);
            _dogController.PlayIdle();

            // The star controller raises this when its last stage is complete, which passes
            // control to the dog's supplication.
            _starController.del_StartSupplication += _dogController.StartSupplication;
            RefSObject.StartCor(SetCameraPos(true, () =>
            {
                // The spawn points are re-fitted to the screen only after the camera reaches the
                // play point, since the fit uses the camera's view of them.
                _starController.ChangeStarPointTrans();
                if (_isNeedGuide)
                {
                    // Sets the hint manager to call FingerGuidance whenever it re-prompts.
                    _audioHintManagerWidget.SetHintCallback(FingerGuidance, false);
                    // The callback runs when the guidance star pauses partway down. Its x becomes
                    // both the hint target and the dog's target, and the colliders and the TV
                    // button are enabled only then, so the player cannot catch anything before the
                    // hint appears.
                    _starController.GuidanceStarMove((x) =>
                    {
                        _guidanceStarX = x;
                        _dogController.targetX = x;
                        FingerGuidance();
                        Audio.Voice.Play(_clipName, false);
                        _audioHintManagerWidget.StartHint(_clipName, 0);
                        _dogController.BoxCollider.enabled = true;
                        _dogController.basketController.gameObject.GetComponent<BoxCollider>().enabled = true;
                        _dogController.BindTvButton();
                    });
                }
                
            }));
            
        }

        /// <summary>
        /// 狼最后的对话
        /// </summary>
        /// <returns></returns>
        private IEnumerator EndTalk()
        {
            _wolfController.PlayHappy();
            _wolfController.ShowHappyEffect();
            // The wait lasts as long as the wolf's closing clip, then the wolf is hidden and a
            // further 0.8 s passes before the step reports completion.
            yield return Wait(Audio.Voice.Play("z_0x661f.seg/audio/voice/vxzxing002.ogg", false).Length);
            _dogController.PlayIdle();
            _wolfController.gameObject.SetActive(false);
            yield return Wait(0.8f);

            _finishCallBack?.Invoke();
        }

        protected Interaction_0x661f_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform).transform;
            // Found by path under the widget. DogTrans is then taken as child 0 of the same
            // parent, so the prefab's child order matters.
            WolfTrans = BaseView.FindObject("戌狗/奎木狼_NOani_0", transform).transform;
            DogTrans = WolfTrans.parent.GetChild(0);
            StarTrans = BaseView.FindObject("StarPoints", transform).transform;
            TalkTrans = BaseView.FindObject("TalkTransform", transform).transform;
            PlayTrans = BaseView.FindObject("PlayTransform", transform).transform;
        }
    }
}
