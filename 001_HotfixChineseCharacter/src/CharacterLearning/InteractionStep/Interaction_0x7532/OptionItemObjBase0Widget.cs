/*
 * Turns a pressed option item into a one-shot flight toward a scene object. A press stops its
 * tweens and reports its hitType; the first release flies it to a point 0.6 units above
 * targetTrans. When the move ends it sends COMMON_OPTION_MOVE_BACK with _index and
 * OptionUsedType.消失, then reports hitType through the release callback. Init must come first,
 * since it supplies the target, the scene camera and both callbacks.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7532
{
    public class OptionItemObjBase0Widget : OptionItemObjBaseWidget
    {
        public const string AB = "z_0x7532.seg/prefab/optionitemobjbase0.prefab";
        public enum TranParentPipeType
        {
            LeftMid = 0,
            LeftUp = 1,
            RightMid = 2,
            RightUp = 3
        }

        public TranParentPipeType hitType;
        public Transform targetTrans;
        private System.Action<TranParentPipeType> _downCallBack;
        private System.Action<TranParentPipeType> _upCallBack;

        private Camera _mainCamera;
        private bool _isInit;

        /// <summary>
        /// Sent with the move-back notification; nothing in this class assigns it.
        /// </summary>
        public int _index;

        public OptionItemObjBase0Widget Init(Transform trans, TranParentPipeType hiType, System.Action<TranParentPipeType> downCallBack, System.Action<TranParentPipeType> upCallBack)
        {
            targetTrans = trans;
            hitType = hiType;
            _mainCamera = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
            return this;
        }
        
        public override void DownMethod()
        {
            if (_isInit) return;
            base.DownMethod();
            transform.DOKill();
            _downCallBack?.Invoke(hitType);
        }

        public override void UpMethod()
        {
            if (targetTrans == null) return;
            if (transform == null) return;
            if (_isInit) return;
            // Set before the tweens start, so a second release during the 0.5 s move does nothing,
            // and so does every later press.
            _isInit = true;
            base.UpMethod();
            // Scene-camera screen position of the point 0.6 units above the target; for example, a
            // target at y = 1 is aimed at y = 1.6.
            Vector3 targetPos = _mainCamera.WorldToScreenPoint(targetTrans.position + new Vector3(0, 0.6f, 0));
            // Takes the item's own depth from the UI camera, so ScreenToWorldPoint lands on the
            // item's plane rather than at the scene depth.
            targetPos.z = AppCore.UI.uiCamera.WorldToScreenPoint(transform.position).z;
            Vector3 worldPoint = AppCore.UI.uiCamera.ScreenToWorldPoint(targetPos);
            transform.DOScale(Vector3.one * 1.2f, 0.3f).SetLink(transform.gameObject);
            transform.DOMove(worldPoint, 0.5f).OnComplete(() =>
            {
                Facade.SendNotification(InteractionStepCmds.COMMON_OPTION_MOVE_BACK, _index, OptionUsedType.消失);
                _upCallBack?.Invoke(hitType);
            }).SetLink(transform.gameObject);
        }

        protected OptionItemObjBase0Widget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
