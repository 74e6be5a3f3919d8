/*
 * Runs the rounds of the 0x73a9 tap game. It builds the boy and toy widgets, plays the intro, then
 * routes each tap from the boy through CheckIsHit, which asks the toy whether it is inside its hit
 * window. On a hit the boy plays the toy hand-over; when that ends, CheckGameState advances
 * _progressNum. Three hits play the closing voice and call the finish callback; otherwise the ball
 * drops and moves again. A miss replays guidance and makes the boy jump. SetCharacter must be
 * called before Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine.Networking;
using TMPro;
using static UnityEngine.ParticleSystem;
using RawImage = UnityEngine.UI.RawImage;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x73a9
{
    public class Interaction_0x73a9_Widget : InteractionBaseWidget
    {
        public Transform PlayCameraTrans { get; private set; }
        public Transform BoyTrans { get; private set; }
        public Transform ToyTrans { get; private set; }

        public ToyController_041 toyCtrl;
        public BoyController_041 boyCtrl;

        /// <summary>
        /// Rounds won so far, from 0 to 3. A value of 0 also selects the first-round guidance.
        /// </summary>
        private int _progressNum; //进度

        /// <summary>
        /// Timer from the first-round guidance. It is cancelled on a hit so that the idle and the
        /// repeating hint do not start afterwards.
        /// </summary>
        private ITimeHandler _firstGuideCor; //第一轮引导协程参数

        private AudioHintManagerWidget _audioHintManager; //音效提示组件

        private string _character; //要识别字

        public const string AB = null;

        protected Interaction_0x73a9_Widget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            //添加投影
            AddWidget<CameraShadowWidget>(BaseView.FindObject("[实时相机投影]", transform).transform);
        }

        public void SetCharacter(string character)
        {
            _character = character;
        }

        /// <summary>
        /// init
        /// </summary>
        public override void Init(Action finishCallBack)
        {
            this._finishCallBack = finishCallBack;

            boyCtrl = AddWidget<BoyController_041>(BoyTrans);
            toyCtrl = AddWidget<ToyController_041>(ToyTrans);
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);

            boyCtrl.Init(_character, CheckIsHit);
            toyCtrl.Init();

            // Waits for the intro voice's length, then drops the ball and starts it moving. It is
            // paused 2.5 s later: moving right from x -3 at 1.2 units per second puts it at about
            // x 0. That is inside the toy's right-moving hit window of -1 to 0.5, so a tap in the
            // first round finds it hittable.
            ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x73a9.seg/audio/voice/vxzwan001.ogg").Length, () =>
            {
                toyCtrl.ToyBallDown();
                boyCtrl.PlayIdle();
                toyCtrl.BeginMove();

                ChineseCharacterUtility.Invoke(RefSObject, 2.5f, () =>
                {
                    boyCtrl.PlayTalk();
                    boyCtrl.SetBegin();
                    toyCtrl.StopMove();

                    Guidance();
                });
            });
        }

        /// <summary>
        /// 检查是否击中
        /// </summary>
        private void CheckIsHit()
        {
            // Any tap silences the repeating hint and hides the guide before the outcome is known.
            _audioHintManager.StopHint(true);

            Facade.SendNotification(GuideCmds.HIDE_GUIDE);

            if (toyCtrl.CheckState())
            {
                if (_firstGuideCor != null)
                {
                    ChineseCharacterUtility.CancelInvoke(_firstGuideCor);
                }

                boyCtrl.PlayHit(CheckGameState);
            }
            else
            {
                // On a miss, guidance restarts and the boy jumps. Tapping reopens through the
                // boy's 1.2 s timer.
                Guidance();

                boyCtrl.PlayJump();
            }
        }

        /// <summary>
        /// 检查游戏状态
        /// </summary>
        private void CheckGameState()
        {
            // Called when the boy's hit sequence ends.
            _progressNum++;

            // After the third hit, the closing voice plays. Once the voice's length has passed the
            // finish effect shows, and 0.5 s later the boy is hidden and the finish callback runs.
            if (_progressNum == 3)
            {
                _audioHintManager.StopHint(true);

                boyCtrl.PlayTalk();

                ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x73a9.seg/audio/voice/vxzwan004.ogg").Length, () =>
                {
                    Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
                    boyCtrl.PlayIdle();
                    ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                    {
                        boyCtrl.SetDis();
                        _finishCallBack?.Invoke();
                    });
                });
            }
            else
            {
                // Otherwise the ball is reset and dropped, and guidance and movement resume 1.4 s
                // later.
                toyCtrl.ToyBallDown();

                ChineseCharacterUtility.Invoke(RefSObject, 1.4f, () =>
                {
                    Guidance();
                    toyCtrl.BeginMove();
                });
            }
        }

        /// <summary>
        /// 引导
        /// </summary>
        private void Guidance()
        {
            // In the first round, a click guide appears at the boy and voice 002 plays once; after
            // its length the boy idles and the hint manager takes over the same clip. Later rounds
            // hand clip 003 straight to the hint manager.
            if (_progressNum == 0)
            {
                Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, boyCtrl.transform.position);

                _firstGuideCor = ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x73a9.seg/audio/voice/vxzwan002.ogg").Length, () =>
                {
                    boyCtrl.PlayIdle();
                    _audioHintManager.StartHint("z_0x73a9.seg/audio/voice/vxzwan002.ogg", 0);
                });
            }
            else
            {
                _audioHintManager.StartHint("z_0x73a9.seg/audio/voice/vxzwan003.ogg", 0);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PlayCameraTrans = BaseView.FindObject("PlayCameraPoint", transform).transform;
            BoyTrans = BaseView.FindObject("玩_小游戏/小男孩", transform).transform;
            ToyTrans = BaseView.FindObject("玩_小游戏/玩具球", transform).transform;
        }
    }
}
