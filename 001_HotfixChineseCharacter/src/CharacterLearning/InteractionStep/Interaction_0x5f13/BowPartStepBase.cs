/*
 * Base for one stage of the bow sequence. Init keeps the TV flag, the camera and the hint manager,
 * then sends a notification to move the scene camera to cameraPointTrans over _moveTime (0.5 s),
 * and only after that stores the finish callback. Finish hands lastIndex to that callback, and the
 * caller uses it to start the next stage.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
    using System;
    using ILRuntime.Redstone;
    using UnityEngine;

    public class BowPartStepBase : BaseWidgetWithSObject
    {
        public GameObject cameraPointTrans;

        private Action<int> _finishCallBack;

        protected Camera _mainCam;

        protected bool _isTv;

        protected AudioHintManagerWidget _audioHintManage;

        /// <summary>
        /// The chosen bow index, -1 until a choice exists. ChangeCurrentIndex and subclasses set
        /// it, and Finish reports it.
        /// </summary>
        public int lastIndex = -1;

        private float _moveTime = 0.5f;

        protected BowPartStepBase(Transform transform) : base(transform)
        {
        }

        public virtual void Init(Action<int> finishCallBack, Camera mainCam, AudioHintManagerWidget audioHintManage)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _mainCam = mainCam;
            _audioHintManage = audioHintManage;
            // MoveCamera reads cameraPointTrans, so a subclass must assign it before Init runs.
            // ChooseBowPart does this in InitFinder.
            MoveCamera();
            _finishCallBack = finishCallBack;
        }

        private void MoveCamera()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                cameraPointTrans.transform, _moveTime);
        }

        protected virtual void BindTvButton()
        {
        }

        protected virtual void UnBindTvButton()
        {
        }

        public virtual void Finish()
        {
            _finishCallBack?.Invoke(lastIndex);
        }

        public virtual void ChangeCurrentIndex(int num)
        {
            lastIndex = num;
        }
    }
}
