/*
 * Launches the car from whichever of two boards it lands nearer to onto the other board. Enter,
 * guarded by _isTrigger, picks the nearer board by squared distance, briefly presses that board's
 * button and then calls Jump with the far board as target. Jump blocks all input and car movement,
 * parents the car to the target, then runs a one-second local jump alongside a rotation sequence
 * that presses the target's button shortly before landing. The jump's completion lifts the blocks
 * and clears _isJumping. Exit is ignored while jumping; otherwise it clears _isTrigger, raises the
 * target button and sends the set-parent notice without a target. InitFinder must run before
 * InitIdleStatus, which reads the boards from JumpBoards.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class CtpSpringboardWidget : ContraptionWidget
    {
        /// <summary>
        /// Child 0 is read as the left board and child 1 as the right; inside each board, child 1
        /// is the button moved along local Y.
        /// </summary>
        public GameObject JumpBoards { get; private set; }

        /// <summary>
        /// Multiplies 90 degrees for the car's local Y rotation during the jump; both branches of
        /// the enter handler set it to -1, giving -90.
        /// </summary>
        private int _towardIndex = -1;
        private Transform _leftBroad;
        private Transform _rightBroad;
        
        private Transform _carTrans;
        /// <summary>
        /// Set on the first enter; only an exit arriving while no jump is running clears it.
        /// </summary>
        private bool _isTrigger;//防止左右同时触发
        /// <summary>
        /// True from the start of Jump until the jump tween completes, so an exit during flight is
        /// not handled.
        /// </summary>
        private bool _isJumping;
        private Transform _targetTF;
        
        public const string AB = "vehicleworld/prefab/contraptions/ctpspringboard.prefab";
        
        public override void InitIdleStatus()
        {
            base.InitIdleStatus();
            _leftBroad=JumpBoards.transform.GetChild(0);
            _rightBroad=JumpBoards.transform.GetChild(1);
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            if(_isTrigger) return;
            _isTrigger = true;
            _carTrans = enterTrans;
            //离左边近
            if (Vector3.SqrMagnitude(_carTrans.position - _leftBroad.position) <
                Vector3.SqrMagnitude(_carTrans.position - _rightBroad.position))
            {
                // Pushes the nearer button 0.08 down over 0.2s and back up over another 0.2s;
                // SetLink ties the press to the button object's lifetime.
                _leftBroad.GetChild(1).DOLocalMoveY(-0.08f, 0.2f).SetLink(_leftBroad.GetChild(1).gameObject).OnComplete(
                    () =>
                    {
                        _leftBroad.GetChild(1).DOLocalMoveY(0f, 0.2f);
                    });
                _targetTF = _rightBroad;
                _towardIndex = -1;
                Jump();
            }
            //离右边近
            else
            {
                _rightBroad.GetChild(1).DOLocalMoveY(-0.08f, 0.2f).SetLink(_rightBroad.GetChild(1).gameObject).OnComplete(
                    () =>
                    {
                        _rightBroad.GetChild(1).DOLocalMoveY(0f, 0.2f);
                    });
                _targetTF = _leftBroad;
                _towardIndex = -1;
                Jump();
            }
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            //在跳动过程中触发了Exit防止落在外面
            if (_isJumping==false)
            {
                _isTrigger = false;
                //按钮不按下
                SetBtnUp(_targetTF);
                //父物体恢复
                AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
            }
        }

        private void Jump()
        {
            _isJumping = true;
            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            // The car is parented to the target first, so the local jump end point (0, 0.1, 0) is
            // measured from the target board.
            AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent",_targetTF);
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902063.ogg");
            // Jump power 3, one bounce, one second; only its completion restores movement and
            // input.
            _carTrans.DOLocalJump(new Vector3(0, 0.1f, 0), 3f, 1, 1f).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
                AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", true);
                _isJumping = false;
                AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
            });
            // Pitch goes to -26, then 20, then 0 over 0.3 + 0.5 + 0.2s, which adds up to the
            // jump's one second.
            Sequence s = DOTween.Sequence();
            s.Append(
                    _carTrans.DOLocalRotate(new Vector3(-26, 90 * _towardIndex, 0), 0.3f, RotateMode.Fast))
                .Append(
                    _carTrans.DOLocalRotate(new Vector3(20, 90 * _towardIndex, 0), 0.5f, RotateMode.Fast))
                .Append(
                    _carTrans.DOLocalRotate(new Vector3(0, 90 * _towardIndex, 0), 0.2f, RotateMode.Fast))
                .InsertCallback(0.85f,
                    () =>
                    {
                        // Runs at 0.85s, 0.15s before landing, so the target button starts going
                        // down just before the car touches it.
                        AppCore.Facade.SendNotification("movecarcmds_car_jump_on_plane");
                        SetBtnDown(_targetTF);
                    });
        }

        /// <summary>
        /// Moves the board's child 1 to local Y -0.08 over 0.2s.
        /// </summary>
        public void SetBtnDown(Transform broad)
        {
            broad.GetChild(1).DOLocalMoveY(-0.08f, 0.2f).SetLink(broad.GetChild(1).gameObject);
        }

        /// <summary>
        /// Moves the board's child 1 back to local Y 0 over 0.2s.
        /// </summary>
        public void SetBtnUp(Transform broad)
        {
            broad.GetChild(1).DOLocalMoveY(0f, 0.2f).SetLink(broad.GetChild(1).gameObject);
        }


        #region 初始化

        protected CtpSpringboardWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            JumpBoards = BaseView.FindObject("JumpBoards", transform);
        }

        #endregion
    }
}
