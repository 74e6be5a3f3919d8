/*
 * Runs the three bow stages in order: choose a bow, string it, and shoot. OnInit creates the stage
 * widgets on child objects found in InitFinder and gives the shooting stage the cat-and-balloon
 * controller. OnInit must run before Init, because Init uses that controller. Init plays the intro
 * voice and then calls NextStep(-1). Each stage gets NextStep as its finish callback, so a
 * finishing stage passes its index forward and the next stage starts. After the last stage, a
 * closing voice plays, the cat is hidden, the finish effect is requested and the outer callback
 * fires.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
    using System;
    using ILRuntime.Redstone;
    using UnityEngine;

    public class Bow_GameTick : BaseWidgetWithSObject
    {
        /// <summary>
        /// 选择弓的物体
        /// </summary>
        public GameObject Bow { get; private set; }

        /// <summary>
        /// 弓上弦的物体
        /// </summary>
        public GameObject Bowstring { get; private set; }

        /// <summary>
        /// 射箭的物体
        /// </summary>
        public GameObject Arrow { get; private set; }

        /// <summary>
        /// 猫
        /// </summary>
        public GameObject Cat { get; private set; }

        public CatAndBalloonController_007 catAndBalloonCtrl;

        public BowPartStepBase[] parts;
        
        /// <summary>
        /// Holds -1 before the first stage. NextStep increments it before use, so the first call
        /// selects parts[0].
        /// </summary>
        private int _currentStep = -1;

        private Action _finishCallBack;

        private AudioHintManagerWidget _audioHintManage;

        protected Bow_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bow = BaseView.FindObject("选择弓", transform);
            Bowstring = BaseView.FindObject("弓上弦", transform);
            Arrow = BaseView.FindObject("射箭", transform);
            Cat = BaseView.FindObject("射箭/猫和气球", transform);
        }

        public void OnInit(Transform root, AudioHintManagerWidget audioHintManage)
        {
            // The array order is the stage order that NextStep walks through.
            parts = new BowPartStepBase[3];
            parts[0] = AddWidget<ChooseBowPart>(Bow.transform);
            var part = parts[0];
            (part as ChooseBowPart).FindOutside(root);
            parts[1] = AddWidget<DrawnBowStringPart>(Bowstring.transform);
            var part1 = parts[1];
            (part1 as DrawnBowStringPart).FindOutside(root);
            parts[2] = AddWidget<ShootArrowPart>(Arrow.transform);
            var part2 = parts[2];
            (part2 as ShootArrowPart).FindOutside(root);

            catAndBalloonCtrl = AddWidget<CatAndBalloonController_007>(Cat.transform);
            catAndBalloonCtrl.FindOutside(root);
            (part2 as ShootArrowPart).catAndBalloon = catAndBalloonCtrl;
            _audioHintManage = audioHintManage;
        }

        public void Init(Action finishCallBack)
        {
            _finishCallBack = finishCallBack;
            catAndBalloonCtrl.Init();
            // The delay is the intro clip's length, so stage one starts when the voice ends.
            ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice
                    .Play("z_0x5f13.seg/audio/voice/vxzgong001.ogg", false)
                    .Length,
                () => { NextStep(-1); });
        }

        private void NextStep(int bowTypeNum)
        {
            // Pushes the reported index into every stage, so later stages know which bow was
            // picked. For example, if ChooseBowPart finishes with 2, all three parts hold
            // lastIndex 2 before the string stage starts. The first call passes -1.
            for (var i = 0; i < parts.Length; i++)
            {
                parts[i].ChangeCurrentIndex(bowTypeNum);
            }

            _currentStep++;
            // Calls one to three start parts 0 to 2. The fourth call comes from parts[2] finishing
            // and gives 3, which ends the sequence.
            if (_currentStep == 3)
            {
                // Adds half a second after the closing voice before the scene wraps up.
                var length = Audio.Voice.Play(
                    "z_0x5f13.seg/audio/voice/vxzgong002.ogg",
                    false).Length + 0.5f;
                ChineseCharacterUtility.Invoke(RefSObject, length, () =>
                {
                    catAndBalloonCtrl.Hide();
                    AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                    _finishCallBack?.Invoke();
                });
            }
            else
            {
                // Reads the camera from SceneCameraProxy at each step and passes it to the stage.
                var proxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
                parts[_currentStep].Init(NextStep, proxy.mainCameraWidget.Self_Camera, _audioHintManage);
            }
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
