/*
 * Runs the 0x6211 mini-game as four rounds, each a rotate-block step followed by a hit-ball step.
 * InitFinder locates the two step roots and the camera point, and PreInit creates the hit-ball
 * step. Init then creates the block step, moves the camera and starts the first block round after
 * 0.5 seconds. Block completion calls HitBallStep, and each finished ball round advances
 * _progressNum until the fourth one restores the camera and invokes the finish callback.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public class Interaction_0x6211_Widget : InteractionBaseWidget
    {
        public new const string AB = null;
        public RotateBlockStep blockController;
        public JumpToHitBallStep hitBallController;
        public Transform RotateBlock { get; private set; }
        public Transform JumpToHitBlock { get; private set; }
        public Transform PlayCameraPoint { get; private set; }

        /// <summary>
        /// Number of completed hit-ball rounds, from 0 to 4, and the index passed to ShowSprite.
        /// </summary>
        private int _progressNum;
        private System.Action _finishCallBack;
        private string _character;
        
        public void SetCharacter(string character)
        {
            _character = character;
        }

        /// <summary>
        /// Depends on InitFinder having set JumpToHitBlock, and must run before Init so that
        /// hitBallController exists when the first HitBallStep fires.
        /// </summary>
        public void PreInit()
        {
            hitBallController = AddWidget<JumpToHitBallStep>(JumpToHitBlock);
            hitBallController.FindPageItems();
            hitBallController.Init(FinishHitBall);
        }
        
        public override void Init(System.Action finishCallBack)
        {
            blockController = AddWidget<RotateBlockStep>(RotateBlock);
            blockController.Init(_character, HitBallStep);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",PlayCameraPoint);
            // The first block round starts 0.5 seconds after the camera move is requested.
            RefSObject.Invoke(BlockStep, 0.5f);
            _finishCallBack = finishCallBack;
        }

        private void BlockStep()
        {
            blockController.NextBlocks();
        }

        private void HitBallStep()
        {
            hitBallController.ShowSprite(_progressNum);
        }

        private void FinishHitBall()
        {
            _progressNum += 1;
            // The sprites for rounds 0, 1, 2 and 3 have been shown by now, so the fourth completed
            // round ends the game instead of starting another block round.
            if (_progressNum == 4)
            {
                AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
                _finishCallBack?.Invoke();
                return;
            }
            BlockStep();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The camera is also sent back here, so disposing in mid-game still returns it to its
            // original point.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            RefSObject.CancelAllInvoke();
        }

        protected Interaction_0x6211_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            RotateBlock = BaseView.FindObject("我_小游戏/旋转积木游戏部分", transform).transform;
            JumpToHitBlock = BaseView.FindObject("我_小游戏/跳起顶球部分", transform).transform;
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform).transform;
        }
    }
}
